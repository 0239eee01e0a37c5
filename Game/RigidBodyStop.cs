/*
 * Freezes the rigidbody once it falls below a world height of -10. Reset, which runs as a
 * coroutine, waits one frame and then puts the object back at the local position it had at Awake.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class RigidBodyStop : MonoBehaviour
{
    Transform thisTransform;
    Vector3 startPosition;
    
    public void Awake()
    {
        thisTransform = transform;
        startPosition = thisTransform.localPosition;
    }

    public void FixedUpdate()
    {
        // Setting isKinematic removes the body from the physics simulation, so it stops falling.
        // This class never clears the flag again.
        if (thisTransform.position.y < -10) GetComponent<Rigidbody>().isKinematic = true;
    }

    public IEnumerator Reset()
    {
        yield return null;
        thisTransform.localPosition = startPosition;
    }
}
