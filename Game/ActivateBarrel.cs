/*
 * Keeps a set of barrel rigidbodies frozen until the player or another trigger event releases
 * them. It puts them back where they started whenever the object is re-enabled or sent Reset.
 * Awake records each barrel's local position and world rotation once. OnEnable restores those and
 * makes the bodies kinematic again.
 */
using UnityEngine;

//---------- barrel activator -------------

public class ActivateBarrel : MonoBehaviour
{
	public Rigidbody[] barrels;
	private Vector3[] startPositions;
	private Quaternion[] startRotations;

	void Awake ()
	{
		startPositions = new Vector3[barrels.Length];
		startRotations = new Quaternion[barrels.Length];
		
		// This must happen here, because Unity calls OnEnable right after Awake and ResetPosition
		// reads these arrays.
		BufferPositions();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
			SwitchOff(false);
	}
	
	void OnOtherTriggerEnter(TriggerEventArgs e)
	{
		SwitchOff(false);
	}
	
	void OnEnable() 
	{
		ResetPosition();
		SwitchOff(true);
	}
	
	void SwitchOff (bool s) 
	{
		foreach(Rigidbody barrel in barrels)
			barrel.isKinematic = s;
	}
	
	void ResetPosition ()
	{
		int i = 0;
		foreach(Rigidbody barrel in barrels)
		{
			barrel.transform.localPosition = startPositions[i];
			barrel.transform.rotation = startRotations[i];
			i++;
		}
	}
	
	void Reset ()
	{
		ResetPosition();
	}
	
	void BufferPositions ()
	{
		int i = 0;
		foreach(Rigidbody barrel in barrels)
		{
			startPositions[i] = barrel.transform.localPosition;
			startRotations[i] = barrel.transform.rotation;
			i++;
		}
	}
}
