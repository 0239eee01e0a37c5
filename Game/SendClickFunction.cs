/*
 * Forwards a click as a named message to target, with no error when nothing receives it.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;

[System.Serializable] public class SendClickFunction : MonoBehaviour {
	
	public GameObject target;
	public string _function;
	
	public virtual void Click() {
		target.SendMessage(_function, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main () {
	}
}
