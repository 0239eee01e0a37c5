/*
 * Sets up the character's legacy Animation clips once and exposes one method per movement state.
 * Each of those methods sets the clip's speed and cross-fades to it. A static info reference lets
 * other scripts call it without holding a link. Start chooses between normal and wood-leg run and
 * sprint clips from an unlock entry, and Run and Sprint play whichever was chosen. Balance leans
 * the character by blending side clips on a higher layer over the base balance clip.
 */
using UnityEngine;

//---------- master animation controller -------------

public class AnimControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	[System.NonSerialized]
	public static AnimControl info;
	
	public Animation anim;
	public AnimationClip run;
	public AnimationClip sprint;
	public AnimationClip runWoodLeg;
	public Unlocks condition;
	public AnimationClip sprintWoodLeg;
	public AnimationClip jump;
	public AnimationClip doubleJump;
	public AnimationClip falling;
	public AnimationClip slide;
	public AnimationClip pSlide;
	public AnimationClip balance;
	public AnimationClip balanceL;
	public AnimationClip balanceR;
	public AnimationClip onSpringBoard;
	public AnimationClip roll;
	public AnimationClip end;
	
	public float runSpeed = 1f;
	public float sprintSpeed = 1f;
	public float jumpSpeed = 1f;
	public float doubleJumpSpeed = 1f;
	public float fallingSpeed = 1f;
	public float slideSpeed = 1f;
	public float pSlideSpeed = 1f;
	public float balanceSpeed = 1f;
	public float onSpringBoardSpeed = 1f;
	public float rollSpeed = 1f;
		
	public WrapMode runMode;
	public WrapMode sprintMode;
	public WrapMode jumpMode;
	public WrapMode fallingMode;
	public WrapMode slideMode;
	public WrapMode pSlideMode;
	public WrapMode balanceMode;
	public WrapMode onSpringBoardMode;
	public WrapMode rollMode;
	public WrapMode endMode;
	
	private AnimationClip _runAnim;
	private AnimationClip _sprintAnim;
	
	void Awake()
	{
		info = this;
		
		if(anim == null)anim = animation;
		
		// Clips are looked up by name, so each assigned clip must already exist in the Animation
		// component or the indexer finds no state.
		anim[run.name].wrapMode = runMode;
		anim[run.name].speed = runSpeed;
		
		anim[sprint.name].wrapMode = sprintMode;
		
		anim[runWoodLeg.name].wrapMode = runMode;
		anim[runWoodLeg.name].speed = runSpeed;
		
		anim[sprintWoodLeg.name].wrapMode = sprintMode;
		
		anim[jump.name].wrapMode = jumpMode;
		anim[doubleJump.name].wrapMode = jumpMode;
		
		anim[falling.name].wrapMode = fallingMode;
		
		anim[slide.name].wrapMode = slideMode;
		
		anim[pSlide.name].wrapMode = pSlideMode;
		
		anim[balance.name].wrapMode = balanceMode;
		anim[balanceL.name].wrapMode = balanceMode;
		anim[balanceR.name].wrapMode = balanceMode;
		
		anim[onSpringBoard.name].wrapMode = onSpringBoardMode;
		
		anim[roll.name].wrapMode = rollMode;
		
		anim[end.name].wrapMode = endMode;
		
		
		anim[run.name].layer = 0;
		anim[sprint.name].layer = 0;
		
		anim[runWoodLeg.name].layer = 0;
		anim[sprintWoodLeg.name].layer = 0;
		
		anim[jump.name].layer = 0;
		anim[doubleJump.name].layer = 0;
		
		anim[falling.name].layer = 0;
		
		anim[slide.name].layer = 0;
		
		anim[pSlide.name].layer = 0;
		
		anim[balance.name].layer = 0;
		anim[onSpringBoard.name].layer = 0;
		
		anim[end.name].layer = 0;
		
		
		// The lean clips sit on layer 2, so blending them adds on top of the layer-0 balance pose
		// instead of replacing it.
		anim[balanceL.name].layer = 2;
		anim[balanceR.name].layer = 2;
	}

	void Start()
	{
		int index = UnlockManager.info.GetUnlockIndex(condition);
		// Start runs after every Awake, so UnlockManager.info should be assigned by now. Each
		// choice is fixed for the rest of the object's life.
		_runAnim = (UnlockManager.info.unlocks[index].unlocked && UnlockManager.info.unlocks[index].isActive) ? runWoodLeg : run;
		_sprintAnim = (UnlockManager.info.unlocks[index] != null && UnlockManager.info.unlocks[index].isActive == true) ? sprintWoodLeg : sprint;
	}
	
	void Update ()
	{
		// Outside balance mode the lean layers fade to zero weight every frame, so no lean lingers
		// after balancing ends.
		if(!CharControl.info.balanceMode)
		{
			anim.Blend(balanceL.name, 0, 0.1f);
			anim.Blend(balanceR.name, 0, 0.1f);
		}
	}
	
	public void Fall ()
	{
		// A jump or double jump still within its length is left to finish, and the falling clip
		// only cross-fades in after that.
		if(anim.IsPlaying(jump.name) && anim[jump.name].time < anim[jump.name].length)return;
		if(anim.IsPlaying(doubleJump.name) && anim[doubleJump.name].time < anim[doubleJump.name].length)return;
		anim[falling.name].speed = fallingSpeed;
		anim.CrossFade(falling.name, 0.2f);
	}
	
	public void OnSpringBoard()
	{
		anim[onSpringBoard.name].speed = jumpSpeed;
		anim.Rewind(onSpringBoard.name);
		anim.CrossFade(onSpringBoard.name, 0.2f);
	}
	
	public void Jump()
	{
		anim[jump.name].speed = jumpSpeed;
		// Rewinding restarts the clip even if it is already playing, so back-to-back jumps each
		// play from the start.
		anim.Rewind(jump.name);
		anim.CrossFade(jump.name, 0.2f);
	}
	
	public void DoubleJump ()
	{
		anim[doubleJump.name].speed = doubleJumpSpeed;
		anim.CrossFade(doubleJump.name, 0.1f);
	}
	
	public void Slide()
	{
		if(slide == null)return;
		anim[slide.name].speed = slideSpeed;
		anim.CrossFade(slide.name, 0.18f);
	}
	
	public void PowerSlide()
	{
		if(pSlide == null)return;
		anim[pSlide.name].speed = pSlideSpeed;
		anim.CrossFade(pSlide.name, 0.1f);
	}
	
	public void Roll()
	{
		anim[roll.name].time = 0;
		anim[roll.name].speed = rollSpeed;
		anim.CrossFade(roll.name, 0.18f);
	}
	
	public void Sprint()
	{
		anim[_sprintAnim.name].speed = sprintSpeed;
		anim.CrossFade(_sprintAnim.name, 0.2f);
	}
	
	public void Run()
	{
		anim[_runAnim.name].speed = runSpeed;
		anim.CrossFade(_runAnim.name, 0.15f);
	}
	
	public void Falling()
	{
		anim[falling.name].speed = fallingSpeed;
		anim.CrossFade(falling.name, 0.2f);
	}
	
	public void Balance(float angle, bool r, int limit)
	{
		anim[balance.name].speed = balanceSpeed;
		anim[balanceL.name].speed = balanceSpeed;
		anim[balanceR.name].speed = balanceSpeed;
		// StopSameLayer stops only other layer-0 clips, which leaves the layer-2 lean clips free
		// to blend.
		anim.CrossFade(balance.name, 0.2f, PlayMode.StopSameLayer);
		
		if(!r)
		{
			// Lean weight reaches 1 at 80% of limit; for example, angle 12 with limit 20 gives 12
			// / 16 = 0.75. The opposite side fades to 0.
			anim.Blend(balanceL.name, angle / (limit * 0.8f), 0.1f);
			anim.Blend(balanceR.name, 0, 0.2f);
		}
		if(r)
		{
			anim.Blend(balanceR.name, angle / (limit * 0.8f), 0.1f);
			anim.Blend(balanceL.name, 0, 0.2f);
		}
	}
	
	public void End()
	{
		// StopAll also stops the lean layer, so the end clip plays alone.
		anim.CrossFade(end.name, 0.3f, PlayMode.StopAll);
	}
}
