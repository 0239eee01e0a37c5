/*
 * When a chunk is enabled with autoDress on, picks an entry from each non-empty variations group
 * via MyTools.ShowRandom and broadcasts Reset to it. It then has every SubChunk validate itself
 * against the current distance. DoExclude applies each active sub-chunk's exclusions one frame
 * later, after all Validate calls have finished.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ChunkDresser : MonoBehaviour
{
    /// <summary>
    /// autoDress defaults to true; with it off, OnEnable returns at once and leaves every variation
    /// and sub-chunk as it was.
    /// </summary>
    public ChunkDresser()
    {
        autoDress = true;
    }

    public virtual void OnEnable()
    {
        if (!autoDress)
        {
            return;
        }
        if (variationsA.Length > 0)
        {
            // Reset is broadcast with DontRequireReceiver, so a chosen variation without any Reset
            // handler raises no error.
            variationsA[MyTools.ShowRandom(variationsA, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        if (variationsB.Length > 0)
        {
            variationsB[MyTools.ShowRandom(variationsB, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        if (variationsC.Length > 0)
        {
            variationsC[MyTools.ShowRandom(variationsC, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        if (variationsD.Length > 0)
        {
            variationsD[MyTools.ShowRandom(variationsD, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        if (variationsE.Length > 0)
        {
            variationsE[MyTools.ShowRandom(variationsE, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        if (variationsF.Length > 0)
        {
            variationsF[MyTools.ShowRandom(variationsF, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        }
        // Distance is truncated to an int. Validate first disables all of a sub-chunk's
        // variations, so choices made on an earlier enable do not linger.
        foreach (var sc in subChunks)
        {
            sc.Validate((int)GameStats.info.distance);
        }
        StartCoroutine(DoExclude());
    }

    public virtual IEnumerator DoExclude()
    {
        // The first yield hands control back, so the exclusion loop runs on the next frame.
        yield return null;
        foreach (var sc in subChunks)
        {
            sc.Exclude(subChunks);
        }
    }

    public bool autoDress;

    public Transform[] variationsA;

    public Transform[] variationsB;

    public Transform[] variationsC;

    public Transform[] variationsD;

    public Transform[] variationsE;

    public Transform[] variationsF;

    public SubChunk[] subChunks;
}
