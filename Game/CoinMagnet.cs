/*
 * Enables its sphere trigger and a spinning glow only while GameStats reports the coinMagnet
 * unlock. For every object tagged Magnetic that enters the trigger, it starts that Item's
 * AttractMe toward itself. The glow shows only while the player's mesh renderer is visible.
 */
using System;
using UnityEngine;

[Serializable]
public class CoinMagnet : MonoBehaviour
{
    public virtual void Awake()
    {
        thisTransform = transform;
        glowRenderer = glow.renderer;
    }

    public virtual void Start()
    {
        myCollider = collider as SphereCollider;
    }

    public virtual void Update()
    {
        // magnetic is refreshed every frame, so the unlock takes effect mid-run, and disabling the
        // collider stops new trigger events.
        myCollider.enabled = magnetic = GameStats.info.playerUnlocks.coinMagnet;
        glowRenderer.enabled = magnetic && CharControl.info.meshRenderer.enabled;
        if (magnetic)
        {
            glow.position = attachPoint.position;
            // The glow spins at 600 degrees per second about its local z axis.
            glow.Rotate(Vector3.forward * Time.deltaTime * 600, Space.Self);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (!magnetic)
        {
            return;
        }
        if (other.tag == "Magnetic")
        {
            // The coroutine runs on this component, so Unity stops it if this object is
            // deactivated.
            StartCoroutine(((Item)other.GetComponent(typeof(Item))).AttractMe(thisTransform));
        }
    }

    public bool magnetic;

    public Transform glow;

    public Transform attachPoint;

    public SphereCollider myCollider;

    private Transform thisTransform;

    private Renderer glowRenderer;
}
