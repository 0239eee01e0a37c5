/*
 * Makes this object follow target's position every frame and enables the shadow projector only
 * while target's own GameObject is active.
 */
using System;
using UnityEngine;
[Serializable]
public class ProjectorRigid : MonoBehaviour
{
	public Transform target;
	public Projector shadow;
	
	public void Update ()
	{
	   transform.position = target.position;
       shadow.enabled = target.gameObject.activeSelf;
	}
}
