/*
 * Click saves the chosen language as an int under the "language" player preference, sets the menu
 * to open on Main, and reloads scene 0.
 */
using System;
using UnityEngine;
[Serializable]
public class SwitchLanguage : MonoBehaviour
{
	public Languages language;
	
	public void Start()
	{
	}

	public void Click()
	{
		PlayerPrefs.SetInt("language", (int)language);
		LoadBuffer.info.nextMenuState = MenuStates.Main;
		Application.LoadLevel(0);
	}
}
