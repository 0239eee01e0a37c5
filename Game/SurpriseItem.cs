/*
 * Decides what an item box holds in Reset and hands it to the player in Surprise. Coins go through
 * Item.MultiCollect with qty. Any other content is collected once, one unit above the player.
 */
using System;
using UnityEngine;
[Serializable]
public class SurpriseItem : MonoBehaviour
{
	public ItemType content;
	public int qty = 1;
	public bool randomType;
	public ItemType[] rand;
    
	public bool randomQ;
	public int qrFrom;
	public int qrTo;
	public int chance = 100;

	public void Start()
	{
		Reset();
	}

	public void Surprise(Vector3 p)
	{
		// The shown text is qty times the game's multi value; for example, qty 3 with multi 2
		// shows "+6".
		if (content == ItemType.Coin && qty > 0) HudControl.info.ShowText("+" + qty * GameStats.info.multi, 1.5f);
		if (content == ItemType.Coin) StartCoroutine(Item.MultiCollect(GameManager.info.player, qty)); else Item.Collect(content, GameManager.info.player.position + (Vector3)(Vector2.up *1), 1);
	}

	public void Reset()
	{
		if (randomType && rand.Length > 0) content = rand[UnityEngine.Random.Range(0, rand.Length)];
		// Random.Range with ints excludes the upper bound, so qrFrom 1 and qrTo 5 give 1 to 4.
		if (randomQ) qty = UnityEngine.Random.Range(qrFrom, qrTo);
		// Non-coin content is always set to a quantity of 1, and a randomized qty only matters for
		// coins.
		if (content != ItemType.Coin) qty = 1;
		// A failed chance roll sets qty to 0, so a coin box shows no text and collects zero coins.
		if (!MyTools.Chance(chance)) qty = 0;
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position + Vector3.up * 1.6f, "frage.png");	
	}
}
