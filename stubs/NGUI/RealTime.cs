// Stand-in for NGUI's RealTime: time that runs on when the game's time scale is 0, and (as the project uses
// it) a hidden object that calls back after some seconds of real time.
using System;
using System.Collections;
using UnityEngine;

public class RealTime : MonoBehaviour
{
	static RealTime mInst;

	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }

	public static RealTime instance
	{
		get
		{
			if (mInst == null)
			{
				var go = new GameObject("_RealTime");
				DontDestroyOnLoad(go);
				mInst = go.AddComponent<RealTime>();
			}
			return mInst;
		}
	}

	public void WaitForSecondsAndCall(float seconds, Action onComplete) { StartCoroutine(CallAfter(seconds, onComplete)); }

	IEnumerator CallAfter(float seconds, Action onComplete)
	{
		yield return new WaitForSecondsRealtime(seconds);
		if (onComplete != null) onComplete();
	}
}
