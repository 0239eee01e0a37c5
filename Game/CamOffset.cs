using UnityEngine;

//---------- camera offset class that shifts the relative position of the camera -------------

public class CamOffset : MonoBehaviour
{
	public Transform thisTransform;
	public Vector3 defaultOffset;
	public Vector3 offset = new Vector3(0, 0, 1.5f);
	
	[System.NonSerialized]
	public static CamOffset info;
	
	void Awake()
	{
		info = this;
		thisTransform = transform;
		// The inspector default replaces the initializer at wake. Update reapplies offset every
		// frame so other scripts can change it through info.
		offset = defaultOffset;
	}
	
	void Update()
	{
		thisTransform.localPosition = offset;
	}
}
