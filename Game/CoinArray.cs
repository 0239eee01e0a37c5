/*
 * Holds settings for a coin row: a HOTween ease type, midpoint and coin counts (3 and 10 by
 * default), node and coin transforms, a handle object and a prefab.
 */
using System;
using Boo.Lang;
using Holoville.HOTween;
using UnityEngine;

[Serializable]
public class CoinArray : MonoBehaviour
{
    public CoinArray()
    {
        midPoints = 3;
        number = 10;
    }

    public EaseType easeType;

    public int midPoints;

    public ICallable ease;

    public int number;

    public Transform[] goNodes;

    public Transform[] coins;

    public GameObject handle;

    public GameObject prefab;

    private Vector3[] posArray;

    private bool showHandles;

    private bool showCoins;
}
