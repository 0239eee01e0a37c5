/*
 * A treasure slot that spends one key to reveal a reward rolled in Start. Start hides the slot
 * when its index exceeds LoadBuffer.info.lastTreasures and pre-rolls every outcome, so the result
 * is fixed before any click. Click applies them in order: nothing first, then coins, then a
 * consumable.
 */
using UnityEngine;

[System.Serializable]
public class OpenTreasure : MonoBehaviour {

    public int index = 0;

    public Consumables content = Consumables.Nothing;

    public bool nothing = false;

    public bool coins = false;

    public int numberOfCoins = 0;

    public TextMesh numberText;

    public Renderer image;

    public Transform puff;

    public int keysIndex = 0;

    SpriteButton button;

    public virtual void Start() {
        button = (SpriteButton)gameObject.GetComponent(typeof(SpriteButton));
        numberText.text = string.Empty;
        image.enabled = false;
        if (LoadBuffer.info.lastTreasures < index) {
            gameObject.SetActive(false);
        }
        // The exclusive integer upper bound gives indices 1 to Length minus 1, never index 0.
        content = ((Consumables)Random.Range(1, UnlockManager.info.consumables.Length));
        content = (MyTools.Chance(10) ? Consumables.Nothing : content);
        coins = MyTools.Chance(65);
        // Integer Random.Range excludes 50, so the payout is 90 to 490 in steps of 10.
        numberOfCoins = Random.Range(9, 50) * 10;
        nothing = MyTools.Chance(5);
    }

    public virtual void Click() {
        int num = UnlockManager.info.consumables[keysIndex].amount;
        // Without at least one key at keysIndex the click does nothing.
        if (num > 0) {
            UnlockManager.info.SetConsumables(keysIndex, -1);
            MenuSounds.info.OpenTreasure();
            image.enabled = true;
            if (nothing) {
                puff.position = transform.position;
                puff.particleSystem.Emit(10);
                image.enabled = false;
                MenuSounds.info.Fail();
            } else if (coins) {
                CoinCounter.info.Count(numberOfCoins);
                numberText.text = (string.Empty + numberOfCoins);
                MenuSounds.info.GetMoney();
            } else {
                UnlockManager.info.SetConsumables((int)content, 1);
                image.renderer.material.mainTexture = UnlockManager.info.consumables[(int)content].image;
                MenuSounds.info.GetCollectable();
            }
            // Hides the button once a key is spent, whatever the outcome.
            button.show = false;
        }
    }

    public virtual void Main() {
    }
}
