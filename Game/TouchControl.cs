using UnityEngine;
using System.Collections;

/// <summary>
/// Reads the pointer (a touch arrives as the mouse) once per frame into flags for the player and
/// the menu. Swipes are judged on release; screen y grows upward.
/// </summary>
[System.Serializable]
public class TouchControl : MonoBehaviour {

	/// <summary>
	/// Shortest drag that counts as a swipe, as a fraction of the screen height.
	/// </summary>
	public float swipeDistance = 0.08f;
	/// <summary>
	/// Longest time in seconds between two presses of a double tap.
	/// </summary>
	public float doubleTapTime = 0.3f;

	public bool onTouch;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool doubleTap;
	/// <summary>
	/// Pointer movement while held, in screen heights per second.
	/// </summary>
	public Vector2 velocity;

	[System.NonSerialized]
	public static TouchControl info;

	bool pressed;
	bool blocked;
	Vector2 pressPos;
	Vector2 lastPos;
	float lastTapTime = -10;

	public void Awake () {
		info = this;
	}

	public void Update () {
		Clear();
		if (blocked) return;
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			pressed = true;
			pressPos = pos;
			lastPos = pos;
			// A third quick press starts a new pair instead of giving a second double tap.
			if (Time.time - lastTapTime < doubleTapTime) {
				doubleTap = true;
				lastTapTime = -10;
			} else {
				lastTapTime = Time.time;
			}
		}
		if (Input.GetMouseButton(0) && pressed) {
			onTouch = true;
			// No movement is measured while time stands still (pause).
			if (Time.deltaTime > 0) velocity = (pos - lastPos) / Screen.height / Time.deltaTime;
			lastPos = pos;
		}
		if (Input.GetMouseButtonUp(0) && pressed) {
			pressed = false;
			Vector2 d = pos - pressPos;
			if (d.magnitude > swipeDistance * Screen.height) {
				if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) {
					right = d.x > 0;
					left = !right;
				} else {
					up = d.y > 0;
					down = !up;
				}
			}
		}
	}

	void Clear () {
		onTouch = up = down = left = right = doubleTap = false;
		velocity = Vector2.zero;
	}

	/// <summary>
	/// Clears everything and ignores the pointer until it is released, so a touch held through a
	/// respawn does not act afterwards.
	/// </summary>
	public IEnumerator Reset () {
		blocked = true;
		pressed = false;
		lastTapTime = -10;
		Clear();
		while (Input.GetMouseButton(0)) yield return null;
		blocked = false;
	}
}
