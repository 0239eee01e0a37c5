using UnityEngine;

//---------- takes an array of receiver objects and tells them to reset -------------

public class ResetRepeter : MonoBehaviour
{
	public GameObject[] receivers;
	
	void Start()
	{
	}
	
	void Reset()
	{
		// Receivers with no Reset method are passed over without an error.
		foreach(GameObject r in receivers)
			r.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
	}
}
