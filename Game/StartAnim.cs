/*
 * Keeps an object's default animation stopped and its optional mesh and collider hidden until a
 * trigger event. The event then shows both and plays or stops the animation according to its on
 * flag.
 */
using System;
using UnityEngine;
[Serializable]
public class StartAnim : MonoBehaviour
{
    public float speed = 1;

    public Renderer hideMesh;
    public Collider hideCollider;
    
    public void Start()
    {
        // The speed is set once here and applies to every later Play of the default clip.
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = speed;
        GetComponent<Animation>().Stop();
        if (hideMesh != null) hideMesh.enabled = false;
        if (hideCollider != null) hideCollider.enabled = false;
    }

    public void OnOtherTriggerEnter(TriggerEventArgs e)
    {
        // The mesh and collider are shown on both on and off events and are never hidden again by
        // this class.
        if (hideMesh != null) hideMesh.enabled = true;
        if (hideCollider != null) hideCollider.enabled = true;

        if (e.on)
        {
            GetComponent<Animation>().Play();
        }
        else
        {
            GetComponent<Animation>().Stop();
        }
    }
}
