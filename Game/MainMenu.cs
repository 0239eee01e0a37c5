/*
 * The menu controller, reachable through the static info field that Awake sets. screens is indexed
 * by MenuStates values, and the starting state comes from LoadBuffer. Escape and TouchControl
 * swipes drive the transitions, and each one sends ScreenOut to the old screen and ScreenIn to the
 * new one with a direction. currentScreen is what every later transition and Escape check reads.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class MainMenu : MonoBehaviour {

	
	public GameObject[] screens;
	public MenuStates currentScreen;
	public bool confirmQuit;
	[NonSerialized]
	public static MainMenu info;
	private bool start;
	public GameObject AdBanner;

	
	public void Awake () {
		info = this;
		start = true;

	}

	
	public void Start () {
		currentScreen =  LoadBuffer.info.nextMenuState;
		AdBanner = GameObject.Find("AdMobBanner");
		// The banner is looked up by name and told to hide; if nothing receives the message, it is
		// ignored.
		if (AdBanner != null) AdBanner.SendMessage ("Hide", SendMessageOptions.DontRequireReceiver);
	}

	
	public void Update () {
		// Starts the intro once; ShowScreen clears start before its 0.5 s wait.
		if (start) StartCoroutine(ShowScreen());
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (currentScreen != MenuStates.Win) {
				if (currentScreen != MenuStates.Main) StartCoroutine(SwitchScreen((int)MenuStates.Main,Direction.Right,Direction.Left));
				else StartCoroutine(ConfirmBox.info.Show(ConfirmDiags.Quit, ConfirmOptions.QuitGame, ConfirmOptions.Chancel));
			}
		}
		if (TouchControl.info.left) SwipeScreen(Direction.Left);
		if (TouchControl.info.right) SwipeScreen(Direction.Right);
	}

	
	public IEnumerator SwitchScreen (	int index,  Direction selfDir,  Direction otherDir ) {
		confirmQuit = false;
		// currentScreen changes only after a one-frame yield, so during that frame Escape and
		// swipes still act on the old screen.
		if (screens[(int)currentScreen] != null) screens[(int)currentScreen].SendMessage("ScreenOut", selfDir, SendMessageOptions.DontRequireReceiver);
		if (screens[index] != null) screens[index].SendMessage("ScreenIn", otherDir, SendMessageOptions.DontRequireReceiver);
		yield return null;
		currentScreen = (MenuStates)index;
	}

	
	public IEnumerator ShowScreen () {
		confirmQuit = false;
		if (start) {
			start = false;
			yield return new WaitForSeconds(0.5f);
		}
		screens[(int) currentScreen].SendMessage("ScreenIn", Direction.Left, SendMessageOptions.DontRequireReceiver);
	}

	
	public void SwipeScreen (	 Direction d ) {
		confirmQuit = false;
		// The current screen must carry a ScreenTransition. Its canSwLeft and canSwRight flags
		// gate the swipe, and swipeLeft and swipeRight name the destination. A left swipe brings
		// the new screen in from the right, and a right swipe brings it in from the left.
		ScreenTransition scr =  (ScreenTransition)screens[(int) currentScreen].GetComponent(typeof(ScreenTransition));
		if (d == Direction.Left && scr.canSwLeft || d == Direction.Right && scr.canSwRight) {
			scr.ScreenOut(d);
			if (d == Direction.Left) {
				screens[(int) scr.swipeLeft].SendMessage("ScreenIn", Direction.Right, SendMessageOptions.DontRequireReceiver);
				currentScreen = scr.swipeLeft;
			}
			if (d == Direction.Right) {
				screens[(int) scr.swipeRight].SendMessage("ScreenIn", Direction.Left, SendMessageOptions.DontRequireReceiver);
				currentScreen = scr.swipeRight;
			}	
		}
	}

	
	public void SetBool ( bool b ) {
		confirmQuit = !confirmQuit;
	}


}
