/*
 * Unity component holding one integer; its Start and Main methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CamSwitcher : MonoBehaviour {
	/// <summary>
	/// Being public, Unity serializes it and shows it in the Inspector.
	/// </summary>
	public int number;

	public void Start () {}

	public void Main () {}
}
