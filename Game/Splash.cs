/*
 * When a collider tagged Player enters this trigger, sets GameStats' playerInWater flag and spawns
 * ParticleFx's splash prefab at the player's position.
 */
using System;
using UnityEngine;
[Serializable]
public class Splash : MonoBehaviour
{

    public void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameStats.info.playerInWater = true;
            Instantiate(ParticleFx.info.playerWaterSplash, other.transform.position, Quaternion.identity);
        }
    }
}
