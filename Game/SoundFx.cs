using UnityEngine;
using System.Collections;

/// <summary>
/// Sound effects of the level scenes. Each channel has its own source, so sounds on different
/// channels overlap; all are muted while the sound setting is off.
/// </summary>
[System.Serializable]
public class SoundFx : MonoBehaviour {

    public SoundClip coin;

    public SoundClip bigCoin;

    public SoundClip treasure;

    public SoundClip magnet;

    public SoundClip key;

    public SoundClip jump;

    public SoundClip dJump;

    public SoundClip slide;

    public SoundClip powerSlide;

    public SoundClip waterSplash;

    public SoundClip die;

    public SoundClip cannon;

    public SoundClip fuse;

    public SoundClip fly;

    public SoundClip explode;

    public SoundClip boost;

    public SoundClip blade;

    public SoundClip jumpPad;

    public SoundClip levelDone;

    /// <summary>
    /// Seconds from the finish to the level done sound.
    /// </summary>
    public float levelDoneDelay = 1;

    /// <summary>
    /// Indexed by the number SpringBoard passes.
    /// </summary>
    public SoundClip[] springBoard;

    /// <summary>
    /// One clip per BreakableTypes value, in the enum's order.
    /// </summary>
    public SoundClip[] breakSounds;

    /// <summary>
    /// Played in a loop by CharControl on its own source.
    /// </summary>
    public SoundClip runSound;

    public float sprintPitch = 1.2f;

    public AudioSource ambient;

    static public SoundFx info;

    AudioSource audioItems;

    AudioSource audioPlayer;

    AudioSource audioSlide;

    AudioSource audioFx;

    AudioSource audioFuse;

    public virtual void Awake() {
        info = this;
        audioItems = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioPlayer = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioSlide = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioFx = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
        audioFuse = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
    }

    public virtual void Update() {
        audioItems.mute = !Config.info.sound;
        audioPlayer.mute = audioSlide.mute = audioFx.mute = audioFuse.mute = ambient.mute = audioItems.mute;
    }

    public virtual void Coin() {
        PlayClip(audioItems, coin);
    }

    public virtual void BigCoin() {
        PlayClip(audioItems, bigCoin);
    }

    public virtual void Treasure() {
        PlayClip(audioItems, treasure);
    }

    public virtual void Magnet() {
        PlayClip(audioItems, magnet);
    }

    public virtual void Key() {
        PlayClip(audioItems, key);
    }

    public virtual void Jump() {
        PlayClip(audioPlayer, jump);
    }

    public virtual void DJump() {
        PlayClip(audioPlayer, dJump);
    }

    public virtual void JumpPad() {
        PlayClip(audioPlayer, jumpPad);
    }

    public virtual void SpringBoard(int i) {
        PlayClip(audioPlayer, springBoard[i]);
    }

    public virtual void Boost() {
        PlayClip(audioPlayer, boost);
    }

    public virtual void WaterSplash() {
        PlayClip(audioPlayer, waterSplash);
    }

    public virtual void Die() {
        PlayClip(audioPlayer, die);
    }

    public virtual void Slide() {
        PlayClip(audioSlide, slide);
    }

    public virtual void PowerSlide() {
        PlayClip(audioSlide, powerSlide);
    }

    /// <summary>
    /// Stops every sound on the slide source, power slides included.
    /// </summary>
    public virtual void StopSlide() {
        audioSlide.Stop();
    }

    public virtual void Cannon() {
        PlayClip(audioFx, cannon);
    }

    public virtual void Explode() {
        PlayClip(audioFx, explode);
    }

    public virtual void Blade() {
        PlayClip(audioFx, blade);
    }

    /// <summary>
    /// Loops the fuse sound for d seconds.
    /// </summary>
    public virtual IEnumerator Fuse(float d) {
        audioFuse.clip = fuse.clip;
        audioFuse.pitch = fuse.pitch;
        audioFuse.volume = fuse.volume;
        audioFuse.loop = true;
        audioFuse.Play();
        yield return new WaitForSeconds(d);
        audioFuse.Stop();
    }

    public virtual IEnumerator Fly(float t) {
        yield return new WaitForSeconds(t);
        PlayClip(audioFuse, fly);
    }

    public virtual IEnumerator LevelDone() {
        yield return new WaitForSeconds(levelDoneDelay);
        PlayClip(audioFx, levelDone);
    }

    public virtual IEnumerator BreakStuff(BreakableTypes type) {
        PlayClip(audioFx, breakSounds[(int)type]);
        yield break;
    }

    public virtual void FadeOutAmbient(float t) {
        StartCoroutine(FadeAmbient(t));
    }

    /// <summary>
    /// The rate scales with the starting volume, so the fade lasts about t.
    /// </summary>
    IEnumerator FadeAmbient(float t) {
        float startV = ambient.volume;
        while (ambient.volume > 0) {
            ambient.volume -= Time.deltaTime * startV / t;
            yield return null;
        }
        ambient.Stop();
    }

    /// <summary>
    /// Pitch is set on the shared source, so it also changes one-shots still playing there.
    /// </summary>
    public virtual void PlayClip(AudioSource source, SoundClip clip) {
        source.pitch = clip.pitch;
        source.PlayOneShot(clip.clip, clip.volume);
    }
}
