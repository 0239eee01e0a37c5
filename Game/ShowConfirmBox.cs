/*
 * Clicking starts ConfirmBox.info.Show with this object's dialog and its yes and no options.
 */
using UnityEngine;

[System.Serializable]
public class ShowConfirmBox : MonoBehaviour {

    public ConfirmDiags diag;

    public ConfirmOptions yes;

    public ConfirmOptions no;

    public virtual void Click() {
        StartCoroutine_Auto(ConfirmBox.info.Show(diag, yes, no));
    }

    public virtual void Main() {
    }
}
