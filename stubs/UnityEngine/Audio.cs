// Stand-in for Unity's audio: AudioSource and AudioClip (nothing is heard; plays are recorded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }

        public AudioClip() {}
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips started on unmuted sources, oldest first; the host shows and clears it.
        public static readonly List<string> played = new List<string>();

        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        // A clip plays for its length at the pitch, in real time, or on and on when it loops.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                return loop || pitch == 0f || (Time.unscaledTime - startedAt) * Math.Abs(pitch) < clip.length;
            }
        }

        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            playing = true;
            startedAt = Time.unscaledTime;
            if (!mute) played.Add(clip.name);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && !mute && CanPlay()) played.Add(clip.name);
        }

        bool CanPlay() { return enabled && gameObject.activeInHierarchy; }

        protected internal override void EngineAwake()
        {
            if (playOnAwake && clip != null) Play();
        }

        protected internal override void EngineCloned() { playing = false; }
    }
}
