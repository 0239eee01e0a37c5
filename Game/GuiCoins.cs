using UnityEngine; using System.Collections; using System.Collections.Generic;

/// <summary>
/// HUD coins that appear where a coin was collected and fly to the coin counter. Coins are made
/// from `coinPrefab` under this object and reused once hidden.
/// </summary>
[System.Serializable] public class GuiCoins : MonoBehaviour {

	public Transform coinPrefab;
	public Transform target;
	public float flyTime = 0.4f;
	/// <summary>
	/// Floats the new coin count up from the counter when a coin arrives.
	/// </summary>
	public FloatingNumber number;

	[System.NonSerialized]
	public static GuiCoins info;

	List<Transform> coins = new List<Transform>();

	public virtual void Awake () {
		info = this;
	}

	public virtual void SpawnCoin (Vector3 worldPoint, float delay) {
		StartCoroutine(Fly(worldPoint, delay));
	}

	IEnumerator Fly (Vector3 worldPoint, float delay) {
		if (delay > 0) yield return new WaitForSeconds(delay);
		Transform coin = GetCoin();
		// Mapped as HudControl.Ouch does, but kept at the counter's depth.
		Vector3 p = HudControl.info.MainCam.WorldToScreenPoint(worldPoint);
		Vector3 start = HudControl.info.GuiCam.ScreenToWorldPoint(p);
		start.z = target.position.z;
		coin.position = start;
		float t = 0;
		while (t < 1) {
			t += Time.deltaTime / flyTime;
			coin.position = Vector3.Lerp(start, target.position, t);
			yield return null;
		}
		coin.gameObject.SetActive(false);
		if (number != null) StartCoroutine(number.Float(GameStats.info.coins));
	}

	Transform GetCoin () {
		foreach (Transform c in coins) {
			if (!c.gameObject.activeSelf) {
				c.gameObject.SetActive(true);
				return c;
			}
		}
		Transform coin = (Transform)Instantiate(coinPrefab);
		coin.parent = transform;
		coins.Add(coin);
		return coin;
	}
}
