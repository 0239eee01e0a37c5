/*
 * Hides a physics-driven walker until a trigger event wakes it. After a chance check, it puffs
 * green smoke, waits half a second, then starts the walk animation and enables the body, collider
 * and renderer. The constant force set in Awake then pushes it along its own forward axis at
 * moveSpeed. Reset puts it back, hidden, at its start position.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Skeleton : MonoBehaviour
{
    public AnimationClip walkAnim;
    
    public float walkAnimSpeed = 1;
    public float moveSpeed = 10;
    public int chance = 100;
    public Renderer _renderer;
    public Vector3 smokeOffset;
    
    Animation anim;
    
    public Vector3 startPos;

    public void Awake()
    {
        startPos = transform.localPosition;
        anim = GetComponent<Animation>();
        ConstantForce force = GetComponent<ConstantForce>();
        // The z component of the relative force is along the object's local forward axis. While
        // the body is kinematic the force has no effect.
        Vector3 relativeForce = force.relativeForce;
        relativeForce.z = moveSpeed;
        force.relativeForce = relativeForce;
        GetComponent<Rigidbody>().isKinematic = true;
        _renderer.enabled = false;
        GetComponent<Collider>().enabled = false;
    }

    public IEnumerator OnOtherTriggerEnter(TriggerEventArgs e)
    {
        // chance is passed to MyTools.Chance; when that returns false the skeleton stays hidden
        // for this event.
        if (!MyTools.Chance(chance)) yield break;
        
        ParticleFx.info.EmitGreenSmoke(transform.position + smokeOffset);
        
        yield return new WaitForSeconds(0.5f);
        
        anim[walkAnim.name].speed = walkAnimSpeed;
        
        anim.CrossFade(walkAnim.name);
        // Starts the walk cycle at a random time between 0 and the clip length.
        anim[walkAnim.name].time = UnityEngine.Random.Range(0, anim[walkAnim.name].length);
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Collider>().enabled = true;
        _renderer.enabled = true;
    }
    
    public IEnumerator Reset()
    {
        // The restore happens one frame after Reset is started.
        yield return null;
        GetComponent<Rigidbody>().isKinematic = true;
        transform.localPosition = startPos;
        _renderer.enabled = false;
        GetComponent<Collider>().enabled = false;
    }
}
