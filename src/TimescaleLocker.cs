/*
 * Reapplies the window's chosen timescale on each FixedUpdate unless it is 0; Init must run first
 * to link the window.
 */
using UnityEngine;

public class TimescaleLocker : MonoBehaviour
{
	 SandboxTimescaleWindowScene _timescaleWindowScene;
	void FixedUpdate ()
	{
		if (_timescaleWindowScene.timescale!=0f)
			Time.timeScale = _timescaleWindowScene.timescale;
	}

	public void Init(SandboxTimescaleWindowScene timescale)
	{
		_timescaleWindowScene = timescale;
		gameObject.name = "_Sandbox_TimescaleLocker_";
	}
}
