/*
 * Keeps its GameObject active at Awake only while Config.coopQuestEnable is true.
 */
using Beltelio.Scene;
using UnityEngine;

public class HideOnCoopQuestDisable : BaseScript
{
	public override void Awake()
	{
		gameObject.SetActive(Config.coopQuestEnable);
		base.Awake();
	}
}
