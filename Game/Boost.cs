using UnityEngine;

//---------- pad class that temporarily boosts the players movement -------------

public class Boost : MonoBehaviour
{
	public float power = 20f;
	public float time = 1f;
	
	void OnTriggerEnter(Collider other)
	{
		// The coroutine runs on this pad, so deactivating the pad stops it.
		if(other.tag == "Player")
			StartCoroutine(CharControl.info.Boost(power, time));
	}
}
