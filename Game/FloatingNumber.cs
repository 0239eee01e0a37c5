/*
 * Shows a number that rises and fades out. Start hides the text and records its local position, so
 * Float must run after Start. Float resets that position and sets the text. Over two seconds it
 * moves up by speed units per second while alpha falls linearly, for example to 0.5 at t = 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FloatingNumber : MonoBehaviour {

	public float speed = 1;
	private TextMesh text;
	private float t;
	private Transform thisTransform;
	private Vector3 startPos;
	
	
	public void Start () {
		text = (TextMesh)GetComponent(typeof(TextMesh));
		thisTransform = transform;
		Color c = text.color;
		c.a = 0;
		text.color =c;
		startPos = thisTransform.localPosition;
	

	
	}

	
	public IEnumerator Float(int txt) {
		t = 0;
		text.text = string.Empty + txt;
		Color c = text.color;
		c.a = 1;
		text.color =c;
		thisTransform.localPosition = startPos; 

		while (t < 2) {
			Vector3 pos = thisTransform.position;
			pos.y = thisTransform.position.y + Time.deltaTime * speed;
			thisTransform.position = pos;
			c = text.color;
			c.a = Mathf.Lerp(1, 0,t / 2);
			text.color =c;
			t += Time.deltaTime;
			yield return null;
		}

		
	}
};
