/*
 * Shows the results after a level. It counts up coins, then treasures, then time, each with tick
 * sounds, and gives star 0, 1 or 2 when that target is met. Each count calls NextStep when it
 * ends, and the next count starts from there. After the time count, SetScore awards the coins and
 * the screen switches to the diamond, treasure or main menu. Skip stops the counting, writes the
 * final values at once and applies the same star and routing rules.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]

public class WinScreen : MonoBehaviour
{
	public TextMesh winText;
	public Animation winAnim;
	public Animation[] stars;
	public TextMesh coinsText;
	public TextMesh tresText;
	public TextMesh timeText;
	public TextMesh targetTimeText;
	public AudioClip tickSound;
	public AudioClip starSound;
	public SpriteButton backButton;
	public SpriteButton skipButton;
	public bool skip;
	private AudioSource aSource;
	private bool coins;
	private bool tres;
	private bool timer;
	private bool coinCounter;
	/// <summary>
	/// Number of finished counts. At 1 the treasures count starts, and at 2 the time count starts.
	/// </summary>
	private int counterFinished;
	
	public virtual void  Awake (){
		aSource = audio;
		foreach (Animation s in stars)
		{
			s.renderer.enabled = false;
		}
	}

	public virtual void  Start (){
		aSource.mute = !Config.info.sound;
		winAnim.renderer.enabled = false;
		coinsText.text = "00 / " + (LoadBuffer.info.lastTargetCoins).ToString();
		tresText.text = "0 / " + (LoadBuffer.info.lastTargetTreasures).ToString();
		targetTimeText.text = MyTools.GetTimeString(LoadBuffer.info.lastTargetTime, "00:00");
		skipButton.show = false;
		backButton.show = false;
		if(LoadBuffer.info.nextMenuState == MenuStates.Win) StartCoroutine(Coins());
	}
	
	public virtual void  NextStep (){
		counterFinished++;
		if(counterFinished == 1) Treasures();
		if(counterFinished == 2) _Time();
	}
	
	public virtual void  ShowStar ( int n  ){
		// A star that is already showing is left alone, so Skip after a count doesn't replay it or
		// its sound.
		if(stars[n].renderer.enabled == true) return;
		stars[n].Stop();
		stars[n].Play();
		stars[n].renderer.enabled = true;
		audio.PlayOneShot(starSound);
	}
	
	public virtual IEnumerator  CountInt ( TextMesh t , int s , int h , int n , float speed  )
	{
		Ticker ticker = new Ticker(speed);
		// h is the remaining amount and drops by one on each tick. The loop runs one pass per
		// frame. If h starts at 0, the loop is skipped.
		while(h > 0){
			if(ticker.Tick()){
				h--;
				aSource.PlayOneShot(tickSound);
			}
			t.text = ticker.step + " / " + s;
			yield return null;
		}
		
		// The star is given when ticker.step has reached the target s. The pause then delays the
		// next count by one second.
		if(ticker.step >= s) ShowStar(n);
		yield return new WaitForSeconds(1);
		NextStep();
	}
	
	public virtual IEnumerator  CountTime ( TextMesh t , float s , float h , int n , float speed  )
	{
		Ticker ticker = new Ticker(speed);
		int c = 0;
		float buffer = h;
		// Time counts down in whole units first and then in tenths. For h = 12.5, twelve whole
		// ticks leave 0.5, and about five tenth ticks bring it below 0.01.
		while(h > 0.99f){
				if(ticker.Tick()){
				h-=1;
				aSource.PlayOneShot(tickSound);
			}
			t.text = MyTools.GetTimeString(ticker.step, "00:00:00");
			yield return null;
		}
		while(h >= 0.01f){
				if(ticker.Tick()){
				c = (int)(c + 0.1f);
				h-=0.1f;
				aSource.PlayOneShot(tickSound);
			}
			t.text = MyTools.GetTimeString(ticker.step + c, "00:00:00");
			yield return null;
		}
		
		// buffer keeps the unchanged input, so the display ends on the exact time.
		t.text = MyTools.GetTimeString(buffer, "00:00:00");
		// Lower is better here: the star needs a time at or under the target.
		if(buffer <= s) ShowStar(n);
		StartCoroutine(SetScore(0.5f));
		// The back button shows only when no treasure or diamond was collected.
		backButton.show = LoadBuffer.info.lastTreasures >= 1 || LoadBuffer.info.diamond ? false : true;
		skipButton.show = false;
		// A diamond takes priority over treasures, and treasures over the main screen.
		if(LoadBuffer.info.diamond)
			StartCoroutine(DiamondScreen());
		else if(LoadBuffer.info.lastTreasures > 0)
			StartCoroutine(TreasureScreen());
		else
			StartCoroutine(MainScreen());
	}
	
	public virtual IEnumerator  Coins (  )
	{
		// When skip is set through SetBool, the first one-second wait is dropped.
		if(!skip){
			yield return new WaitForSeconds(1);
		}
		skipButton.show = true;
		winAnim.renderer.enabled = true;
		winAnim.Play();
		StartCoroutine(CountInt(coinsText, LoadBuffer.info.lastTargetCoins, LoadBuffer.info.lastCoins, 0, 0.03f));
	}
	
	public virtual void  Treasures (  ){
		if(tres == true) return;
		
		tres = true;
		StartCoroutine(CountInt(tresText, LoadBuffer.info.lastTargetTreasures, LoadBuffer.info.lastTreasures, 1, 0.4f));
	}
	
	public virtual void  _Time (  ){
		if(timer == true) return;
		
		timer = true;
		StartCoroutine(CountTime(timeText, LoadBuffer.info.lastTargetTime, LoadBuffer.info.lastTime, 2, 0.02f));
	}
	
	public virtual void  SetBool ( bool b  ){
		skip = b;
		skipButton.show = false;
	}
	
	public virtual void  OnClick ( SpriteButton b  ){
		if(b == skipButton) Skip();
	}
	
	public virtual void  Skip (  ){
		// This stops any count in progress and any screen switch still waiting, before SetScore
		// and the routing start again.
		StopAllCoroutines();
		coinsText.text = LoadBuffer.info.lastCoins + " / " + LoadBuffer.info.lastTargetCoins;
		tresText.text = LoadBuffer.info.lastTreasures + " / " + LoadBuffer.info.lastTargetTreasures;
		timeText.text = MyTools.GetTimeString(LoadBuffer.info.lastTime, "00:00:00");
		if(LoadBuffer.info.lastCoins >= LoadBuffer.info.lastTargetCoins) ShowStar(0);
		if(LoadBuffer.info.lastTreasures >= LoadBuffer.info.lastTargetTreasures) ShowStar(1);
		if(LoadBuffer.info.lastTime <= LoadBuffer.info.lastTargetTime) ShowStar(2);
		StartCoroutine(SetScore(0.5f));
		skipButton.show = false;
		backButton.show = LoadBuffer.info.lastTreasures >= 1 || LoadBuffer.info.diamond ? false : true;
		if(LoadBuffer.info.diamond)
			StartCoroutine(DiamondScreen());
		else if(LoadBuffer.info.lastTreasures > 0)
			StartCoroutine(TreasureScreen());
		else
			StartCoroutine(MainScreen());
	}
	
	public virtual IEnumerator  TreasureScreen (  )
	{
		yield return new WaitForSeconds(1.8f);
		StartCoroutine(MainMenu.info.SwitchScreen((int)MenuStates.Treasures, Direction.Left, Direction.Right));
	}
	
	public virtual IEnumerator  DiamondScreen (  )
	{
		yield return new WaitForSeconds(1.8f);
		StartCoroutine(MainMenu.info.SwitchScreen((int)MenuStates.Diamond, Direction.Left, Direction.Right));
		MainMenu.info.screens[(int)MenuStates.Diamond].SendMessage("Diamond", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual IEnumerator  MainScreen (  )
	{
		yield return new WaitForSeconds(1.8f);
		StartCoroutine(MainMenu.info.SwitchScreen((int)MenuStates.Main, Direction.Left, Direction.Right));
	}
	
	public virtual IEnumerator  SetScore ( float delay  )
	{
		yield return new WaitForSeconds(delay);
		// CountTime and Skip can each start SetScore. This flag makes sure the coins are counted
		// only once.
		if(coinCounter == false){
			CoinCounter.info.Count(LoadBuffer.info.lastCoins);
			MenuSounds.info.GetMoney();
			coinCounter = true;
		}
	}
	
	public virtual void Main () {;}
}
