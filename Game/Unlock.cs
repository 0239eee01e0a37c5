/*
 * Shows or hides a renderer according to an UnlockManager entry chosen by type. Start resolves
 * that entry and an optional condition entry, sets unlocked and the renderer once, and deactivates
 * the object when it is locked and liveUpdate is off. With liveUpdate, LateUpdate re-reads the
 * entry every frame. syncRenderer ties visibility to the player's mesh renderer, and mainRenderer
 * makes this renderer CharControl.info.meshRenderer. The removeLimb transforms are scaled to zero
 * while the item is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class Unlock : MonoBehaviour
{
    public virtual void Start()
    {
        _renderer = renderer;
        SetUnlock();
    }

    public virtual void Update()
    {
        if (syncRenderer)
        {
            _renderer.enabled = unlocked && CharControl.info.meshRenderer.enabled;
        }
    }

    public virtual void LateUpdate()
    {
        if (liveUpdate && index != -1)
        {
            if (UnlockManager.info.unlocks[index].unlocked && UnlockManager.info.unlocks[index].isActive)
            {
                unlocked = _renderer.enabled = true;
            }
            else
            {
                unlocked = _renderer.enabled = false;
            }
            if (unlocked && useCondition)
            {
                // Under the condition, the renderer shows only when the condition entry's isActive
                // equals invert; with invert false it shows while the condition is inactive.
                _renderer.enabled = UnlockManager.info.unlocks[other].isActive == invert;
            }
            if (linked != null)
            {
                // The linked renderer is visible exactly when this one is hidden.
                linked.enabled = !_renderer.enabled;
            }
        }
        if (removeLimb == null)
        {
            return;
        }
        if (unlocked)
        {
            removeLimb.localScale = Vector3.zero;
            if (removeLimbB != null)
            {
                removeLimbB.localScale = Vector3.zero;
            }
        }
    }

    public virtual void SetUnlock()
    {
        index = UnlockManager.info.GetUnlockIndex(type);
        other = UnlockManager.info.GetUnlockIndex(condition);
        // When type has no entry, nothing else is set and LateUpdate skips the live refresh.
        if (index == -1)
        {
            return;
        }
        // && binds tighter than ||, so forceUnlock unlocks regardless of the manager's state.
        _renderer.enabled = unlocked = UnlockManager.info.unlocks[index].unlocked && UnlockManager.info.unlocks[index].isActive || forceUnlock;
        if (unlocked && useCondition)
        {
            _renderer.enabled = UnlockManager.info.unlocks[other].isActive == invert;
            // syncRenderer is turned off so that Update does not re-show a renderer the condition
            // has hidden.
            if (syncRenderer && !_renderer.enabled)
            {
                syncRenderer = false;
            }
        }
        if (mainRenderer && unlocked)
        {
            // The previous main mesh is hidden, and this renderer becomes the one that CoinMagnet
            // and syncRenderer follow.
            CharControl.info.meshRenderer.enabled = false;
            CharControl.info.meshRenderer = renderer as SkinnedMeshRenderer;
        }
        if (!liveUpdate && !unlocked)
        {
            gameObject.SetActive(false);
        }
    }

    public Unlocks type;

    public bool liveUpdate;

    public bool unlocked;

    public bool forceUnlock;

    public bool syncRenderer;

    public bool mainRenderer;

    public Transform removeLimb;

    public Transform removeLimbB;

    public bool useCondition;

    public Unlocks condition;

    public bool invert;

    public Renderer linked;

    private Renderer _renderer;

    private int other;

    private int index;
}
