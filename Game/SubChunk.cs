/*
 * Describes an optional part of a chunk as a set of variation transforms that ChunkDresser
 * refreshes on enable. Validate clears all variations and then, if the chance roll, the distance
 * window and the linked object allow it, shows one and sets active. Exclude then lets an active
 * sub-chunk disable siblings listed by index.
 */
using System;
using UnityEngine;

[Serializable]
public class SubChunk
{
    public virtual void DisableAll()
    {
        foreach (var trans in variations)
        {
            trans.gameObject.SetActive(false);
        }
        active = false;
    }

    public virtual void Validate(int dist)
    {
        if (variations.Length == 0)
        {
            return;
        }
        DisableAll();
        // Unlike ChunkManager's windows, these bounds are inclusive, and maxDistance 0 means no
        // upper limit; min 500 with max 0 qualifies from 500 on.
        if (MyTools.Chance(chance) && minDistance <= dist && (maxDistance == 0 || maxDistance >= dist) && GetLinked())
        {
            active = true;
            if (variations.Length > 1)
            {
                // With several variations the choice is left to MyTools.ShowRandom; a single
                // variation is activated directly.
                variations[MyTools.ShowRandom(variations, true)].BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                variations[0].gameObject.SetActive(true);
                variations[0].gameObject.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public virtual bool GetLinked()
    {
        // No linked object counts as met. Otherwise only the object's own active flag is checked,
        // not its parents'.
        return !(linked != null) || linked.activeSelf;
    }

    public virtual void Exclude(SubChunk[] sc)
    {
        if (!active)
        {
            return;
        }
        foreach (var i in exclude)
        {
            // Indices refer to the array passed in. DisableAll clears active, so a sub-chunk that
            // an earlier one excludes skips its own exclusions when its turn comes.
            sc[i].DisableAll();
        }
    }

    public Transform[] variations;

    public int chance;

    public int minDistance;

    public int maxDistance;

    public int[] exclude;

    public GameObject linked;

    public bool active;
}
