/*
 * On start, shows the stored BestScore preference in a text mesh, or leaves it blank when that
 * score is zero or less.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SetRecord : MonoBehaviour
{
	public TextMesh tm;

	public SetRecord()
	{
	}

	public virtual void Start()
	{
		int bestScore = PlayerPrefs.GetInt("BestScore");
		if (bestScore > 0)
		{
			tm.text = string.Empty + bestScore;
		}
		else
		{
			tm.text = string.Empty;
		}
	}

	public static void Main()
	{
	}
}
