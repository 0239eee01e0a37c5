/*
 * Serializable data holding a collectable's type, image, amount and a default cap of 10.
 */
using System;
using UnityEngine;

[Serializable]
public class CollectableDefenition
{
    public Collectables type;
    public Texture2D image;
    public int amount;
    public int maxAmount = 10;
}
