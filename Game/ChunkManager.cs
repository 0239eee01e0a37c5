/*
 * Recycles objects tagged "Chunk" ahead of the player. Each time OnOtherTriggerEnter fires,
 * UpdateChunks pools the eligible inactive chunks, deactivates the visible chunk with the smallest
 * x, and places a random pooled chunk at the front anchor of the visible chunk with the largest x.
 * chunks, chunksVisible and xPos share indices, with chunksVisible null where a chunk is inactive.
 * OrderChunks fills xPos, so it must run before GetFirst. Awake publishes the instance in the
 * static info.
 */
using System;
using UnityEngine;

[Serializable]
public class ChunkManager : MonoBehaviour
{
    public virtual void Awake()
    {
        info = this;
    }

    public virtual void Start()
    {
        // GetChunks must run first, because it fills chunks and allocates chunksVisible, which
        // SyncArrays writes into.
        GetChunks();
        chunksPool = new GameObject[chunks.Length];
        SyncArrays();
    }

    public virtual void GetChunks()
    {
        startZone.SetActive(true);
        // A missing PlayedTutorial key reads as 0, so a first run shows tutZone; forceTut has the
        // same effect.
        var tut = PlayerPrefs.GetInt("PlayedTutorial");
        if (GameManager.info.forceTut)
        {
            tut = 0;
        }
        tutZone.SetActive(tut == 0);
        chunks = GameObject.FindGameObjectsWithTag("Chunk");
        if (tut == 0)
        {
            startZone.transform.position = new Vector3(startZone.transform.position.x, startZone.transform.position.y, -450);
        }
        foreach (var c in chunks)
        {
            // Chunks that start behind z -50 are switched off, which makes them candidates for the
            // pool.
            if (c.transform.position.z < -50)
            {
                c.gameObject.SetActive(false);
            }
        }
        chunksVisible = new GameObject[chunks.Length];
    }

    public virtual void OnOtherTriggerEnter(TriggerEventArgs e)
    {
        UpdateChunks();
    }

    public virtual void UpdateChunks()
    {
        FillPool();
        Remove();
        Place();
    }

    public virtual void FillPool()
    {
        // The pool is rebuilt on every call: eligible chunks are packed into the first inPool
        // slots and the remaining slots stay null.
        chunksPool = new GameObject[chunks.Length];
        var poolIndex = 0;
        inPool = 0;
        Chunk ch;
        foreach (var g in chunks)
        {
            ch = (Chunk)g.GetComponent(typeof(Chunk));
            // Only inactive chunks are candidates. ValidateChunk also rolls the chance, so the
            // same chunk can pass on one call and fail on the next.
            if (!g.activeSelf && ValidateChunk(ch))
            {
                chunksPool[poolIndex] = g;
                poolIndex++;
                inPool++;
            }
        }
    }

    public virtual bool ValidateChunk(Chunk ch)
    {
        int i = 0;
        var isValid = false;
        foreach (var minD in ch.minDistance)
        {
            // Any one window is enough, and its bounds are exclusive. With minDistance {0, 800}
            // and maxDistance {300, 0}, distances of 200 and 900 qualify but 500 does not.
            if (minD < GameStats.info.distance && (ch.maxDistance[i] > GameStats.info.distance || ch.maxDistance[i] == 0))
            {
                isValid = true;
            }
            i++;
        }
        // always, or an empty minDistance, skips the distance windows but not the chance roll
        // below.
        if (ch.minDistance.Length == 0 || ch.always)
        {
            isValid = true;
        }
        if (isValid)
        {
            // The integer roll is 0 to 100. A chance of 100 always passes, a chance of 40 passes
            // on 41 of 101 values, and a chance of 0 never passes.
            var rand = UnityEngine.Random.Range(0, 101);
            if (ch.chance < rand || ch.chance == 0)
            {
                isValid = false;
            }
        }
        return isValid;
    }

    public virtual void Remove()
    {
        // The result is the index of the visible chunk with the smallest chunkObj x, or 0 if no
        // chunk is visible.
        int i = OrderChunks();
        ((Chunk)chunks[i].GetComponent(typeof(Chunk))).RemoveChunk();
        SyncArrays();
    }

    public virtual void Place()
    {
        // The integer upper bound is exclusive, so only filled slots 0 to inPool-1 are picked;
        // with an empty pool nothing is placed.
        int i = UnityEngine.Random.Range(0, inPool);
        if (inPool > 0)
        {
            var ch = chunksPool[i].GetComponent(typeof(Chunk)) as Chunk;
            // GetFirst reuses xPos from Remove's OrderChunks call, so the new chunk attaches to
            // the front anchor of the visible chunk that is farthest in x.
            ch.PlaceChunk(((Chunk)chunks[GetFirst()].GetComponent(typeof(Chunk))).anchorsFront[0].position);
        }
        SyncArrays();
    }

    /// <summary>
    /// Rebuilds chunksVisible as a copy of chunks with inactive entries nulled, keeping its indices
    /// aligned with chunks and xPos.
    /// </summary>
    public virtual void SyncArrays()
    {
        int i = 0;
        foreach (var g in chunks)
        {
            chunksVisible[i] = g;
            i++;
        }
        i = 0;
        foreach (var g in chunksVisible)
        {
            if (!g.gameObject.activeSelf)
            {
                chunksVisible[i] = null;
            }
            i++;
        }
    }

    public virtual int OrderChunks()
    {
        xPos = new float[chunks.Length];
        int i = 0;
        foreach (var g in chunks)
        {
            xPos[i] = ((Chunk)g.GetComponent(typeof(Chunk))).chunkObj.position.x;
            i++;
        }
        var index = 0;
        i = 0;
        // Any visible chunk with x below this start value replaces it; the same mirrored search is
        // used in GetFirst.
        float nearest = 100000000;
        foreach (var f in xPos)
        {
            if (f < nearest && chunksVisible[i] != null)
            {
                nearest = f;
                index = i;
            }
            i++;
        }
        SyncArrays();
        return index;
    }

    public virtual int GetFirst()
    {
        int index = 0;
        int i = 0;
        float farthest = -100000000;
        foreach (var f in xPos)
        {
            if (f > farthest && chunksVisible[i] != null)
            {
                farthest = f;
                index = i;
            }
            i++;
        }
        return index;
    }

    [NonSerialized]
    public static ChunkManager info;

    public GameObject[] chunks;

    private GameObject[] chunksVisible;

    public GameObject[] chunksPool;

    public GameObject startZone;

    public GameObject tutZone;

    private float[] xPos;

    public int inPool;
}
