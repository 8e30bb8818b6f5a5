/*
 * Each time the object is enabled, runs the base enable logic and then fills its object and shadow
 * textures with the matching battle item icons.
 */
using UnityEngine;

public class PanishmentX : Beltelio.Scene.BaseScript {
	[SerializeField]
	private UITexture objTexture;
	[SerializeField]
	private UITexture shadowTexture;

	#region View Mehtods
	public override void OnEnable()
	{
		base.OnEnable();
		UITextureExtension.SetBattleItemIconTextures(objTexture, BattleItemType.PanishmentXObj, false);
		UITextureExtension.SetBattleItemIconTextures(shadowTexture, BattleItemType.PanishmentXShadow, false);
	}
	#endregion
}
