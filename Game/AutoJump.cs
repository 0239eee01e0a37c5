/*
 * Launches the player when they enter the trigger, optionally holds the camera back for a moment,
 * and plays a chosen sound. A one-second cooldown stops repeat launches.
 */
using UnityEngine;
using System.Collections;

//---------- pad class that propels the player upward. Also optionally pauses the camera -------------

public class AutoJump : MonoBehaviour
{
	public bool pauseCam;
	public float duration = 0.8f;
	public bool inheritY;
	public float threshold;
	public Vector2 power ;
	public JumpSounds sound;
	public bool debug;
	
	private bool ready;

	void Start ()
	{
		ready = true;
	}
	
	void OnTriggerEnter(Collider other)
	{

		if(other.tag == "Player" && ready)
		{ 
			Vector3 velocity = CharControl.info.controller.velocity;
			
			// The cooldown starts before the speed check, so a player entering too slowly still
			// uses up this activation for one second.
			ready = false;
			StartCoroutine(Reset());
			
			if(velocity.x < threshold)return;
			// With inheritY, current vertical speed is added: falling at -3 with power.y 10 gives
			// a launch of 13.
			StartCoroutine(CharControl.info.MegaJump(!inheritY? power.y : Mathf.Abs(velocity.y) + power.y , power.x));
			if(pauseCam)StartCoroutine(TpCamera.info.Pause(duration , 0.3f , 0.3f));
			// The other components on this GameObject receive OnAutoJump; none is required to
			// handle it.
			SendMessage("OnAutoJump" ,SendMessageOptions.DontRequireReceiver);
			
			PlaySound();
		}
	}
	
	void PlaySound()
	{
		switch(sound)
		{
			case JumpSounds.JumpPad:
			SoundFx.info.JumpPad();
			break;
			
			case JumpSounds.PlayerJump:
			SoundFx.info.Jump();
			break;
			
			case JumpSounds.SpringBoard:
			SoundFx.info.SpringBoard(0);
			break;
		}
	}
	
	IEnumerator Reset ()
	{
		yield return new WaitForSeconds(1);
		ready = true;
	}
}
