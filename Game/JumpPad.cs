/*
 * Scrolls a pad's texture downward while the pad is ready, and on an auto jump plays an optional
 * clip, hides the pad and starts Reset. Reset brings the pad back two seconds later. The ready
 * flag is what links the two: it is false while the pad is hidden, which pauses the scroll.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class JumpPad : MonoBehaviour
{
    public bool scroll;
    public float scrollSpeed = 1;
    public Animation anim;
    public AnimationClip animClip;
    bool ready;
    private Material tex;

    public void Awake()
    {
        // Renderer.material gives this object its own material instance, so scrolling it does not
        // move the texture on other pads.
        tex = GetComponent<Renderer>().material;
        ready = true;
    }

    public void Update()
    {
        if (scroll && ready)
        {
            Vector2 offset = tex.mainTextureOffset;
            // At scrollSpeed 1 the offset drops by one full texture height per second, scaled by
            // frame time.
            offset.y = tex.mainTextureOffset.y - (Time.deltaTime * scrollSpeed);
            tex.mainTextureOffset = offset;
        }
    }
    
    public void OnEnable()
    {
        // OnEnable runs after Awake on the same object, so tex is already set when the offset is
        // reset here.
        Vector2 offset = tex.mainTextureOffset;
        offset.y = 0;
        tex.mainTextureOffset = offset;
    }

    public IEnumerator Reset()
    {
        yield return new WaitForSeconds(2);
        ready = true;

        if (anim != null)
        {
            anim.Rewind();
            yield return null;
            // Stop is called one frame after Rewind rather than right away.
            anim.Stop();
        }
        GetComponent<Renderer>().enabled = true;
    }

    public void OnAutoJump()
    {
        if (anim != null) anim.CrossFade(animClip.name);
        ready = false;
        GetComponent<Renderer>().enabled = false;
        StartCoroutine(Reset());
    }
}
