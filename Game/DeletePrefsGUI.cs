/*
 * Draws a debug panel of IMGUI buttons, and the Menu key or F1 toggles it on and off. The buttons
 * wipe saved progress, flip the first three unlocks, reload scene 0, and add or remove coins and
 * keys through the shared UnlockManager, CoinCounter and MenuSounds singletons.
 */
using UnityEngine;

[System.Serializable]
public class DeletePrefsGUI : MonoBehaviour {
	
	
	public bool showGUI;

	
	public void Update () {
		if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.F1)) showGUI = !showGUI;
	}
		   
	 
	public void OnGUI () {
		if (!showGUI) return;
		
	    if (GUI.Button(new Rect(50, 60, 100, 50), "Reset")){
			// Reset clears every PlayerPrefs key and writes that to disk. It then resets
			// UnlockManager state and queues the Main menu state before reloading scene 0, so the
			// menu reopens on Main.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			showGUI = false;
			UnlockManager.info.ResetAll();
			LoadBuffer.info.nextMenuState = MenuStates.Main;
			Application.LoadLevel(0);
		}
		
		if (GUI.Button(new Rect(50, 120, 100, 50), UnlockManager.info.unlocks[0].unlocked ? "lock Hat" : "unlock Hat") ) {
			UnlockManager.info.SetUnlock(0, !UnlockManager.info.unlocks[0].unlocked);
		}
		
		if (GUI.Button(new Rect(50, 180, 100, 50), UnlockManager.info.unlocks[1].unlocked ? "lock Hook" : "unlock Hook")){
			UnlockManager.info.SetUnlock(1, !UnlockManager.info.unlocks[1].unlocked);
		}
		if (GUI.Button(new Rect(50, 240, 100, 50), UnlockManager.info.unlocks[2].unlocked ? "lock Leg" : "unlock Leg")){
			UnlockManager.info.SetUnlock(2, !UnlockManager.info.unlocks[2].unlocked);
		}
		// Restart reloads scene 0 and leaves saved data untouched.
		if (GUI.Button(new Rect(200, 60, 100, 50), "Restart")){

			Application.LoadLevel(0);
		}
		if (GUI.Button(new Rect(320, 60, 100, 50), "+$ 200")){
			CoinCounter.info.Add(200);
			MenuSounds.info.GetMoney();
		}
		if (GUI.Button(new Rect(320, 120, 100, 50), "-$ 200")){
			CoinCounter.info.Add(-200);
			MenuSounds.info.GetMoney();
		}
		if (GUI.Button(new Rect(320, 180, 100, 50), "Keys +3")){
			UnlockManager.info.SetConsumables((int)Consumables.Keys,3);
			MenuSounds.info.GetMoney();
		}
		if (GUI.Button(new Rect(320, 240, 100, 50), "Keys -3")){
			UnlockManager.info.SetConsumables((int)Consumables.Keys,- 3);
			MenuSounds.info.GetMoney();
		}
	}
}
