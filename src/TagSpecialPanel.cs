/*
 * A compact tag special panel. It shows the tag special's texts, in gray with max-level data when
 * the hero's own data is null, and one hero icon per partner.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;

public class TagSpecialPanel : AbstractSkillPanel
{
	[SerializeField]
	protected List<HeroIcon> tagPartnerIconList;
	
	public override void UpdateDisplay()
	{
		TagSpecialData tagSpecialData = playerHeroData.tagSpecialData;
        Color tagSpecialColor = Color.white;

        if (tagSpecialData.isNull) {
            tagSpecialData = playerHeroData.maxLevelTagSpecialData;
            tagSpecialColor = Color.gray;
        }
        nameLabel.color = tagSpecialColor;
        parameterLabel.color = tagSpecialColor;
        descriptionLabel.color = tagSpecialColor;
        nameLabel.text = tagSpecialData.nameNoReturn;
        parameterLabel.text = "ターン数：" + playerHeroData.specialTurnLabelText;
        descriptionLabel.text = tagSpecialData.description;
		
		// All icons hide first, so that icons left over from a previous hero with more partners
		// don't stay visible.
		tagPartnerIconList.ForEach(aIcon =>
		                           {
			aIcon.gameObject.SetActive(false);
		}); 
		
		List<HeroData> partnerHeroDataList = tagSpecialData.partnerHeroDataList;
		// Shows at most as many partners as there are icons; with 3 icons and 2 partners, the
		// third icon stays hidden.
		int showItemCount = Mathf.Min(tagPartnerIconList.Count, partnerHeroDataList.Count);
		for(int index = 0; index < showItemCount ; ++ index) {
			HeroData hero = partnerHeroDataList[index];
			HeroIcon icon = tagPartnerIconList[index];
			icon.SetHeroData(hero);
			icon.gameObject.SetActive(true);
		}
	}
}
