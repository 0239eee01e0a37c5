/*
 * Launches the player from a cannon. On player entry it turns off its own collider for delay plus
 * 0.5 s so it doesn't fire again, starts CharControl's cannon routine and moves the player to
 * ejectPoint.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Cannon : MonoBehaviour {
	public Vector2 power = new Vector2(25, 40);
	public float delay = 0.5f;
	public Transform ejectPoint;
	public Animation anim;
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		
		if(other.tag == "Player"){
			StartCoroutine(BypassCollider());
			// power.y is passed before power.x.
			StartCoroutine(CharControl.info.Cannon(power.y, power.x, delay, anim));
			CharControl.info.transform.position = ejectPoint.position;
		}
	}
	
	public virtual IEnumerator  BypassCollider (  )
	{
		collider.enabled = false;
		yield return new WaitForSeconds(delay + 0.5f);
		collider.enabled = true;
	}
	
	public virtual void  OnEnable (){
		// Turns the collider back on in case the object was disabled while the bypass was still
		// waiting.
		collider.enabled = true;
	}
	
	public virtual void Main () {;}
}
