/*
 * Fills the drop section. It hands the hero and both callbacks to the drop icon, writes the name,
 * the title and a star followed by the rarity, and tints all three labels with one color taken
 * from the hero's attribute.
 */
using UnityEngine;
using System;
using Niku.Models.Data;

public class QuestInfoDropPanel : MonoBehaviour {

	[SerializeField]
	private QuestInfoDropHeroIcon dropHeroIcon;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel starLabel;

	public void SetDropHero(HeroData heroData, Action onLongPressIcon = null, Action onBack = null)
	{
		dropHeroIcon.SetHeroData(heroData, onLongPressIcon, onBack);
		nameLabel.text = heroData.name;
		titleLabel.text = heroData.titleName;
		starLabel.text = "★" + heroData.rarity;

		Color color = heroData.GetAttributeColor(true);
		nameLabel.color = color;
		titleLabel.color = color;
		starLabel.color = color;
	}
}
