using UnityEngine;

/// <summary>
/// Shows one consumable's image and count; index is set by IconGrid.
/// </summary>
[System.Serializable]
public class ConsumableIcon : MonoBehaviour {

	public int index;
	public TextMesh counter;
	private ConsumableDefenition[] c;
	private bool block;


	
	public void Start () {
		c = UnlockManager.info.consumables;
		renderer.material.mainTexture = c[index].image;
	}

	
	public void Update () {
		counter.text = string.Empty + c[index].amount;
	}

	
	public void Click () {
		// Offers a purchase only when the stored amount is below the definition's maxAmount.
		int amount = PlayerPrefs.GetInt(string.Empty + c[index].type);
		if (amount < c[index].maxAmount) {
			StartCoroutine(ConfirmBox.info.ShowBuy(index,ConfirmOptions.BuyConsumable));
		}
	}
};
