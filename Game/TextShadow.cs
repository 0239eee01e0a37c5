/*
 * Every frame, copies this object's text and renderer visibility onto a shadow text mesh, in
 * LateUpdate so changes made during Update that frame are included.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TextShadow : MonoBehaviour
{
	public TextMesh thisTextMesh;

	public TextMesh shadow;

	public Renderer _renderer;

	public Renderer shadowRenderer;

	public TextShadow()
	{
	}

	public virtual void Start()
	{
		thisTextMesh = (TextMesh)GetComponent(typeof(TextMesh));
		_renderer = thisTextMesh.renderer;
		shadowRenderer = shadow.renderer;
	}

	public virtual void LateUpdate()
	{
		shadow.text = thisTextMesh.text;
		shadowRenderer.enabled = _renderer.enabled;
	}

	public static void Main()
	{
	}
}
