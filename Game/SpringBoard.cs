/*
 * Lets the player press a springboard in one of two ways, picked from the character controller's
 * velocity on entry. In a dive the board holds a low-tension pose. In a regular press it disables
 * itself, waits timer seconds, then plays the release clip and sets boing. Leaving the trigger
 * plays the low release, resets the camera offset and starts ResetBoard, which re-arms the board.
 * While it is pressed the board registers itself in CharControl.info.springBoard.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class SpringBoard : MonoBehaviour
{
    public Vector2 power = new Vector2(10, 10);
    public Vector2 powerLow = new Vector2(5, 5);

    public float timer = 1;
    public float thresholdX = 30;

    public Animation anim;
    public AnimationClip tensionAnim;
    public float tensionSpeed = 1;
    public AnimationClip releaseAnim;
    public float releaseSpeed = 1;
    public AnimationClip tensionLowAnim;
    public float tensionLowSpeed = 1;
    public AnimationClip releaseLowAnim;
    public float releaseLowSpeed = 1;
    public Transform attachPoint;

    /// <summary>
    /// Blocks another press while one is under way. It is cleared by Reset and by ResetBoard.
    /// </summary>
    bool catched;

    /// <summary>
    /// Public but hidden in the inspector. It is true from a regular release until the next reset.
    /// </summary>
    [HideInInspector]
    public bool boing;

    public void Awake()
    {
        if (anim == null) anim = GetComponent<Animation>();

        anim[tensionAnim.name].speed = tensionSpeed;
        anim[tensionAnim.name].wrapMode = WrapMode.Once;

        anim[releaseAnim.name].speed = releaseSpeed;
        anim[releaseAnim.name].wrapMode = WrapMode.Once;

        anim[tensionLowAnim.name].speed = tensionLowSpeed;
        // ClampForever holds the last frame of the low-tension clip, so a diving press stays down
        // until the low release is cross-faded in on exit.
        anim[tensionLowAnim.name].wrapMode = WrapMode.ClampForever;

        anim[releaseLowAnim.name].speed = releaseLowSpeed;
        anim[releaseLowAnim.name].wrapMode = WrapMode.Once;
    }

    public IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !catched)
        {
            // A y velocity of -1 or less means the player is moving down at least 1 unit per
            // second. For example, y = -3 takes the dive branch, while y = -0.5 with x = 12 and
            // thresholdX 30 takes the regular branch.
            if (CharControl.info.controller.velocity.y <= -1)
            {
                catched = true;
                //------------- diving ----------
                anim.CrossFade(tensionLowAnim.name, 0.1f);
                CharControl.info.springBoard = this;
            }
            else
            {
                // If the player is moving too fast forward (x of 35 against 30, say), nothing
                // happens and catched stays false, so a later entry can still press the board.
                if (CharControl.info.controller.velocity.x < thresholdX)
                {
                    catched = true;
                    //-------------- regular tension ----------
                    anim.CrossFade(tensionAnim.name);
                    
                    CharControl.info.onSpringBoard = true;
                    AnimControl.info.OnSpringBoard();
                    CharControl.info.springBoard = this;
                    // The collider stays off from the press until ResetBoard's delay has passed,
                    // which is one second after the release here.
                    GetComponent<Collider>().enabled = false;
                    // OnTriggerEnter is declared as an IEnumerator, which lets this wait run as a
                    // coroutine, and the release follows it.
                    yield return new WaitForSeconds(timer);
                    SoundFx.info.SpringBoard(0);
                    anim.CrossFade(releaseAnim.name, 0.1f);
                    boing = true;
                    StartCoroutine(ResetBoard(1));
                }	
            }
        }
    }

    public void Reset()
    {
        catched = false;
        boing = false;
        GetComponent<Collider>().enabled = true;
        anim.Rewind();
    }

    public IEnumerator ResetBoard(float delay)
    {
        yield return null;
        // The flags are cleared one frame after the reset starts, and the collider comes back only
        // after delay.
        catched = false;
        boing = false;
        // The board clears the registration only if it still belongs to this board, so it does not
        // clear another board.
        if (CharControl.info.springBoard == this) CharControl.info.springBoard = null;
        yield return new WaitForSeconds(delay);
        GetComponent<Collider>().enabled = true;
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            SoundFx.info.SpringBoard(1);
            anim.CrossFade(releaseLowAnim.name, 0.1f);
            CamOffset.info.offset = CamOffset.info.defaultOffset;
            
            if (CharControl.info.springBoard == this) CharControl.info.springBoard = null;
            // While CharControl's onSpringBoard flag is false, any running coroutine of this
            // board, such as an earlier ResetBoard, is stopped before the new ResetBoard starts.
            if (!CharControl.info.onSpringBoard) StopAllCoroutines();
            StartCoroutine(ResetBoard(1));
        }
    }
}
