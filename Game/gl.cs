/*
 * Shows a hit popup at a world point, projected onto the GUI camera, with a random tilt, and hides
 * it after 2.2 seconds.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

[System.Serializable] public class gl : MonoBehaviour {
	
	[System.NonSerialized]
	public static gl info;
	
	public virtual void Awake () {
		info = this;
		// Kept hidden until Ouch enables it; info must be set before any Ouch call.
		transform.renderer.enabled = false;
	}
	
	public virtual IEnumerator Ouch(Vector3 pos) {
		renderer.enabled = true;
		Vector3 finalPos = HudControl.info.MainCam.WorldToScreenPoint(pos);
		transform.position = HudControl.info.GuiCam.camera.ScreenToWorldPoint(finalPos);
		float a = Random.Range(70, 110);
		Vector3 eur = transform.localEulerAngles; 
		eur.z = a; transform.localEulerAngles = eur;
		animation.Play();
		yield return new WaitForSeconds(2.2f);
		renderer.enabled = false;
	}
	
	public virtual void Main () {
	}
}
