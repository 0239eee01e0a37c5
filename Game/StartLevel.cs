/*
 * On click, records the level index plus the shared offset in LoadBuffer, then loads scene 2.
 */
using UnityEngine;
 
public class StartLevel : MonoBehaviour {
 
	public int index;
	
	void Start(){
	}

	void Click () {
		LoadBuffer.info.chache = true;
		LoadBuffer.info.nextIndex = index+LoadBuffer.info.indexOffset;
		Application.LoadLevel (2);
	}
}
