/*
 * Per-chunk random placement ranges read by Chunk.PlaceChunk: X from 0 to maxX, Y from -minY to
 * maxY, Z from -minZ to maxZ, plus snap thresholds for X and Y.
 */
using System;
using UnityEngine;

[Serializable]
public class ChunkOffsets
{
    public ChunkOffsets()
    {
        randomPlacement = true;
        thresholdX = 1.5f;
        maxX = 3;
        thresholdY = 1.5f;
        minY = 3;
        maxY = 2;
    }

    public bool randomPlacement;

    public float thresholdX;

    public float maxX;

    public float thresholdY;

    public float minY;

    public float maxY;

    public float minZ;

    public float maxZ;

    public Transform objToShiftInZ;
}
