/*
 * Runs a balance segment that the player rides along. On entry, a slider transform is placed on
 * the start-to-end line and handed to CharControl as the balance point. Update then moves the
 * slider toward end at a steady speed. CharControl.info.balanceScript holds whichever segment is
 * current, so a second segment entered while one is active picks up from the first one's slider.
 * On exit, the current segment releases CharControl and every segment puts start and slider back
 * at startBuffer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Balance : MonoBehaviour {
	public Transform slider;
	public Transform start;
	public Transform end;
	public float speed;
	public bool go;
	public float dist;
	public float blend;
	public Transform groupTransform;
	public bool rendomPosition;
	public Transform posMin;
	public Transform posMax;
	public bool ready;
	/// <summary>
	/// The resting position of start, saved in Start and Reset. Entries move start, and exits
	/// restore it from here.
	/// </summary>
	private Vector3 startBuffer;
	/// <summary>
	/// Set for 0.2 s after each accepted entry so that repeated trigger calls are ignored.
	/// </summary>
	private bool _lock;
	
	// Use this for initialization
	public virtual void  Start (){
		startBuffer = start.position;
		dist = Vector3.Distance(start.position, end.position);
		ready = true;
		go = false;
	}
	
	public virtual void  Reset (){
		blend = 0;
		go = false;
		startBuffer = start.position;
		slider.position = startBuffer;
		dist = Vector3.Distance(start.position, end.position);
		ready = true;
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if(go){
			// Dividing by dist turns speed into units per second, whatever the segment length.
			// With dist 10 and speed 5, blend rises 0.5 per second and reaches end after 2 s.
			blend += (Time.deltaTime * speed ) / dist;
			blend = Mathf.Clamp01(blend);
			slider.position = Vector3.Lerp(start.position, end.position, blend);
		}
	}
	
	public virtual IEnumerator  OnTriggerEnter ( Collider other  )
	{
		if(_lock) yield break;
		if(other.tag == "Player" && ready){
			_lock = true;
			SoundFx.info.Slide();
			// With no segment active, the entry point is found from how far the player is from
			// startBuffer. If that is 4 of a total 10, start is placed 40% of the way along.
			if(CharControl.info.balanceScript == null){
				Vector3 enterPos = other.transform.position;
				float toatalDist = Vector3.Distance(startBuffer, end.position);
				float startPercent = Vector3.Distance(startBuffer, enterPos) / toatalDist;
				start.position = Vector3.Lerp(startBuffer, end.position, startPercent);
			}
			else start.position = CharControl.info.balanceScript.slider.position;
			slider.position = start.position;
			dist = Vector3.Distance(start.position, end.position);
			CharControl.info.balancePivot.collider.enabled = true;
			CharControl.info.balancePoint = slider;
			CharControl.info.balanceMode = true;
			CharControl.info.bTime = 0;
			CharControl.info.accDamp = 0;
			if(CharControl.info.balanceScript == null) CharControl.info.SetBalanceDirection();
			CharControl.info.balanceScript = this;
			blend = 0;
			go = true;
			yield return new WaitForSeconds(0.2f);
			_lock = false;
		}
	}

	public virtual void  OnTriggerExit ( Collider other  ){
		if(other.tag == "Player"){
			// Only the current segment clears CharControl, so leaving an older segment after
			// entering a new one keeps balance mode on.
			if(CharControl.info.balanceScript == this){
				SoundFx.info.StopSlide();
				CharControl.info.balancePivot.collider.enabled = false;
				CharControl.info.balancePoint = null;
				CharControl.info.balanceMode = false;
				CharControl.info.accDamp = 0;
				CharControl.info.balanceScript = null;
			}
			go = false;
			blend = 0;
			slider.position = startBuffer;
			start.position = startBuffer;
		}
	}
	
	public virtual void  OnEnable (){
		if(posMin != null && posMax != null && rendomPosition){
			float rndZ = Random.Range(posMin.position.z, posMax.position.z);
			Vector3 newPos = groupTransform.position;
			newPos.z = rndZ;
			groupTransform.position = newPos;
		}
	}
	
	/// <summary>
	/// While ready is false for 0.5 s, entries are ignored.
	/// </summary>
	public virtual IEnumerator  Bypass (  )
	{
		ready = false;
		yield return new WaitForSeconds(0.5f);
		ready = true;
	}
	
	public virtual void Main () {;}
}
