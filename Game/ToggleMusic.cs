/*
 * Music on/off button: Awake loads the saved MenuMusic preference, Click flips and saves it, and
 * Update shows the matching texture and pushes the value into Config.info.music each frame.
 */
using UnityEngine;

[System.Serializable]
public class ToggleMusic : MonoBehaviour {

    public bool on = true;

    public Texture2D onTexture;

    public Texture2D offTexture;

    public virtual void Awake() {
        // With no saved key, the inspector value of on is kept.
        if (PlayerPrefs.HasKey("MenuMusic")) {
            on = (PlayerPrefs.GetInt("MenuMusic") == 1);
        }
    }

    public virtual void Update() {
        renderer.material.mainTexture = (on ? onTexture : offTexture);
        Config.info.music = on;
    }

    public virtual void Click() {
        if (on) {
            on = false;
            PlayerPrefs.SetInt("MenuMusic", 0);
        } else {
            PlayerPrefs.SetInt("MenuMusic", 1);
            on = true;
        }
    }

    public virtual void Main() {
    }
}
