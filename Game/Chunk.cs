/*
 * Moves a level chunk so that its back anchor lands on a given point, optionally shifted by a
 * random offset, and then activates it; RemoveChunk only deactivates it. Awake caches the main
 * camera and the ChunkManager. When only one of minDistance and maxDistance is set, Awake
 * zero-fills the other to the same length. ChunkManager.ValidateChunk reads those arrays together
 * with always and chance to decide whether an inactive chunk may enter the pool. ChunkManager then
 * calls PlaceChunk with the front anchor of the farthest visible chunk.
 */
using System;
using UnityEngine;

[Serializable]
public class Chunk : MonoBehaviour
{
    /// <summary>
    /// By default the chunk is eligible at any distance with a 100 percent chance, and its vertical
    /// placement is clamped between 1.5 and 30.
    /// </summary>
    public Chunk()
    {
        always = true;
        chance = 100;
        removeDistance = 50;
        highest = 30;
        lowest = 1.5f;
    }

    public virtual void Awake()
    {
        mainCam = Camera.main.transform;
        cM = (ChunkManager)Camera.main.transform.GetComponent(typeof(ChunkManager));
        if (chunkObj == null)
        {
            chunkObj = transform;
        }
        // ValidateChunk reads maxDistance at each minDistance index, so the two arrays must line
        // up; a zero maxDistance means no upper limit, and a zero minDistance qualifies at any
        // positive distance.
        if (minDistance.Length == 0 && maxDistance.Length > 0)
        {
            minDistance = new int[maxDistance.Length];
        }
        if (maxDistance.Length == 0 && minDistance.Length > 0)
        {
            maxDistance = new int[minDistance.Length];
        }
    }

    public virtual void RemoveChunk()
    {
        gameObject.SetActive(false);
    }

    public virtual void PlaceChunk(Vector3 newPosition)
    {
        if (chunkOffsets.randomPlacement)
        {
            // X is drawn from 0 to maxX, so it is never negative; when objToShiftInZ is set the
            // chunk's own Z offset stays 0 and the random Z is applied to that object instead.
            pacement = new Vector3(UnityEngine.Random.Range(0, chunkOffsets.maxX), UnityEngine.Random.Range(-chunkOffsets.minY, chunkOffsets.maxY), chunkOffsets.objToShiftInZ != null ? 0 : UnityEngine.Random.Range(-chunkOffsets.minZ, chunkOffsets.maxZ));
            // Small vertical offsets are snapped to zero; with thresholdY 1.5, a roll of 0.9 or
            // -1.2 becomes 0 and a roll of 1.8 is kept.
            if (pacement.y > 0 && pacement.y < chunkOffsets.thresholdY)
            {
                pacement.y = 0;
            }
            if (pacement.y < 0 && pacement.y > -chunkOffsets.thresholdY)
            {
                pacement.y = 0;
            }
            // An X gap below thresholdX becomes either no gap or exactly thresholdX; with the
            // defaults, a roll of 0.7 becomes 0 or 1.5.
            if (pacement.x < chunkOffsets.thresholdX)
            {
                pacement.x = MyTools.Choice() ? 0 : chunkOffsets.thresholdX;
            }
            // A downward step never comes with a forward gap, because x is zeroed whenever y is
            // negative.
            if (pacement.x > 0 && pacement.y < 0)
            {
                pacement.x = 0;
            }
        }
        else
        {
            pacement = Vector3.zero;
        }
        // Adding the root's offset from anchorsBack[0] places the back anchor exactly at
        // newPosition + pacement, wherever the anchor sits inside the chunk.
        transform.position = newPosition + pacement + (transform.position - anchorsBack[0].position);
        // If the moved back anchor lies below lowest, the root is raised so that the anchor sits
        // at lowest.
        if (anchorsBack[0].position.y < lowest)
        {
            transform.position = new Vector3(transform.position.x, lowest + (transform.position.y - anchorsBack[0].position.y), transform.position.z);
        }
        // If the root ends up above highest, the random Y is discarded and the back anchor is set
        // to newPosition.y.
        if (transform.position.y > highest)
        {
            transform.position = new Vector3(transform.position.x, newPosition.y + (transform.position.y - anchorsBack[0].position.y), transform.position.z);
        }
        if (chunkOffsets.objToShiftInZ != null)
        {
            chunkOffsets.objToShiftInZ.position = new Vector3(chunkOffsets.objToShiftInZ.position.x, chunkOffsets.objToShiftInZ.position.y, newPosition.z + UnityEngine.Random.Range(-chunkOffsets.minZ, chunkOffsets.maxZ));
        }
        gameObject.SetActive(true);
    }

    public bool always;

    public int chance;

    public int[] minDistance;

    public int[] maxDistance;

    public Transform[] anchorsFront;

    public Transform[] anchorsBack;

    public Transform chunkObj;

    public int removeDistance;

    public ChunkOffsets chunkOffsets;

    public int highest;

    public float lowest;

    public Transform mainCam;

    private ChunkManager cM;

    public Vector3 pacement;
}
