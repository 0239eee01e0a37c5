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

        float pitchValue = 1f;
        bool playing;
        float startedAt;      // Time.unscaledTime at which `time` was 0, at the current pitch
        float pendingTime;    // where the next Play starts (set through `time` or by Pause)

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public AudioSource() {}

        public float pitch
        {
            get { return pitchValue; }
            set
            {
                if (playing) { float t = RawTime(); pitchValue = value; SetStart(t); }
                else pitchValue = value;
            }
        }

        float RawTime() { return (Time.unscaledTime - startedAt) * Math.Abs(pitchValue); }

        void SetStart(float t)
        {
            float p = Math.Abs(pitchValue);
            startedAt = Time.unscaledTime - (p > 0f ? t / p : 0f);
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop || pitchValue == 0f) return true;
                return RawTime() < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!playing) return pendingTime;
                if (!isPlaying) return 0f;
                float t = RawTime();
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set
            {
                if (playing) SetStart(value < 0f ? 0f : value);
                else pendingTime = value < 0f ? 0f : value;
            }
        }

        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            playing = true;
            SetStart(pendingTime);
            pendingTime = 0f;
            if (!mute) played.Add(clip.name);
        }

        public void Stop() { playing = false; pendingTime = 0f; }

        public void Pause()
        {
            if (!isPlaying) return;
            pendingTime = time;
            playing = false;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || mute || !CanPlay()) return;
            played.Add(clip.name);
        }

        bool CanPlay() { return enabled && (gameObject == null || gameObject.activeInHierarchy); }

        protected internal override void EngineAwake()
        {
            base.EngineAwake();
            if (playOnAwake && clip != null) Play();
        }

        protected internal override void EngineCloned()
        {
            base.EngineCloned();
            playing = false;
            pendingTime = 0f;
        }
    }
}
