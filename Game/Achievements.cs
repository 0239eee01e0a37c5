/*
 * Recomputes four distance milestone flags every frame from GameStats.info.distance, each true
 * while distance is at or past its threshold; a distance of 1200 sets only feetOnFire and
 * myFootHurts.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievements : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        feetOnFire = GameStats.info.distance >= 500;
        myFootHurts = GameStats.info.distance >= 1000;
        runningMan = GameStats.info.distance >= 5000;
        forrestGump = GameStats.info.distance >= 10000;
    }

    public bool feetOnFire;

    public bool myFootHurts;

    public bool runningMan;

    public bool forrestGump;

    public bool superMarion;
}
