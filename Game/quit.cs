/*
 * Draws a QUIT button low on the left of the screen; pressing it asks GameManager to quit.
 */
using System;
using UnityEngine;

[System.Serializable]
public class quit : MonoBehaviour
{
	public quit()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		if (GUI.Button(new Rect(50f, Screen.height / 2 + Screen.height / 3, 50f, 80f), "QUIT"))
		{
			GameManager.info.Quit();
		}
	}

	public static void Main()
	{
	}
}
