/*
 * Each time the object is enabled, sets whether its Animation plays automatically from the result
 * of MyTools.Choice.
 */
using System;
using UnityEngine;
[Serializable]
public class SwitchAnim : MonoBehaviour
{
    public void OnEnable()
    {
        GetComponent<Animation>().playAutomatically = MyTools.Choice();
    }
}
