/*
 * Chooses this object's TextMesh text and character size from arrays indexed by the configured
 * language.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

[System.Serializable] public class Label : MonoBehaviour {
	
	public string[] label;
	public float[] size;
	
	public virtual void Start () {
		TextMesh tm = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		if (tm != null) {
			if (label.Length > 0)
				tm.text = label[(int)Config.info.language];
			// A size entry of 0 keeps the mesh's existing character size.
			if (size.Length > 0 && size[(int)Config.info.language] != 0)
				tm.characterSize = size[(int)Config.info.language];
		}
	}
	public virtual void Main () {
	}
}
