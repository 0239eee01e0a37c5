/*
 * Shows one entry of UnlockManager.info.unlocks chosen by index and lets the player toggle or buy
 * it. Start caches the array and texture, then FixedUpdate redraws the tint, active marker and
 * label each physics step. Click toggles an unlocked entry's active state, or opens the buy dialog
 * for a locked one.
 */
using UnityEngine;

[System.Serializable]
public class UnlockIcon : MonoBehaviour {

    public int index = 0;

    public Renderer myRenderer;

    public Color lockedColor;

    public Renderer activeIcon;

    public TextMesh counter;

    public TextMesh label;

    public Color lableLockedColor;

    public Color lableunlockedColor;

    public Color lableActiveColor;

    Color origColor;

    UnlockDefenition[] u;

    public virtual void Awake() {
        if (myRenderer == null) {
            myRenderer = renderer;
        }
    }

    public virtual void Start() {
        u = UnlockManager.info.unlocks;
        myRenderer.material.mainTexture = UnlockManager.info.unlocks[index].image;
        // The starting material colour becomes the unlocked tint; locked entries use lockedColor.
        origColor = myRenderer.material.color;
        Refresh();
    }

    public virtual void FixedUpdate() {
        if (counter != null) {
            counter.renderer.enabled = false;
        }
        myRenderer.material.color = (u[index].unlocked ? origColor : lockedColor);
        if (activeIcon != null) {
            activeIcon.enabled = u[index].isActive;
        }
        if (label != null) {
            label.text = (u[index].unlocked ? "Unlocked" : "$ " + u[index].price);
            // An active entry always takes the active label colour, whether or not other
            // conditions apply.
            if (!u[index].isActive) {
                label.color = (u[index].unlocked ? lableunlockedColor : lableLockedColor);
            } else {
                label.color = lableActiveColor;
            }
        }
    }

    public virtual void Click() {
        if (u[index].unlocked) {
            UnlockManager.info.SetActiveUnlock(index, !u[index].isActive);
            Refresh();
        } else {
            StartCoroutine_Auto(ConfirmBox.info.ShowBuy(index, ConfirmOptions.BuyUnlock));
        }
    }

    public virtual void Refresh() {
        // u is set only in Start, so a call before then leaves the colour unchanged.
        if (u == null) {
            return;
        }
        myRenderer.material.color = (u[index].unlocked ? origColor : lockedColor);
    }

    public virtual void Main() {
    }
}
