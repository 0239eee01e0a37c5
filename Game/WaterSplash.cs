/*
 * Emits splash particles for time seconds after Awake, then stops emitting, while every frame
 * keeping the object just above the ocean height taken from ParticleFx.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WaterSplash : MonoBehaviour
{
	public float time;

	private float t;

	private Transform thisTransform;

	public WaterSplash()
	{
		time = 1f;
	}

	public virtual void Awake()
	{
		thisTransform = base.transform;
		thisTransform.particleEmitter.emit = true;
		t = Time.time;
	}

	public virtual void Update()
	{
		thisTransform.position = new Vector3(thisTransform.position.x, ParticleFx.info.ocean.position.y + 0.01f, thisTransform.position.z);
		if (Time.time > t + time)
		{
			thisTransform.particleEmitter.emit = false;
		}
	}

	public static void Main()
	{
	}
}
