/*
 * On wake, sets the speed and start time of the object's default animation clip, either from the
 * fixed fields or, when random is set, from random values.
 */
using UnityEngine;

public class animControl : MonoBehaviour {
	public float speed = 1;
	public float offset;
	public bool random;
	public float maxSpeed = 1.5f;
	public float minSpeed = 0.5f;

	// Use this for initialization
	void Awake () {
		Reset();
	}

	void Reset(){
		float s;
		float o;

		s = random ? Random.Range(minSpeed,maxSpeed):speed;
		o = random ? Random.Range(0f,1f):offset;

		animation[animation.clip.name].speed = s;
		// Offset is a fraction of the clip length; for example, 0.25 on a 2-second clip starts
		// playback at 0.5 seconds.
		animation[animation.clip.name].time = Mathf.Lerp(0,animation[animation.clip.name].length,o);
	}
}
