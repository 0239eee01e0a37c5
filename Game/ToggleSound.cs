/*
 * Sound effects on/off button saved under the Sound preference; Update writes it to
 * Config.info.sound every frame, which MenuSounds reads to mute its sources.
 */
using UnityEngine;

[System.Serializable]
public class ToggleSound : MonoBehaviour {

    public bool on = true;

    public Texture2D onTexture;

    public Texture2D offTexture;

    public virtual void Awake() {
        // Without a saved key, on keeps its inspector value.
        if (PlayerPrefs.HasKey("Sound")) {
            on = (PlayerPrefs.GetInt("Sound") == 1);
        }
    }

    public virtual void Update() {
        renderer.material.mainTexture = (on ? onTexture : offTexture);
        Config.info.sound = on;
    }

    public virtual void Click() {
        if (on) {
            on = false;
            PlayerPrefs.SetInt("Sound", 0);
        } else {
            PlayerPrefs.SetInt("Sound", 1);
            on = true;
        }
    }

    public virtual void Main() {
    }
}
