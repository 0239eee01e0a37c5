/*
 * Keeps the skinned mesh hidden unless testMode is on, and on a trigger event plays the object's
 * default clip at speed and shows the mesh. Enabling or resetting rewinds the animation and puts
 * visibility back to the testMode value.
 */
using System;
using UnityEngine;
[Serializable]
public class Octopuss : MonoBehaviour
{
    public float speed = 1;
    public SkinnedMeshRenderer meshRenderer;
    public bool testMode;

    public void Awake()
    {
        meshRenderer.enabled = testMode;
    }

    public void OnEnable()
    {
        meshRenderer.enabled = testMode;
        GetComponent<Animation>().Rewind();
        if (testMode) GetComponent<Animation>().Play();
    }

    public void Reset()
    {
        meshRenderer.enabled = testMode;
        GetComponent<Animation>().Rewind();
    }

    public void OnOtherTriggerEnter(TriggerEventArgs e)
    {
        // The speed is set on the state of the component's default clip, the same clip that Play()
        // starts.
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = speed;
        GetComponent<Animation>().Play();
        meshRenderer.enabled = true;
    }
}
