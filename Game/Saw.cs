/*
 * Moves a blade back and forth between from and to while activate is set, pausing for stopDelay at
 * each end, and spins it when it is visible. weight is the position along the path, from 0 to 1.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Saw : MonoBehaviour
{
    public bool activate;
    public Transform from;
    public Transform to;
    public bool randomOffset;
    public bool randomSpeed;
    public float mSpeed = 1.2f;
    public float rSpeed = 600;
    public float stopDelay = 0.6f;
    public Transform blade;
    public float weight;

    float rS;
    bool stop;
    int direction = 1;
    Renderer bladeRenderer;

    public void Awake()
    {
        bladeRenderer = blade.gameObject.GetComponent(typeof(Renderer)) as Renderer;
    }

    public void Update()
    {
        if (!activate) return;
        // The spin is skipped while no camera sees the blade.
        if (bladeRenderer.isVisible) blade.Rotate(Vector3.left * Time.deltaTime * rSpeed);
        // A new MoveSaw coroutine is started every frame, and each one steps weight once. While an
        // end pause is running, stop makes these new coroutines return without doing anything.
        StartCoroutine(MoveSaw());
    }

    public void OnEnable()
    {
        stop = false;
        // Puts the blade at a random starting point along its path.
        if (randomOffset) weight = UnityEngine.Random.Range(0, 1.0f);
        if (randomSpeed) rS = UnityEngine.Random.Range(0.5f, 1.0f);
    }

    public IEnumerator MoveSaw()
    {
        if (stop) yield break;

        // Example: with mSpeed 1.2 at 60 fps, weight changes by about 0.02 per frame, so one pass
        // takes about 0.83 s. With rS at 0.5 it takes about 1.67 s.
        if (randomSpeed) weight += Time.deltaTime * mSpeed * rS * direction;
        else weight += Time.deltaTime * mSpeed * direction;
        weight = Mathf.Clamp01(weight);

        // Clamp01 makes reaching either end land exactly on 0 or 1, so this equality test is
        // reliable.
        if (weight == 0 || weight == 1)
        {
            stop = true;
            yield return new WaitForSeconds(stopDelay);
            stop = false;
            direction *= -1;
        }
        blade.position = Vector3.Lerp(from.position, to.position, weight);
    }

    /// <summary>
    /// Each trigger event toggles the saw between running and stopped.
    /// </summary>
    public void OnOtherTriggerEnter(TriggerEventArgs e)
    {
        activate = !activate;
    }
}
