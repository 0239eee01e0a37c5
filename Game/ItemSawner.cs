/*
 * Unparents the item at startup so it no longer moves with this object. Reset waits one frame,
 * then resets the item and returns it to this object's position.
 */
using UnityEngine;
using System.Collections;

//---------- suspended in midair item boxes --------------

public class ItemSawner : MonoBehaviour
{
	public Item item;
	public Transform itemTransform;

	void Awake()
	{
		itemTransform.parent = null;
	}

	IEnumerator Reset()
	{
		yield return null;
		item.Reset();
		itemTransform.position = transform.position;
	}
}
