/*
 * An icon on the level-select screen. At Start it reads saved progress to show its lock, clear,
 * star and diamond state, and a click queues its level for loading.
 */
using UnityEngine;

[System.Serializable]
public class LevelIcon : MonoBehaviour {
	
	public int index = 2;
	public bool locked =true;
	public bool cleared = true;
	public bool diamond = true;
	public int numberStars;
	public Renderer[] stars;
	public Renderer clearIcon, diamondIcon;
	public Material lockMaterial;

	
	public void Start () {
		GetProgess();
		UpdateStars ();
		if (locked)GetComponent<Renderer>().material = lockMaterial;
		diamondIcon.enabled= diamond;
		clearIcon.enabled = cleared;

	}
	
	
	public void Click () {
		if (locked) return;
		// Loads the loading screen (scene 2) only if the target scene exists; nextIndex is stored
		// either way.
		if (Application.levelCount > index + LoadBuffer.info.indexOffset) {
			LoadBuffer.info.chache = true;
			Application.LoadLevel(2);
		}
		// Application.LoadLevel takes effect on the next frame, so nextIndex set here is already
		// in place when the loaded scene starts.
		LoadBuffer.info.nextIndex = index + LoadBuffer.info.indexOffset;
		
	}

	
	public void UpdateStars () {
		numberStars = Mathf.Clamp(numberStars,0, stars.Length); 
		foreach (Renderer r in stars) r.enabled = false;
		if (cleared)
		for (int i = 0; i <= numberStars; i ++) {
			if (i >= stars.Length) return;
			stars[i].enabled = i < numberStars;
		}
	}

	
	public void GetProgess () {
		int val = PlayerPrefs.GetInt("Level" + index);
		// The saved value for a level works as follows. Below 1, the next level stays locked. At 2
		// or more, the level counts as cleared, and each point above 2 is one star, up to three;
		// for example, 4 gives two stars. Level 1 is never locked.
		locked =   PlayerPrefs.GetInt("Level" + (index - 1)) < 1  && !(index == 1);
		if (Config.info.unlockAllLevels) locked = false; 
		cleared = val >= 2;
		numberStars =  Mathf.Clamp(val - 2,0,3);
		diamond = PlayerPrefs.GetInt("Dim" + index) == 1;

	}
};
