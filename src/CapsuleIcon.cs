/*
 * Picks sprite names for a capsule's body, top and bottom from a hero's bonus type and rarity, and
 * writes them to whichever of the three sprites are assigned. On a rank-up the rarity comes from
 * the gacha section data instead, and it is also stored in the public type field as the animation
 * start rarity.
 */
using Beltelio.Scene;
using UnityEngine;

public class CapsuleIcon : BaseScript
{
	public enum rankupAnimationStartType
	{
		None = 0,
		bronze = 3,
		silver = 4,
		gold = 5
	}

	private const string CapsuleSpriteNameFormat = "capsule_{0}_{1}";

	private const string CapsuleTopSpriteNameFormat = "capsule_top_{0}_{1}";

	private const string CapsuleBottomSpriteNameFormat = "capsule_bottom_{0}_{1}";

	public rankupAnimationStartType type;

	[SerializeField]
	private UISprite capsuleSprite;

	[SerializeField]
	private UISprite capsuleTopSprite;

	[SerializeField]
	private UISprite capsuleBottomSprite;

	public void SetHeroData(Niku.Models.Data.HeroData heroData, bool isRankup = false)
	{
		int rarity = heroData.rarity;
		int type = (int)heroData.bonusType;
		// Normal heroes keep a rarity of 1–5, while other bonus types are raised to at least 3.
		// For example, rarity 1 with a bonus type becomes 3.
		if (heroData.bonusType == Niku.Models.Data.HeroData.BonusType.Normal)
		{
			rarity = Mathf.Clamp(rarity, 1, 5);
		}
		else
		{
			rarity = Mathf.Clamp(rarity, 3, 5);
		}
		if (isRankup)
		{
			// This replaces the clamped rarity, and forcing type to 1 means rank-up capsules
			// always use the "capsule_1_{rarity}" sprite set.
			rarity = SectionDataManager.instance.gachaSectionData.GetRankupRarity(heroData);
			SetAnimationStartRarity((rankupAnimationStartType)rarity);
			type = 1;
		}
		string spriteName = string.Format("capsule_{0}_{1}", type, rarity);
		string spriteName2 = string.Format("capsule_top_{0}_{1}", type, rarity);
		string spriteName3 = string.Format("capsule_bottom_{0}_{1}", type, rarity);
		if (capsuleSprite != null)
		{
			capsuleSprite.spriteName = spriteName;
		}
		if (capsuleTopSprite != null)
		{
			capsuleTopSprite.spriteName = spriteName2;
		}
		if (capsuleBottomSprite != null)
		{
			capsuleBottomSprite.spriteName = spriteName3;
		}
	}

	private void SetAnimationStartRarity(rankupAnimationStartType type)
	{
		this.type = type;
	}
}
