/*
 * Builds a grid of icon prefabs as children during Awake. It places qty icons, either number or h
 * × v, row by row with h icons per row. Each icon's index is set on whichever of LevelIcon,
 * UnlockIcon or ConsumableIcon it carries, and its name is set to match.
 */
using UnityEngine;
	
[System.Serializable]
public class IconGrid : MonoBehaviour {

	public GameObject iconPrfab;
	public int h = 4;
	public int v = 5;
	public bool fixedNumber;
	public int number = 20;
	public float iconScale = 10;
	public int spacing = 15;
	public float offset = 70;
	public float offsetX;
	public Vector3 rot =new Vector3(0 , -180, 90);
	public int indexOffset;
	private int qty;
	
	public void Awake () {
		if (fixedNumber) qty = number;
		else qty = h * v;
		CreateGrid();
	}

	public void CreateGrid () {
		
		int n  = 1;
		int ny = 0;
		Vector3 startPos = new Vector3 (); startPos.y = offset;
		
		while (qty > 0) {
			// The row is centred with integer arithmetic: h = 4 and spacing = 15 give -45 / 2 =
			// -22, so the columns sit at -22, -7, 8 and 23, plus offsetX.
			startPos.x = -spacing * (h - 1) / 2;
			
			Transform iconTr = ((GameObject)Instantiate(iconPrfab, transform.position, Quaternion.identity)).transform;
			iconTr.parent = transform;
			iconTr.localEulerAngles =rot;
			Vector3 xPos = iconTr.localPosition;
			xPos.x = startPos.x + ny * spacing ;
			iconTr.localPosition =xPos;
			
			Vector3 offsetPos = iconTr.localPosition;
			offsetPos.x = iconTr.localPosition.x + offsetX ;
			iconTr.localPosition =offsetPos;
			
			Vector3 yPos = iconTr.localPosition;
			yPos.y = startPos.y;
			iconTr.localPosition =yPos;
			
			iconTr.localScale = new Vector3(iconScale, iconScale,iconScale);

			// Level icons are numbered from 1 (n + indexOffset), while unlock and consumable icons
			// use 0-based indices (n - 1 + indexOffset).
			if (iconTr.GetComponent(typeof(LevelIcon)) != null ){
				((LevelIcon)iconTr.GetComponent(typeof(LevelIcon))).index = n + indexOffset;
				iconTr.name = "Level" + (n + indexOffset);
			}
			if (iconTr.GetComponent(typeof(UnlockIcon)) != null ){
				((UnlockIcon)iconTr.GetComponent(typeof(UnlockIcon))).index = n - 1 + indexOffset;
				iconTr.name = "unlock" + (n -1 + indexOffset);
			}
			if (iconTr.GetComponent(typeof(ConsumableIcon)) != null ){
				((ConsumableIcon)iconTr.GetComponent(typeof(ConsumableIcon))).index = n - 1 + indexOffset;
				iconTr.name = "consumable" + (n -1 + indexOffset);
			}
			n ++;
			qty --;
			ny ++;
			// After h icons the column counter wraps to 0 and the next row starts spacing units
			// lower.
			if (ny == h) {
				ny = 0;
				startPos.y -= spacing;
				}
		}
	}
};
