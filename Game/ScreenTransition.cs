/*
 * Drives a menu screen's slide-in and slide-out animations in either direction. Awake sets all
 * four clips to ClampForever so each holds its final pose, then starts the default clip at speed 0
 * so the screen stays frozen on its first frame until ScreenIn or ScreenOut cross-fades to a
 * directional clip at inSpeed or outSpeed.
 */
using UnityEngine;

[System.Serializable]
public class ScreenTransition : MonoBehaviour {

    public AnimationClip inAnimL;

    public AnimationClip outAnimL;

    public AnimationClip inAnimR;

    public AnimationClip outAnimR;

    public float inSpeed = 1;

    public float outSpeed = 1;

    public bool canSwLeft = false;

    public MenuStates swipeLeft;

    public bool canSwRight = false;

    public MenuStates swipeRight;

    public bool switchSound = true;

    public virtual void Awake() {
        animation[inAnimL.name].wrapMode = WrapMode.ClampForever;
        animation[inAnimR.name].wrapMode = WrapMode.ClampForever;
        animation[outAnimL.name].wrapMode = WrapMode.ClampForever;
        animation[outAnimR.name].wrapMode = WrapMode.ClampForever;
        animation.Play();
        animation[animation.clip.name].speed = 0;
    }

    public virtual void Start() {
    }

    public virtual void ScreenIn(Direction dir) {
        // Sends Reset to this object and its children before entering, which returns each Turn to
        // its starting rotation; objects without a Reset are skipped.
        BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
        if (switchSound) MenuSounds.info.SwitchScreen();
        if (dir == Direction.Left) {
            // Stop halts every running clip, so the in clip is not blended with a held pose.
            animation.Stop();
            animation[inAnimL.name].speed = inSpeed;
            animation.CrossFade(inAnimL.name);
        }
        if (dir == Direction.Right) {
            animation.Stop();
            animation[inAnimR.name].speed = inSpeed;
            animation.CrossFade(inAnimR.name);
        }
    }

    public virtual void ScreenOut(Direction dir) {
        if (dir == Direction.Left) {
            animation[outAnimL.name].speed = outSpeed;
            animation.CrossFade(outAnimL.name);
        }
        if (dir == Direction.Right) {
            animation[outAnimR.name].speed = outSpeed;
            animation.CrossFade(outAnimR.name);
        }
    }

    public virtual void Main() {
    }
}
