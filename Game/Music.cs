/*
 * Plays looping background music on a persistent singleton, taking the clip from
 * LoadBuffer.info.nextMenuState. Start and every load of scene index 1 run SwitchMusic, which
 * fades out over 0.3 seconds, waits 0.5 seconds, swaps the clip and fades back in. Update mutes
 * from Config.info.music and clamps the volume between 0 and volume.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Music : MonoBehaviour {

    public float volume = 1;

    public AudioClip[] musicClips;

    public AudioSource audioSource;

    static public Music info;

    public virtual void Awake() {
        audioSource = audio;
        audioSource.volume = 0;
        audioSource.loop = true;
        if (info != null) {
            Destroy(transform.gameObject);
        } else {
            info = this;
        }
        DontDestroyOnLoad(transform.gameObject);
    }

    public virtual void Start() {
        StartCoroutine_Auto(SwitchMusic());
    }

    public virtual void Update() {
        audioSource.mute = !Config.info.music;
        // The clamp also trims any overshoot left by FadeIn's last step.
        audioSource.volume = Mathf.Clamp(audioSource.volume, 0, volume);
    }

    public virtual IEnumerator FadeOut(float t) {
        float startV = audioSource.volume;
        while (audioSource.volume > 0) {
            // Subtracts startV/t per second, so the volume reaches zero after t seconds; with
            // startV 1, t 0.3 and 0.02 s frames, each step is about 0.067, about 15 frames.
            audioSource.volume -= Time.deltaTime / (t / startV);
            if (!(audioSource.volume > 0)) {
                audio.Stop();
            }
            yield return null;
        }
    }

    public virtual IEnumerator FadeIn(float t) {
        audio.Play();
        while (audioSource.volume < volume) {
            audioSource.volume += Time.deltaTime / (t / volume);
            yield return null;
        }
    }

    public virtual IEnumerator SwitchMusic() {
        StartCoroutine_Auto(FadeOut(0.3f));
        yield return new WaitForSeconds(0.5f);
        audioSource.clip = musicClips[(int)LoadBuffer.info.nextMenuState];
        StartCoroutine_Auto(FadeIn(0.3f));
    }

    public virtual void OnLevelWasLoaded(int level) {
        if (level == 1) {
            StartCoroutine_Auto(SwitchMusic());
        }
    }

    public virtual void Main() {
    }
}
