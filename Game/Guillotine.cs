/*
 * Drives a blade that lowers when something triggers it, can be sped up mid-drop by Execute, and
 * rises again after Reset. Both clips are set to clamp on their last frame, so the blade stays
 * fully down or up until the other clip is cross-faded in. Reset must run as a coroutine: it keeps
 * the blade collider off for holdTime seconds before raising the blade.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Guillotine : MonoBehaviour
{
    public AnimationClip downAnim;
    public AnimationClip upAnim;

    public float downSpeed = 1;
    public float executeSpeed = 1.5f;
    public float upSpeed = 1;

    public float holdTime = 3;

    public Collider blade;

    private Animation anim;

    public void Start()
    {
        blade.enabled = true;
        anim = GetComponent<Animation>();
        anim[downAnim.name].wrapMode = WrapMode.ClampForever;
        anim[upAnim.name].wrapMode = WrapMode.ClampForever;
    }

    public void OnOtherTriggerEnter()
    {
        anim[downAnim.name].speed = downSpeed;
        anim.CrossFade(downAnim.name);
    }

    public void Execute()
    {
        // Changes only the speed of the down clip, so it affects a blade that is already lowering
        // and does not restart the clip.
        anim[downAnim.name].speed = executeSpeed;
        SoundFx.info.Blade();
    }


    public IEnumerator Reset()
    {
        blade.enabled = false;
        yield return new WaitForSeconds(holdTime);
        blade.enabled = true;
        anim[upAnim.name].speed = upSpeed;
        anim.CrossFade(upAnim.name);
    }
}
