/*
 * Waits TimeDelay seconds: Init starts the countdown, and LumpUpdate reports finished once it runs
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Delay : Performance
{
	public float TimeDelay;
	
	private float _timeDelayCounter;
	
	public Delay()
	{
	}
	
	public Delay(float timeDelay)
	{
		TimeDelay = timeDelay;
	}
	
	public override void Init (Dictionary<string, Entity> actors)
	{
		base.Init (actors);
		
		// Reset on each Init, so a reused Delay counts its full time again.
		_timeDelayCounter = TimeDelay;
	}
	
	public override float LumpUpdate(float timePassed)
	{
		_timeDelayCounter -= timePassed;
		
		if (_timeDelayCounter <= 0)
		{
			// Returns the overshoot: TimeDelay 1 with 0.6 per update gives 0.4, then -0.2,
			// returning 0.2.
			return -_timeDelayCounter;
		}
		
		return -1;
	}
}
