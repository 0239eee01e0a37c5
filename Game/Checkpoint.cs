using UnityEngine;

/// <summary>
/// The first time the player enters, the player respawns here from then on, the clock is reset to
/// this time on respawn, and the HUD shows the checkpoint.
/// </summary>
[System.Serializable]
public class Checkpoint : MonoBehaviour {

	bool reached;

	public virtual void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && !reached) {
			reached = true;
			CharControl.info.spawnPoint = transform;
			GameManager.info.checkpointTime = GameStats.info.time;
			HudControl.info.Checkpoint();
		}
	}
}
