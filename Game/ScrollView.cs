/*
 * Scrolls a menu camera vertically from touch velocity while keeping it within minY–maxY, and can
 * also auto-scroll for a short time.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
using Holoville.HOTween;

[System.Serializable] public class ScrollView : MonoBehaviour {

	public float scrollSpeed = 20;
	public float scrolltime = 0.5f;
	public float stepSize = 28;
	public float autoScrollSpeed = 250;
	public float autoScrollTime = 0.5f;
	public TouchUI touchUI;
	public Transform cam;
	
	public MenuStates activeState;
	public SpriteButton upperArrow;
	public SpriteButton lowerArrow;
	
	public float minY = -100;
	public float maxY = 1;

    public virtual void Start() {
		HOTween.Init(false, false, true);
		HOTween.EnableOverwriteManager(true);		
	}
	
	public virtual void Update() {
		// Each arrow shows only when there is room left to scroll in its direction.
		upperArrow.show = (cam.position.y < maxY);
		lowerArrow.show = (cam.position.y > minY);
		touchUI.enabled = MainMenu.info.currentScreen == activeState;
		var newY = cam.position.y - TouchControl.info.velocity.y * scrollSpeed * Time.deltaTime;
		var pos = cam.position; pos.y = newY; cam.position = pos;
		// Clamping after the move keeps the camera inside minY–maxY whatever the touch speed.
		var clamped = cam.position; clamped.y = Mathf.Clamp(cam.position.y, minY, maxY); cam.position = clamped;
	}
	
	public virtual IEnumerator AutoScroll(bool up) {
		float t = 0;
		// t advances by deltaTime/scrolltime, so the run lasts autoScrollTime·scrolltime seconds,
		// 0.25 s with the defaults. A true up lowers y, and a new touch stops the run early;
		// Update applies the clamp.
		while (t < autoScrollTime) {
			if (up) {
				var pos = cam.position;
				pos.y = cam.position.y - Time.deltaTime * autoScrollSpeed; cam.position = pos;
			}
			else {
				var pos = cam.position;
				pos.y = cam.position.y + Time.deltaTime * autoScrollSpeed; cam.position = pos;
			}
			t += (Time.deltaTime / scrolltime);
			yield return null;
			if (TouchControl.info.onTouch) {
				break;
			}
		}
	}
	
	public virtual void Reset() {
		var v = cam.position; v.y = maxY;
		cam.position = v;
	}
	
	public virtual void Main () {
	}
}
