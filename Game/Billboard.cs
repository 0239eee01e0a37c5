/*
 * Turns this object every frame to face cam, which defaults to Camera.main's transform, with
 * upVector as its up direction.
 */
using UnityEngine;
	
[System.Serializable]
public class Billboard : MonoBehaviour {

	public Transform cam;
	
	public Vector3 upVector = Vector3.up;
	
	private Transform thisTransform;

	
	public void Start () {
		if (cam == null) cam = Camera.main.transform;
		thisTransform = transform;
	}

	
	public void Update () {
		thisTransform.LookAt(cam, upVector);
	}
};
