using UnityEngine;

/// <summary>
/// Turns the pointer into SpriteButton messages by raycasting from this object's camera:
/// Highlight on press, Touched on release over the same object, Reset on release elsewhere.
/// </summary>
[System.Serializable]
public class TouchUI : MonoBehaviour {

	public float distance = 100;

	GameObject pressed;

	public void Update () {
		if (Input.GetMouseButtonDown(0)) {
			pressed = HitObject();
			if (pressed != null) pressed.SendMessage("Highlight", SendMessageOptions.DontRequireReceiver);
		}
		if (Input.GetMouseButtonUp(0) && pressed != null) {
			if (HitObject() == pressed) pressed.SendMessage("Touched", SendMessageOptions.DontRequireReceiver);
			else pressed.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
			pressed = null;
		}
	}

	GameObject HitObject () {
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, distance)) return hit.collider.gameObject;
		return null;
	}
}
