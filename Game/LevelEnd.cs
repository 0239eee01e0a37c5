/*
 * Trigger at the level finish. When an object tagged Player enters, it hands its end point to
 * GameManager, starts the end sequence, and plays its animation, water particles and level-done
 * sound.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class LevelEnd : MonoBehaviour {
    public Animation anim;
    public ParticleEmitter water;
    public Transform endPoint;

    public virtual void OnTriggerEnter(Collider other) {
        if( other.tag == "Player" )
        {
            // Must be set before EndLevel starts, because EndLevel reads endPoint before its first
            // yield.
            GameManager.info.endPoint = endPoint;
            StartCoroutine(GameManager.info.EndLevel());

            anim.Play();
            water.emit = true;
            StartCoroutine(SoundFx.info.LevelDone());
        }
    }
}
