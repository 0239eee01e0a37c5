using UnityEngine;

/// <summary>
/// Tells its target (set by AudioEnabler) that the player entered, passing itself so the target
/// knows which of its triggers it was.
/// </summary>
public class AudioTrigger : MonoBehaviour {

	public GameObject target;

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player") {
			target.SendMessage("OnAudioTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
