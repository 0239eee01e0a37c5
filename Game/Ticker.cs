/*
 * A plain (non-component) rate limiter: Tick returns true and advances step at most once per
 * stepTime seconds of game time.
 */
using System;
using UnityEngine;
[Serializable]
public class Ticker
{
	public int step;
	public float stepTime;
	public float lastTickTime;

	public Ticker( float _stepTime )
	{
		stepTime = _stepTime;
	}

	public virtual bool Tick()
	{
		// A tick needs strictly more than stepTime to pass. For example, with stepTime 0.5 and a
		// last tick at 2.0, Tick returns false at 2.5 and true at 2.51.
		if (lastTickTime + stepTime >= Time.time) return false;
        
		lastTickTime = Time.time;
		step++;
		return true;
	}

}
