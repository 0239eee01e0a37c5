/*
 * Clicking runs the main menu's screen-switch coroutine toward nextUI, passing both directions.
 */
using UnityEngine;

[System.Serializable]
public class SwitchUI : MonoBehaviour
{
    public MenuStates nextUI;
    public Direction selfDir;
    public Direction otherDir;
    public bool isActive = true;

    public void Click()
    {
        // Clicks are ignored while isActive is false.
        if (isActive)
            StartCoroutine(
                MainMenu.info.SwitchScreen((int)nextUI, selfDir, otherDir));
    }
}
