/*
 * Serializable pair of 2D corners, a minimum and a maximum.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

[System.Serializable] public class Boundary {
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
