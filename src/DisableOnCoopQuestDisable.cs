/*
 * On Awake, grays out and disables this object's sprite, button and tweeners when
 * Config.coopQuestEnable is false, and restores them when it is true.
 */
using Beltelio;
using System;
using UnityEngine;

public class DisableOnCoopQuestDisable : Beltelio.Scene.BaseScript
{
	public override void Awake ()
	{
		UISprite sprite = GetComponent<UISprite>();

		if(sprite != null) {
			// Stripping _gray first keeps the name from gaining a second suffix across calls.
			sprite.spriteName = sprite.spriteName.Replace("_gray", string.Empty) + (Config.coopQuestEnable ? string.Empty : "_gray");
		}

		UIButton button = GetComponent<UIButton>();

		if (button != null) {
			button.isEnabled = Config.coopQuestEnable;
		}
		
		UITweener[] tweeners = GetComponents<UITweener>();

		if(tweeners != null) {
			tweeners.ForEach(aTweener => {
				aTweener.enabled = Config.coopQuestEnable;
			});
		}

		base.Awake();
	}


}
