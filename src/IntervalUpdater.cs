using System;
using UnityEngine;

/// <summary>
/// For code called every frame that should do its work only once per interval (in seconds of game time):
/// UpdateIfFired runs the action on the first call and then once each interval has passed.
/// </summary>
public class IntervalUpdater
{
	private readonly float interval;
	private float lastFiredTime = float.NegativeInfinity;

	public IntervalUpdater(float interval)
	{
		this.interval = interval;
	}

	public void UpdateIfFired(Action onFired)
	{
		if (Time.time - lastFiredTime < interval) { return; }
		lastFiredTime = Time.time;
		onFired.Call();
	}
}
