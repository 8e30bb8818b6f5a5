using UnityEngine;

/// <summary>
/// The yield instructions that coroutines wait on, made once and shared, so that a wait in a loop
/// allocates nothing.
/// </summary>
public static class YieldInstructionCache
{
	public static readonly WaitForFixedUpdate WaitForFixedUpdate = new WaitForFixedUpdate();

	public static readonly WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();

	private static readonly System.Collections.Generic.Dictionary<float, WaitForSeconds> waitForSeconds = new System.Collections.Generic.Dictionary<float, WaitForSeconds>();

	/// <summary>One WaitForSeconds for each length of wait.</summary>
	public static WaitForSeconds WaitForSeconds(float seconds)
	{
		WaitForSeconds wait;
		if (!waitForSeconds.TryGetValue(seconds, out wait))
		{
			wait = new WaitForSeconds(seconds);
			waitForSeconds.Add(seconds, wait);
		}
		return wait;
	}
}
