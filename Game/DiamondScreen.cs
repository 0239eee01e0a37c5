/*
 * Runs a timed reward sequence: wait 0.5 s and play the diamond sound, wait 0.5 s and count up
 * coins with a money sound, then wait 1 s and switch to Treasures if lastTreasures is above zero,
 * otherwise to Main.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DiamondScreen : MonoBehaviour {

	public int coins = 200;
	
	public IEnumerator Diamond () {
		yield return new WaitForSeconds(0.5f);
		MenuSounds.info.Diamond();
		yield return new WaitForSeconds(0.5f);
		CoinCounter.info.Count(coins);
		MenuSounds.info.GetMoney();
		yield return new WaitForSeconds(1);
		if (LoadBuffer.info.lastTreasures > 0 )StartCoroutine(MainMenu.info.SwitchScreen((int)MenuStates.Treasures, Direction.Left, Direction.Right));
		else StartCoroutine(MainMenu.info.SwitchScreen((int)MenuStates.Main, Direction.Left, Direction.Right));

	}
};
