/*
 * Drives the in-game overlay from shared game state and from calls made by the rest of the game.
 * Awake records the resting position and scale of each popup icon, and Start raises the treasure
 * icons before any popup is shown. Update refreshes counters, timers and the energy bar every
 * frame from GameStats, LevelSettings and CharControl. ShowIcon moves an icon to midPoint, waits,
 * and then tweens it back to its recorded rest state. Pause, Resume and the tutorial methods move
 * panels between local y 0 and the parked y 5, and share one fade plane whose alpha they drive.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
using Holoville.HOTween;

[System.Serializable]
public class HudControl : MonoBehaviour {
	
	public Camera MainCam;
	public Camera GuiCam;
	public Transform fadePlane;
	public bool updateEnergyBar = false;
	
	public Transform energyBar;
	public Transform energyLimit;
	
	public Transform ouch;
	public Transform bonus;
	public TextMesh text;
	public TextMesh textShadow;
	public Transform bonusB;
	public TextMesh textB;
	public TextMesh textShadowB;
	
	public TextMesh scoreText;
	public TextMesh bestScoreText;
	public TextMesh coinsText;
	public TextMesh DistanceText;
	public TextMesh timeText;
	public TextMesh timeRemainingText;
	public TextMesh multiText;
	public Transform multi;
	
	public Transform balance;
	public Transform magnet;
	public Renderer magnetRenderer;
	public Transform key;
	public Renderer keyRenderer;
	public Transform heart;
	public Renderer heartRenderer;
	
	public Renderer keyIcon;
	public TextMesh keyCounter;
	
	public Transform[] trasures;
	public Transform diamond;
	public Renderer diamondRenderer;
	
	public Transform checkpoint;
	public Transform midPoint;

	/// <summary>
	/// Rest positions and X scales captured in Awake; ShowIcon tweens popups back to these after
	/// each display.
	/// </summary>
	Vector3 magRestPos;
	float magRestScale;
	Vector3 keyRestPos;
	float keyRestScale;
	Vector3 textRestPos;
	float textRestScale;
	Vector3 textRestPosB;
	float textRestScaleB;
	Vector3 dimRestPos;
	float dimRestScale;
		
	public Transform progressStart;
	public Transform progressEnd;
	public Transform progress;
	public Transform pause;
	public Transform dead;
	public Transform useLives;
	public Animation useLivesAnim;
	public float useLivesSpeed = 2;
	public TextMesh useLivesText;
	
	public Transform tutorial;
	public TextMesh tutText;
	public Transform tutImage;
	public Renderer tutCheckbox;

	public bool batchUI = false;
	public Texture2D[] sprites;
	public Transform[] spritesMeshes;
	public Material spriteMaterial;
	
	bool tut = false;
	int lastTutId = -1;
	bool tutToggle = false;
	
	Vector3[] tresStartPos;
	float[] tresStartScale;
	
	/// <summary>
	/// Set in Awake, so other scripts reach the most recently woken instance through this.
	/// </summary>
	[System.NonSerialized]
	public static HudControl info;
	Renderer balRenderer;
	Renderer balParentRenderer;
	/// <summary>
	/// Shared by every Blink call, so only one blink runs at a time across the magnet and the
	/// multiplier.
	/// </summary>
	bool bl;

	/// <summary>
	/// Index of the next treasure icon to reveal; ShowTreasure advances it by one per call.
	/// </summary>
	public int activeTreasures = 0;
	public float fadeOnPause = 0;
	
	public virtual void Awake () {
		info = this;
		if (batchUI) MergeMaterials();
		if (fadePlane != null) {
			// The fade plane starts fully opaque, so a later FadeIn reveals the scene.
			var fCol = fadePlane.renderer.material.color; fCol.a = 1;
			fadePlane.renderer.material.color = fCol;
			fadePlane.renderer.enabled = true;
		}
		balRenderer = balance.renderer;
		balParentRenderer = balance.parent.renderer;
		// Tutorial and pause panels are parked at local y 5; ShowTut and ShowPause bring them to
		// 0.
		tutorial.localPosition = new Vector3(tutorial.localPosition.x, 5, tutorial.localPosition.z);
		pause.localPosition = new Vector3(pause.localPosition.x, 5, pause.localPosition.z);
		
		useLives.gameObject.SetActive(false);
		
		if (tutText == null) tutText = (TextMesh)tutorial.GetComponentInChildren(typeof(TextMesh));
		
		magRestPos = magnet.position;
		magRestScale = magnet.localScale.x;
		textRestPos = bonus.position;
		textRestScale = bonus.localScale.x;
		textRestPosB = bonusB.position;
		textRestScaleB = bonusB.localScale.x;
		keyRestPos = key.position;
		keyRestScale = key.localScale.x;
		dimRestPos = diamond.position;
		dimRestScale = diamond.localScale.x;
		diamondRenderer.enabled = false;
	}
	
	public virtual void Start () {
		SetupTreasues();
		// The overwrite manager makes a new tween on the same property replace a running one, so
		// repeated ShowIcon calls don't fight.
		HOTween.Init(false, false, true);
		HOTween.EnableOverwriteManager(true);
		var v = energyLimit.localScale; 
		// The limit marker's X scale equals the configured action limit, on the same 0–1 scale as
		// the energy bar.
		v.x = Config.info.player.energyActionLimit; 
		energyLimit.localScale = v;
	}
	
	public virtual void Update () {
		if (tut) {
			var o = tutCheckbox.material.mainTextureOffset; o.x = (tutToggle) ? 0.5f : 0;
			tutCheckbox.material.mainTextureOffset = o;
		}
		
		if (updateEnergyBar) {
			// The bar eases toward the current energy at a rate of 5·deltaTime per frame, then is
			// clamped to 0–1.
			var v = energyBar.localScale; v.x = Mathf.Lerp(energyBar.localScale.x, GameStats.info.energy, Time.deltaTime * 5); energyBar.localScale = v;
			var q = energyBar.localScale; q.x = Mathf.Clamp01(energyBar.localScale.x); energyBar.localScale = q;
		}
		
		coinsText.text = SetCoinsText(GameStats.info.coins);
		DistanceText.text = string.Empty + Mathf.FloorToInt(GameStats.info.distance) + " m";
		timeText.text = MyTools.GetTimeString(GameStats.info.time, "00:00");
		// Negative remaining time shows as 00:00 because of the clamp to 0–10000.
		timeRemainingText.text = MyTools.GetTimeString(Mathf.Clamp(
			LevelSettings.info.rules.targetTime - GameStats.info.time, 0, 10000), "00:00");
		multiText.text = "x" + GameStats.info.multi;
		
		balRenderer.enabled = CharControl.info.balanceMode;
		balParentRenderer.enabled = CharControl.info.balanceMode;
		
		// Above 5 seconds the magnet shows steadily, between 0 and 5 it blinks, and otherwise it
		// is hidden. A new coroutine is started each frame, but Blink returns at once while
		// another is running.
		if (GameStats.info.playerUnlocks.magnetTimer > 5) magnetRenderer.enabled = true;
		else if (GameStats.info.playerUnlocks.magnetTimer > 0) StartCoroutine(Blink(magnetRenderer, 0.2f));
		else magnetRenderer.enabled = false;
		
		// The multiplier blinks only in its last 2 seconds; otherwise it shows only when the
		// multiplier exceeds 1.
		if (GameStats.info.multiTimer > 0 && GameStats.info.multiTimer < 2) 
			StartCoroutine(Blink(multiText.renderer, 0.1f));
		else multiText.renderer.enabled = (GameStats.info.multi > 1);
		
		keyIcon.enabled = (GameStats.info.keys > 0);
		keyCounter.text = (keyIcon.enabled) ? string.Empty + GameStats.info.keys : string.Empty;
	}
	
	/// <summary>
	/// Waits one interval, shows r, waits again and hides it, so one cycle lasts two intervals and
	/// leaves r hidden.
	/// </summary>
	public virtual IEnumerator Blink (Renderer r, float interval) {
		if (bl) yield break;
		bl = true;
		yield return new WaitForSeconds(interval);
		r.enabled = true;
		yield return new WaitForSeconds(interval);
		r.enabled = false;
		bl = false;
	}
	
	public virtual string SetCoinsText(int c) {
		string v = null;
		v = string.Empty + c;
		// Outside Endless mode the target is appended, e.g. 12 coins with a target of 50 gives
		// "12/50".
		if (LevelSettings.info.rules.mode != GameTypes.Endless) v += "/" + LevelSettings.info.rules.targetCoins;
		return v;
	}
	
	public virtual void Balance(float angle, bool r, int limit) {
		// Lerp clamps angle/limit to 0–1, so the marker never passes ±0.85. For example, angle 15
		// with limit 30 gives x = 0.425, or −0.425 when r is false.
		var l = balance.localPosition; l.x = (r) ? Mathf.Lerp(0, 0.85f, angle/limit) : Mathf.Lerp(0, -0.85f, angle/limit); balance.localPosition = l;
	}
	
	public virtual IEnumerator FadeOut (float t) {
		fadePlane.renderer.enabled = true;
		// Alpha rises by deltaTime/t each frame and is clamped, so from 0 the plane is opaque
		// after about t seconds and the loop ends at exactly 1.
		while (fadePlane.renderer.material.color.a < 1) {
			var cold = fadePlane.renderer.material.color; cold.a = fadePlane.renderer.material.color.a + Time.deltaTime/t;
			fadePlane.renderer.material.color = cold;
			var col = fadePlane.renderer.material.color; col.a = Mathf.Clamp01(fadePlane.renderer.material.color.a);
			fadePlane.renderer.material.color = col;
			yield return null;
		}		
	}
	public virtual IEnumerator FadeIn (float t) {
		fadePlane.renderer.enabled = true;
		while (fadePlane.renderer.material.color.a > 0) {
			var cold = fadePlane.renderer.material.color; cold.a = fadePlane.renderer.material.color.a - Time.deltaTime/t;
			fadePlane.renderer.material.color = cold;
			var col = fadePlane.renderer.material.color; col.a = Mathf.Clamp01(fadePlane.renderer.material.color.a);
			fadePlane.renderer.material.color = col;
			yield return null;
		}
		// The renderer is switched off only once fully transparent, so the plane doesn't block the
		// view.
		if (fadePlane.renderer.material.color.a <= 0)
			fadePlane.renderer.enabled = false;
	}
	
	public virtual void Ouch(Vector3 pos) {
		// Projects the world point through the main camera to screen space, then back through the
		// GUI camera, so the popup appears over the hit location.
		Vector3 p = MainCam.WorldToScreenPoint(pos);
		ouch.position = GuiCam.camera.ScreenToWorldPoint(p);
		// The integer overload of Random.Range gives 70–109 degrees.
		float a = Random.Range(70, 110);
		Vector3 eur = ouch.localEulerAngles; 
		eur.z = a; ouch.localEulerAngles = eur;
		ouch.animation.Play();
	}
	
	public virtual void MergeMaterials() {
		Texture2D t = null;
		Rect[] rects = null;
		// PackTextures grows the texture from this 64×64 start as needed and returns one
		// normalized rect per sprite, in sprites order.
		t = new Texture2D(64, 64);
		rects = t.PackTextures(sprites, 0);
		spriteMaterial.mainTexture = t;
		int ID = 0;
		// spritesMeshes[i] must correspond to sprites[i]. Each UV becomes u·width + x, for example
		// rect x 0.5, width 0.25 and u 1 gives (1 + 2)·0.25 = 0.75, which maps 0–1 into that
		// sprite's rect.
		foreach (Transform tr in spritesMeshes) {
			tr.renderer.material = spriteMaterial;
			var x = rects[ID].x;
			var y = rects[ID].y;
			var ver = new Vector2[((MeshFilter)tr.GetComponent(typeof(MeshFilter))).mesh.vertices.Length];
			ver = ((MeshFilter)tr.GetComponent(typeof(MeshFilter))).mesh.uv;
			for (int j = 0; j < ver.Length; j++) {
				ver[j] = new Vector2(ver[j].x + x*(1/rects[ID].width),
					ver[j].y + y*(1/rects[ID].height));
				ver[j].x = ver[j].x*rects[ID].width;
				ver[j].y = ver[j].y*rects[ID].height;
			}
			((MeshFilter)tr.GetComponent(typeof(MeshFilter))).mesh.uv = ver;
			ID++;
		}		
	}
	
	public virtual void SetupTreasues() {
		tresStartPos = new Vector3[trasures.Length];
		tresStartScale = new float[trasures.Length];
		
		// The start positions are stored before each icon is raised by 5, so ShowIcon later
		// returns it to where it was placed.
		for (int i = 0; i<trasures.Length; i++) {
			tresStartScale[i] = trasures[i].localScale.x;
			tresStartPos[i] = trasures[i].position;
			var v = trasures[i].position;
			v.y = trasures[i].position.y + 5;
			trasures[i].position = v;
		}
	}
	
	public virtual void ShowTreasure() {
		// Each call reveals the next treasure in array order; a call after all are shown would
		// index past the array.
		StartCoroutine(ShowIcon(trasures[activeTreasures], tresStartPos[activeTreasures],
			tresStartScale[activeTreasures], 1.5f));
		activeTreasures++;
	}
	
	public virtual void NewHighScore() {
		ShowTextB("New\nHighscore!!!", 3);
	}
	
	public virtual void ShowMagnet() {
		StartCoroutine(ShowIcon(magnet, magRestPos, magRestScale, 1.5f));
	}
	public virtual void ShowKey() {
		StartCoroutine(ShowIcon(key, keyRestPos, keyRestScale, 1.5f));
	}
	public virtual void ShowHeart() {
		// The heart returns to the key's rest position and scale.
		StartCoroutine(ShowIcon(heart, keyRestPos, keyRestScale, 1.5f));
	}
	public virtual void ShowDiamond() {
		StartCoroutine(ShowIcon(diamond, dimRestPos, dimRestScale, 1.5f));
		diamondRenderer.enabled = true;
	}
	public virtual void ShowMulti() {
		multi.animation.Rewind();
		multi.animation.Play();
	}
	
	public virtual void ShowText(string t, float time) {
		text.text = t;
		textShadow.text = t;
		StartCoroutine(ShowIcon(bonus, textRestPos, textRestScale, time));	
	}
	public virtual void ShowTextB(string t, float time) {
		textB.text = t;
		textShadowB.text = t;
		StartCoroutine(ShowIcon(bonusB, textRestPosB, textRestScaleB, time));	
	}
	/// <summary>
	/// Shows tr at 1.5 times its rest scale at midPoint for time seconds, then tweens it back over
	/// 0.75 s. The caller must have captured restPos and restScale beforehand.
	/// </summary>
	public virtual IEnumerator ShowIcon(Transform tr, Vector3 restPos, float restScale, float time) {
		tr.localScale = new Vector3(restScale*1.5f, restScale*1.5f, restScale*1.5f);
		tr.position = midPoint.position;
		tr.animation.Rewind();
		tr.animation.Play();
		yield return new WaitForSeconds(time);
		HOTween.To(tr, 0.75f, "localScale", new Vector3(restScale, restScale, restScale));
		HOTween.To(tr, 0.75f, "position", restPos);
	}
	
	public virtual void Checkpoint() {
		checkpoint.animation.Stop();
		checkpoint.animation.Play();
	}
	
	public virtual void ShowTut(string t, int id) {
		// A new request is ignored while a tutorial is showing. An id of −1 hides the checkbox and
		// skips saving in HideTut.
		if (!tut) {
			lastTutId = id;
			tutCheckbox.gameObject.SetActive(id > -1);
			tutorial.localPosition = new Vector3(tutorial.localPosition.x, 0, tutorial.localPosition.z);
			tutText.text = t;
			tut = true;
			// Pause(false) is GameManager's; the tutorial stays up until TutConfirm resumes the
			// game.
			GameManager.info.Pause(false);
		}
	}
	public virtual void HideTut(bool locked) {
		if (tut) {
			// With locked set and a valid id, stores "tut_<id>" = 1 in PlayerPrefs and saves at
			// once.
			if (locked && lastTutId > -1) {
				PlayerPrefs.SetInt("tut_"+lastTutId, 1);
				PlayerPrefs.Save();
			}
			tutorial.localPosition = new Vector3(tutorial.localPosition.x, 5, tutorial.localPosition.z);
			tut = false;
			tutToggle = false;
		}
	}
	
	public virtual void ShowPause() {
		pause.localPosition = new Vector3(pause.localPosition.x, 0, pause.localPosition.z);
	}
	public virtual void HidePause() {
		pause.localPosition = new Vector3(pause.localPosition.x, 5, pause.localPosition.z);
	}
	
	public virtual void ShowUseLives() {
		useLives.gameObject.SetActive(true);
		// Shows the stored lives plus those held in this run.
		useLivesText.text = "x " + (PlayerPrefs.GetInt("Lives") + GameStats.info.lives);
		useLivesAnim.Rewind();
		useLivesAnim[useLivesAnim.clip.name].speed = useLivesSpeed;
		useLivesAnim.Play();
	}
	public virtual IEnumerator HideUseLives() {
		// Plays the clip backwards from its end, waits its length divided by the speed, then
		// deactivates the panel.
		useLivesAnim[useLivesAnim.clip.name].speed = -useLivesSpeed;
		useLivesAnim[useLivesAnim.clip.name].time = useLivesAnim[useLivesAnim.clip.name].length;
		useLivesAnim.Play();
		yield return new WaitForSeconds(useLivesAnim[useLivesAnim.clip.name].length/useLivesSpeed);
		useLivesAnim.Stop();
		useLives.gameObject.SetActive(false);
	}
	
	public virtual void ShowDead() {
		dead.animation.Play();
		scoreText.text = string.Empty + GameStats.info.coins;
		bestScoreText.text = string.Empty + PlayerPrefs.GetInt("BestScore");
	}
	
	public virtual void Pause() {
		ShowPause();
		// A fadeOnPause of 0 leaves the fade plane untouched while paused.
		if (fadeOnPause > 0) {
			fadePlane.renderer.enabled = true;
			var col = fadePlane.renderer.material.color; col.a = fadeOnPause;
			fadePlane.renderer.material.color = col;
		}
	}
	
	public virtual void Resume() {
		HidePause();
		// Fades back in only when the plane is at least as opaque as the pause dim. The checkbox
		// state decides whether the tutorial is remembered as seen.
		if (fadePlane.renderer.material.color.a >= fadeOnPause)
			StartCoroutine(FadeIn(0.5f));
		HideTut(tutToggle);
	}
	
	public virtual void TutConfirm() {
		StartCoroutine(GameManager.info.Resume());
	}
	public virtual void SetTutToggle() {
		tutToggle = !tutToggle;
	}
	
	public virtual void Main () {
	}
	
	
}
