/*
 * A detail view of the hero's tag special. It flattens itself when the hero has no tag special
 * potential; otherwise it shows the tag special's texts and partner heroes.
 */
using UnityEngine;
using Niku.Models.Data;
using System.Collections.Generic;
using System.Linq;

public class TagSpecialDetailPanel : AbstractSkillPanel
{
	[SerializeField]
	TagPartnerController tagPartnerTop;
	[SerializeField]
	TagPartnerController tagPartnerBottom;
	
	public override void UpdateDisplay()
	{
		tagPartnerTop.Reset();
		tagPartnerBottom.Reset();
		// Restores full scale first, since an earlier update may have flattened this panel.
		transform.localScale = Vector3.one;

        Debug.LogWarning("playerHeroData.hasTagSpecialPotential:" + playerHeroData.hasTagSpecialPotential);

        if (!playerHeroData.hasTagSpecialPotential) {
			transform.localScale = new Vector3(1, 0.0001f, 1);
			return;
		}

		TagSpecialData tagSpecialData = playerHeroData.tagSpecialData;
        Color tagSpecialColor = Color.white;
        // A null tag special falls back to the max-level data, drawn in gray; otherwise the text
        // is white.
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

		// Partners are sorted by name. Exactly two go one per controller with index 0; any other
		// count goes as a list to the top controller.
		List<HeroData> partnerHeroDataList = tagSpecialData.partnerHeroDataList.OrderBy(h => h.name).ToList();

        if (partnerHeroDataList.Count == 2) {
            tagPartnerTop.SetTagPartner(partnerHeroDataList.FirstOrDefault(), 0);
            tagPartnerBottom.SetTagPartner(partnerHeroDataList.LastOrDefault(), 0);
        }
        else {
            tagPartnerTop.SetTagPartner(partnerHeroDataList);
        }
	}
}
