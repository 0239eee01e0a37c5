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
	
	/// <summary>
	/// Drags the camera by the touch velocity, then clamps y to minY..maxY; arrows show only when
	/// there is room to scroll that way.
	/// </summary>
	public virtual void Update() {
		upperArrow.show = (cam.position.y < maxY);
		lowerArrow.show = (cam.position.y > minY);
		// Input is accepted only while this list's menu screen is active.
		touchUI.enabled = MainMenu.info.currentScreen == activeState;
		var newY = cam.position.y - TouchControl.info.velocity.y * scrollSpeed * Time.deltaTime;
		var pos = cam.position; pos.y = newY; cam.position = pos;
		var l = Mathf.Clamp(cam.position.y, minY, maxY);
		var pp = cam.position; pp.y = l; cam.position = pp;
	}
	
	/// <summary>
	/// Scrolls at autoScrollSpeed for autoScrollTime scaled by scrolltime, and stops early when the
	/// user touches.
	/// </summary>
	public virtual IEnumerator AutoScroll(bool up) {
		float t = 0;
		while (t < autoScrollTime) {
			if (up) {
				var zY = cam.position.y - Time.deltaTime * autoScrollSpeed;
				var y1 = cam.position;
				y1.y = zY; cam.position = y1;
			}
			else {
				var y = cam.position.y + Time.deltaTime * autoScrollSpeed;
				var y2 = cam.position;
				y2.y = y; cam.position = y2;
			}
			t += (Time.deltaTime / scrolltime);
			yield return null;
			if (TouchControl.info.onTouch) {
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns to the top of the list.
	/// </summary>
	public virtual void Reset() {
		var y = maxY; 
		var v = cam.position; v.y = y;
		cam.position = v;
	}
	
	public virtual void Main () {
	}
}
