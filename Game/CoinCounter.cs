using UnityEngine;
using System.Collections;

/// <summary>
/// The banked coins of the menu, saved under "Coins" and shown on `text`.
/// </summary>
[System.Serializable]
public class CoinCounter : MonoBehaviour {

    public TextMesh text;

    /// <summary>
    /// Seconds the shown number takes to count up to a new total.
    /// </summary>
    public float countTime = 1;

    public int coins;

    static public CoinCounter info;

    float shown;

    public virtual void Awake() {
        info = this;
        coins = PlayerPrefs.GetInt("Coins");
        shown = coins;
        text.text = string.Empty + coins;
    }

    /// <summary>
    /// Banks n at once; the shown number follows over countTime.
    /// </summary>
    public virtual void Count(int n) {
        Bank(n);
        StopAllCoroutines();
        StartCoroutine(CountUp());
    }

    /// <summary>
    /// Banks and shows n at once; a negative n pays, and nothing stops the total going below 0.
    /// </summary>
    public virtual void Add(int n) {
        Bank(n);
        StopAllCoroutines();
        shown = coins;
        text.text = string.Empty + coins;
    }

    void Bank(int n) {
        coins += n;
        PlayerPrefs.SetInt("Coins", coins);
        PlayerPrefs.Save();
    }

    IEnumerator CountUp() {
        float from = shown;
        float t = 0;
        while (t < 1) {
            t += Time.deltaTime / countTime;
            shown = Mathf.Lerp(from, coins, t);
            text.text = string.Empty + Mathf.RoundToInt(shown);
            yield return null;
        }
    }
}
