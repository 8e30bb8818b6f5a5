using UnityEngine;

/// <summary>
/// yield return で固定秒数待つ. Counts scaled time from its creation, as
/// MonoBehaviourExtensions.WaitForFixedSeconds does, and lets the coroutine go on once the given
/// seconds have passed.
/// </summary>
public class WaitForFixedSeconds : CustomYieldInstruction
{
	private readonly float _until;

	public WaitForFixedSeconds(float duration)
	{
		_until = Time.time + duration;
	}

	public override bool keepWaiting
	{
		get { return Time.time < _until; }
	}
}
