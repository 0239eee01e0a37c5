/*
 * Breaks a prop when the player's unlocked destruction level reaches its breakableType, or when
 * forced. Breaking forces any linked props to break too. It plays particles and sounds, hides the
 * renderers and collider, sets off an attached SurpriseItem and updates the HUD multiplier. Reset
 * shows the prop again and makes it breakable.
 */
using UnityEngine;

[System.Serializable]
public class BreakStuff : MonoBehaviour {
public BreakableTypes breakableType;
	public GameObject topNode;
	public Renderer _renderer;
	public BreakStuff[] otherToBreak;
	public bool slowMotion;
	private SurpriseItem surprise;
	private Component[] renderers;
	private bool isBroken;
	
	public virtual void  Awake (  ){
		surprise = gameObject.GetComponent(typeof(SurpriseItem)) as SurpriseItem;
		if(_renderer == null) _renderer = renderer;
		// Mesh renderers are gathered once, from topNode when it is set and from this object
		// otherwise. Break and Reset reuse this array.
		if(topNode == null) renderers = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
		else renderers = topNode.GetComponentsInChildren(typeof(MeshRenderer));
	}
	
	/// <summary>
	/// Returns true when broken now or earlier, and false when blocked by the unlock level.
	/// </summary>
	public virtual bool  Break ( Vector3 p , bool forceBreak  ){
		if(isBroken == true) return true;
		// If destructionLevel is 1 and breakableType casts to 2, the call returns false and the
		// prop stays whole.
		if(GameStats.info.playerUnlocks.destructionLevel < (int)breakableType && forceBreak==false && isBroken==false) return false;
		// Set before the linked props break, so links pointing back here return at once.
		isBroken = true;
		if(otherToBreak.Length > 0){
			foreach(BreakStuff b in otherToBreak){
				// Linked props are always forced and break at their own positions, whatever the
				// unlock level.
				if(b != null) b.Break(b.transform.position, true);
			}
		}
		ParticleFx.info.EmitTrash(p, breakableType);
		if(transform.gameObject.tag == "Explosive"){
			ParticleFx.info.Explode(p);
			SoundFx.info.Explode();
		}
		if(slowMotion) GameManager.info.SlowMotion();
		StartCoroutine(SoundFx.info.BreakStuff(breakableType));
		collider.enabled = false;
		foreach(Renderer r in renderers)
			r.enabled = false;
		if(_renderer != null) _renderer.enabled = false;
		if(surprise != null) surprise.Surprise(p);
		
		GameStats.info.SetMulti(1);
		HudControl.info.ShowMulti();
		return true;
	}
	
	public virtual void  Reset (  ){
		if(_renderer == null) _renderer = renderer;
		foreach(Renderer r in renderers)
			r.enabled = true;
		_renderer.enabled = true;
		collider.enabled = true;
		isBroken = false;
	}
	
	public virtual void Main () {;}
}
