/*
 * Unity component holding six public GameObject arrays grouped by category; it has no logic, and
 * its virtual Main method is empty.
 */
using UnityEngine;
using System;

[Serializable]
public class Library : MonoBehaviour
{
    public GameObject[] items;
    public GameObject[] planks;
    public GameObject[] obstacles;
    public GameObject[] enemies;
    public GameObject[] rocks;
    public GameObject[] misc;

    public virtual void Main()
    {
    }
}
