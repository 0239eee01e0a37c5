using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the program from its start (Host, as `dotnet run --project example` does), on a
// fresh engine with its own prefs file.
public abstract class Session : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected Session()
    {
        Debug.echo = false;
        UnityEngine.Random.InitState(7);
        Host.Start(prefs);
    }

    public void Dispose() { File.Delete(prefs); }

    // Runs commands as typed lines; returns what they print.
    protected static string Do(params string[] lines) { return string.Concat(lines.Select(Host.Run)); }

    // Prefs as a player left them in an earlier run: written, then the program starts again.
    protected void Saved(params (string key, int value)[] values)
    {
        foreach (var v in values) PlayerPrefs.SetInt(v.key, v.value);
        Host.Start(prefs);
    }

    protected static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name); }

    protected static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }

    protected static void NoErrors() { Assert.Empty(Debug.errors); }
}
