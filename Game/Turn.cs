/*
 * Spins the object about axis at speed degrees per second in the given space; Reset, reached
 * through ScreenTransition's broadcast, restores the local rotation captured in Awake.
 */
using UnityEngine;

[System.Serializable]
public class Turn : MonoBehaviour {

    public float speed = 100;

    public Vector3 axis;

    public Space space;

    Transform thisTransform;

    Vector3 startRot;

    public virtual void Awake() {
        thisTransform = transform;
        startRot = thisTransform.localEulerAngles;
    }

    public virtual void Update() {
        thisTransform.Rotate(axis * Time.deltaTime * speed, space);
    }

    public virtual void Reset() {
        thisTransform.localEulerAngles = startRot;
    }

    public virtual void Main() {
    }
}
