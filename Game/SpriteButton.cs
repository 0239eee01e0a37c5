/*
 * Makes a sprite act as a button: each frame the collider and renderers follow show, Highlight
 * scales it up by clickScale, Reset restores the start scale, and Touched plays a click sound,
 * resets, then sends Click to itself and OnClick to linked.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SpriteButton : MonoBehaviour
{
	public bool show;

	public bool allwaysOn;

	public float clickScale;

	public TextMesh text;

	public Renderer otherRenderer;

	public bool highlight;

	public bool clickSound;

	public GameObject linked;

	private float startScale;

	private float hlScale;

	private Transform thisTransform;

	private Renderer thisRenderer;

	private Collider thisCollider;

	private bool ready;

	public SpriteButton()
	{
		show = true;
		clickScale = 1f;
		highlight = true;
		clickSound = true;
	}

	public virtual void Start()
	{
		thisTransform = base.transform;
		startScale = thisTransform.localScale.x;
		// With clickScale 1.2 and a start x scale of 2, the highlight scale is 2.4, applied to all
		// three axes.
		hlScale = startScale * clickScale;
		thisRenderer = thisTransform.renderer;
		thisCollider = thisTransform.collider;
		ready = true;
	}

	public virtual void Update()
	{
		thisCollider.enabled = show;
		// The collider still follows show, but allwaysOn leaves every renderer's visibility as it
		// is.
		if (allwaysOn)
		{
			return;
		}
		if (text != null)
		{
			text.renderer.enabled = show;
		}
		if (otherRenderer != null)
		{
			otherRenderer.enabled = show;
		}
		if (thisRenderer != null)
		{
			thisRenderer.enabled = show;
		}
	}

	public virtual void Highlight()
	{
		if (highlight)
		{
			thisTransform.localScale = new Vector3(hlScale, hlScale, hlScale);
		}
	}

	public virtual void Reset()
	{
		// Unity also calls Reset when the component is added in the editor, before Start has
		// cached the transform, so ready guards that case.
		if (ready)
		{
			thisTransform.localScale = new Vector3(startScale, startScale, startScale);
		}
	}

	public virtual void Touched()
	{
		if (MenuSounds.info != null && clickSound)
		{
			MenuSounds.info.ButtonClick();
		}
		Reset();
		thisTransform.SendMessage("Click", SendMessageOptions.DontRequireReceiver);
		if (linked != null)
		{
			linked.SendMessage("OnClick", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void Main()
	{
	}
}
