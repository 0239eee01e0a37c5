/*
 * Plays short interface sound effects from one persistent object reached through the static info
 * field. Awake keeps the first instance across scene loads and starts Init, which adds four
 * AudioSources before its first yield, so they exist by the first FixedUpdate. Each public trigger
 * sends its clip to a fixed source: A for buttons, B for screen switches, C for money, treasure
 * and failure, D for collectables and diamonds. FixedUpdate mutes all four from Config.info.sound
 * every physics step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuSounds : MonoBehaviour {

    public SoundClip buttonSound;

    public SoundClip switchSound;

    public SoundClip getMoney;

    public SoundClip payMoney;

    public SoundClip openTreasure;

    public SoundClip fail;

    public SoundClip collectable;

    public SoundClip diamond;

    AudioSource audioA;

    AudioSource audioB;

    AudioSource audioC;

    AudioSource audioD;

    static public MenuSounds info;

    public virtual void Awake() {
        DontDestroyOnLoad(gameObject);
        if (info == null) {
            info = this;
        } else {
            Destroy(gameObject);
        }
        StartCoroutine_Auto(Init());
    }

    public virtual void FixedUpdate() {
        audioA.mute = !Config.info.sound;
        // Copies the value just set on audioA to the other three, so one Config flag controls
        // every source.
        audioB.mute = (audioC.mute = (audioD.mute = audioA.mute));
    }

    public virtual IEnumerator Init() {
        audioA = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioB = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioC = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioD = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioA.mute = (audioB.mute = true);
        yield return new WaitForSeconds(2);
        audioA.mute = (audioB.mute = false);
    }

    public virtual void ButtonClick() {
        PlayClip(audioA, buttonSound);
    }

    public virtual void SwitchScreen() {
        PlayClip(audioB, switchSound);
    }

    public virtual void GetMoney() {
        PlayClip(audioC, getMoney);
    }

    public virtual void PayMoney() {
        PlayClip(audioC, payMoney);
    }

    public virtual void OpenTreasure() {
        PlayClip(audioC, openTreasure);
    }

    public virtual void GetCollectable() {
        PlayClip(audioD, collectable);
    }

    public virtual void Fail() {
        PlayClip(audioC, fail);
    }

    public virtual void Diamond() {
        PlayClip(audioD, diamond);
    }

    /// <summary>
    /// Pitch is set on the shared source before each one-shot, so every call carries its own clip's
    /// pitch, while volume is passed per shot.
    /// </summary>
    public virtual void PlayClip(AudioSource source, SoundClip clip) {
        source.pitch = clip.pitch;
        source.PlayOneShot(clip.clip, clip.volume);
    }

    public virtual void Main() {
    }
}
