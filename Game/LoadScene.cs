using UnityEngine;
using System.Collections;

//---------- will load a level after a delay -------------

public class LoadScene : MonoBehaviour
{
	public int index;
	public float delay;
	
	void Start()
	{
		StartCoroutine(Load());
	}
	
	IEnumerator Load()
	{
		// WaitForSeconds uses scaled time, so a zero timeScale holds the load indefinitely.
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(index);
	}
}
