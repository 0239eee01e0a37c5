/*
 * Acts as a scene-wide access point for particle effects through the static info field. Each Emit
 * or Explode call moves a shared emitter to the given point and fires a fixed-size burst. The two
 * trail coroutines make an emitter follow a transform for t seconds.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class ParticleFx : MonoBehaviour
{
    public GameObject playerWaterSplash;
    public Transform slideTrail;
    public ParticleEmitter smokeTrail;

    public Transform ocean;
    public Transform greenSmoke;
    public Transform explosion;

    public Transform barrelTrashEmitter;

    public Transform[] trashEmitters;
    public int[] emit;
    
    /// <summary>
    /// Set by Awake, so other scripts can only use it after this component has awoken; a later
    /// instance replaces it.
    /// </summary>
    [System.NonSerialized]
    public static ParticleFx info;

    public void Awake()
    {
        info = this;
    }

    public void Start()
    {
        // Replaces any inspector value with the transform of the scene object named "Ocean".
        ocean = GameObject.Find("Ocean").transform;
    }

    public void EmitTrash(Vector3 p)
    {
        barrelTrashEmitter.position = p;
        barrelTrashEmitter.GetComponent<ParticleSystem>().Emit(50);
    }

    /// <summary>
    /// trashEmitters and emit are both indexed by the same BreakableTypes value, so each array
    /// needs an entry at every cast value that is used.
    /// </summary>
    public void EmitTrash(Vector3 p, BreakableTypes ty)
    {
        trashEmitters[(int)ty].position = p;
        trashEmitters[(int)ty].GetComponent<ParticleSystem>().Emit(emit[(int)ty]);
    }

    public void Explode(Vector3 p)
    {
        explosion.position = p;
        explosion.GetComponent<ParticleSystem>().Emit(20);
    }

    public void EmitGreenSmoke(Vector3 p)
    {
        greenSmoke.position = p;
        greenSmoke.GetComponent<ParticleSystem>().Emit(10);
    }

    /// <summary>
    /// t is in seconds and counts down by frame time, so a t of 0 or less returns without moving
    /// anything. SlideTrail only moves the trail and never switches emission.
    /// </summary>
    public IEnumerator SlideTrail(Transform tr, float t)
    {
        while (t > 0)
        {
            slideTrail.position = tr.position + Vector3.up * 0.5f;
            t -= Time.deltaTime;
            yield return null;
        }
    }

    public IEnumerator SmokeTrail(Transform tr, float t)
    {
        // Emission is on only while the coroutine runs and is switched off once t runs out.
        smokeTrail.emit = true;
        while (t > 0)
        {
            smokeTrail.transform.position = tr.position + Vector3.up * 0.5f;
            t -= Time.deltaTime;
            yield return null;
        }
        smokeTrail.emit = false;
    }
}
