/*
 * Plays a looping run in the menu and blends the wood-leg run over it when the condition unlock is
 * both unlocked and active. Both clips start together. woodLegRun sits on layer 1, so Update sets
 * its weight to 1 or 0 each frame to show or hide it over defaultRun.
 */
using UnityEngine;

[System.Serializable]
public class MenuPirateAnim : MonoBehaviour {

	public Unlocks condition;
	public AnimationClip defaultRun;
	public AnimationClip woodLegRun;
	public float speed =1;
	Animation anim;
	int index;

	
	public void Start () {
		index = UnlockManager.info.GetUnlockIndex(condition);
		anim = GetComponent<Animation>();
		anim[defaultRun.name].speed =  speed;
		anim[defaultRun.name].wrapMode= WrapMode.Loop;
		anim[woodLegRun.name].speed =  speed;
		anim[woodLegRun.name].wrapMode = WrapMode.Loop;
		anim[woodLegRun.name].layer = 1;
		anim.CrossFade(defaultRun.name);
		anim.CrossFade(woodLegRun.name);
	}

	
	public void Update () {
		anim[woodLegRun.name].weight = UnlockManager.info.unlocks[index].unlocked 
								     && UnlockManager.info.unlocks[index].isActive ? 1 :0;
	}
};
