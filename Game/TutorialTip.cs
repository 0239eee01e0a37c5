using UnityEngine;

/// <summary>
/// Shows its text when the player enters, unless the tip was closed with "don't show again"
/// (HudControl saves that as "tut_"+id).
/// </summary>
[System.Serializable]
public class TutorialTip : MonoBehaviour {

	public string text;
	public int id;

	public virtual void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && !PlayerPrefs.HasKey("tut_" + id)) {
			HudControl.info.ShowTut(text, id);
		}
	}
}
