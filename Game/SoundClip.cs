/*
 * Serializable audio clip settings whose constructor sets both volume and pitch to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundClip
{
    public AudioClip clip;
    public float volume;
    public float pitch;

    public SoundClip()
    {
        this.volume = 1;
        this.pitch = 1;
    }
}
