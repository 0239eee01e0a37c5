/*
 * Spins a loading indicator: this object turns around its z axis and other around its y axis, both
 * at 300 degrees per second. After 2 s it loads LoadBuffer.info.nextIndex, asynchronously when pro
 * is set; if LoadBuffer.info is null, nothing loads.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class LoadingScreen : MonoBehaviour {

	public Transform thisTransform;
	public Transform other;
	public bool pro;

	
	public void Start () {
		thisTransform = transform;
		StartCoroutine(LoadLevel());
	}

	
	public void Update () {
		thisTransform.Rotate(Vector3.forward * Time.deltaTime * -300);
		if (other != null) other.Rotate(Vector3.up * Time.deltaTime * 300);
	}

	
	public IEnumerator LoadLevel () {
			yield return new WaitForSeconds(2);
			if (LoadBuffer.info != null)
			if (pro) Application.LoadLevelAsync(LoadBuffer.info.nextIndex);
			else Application.LoadLevel(LoadBuffer.info.nextIndex);
	
	}
};
