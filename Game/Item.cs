/*
 * A pickup that spins while visible and, when the player touches it, hides itself and applies its
 * effect through the static Collect. Reset re-arms it, and ValidateItem decides from distance
 * windows and a random chance whether it appears this time. Disable hides the item and turns off
 * its collider but leaves the object active, so it can be reused. AttractMe pulls the item toward
 * a target before disabling it, and sets attracted so that slow motion is skipped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Item : MonoBehaviour {

	public bool always = true, slowMotion;
	public int chance = 100;
	public int[] minDistance, maxDistance;
	public int points = 10, lives;
	public ItemType type;
	public int spinDistance = 100;
	public bool spin;
	public float speed = 360;
	public Transform objToSpin, cam;
	private Transform thisTransform;
	private MeshRenderer objRenderer;
	Vector3 startPosition, startScale;
	bool spinnMe;
	float dist;
	Collider _collider;
	public bool attracted;

	
	public void Awake () {

		objRenderer = (MeshRenderer)objToSpin.renderer;
		_collider = collider;
		thisTransform = transform;
		startPosition = thisTransform.localPosition;
		startScale = thisTransform.localScale;
		// Random.Range with int arguments excludes the upper bound, so each item starts at a yaw
		// of 0 to 179 degrees.
		int r = Random.Range (0, 180);
		Vector3 angles = objToSpin.localEulerAngles;
		angles.y = r;
		objToSpin.localEulerAngles = angles;

	}

	
	public void Start () {
		if (Config.info.noCoins) gameObject.SetActive (false);
		spinnMe = true;
		if (cam == null) cam = Camera.main.transform;

	}
	
	
	public void FixedUpdate () {
		if (objRenderer.isVisible) Spin ();
	}
	
	
	public void OnTriggerEnter (Collider other) {
		// && binds tighter than ||, so a Player collects only outside balanceMode, while a PlayerB
		// always collects. The check on the disabled collider keeps a second trigger from
		// collecting the same item twice.
		if(other.tag == "Player" && !CharControl.info.balanceMode || other.tag == "PlayerB") {
			if (!_collider.enabled) return;
			Disable();
			if (slowMotion && !attracted) GameManager.info.SlowMotion();
			Collect(type,thisTransform.position, points);
		}
	}
	
	
	public void Spin  () {
		objToSpin.Rotate(Vector2.up, Time.deltaTime * speed);		
	}
	
	
	public static IEnumerator MultiCollect (Transform t, int num) {
		// The multiplier is read once, so each of the num steps adds the same raw amount, one step
		// every 0.05 s.
		int multipl = GameStats.info.multi;
		while (num > 0) {
			GameStats.info.SetCoinsRaw(multipl);
			CharControl.info.AddEnergy(0.05f);
			GuiCoins.info.SpawnCoin(t.position + Vector3.up, 0);
			SoundFx.info.Coin();
			num --;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	
	public static void Collect(ItemType ty, Vector3 p, int val) {
		
		if (ty == ItemType.Coin) {
			GameStats.info.SetCoins(1);
			CharControl.info.AddEnergy(0.05f);
			GuiCoins.info.SpawnCoin(p,0);
			SoundFx.info.Coin();
		} else if (ty == ItemType.BigCoin){
			GameStats.info.SetCoins(val);
			CharControl.info.AddEnergy(0.5f);
			HudControl.info.ShowText ("+" + (val * GameStats.info.multi),1.5f);
			GuiCoins.info.SpawnCoin(p,0.5f);
			SoundFx.info.BigCoin();
		} else if (ty == ItemType.Diamond){
			GameStats.info.diamond = true;
			GameStats.info.SetCoins(val);
			HudControl.info.ShowText ("+" + (val * GameStats.info.multi),1.5f);
			CharControl.info.AddEnergy(1);
			HudControl.info.ShowDiamond();
			SoundFx.info.Treasure();
			
		} else  if (ty == ItemType.Treasure) {
			// Treasures stop counting at three, and any further ones give nothing.
			if (GameStats.info.treasures == 3) return;
			CharControl.info.AddEnergy(1);
			GameStats.info.treasures ++;
			SoundFx.info.Treasure();
			HudControl.info.ShowTreasure();
			
		} if (ty == ItemType.Magnet) {
			GameStats.info.Magnet();
			HudControl.info.ShowMagnet();
			SoundFx.info.Magnet();
		} else if (ty == ItemType.Live) {
			GameStats.info.lives ++;
			HudControl.info.ShowHeart ();
			SoundFx.info.Magnet();
		} else if (ty == ItemType.Key) {
			GameStats.info.keys ++;
			HudControl.info.ShowKey ();
			SoundFx.info.Key();
		}
	}
	
	
	public void Disable () {
		objRenderer.enabled = false;
		_collider.enabled = false;
		thisTransform.localPosition = startPosition;
		thisTransform.localScale = startScale;
	}
	
	
	public void Reset () {
		attracted = false;
		thisTransform.localPosition = startPosition;
		thisTransform.localScale = startScale;
		objRenderer.enabled = true;
		_collider.enabled = true;
		if (!ValidateItem()) Disable();
	}
	
	
	public bool ValidateItem () {
		int i = 0;
		bool r = false;
		
		foreach (int dis in minDistance) {
			// A window matches when distance lies strictly between minDistance[i] and
			// maxDistance[i]; a max of 0 means no upper limit. maxDistance must be at least as
			// long as minDistance.
			if (dis < GameStats.info.distance) if (maxDistance[i] > GameStats.info.distance || maxDistance[i]  == 0) r = true;
			i ++;
		}
		
		if (minDistance.Length == 0 || always) r = true;

		if (r) {
			// ch runs from 0 to 100 inclusive, so chance 30 keeps the item on 31 of 101 rolls, and
			// chance 0 always drops it.
			int ch = Random.Range (0,101);
			if (chance < ch || chance == 0 ) r = false;
		}
		return r;
	}

	
	public IEnumerator AttractMe (Transform tr) {
		attracted = true;
		float w = 0;
		Vector3 pos = thisTransform.position;
		while (w <= 1 ) {
			thisTransform.position = Vector3.Lerp(pos,tr.position, w);
			thisTransform.localScale = Vector3.Lerp(startScale, startScale * 0.5f, w);
			// w grows by 2 per second, so the pull lasts about 0.5 s. The start point is fixed,
			// but the target's position is read again each frame.
			w += Time.deltaTime * 2f;
			yield return null;
		}
		Disable();
	}
};
