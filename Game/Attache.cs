/*
 * Moves this object with a target while keeping the world-space gap it had at Awake. It can pin
 * any local axis to its starting value. Each frame the position follows the target first, and then
 * each locked axis is reset in local space.
 */
using UnityEngine;

//---------- link an object position to a target with toggleable optional axis locks -------------

public class Attache : MonoBehaviour
{
	public Transform target;
    	public bool lockX = false;
    	public bool lockY = false;
    	public bool lockZ = false;

    	private Vector3 offset;
    	private Transform thisTransform;
    	private Vector3 posBuffer;   

	void Awake()
	{
		thisTransform = transform;
		posBuffer = thisTransform.localPosition;
		// Because the offset is taken once here, it only stays valid while the two objects keep
		// that initial spacing.
		offset = target.position - thisTransform.position;
	}
	
	void Update()
	{
		thisTransform.position = target.position - offset;
		Vector3 local;
                
        	// A locked axis returns to its Awake local value. For example, lockY with a starting
        	// local y of 2 keeps local y at 2 however high the target moves.
        	if (lockX)
		{
			local = thisTransform.localPosition;
			local.x = posBuffer.x;
            			thisTransform.localPosition = local;
		}
        
        	if (lockY)
		{
			local = thisTransform.localPosition;
			local.y = posBuffer.y;
            			thisTransform.localPosition = local;
		}
        
        	if (lockZ)
		{
			local = thisTransform.localPosition;
			local.z = posBuffer.z;
            			thisTransform.localPosition = local;
		}
	}    
}
