using UnityEngine;

//---------- a simple class for modifying the speed of an animation. Probably redundant given the existing animation controller-------------

public class AnimSpeed : MonoBehaviour
{
	public float speed  = 1f;

	void Start()
	{
		// Only the Animation's default clip is affected, so one must be assigned.
		animation[animation.clip.name].speed = speed;
	}
}
