using UnityEngine;
using System.Collections;

/// <summary>
/// Yes/no dialog of the menu. The yes and no SpriteButtons have `linked` set to this object, so
/// a tap arrives here as OnClick.
/// </summary>
[System.Serializable]
public class ConfirmBox : MonoBehaviour {

    public GameObject panel;

    public TextMesh text;

    public SpriteButton yesButton;

    public SpriteButton noButton;

    /// <summary>
    /// One question per ConfirmDiags value, in the enum's order.
    /// </summary>
    public string[] questions;

    /// <summary>
    /// {0} is replaced by the price.
    /// </summary>
    public string buyQuestion = "Buy for $ {0}?";

    static public ConfirmBox info;

    SpriteButton answer;

    public virtual void Awake() {
        info = this;
        panel.SetActive(false);
    }

    public virtual void OnClick(SpriteButton button) {
        answer = button;
    }

    public virtual IEnumerator Show(ConfirmDiags diag, ConfirmOptions yes, ConfirmOptions no) {
        // A second request while the box is open is dropped.
        if (panel.activeSelf) {
            yield break;
        }
        text.text = questions[(int)diag];
        answer = null;
        panel.SetActive(true);
        while (answer == null) {
            yield return null;
        }
        panel.SetActive(false);
        Carry(answer == yesButton ? yes : no);
    }

    /// <summary>
    /// Pays the price of an unlock (BuyUnlock) or of one consumable (BuyConsumable) on yes; too few
    /// coins buys nothing.
    /// </summary>
    public virtual IEnumerator ShowBuy(int index, ConfirmOptions option) {
        if (panel.activeSelf) {
            yield break;
        }
        int price = (option == ConfirmOptions.BuyUnlock ? UnlockManager.info.unlocks[index].price : UnlockManager.info.consumables[index].price);
        text.text = string.Format(buyQuestion, price);
        answer = null;
        panel.SetActive(true);
        while (answer == null) {
            yield return null;
        }
        panel.SetActive(false);
        if (answer != yesButton) {
            yield break;
        }
        if (CoinCounter.info.coins < price) {
            MenuSounds.info.Fail();
            yield break;
        }
        CoinCounter.info.Add(-price);
        MenuSounds.info.PayMoney();
        if (option == ConfirmOptions.BuyUnlock) {
            UnlockManager.info.SetUnlock(index, true);
        } else {
            UnlockManager.info.SetConsumables(index, 1);
        }
    }

    public virtual void Carry(ConfirmOptions option) {
        switch (option) {
            case ConfirmOptions.QuitGame:
                PlayerPrefs.Save();
                Application.Quit();
                break;
            case ConfirmOptions.ResetLevels:
                // Level n is scene n + indexOffset, so no level number reaches levelCount.
                for (int n = 0; n < Application.levelCount; n++) {
                    PlayerPrefs.DeleteKey("Level" + n);
                    PlayerPrefs.DeleteKey("Dim" + n);
                }
                PlayerPrefs.Save();
                // Reloaded so the level tiles read the cleared progress.
                Reload();
                break;
            case ConfirmOptions.ResetAll:
                PlayerPrefs.DeleteAll();
                UnlockManager.info.ResetAll();
                CoinCounter.info.Add(-CoinCounter.info.coins);
                Reload();
                break;
            case ConfirmOptions.ResetSettings:
                PlayerPrefs.SetInt("MenuMusic", 1);
                PlayerPrefs.SetInt("Sound", 1);
                PlayerPrefs.SetInt("language", (int)Languages.English);
                PlayerPrefs.Save();
                // Reloaded so the toggles and labels read the defaults.
                Reload();
                break;
        }
    }

    void Reload() {
        LoadBuffer.info.nextMenuState = MenuStates.Main;
        Application.LoadLevel(0);
    }
}
