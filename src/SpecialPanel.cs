/*
 * Fills the skill panel from the hero's special. The title uses the boost variant when boosting is
 * supported, and MakePixelPerfect runs both now and again once the atlas finishes loading.
 */
using UnityEngine;
using Niku.Models.Data;

public class SpecialPanel : AbstractSkillPanel
{
	[SerializeField]
	protected UISprite titleSprite;

	public override void UpdateDisplay()
	{
		SpecialData specialData = playerHeroData.specialData;

		titleSprite.OnLoadAtlasComplete = () => {
			titleSprite.MakePixelPerfect();
		};
		titleSprite.spriteName = specialData.isBoostSupported ? "ttl_skillBoost_L" : "ttl_skill_L";
		titleSprite.MakePixelPerfect();
		nameLabel.text = specialData.nameNoReturn;
		parameterLabel.text = "ターン数：" + playerHeroData.specialTurnLabelText;
		descriptionLabel.text = specialData.description;
	}
}
