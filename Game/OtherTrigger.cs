using UnityEngine;

/// <summary>
/// Passed with OnOtherTriggerEnter; `on` tells the receiver to start (true) or stop (false).
/// </summary>
public class TriggerEventArgs {
	public bool on;
}

/// <summary>
/// Sends OnOtherTriggerEnter to each receiver when the player enters this trigger.
/// </summary>
[System.Serializable]
public class OtherTrigger : MonoBehaviour {

	public GameObject[] receivers;
	public bool on = true;

	public virtual void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			foreach (GameObject r in receivers) {
				r.SendMessage("OnOtherTriggerEnter", new TriggerEventArgs { on = on }, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
