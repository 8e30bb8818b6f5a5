/*
 * Fills a hero's name plate from a PlayerHeroData with its card number, optional title, name,
 * background sprite and rarity stars. SetPlayerHeroData stores the hero and redraws at once, so
 * the panel reflects the last hero passed in. The layout switches between two fixed arrangements
 * depending on whether the hero has a title.
 */
using UnityEngine;
using Beltelio.Scene;
using Niku.Models.Data;
using System.Collections.Generic;

public class HeroDetailNamePanel : BaseScript {

	[SerializeField] private UILabel cardNumberLabel;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UITable rareStarTable;
	[SerializeField] private UISprite nameBackground;
	[SerializeField] private List<UISprite> rareStarSpriteList;

	protected PlayerHeroData playerHeroData;

	public void SetPlayerHeroData(PlayerHeroData playerHeroData)
	{
		this.playerHeroData = playerHeroData;
		this.UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		this.cardNumberLabel.text = "No." + playerHeroData.cardNumber;
		var isAppliedHeroTitle = !string.IsNullOrEmpty(playerHeroData.heroData.titleName);
		this.titleLabel.text = isAppliedHeroTitle ? playerHeroData.heroData.titleName : string.Empty;
		this.nameLabel.text = playerHeroData.name;
		// With a title, the card number moves up to y 60 and the title-variant background is
		// raised to y 19. Without one, the number sits at y 35 and the background at y 0.
		// MakePixelPerfect runs after the sprite swap so the widget resizes to the new sprite.
		if(isAppliedHeroTitle)
		{
			cardNumberLabel.transform.localPosition = new Vector3(0.0f, 60.0f, 0.0f);
			nameBackground.spriteName = "bg_chojinName02";
			nameBackground.MakePixelPerfect();
			nameBackground.transform.localPosition = new Vector3(-6.0f, 19.0f, 0.0f);
		}
		else
		{
			cardNumberLabel.transform.localPosition = new Vector3(0.0f, 35.0f, 0.0f);
			nameBackground.spriteName = "bg_chojinName";
			nameBackground.MakePixelPerfect();
			nameBackground.transform.localPosition = new Vector3(-6.0f, 0.0f, 0.0f);
		}

		// All stars are hidden first and then the first `rarity` of them are shown, so a rarity of
		// 3 leaves stars 0–2 on. Rarity must not exceed rareStarSpriteList.Count.
		rareStarSpriteList.ForEach(delegate (UISprite aStar) { aStar.gameObject.SetActive(false); });

		for (int i = 0; i < playerHeroData.rarity; i++)
		{
			var star = rareStarSpriteList[i];

			star.gameObject.SetActive(true);
		}

		// Reposition re-lays the table after the activation changes so the visible stars close up.
		rareStarTable.Reposition();
	}
}
