/*
 * Fills a result panel that compares a hero's stats without and with a given equipment item. It
 * also shows bond bonuses, the bond text, and a slash-joined list of the hero's skills and
 * non-status equipment effects. SetData is the only entry point: it writes every label and then
 * passes the item to the equipment panel.
 */
using UnityEngine;

using Niku;
using Niku.Models.Data;

public class OperationAnimationResultPanel : MonoBehaviour {

	[SerializeField] private UILabel HPOldValue;
	[SerializeField] private UILabel HPNewValue;
	[SerializeField] private UILabel HPBonusValue;
	
	[SerializeField] private UILabel AttackOldValue;
	[SerializeField] private UILabel AttackNewValue;
	[SerializeField] private UILabel AttackBonusValue;
	
	[SerializeField] private UILabel SpeedOldValue;
	[SerializeField] private UILabel SpeedNewValue;
	[SerializeField] private UILabel SpeedBonusValue;	
	
	[SerializeField] private UILabel KizunaValue;
	
	[SerializeField] private UILabel AbilityValue;
	
	[SerializeField] private OpeEquipmentPanel equipmentPanel;
	
	public void SetData (PlayerHeroData playerHeroData, EquipmentItemData equipmentItemData) {
		// 現在のステータス ( - 装備している時のステータス)
		HPOldValue.text = (playerHeroData.hpAtThisLevel - equipmentItemData.hp).ToString();
		// The new value appears only when the item raises that stat. For example, hpAtThisLevel
		// 500 with item hp 50 shows old 450 and a highlighted new 500, while item hp 0 leaves the
		// new label empty.
		HPNewValue.text = equipmentItemData.hp > 0 ? string.Format("► [ffcc00]{0}[-]",playerHeroData.hpAtThisLevel.ToString()) : string.Empty;
		// 絆ボーナス
		HPBonusValue.text = (playerHeroData.actualHpBonus > 0) ? "+"+playerHeroData.actualHpBonus.ToString() : string.Empty;
		AttackOldValue.text = (playerHeroData.attackAtThisLevel - equipmentItemData.attack).ToString();
		AttackNewValue.text = equipmentItemData.attack > 0 ? string.Format("► [ffcc00]{0}[-]",playerHeroData.attackAtThisLevel.ToString()) : string.Empty;
		AttackBonusValue.text = (playerHeroData.actualAttackBonus > 0) ? "+"+playerHeroData.actualAttackBonus.ToString() : string.Empty;
		SpeedOldValue.text = (playerHeroData.speedAtThisLevel - equipmentItemData.speed).ToString();
		SpeedNewValue.text = equipmentItemData.speed > 0 ? string.Format("► [ffcc00]{0}[-]",playerHeroData.speedAtThisLevel.ToString()) : string.Empty;
		SpeedBonusValue.text = (playerHeroData.actualSpeedBonus > 0) ? "+"+playerHeroData.actualSpeedBonus.ToString() : string.Empty;
		KizunaValue.text = playerHeroData.kizunaText;
		string abilityValue = string.Empty;
		// キャラのスキルを表示する
		foreach(IAbilityData data in playerHeroData.heroData.iAbilityDataListWithoutNull) {			
			// Every entry gets a leading slash, and the first slash is stripped after both loops.
			abilityValue += ("/" + data.shortName);
		}
		
		// キャラの装備を表示する
		foreach(EquipmentItemData data in playerHeroData.equipmentItemList) {
			// Status-type equipment is skipped here, since its effect already shows in the stat
			// rows; the item passed in is highlighted if the hero has it equipped.
			if (data.equipmentData.effectType != EquipmentData.EffectType.Status) {
				string label = data.equipmentData.description;
				if (data.id == equipmentItemData.id) {
					abilityValue += string.Format("/[ffcc00]{0}[-]",label);	
				} else {
					abilityValue += string.Format("/{0}",label);
				}
			}
		}
		
		// Turns "/A/B" into "A/B"; the check is needed because Substring(1) on an empty string
		// would throw.
		if (abilityValue.Length > 0) {
			abilityValue = abilityValue.Substring(1);
		}
		
		AbilityValue.text = abilityValue;
		
		equipmentPanel.SetPanelData(equipmentItemData);
	}
}
