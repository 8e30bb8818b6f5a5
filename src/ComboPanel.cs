/*
 * Fills the skill panel from the hero's combo. Attack combos show attack power at the hero's
 * level, tinted green when equipment boosts it; other combos show a dash.
 */
using UnityEngine;
using Niku.Models.Data;

public class ComboPanel : AbstractSkillPanel
{
	public override void UpdateDisplay()
	{
		ComboData comboData = playerHeroData.comboData;
		nameLabel.text = comboData.name;
		if (comboData.isAttackCombo) {
            string valueFormat = comboData.isEquipmentValueBoosted ? "[00ff00]{0}[-]" : "{0}";
            parameterLabel.text = "攻撃力：" + string.Format(valueFormat, comboData.GetAttack(playerHeroData.level));
		}
		else {
			parameterLabel.text = "-";
		}
		descriptionLabel.text = comboData.description;
	}
}
