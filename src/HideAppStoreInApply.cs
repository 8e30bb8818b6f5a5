/*
 * Deactivates its GameObject at Awake when Config.isAppStoreInApply is true.
 */
using Beltelio.Scene;
using UnityEngine;

public class HideAppStoreInApply : BaseScript
{
	public override void Awake()
	{
		if (Config.isAppStoreInApply)
		{
			gameObject.SetActive(false);
		}
		base.Awake();
	}
}
