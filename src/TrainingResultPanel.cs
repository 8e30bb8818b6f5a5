/*
 * Fills the bottom panel of the training result page by comparing a hero's data before and after
 * training. It covers level, HP, attack and speed with bonuses, kizuna text, the exp bar and exp
 * to the next level, and a message when the tag special changes. SetPlayerHeroData stores both
 * snapshots and redraws everything at once. Changed values show as "old → new" with NGUI color
 * markup. Finally, child UITables are repositioned so that rows shown or hidden here are laid out
 * again.
 */
using UnityEngine;
using Niku.Models.Data;
using Holoville.HOTween;
using Beltelio.Scene;

public class TrainingResultPanel : BaseScript
{
	[SerializeField]
	private GameObject levelTextContainer;

	[SerializeField]
	private UILabel beforeLavelLabel;

	[SerializeField]
	private UILabel afterLevelTextLabel;

	[SerializeField]
	private UILabel afterLevelLabel;

	[SerializeField]
	private GameObject maxSprite;

	[SerializeField]
	private UILabel hpLabel;

	[SerializeField]
	private UILabel hpNewLabel;

	[SerializeField]
	private UILabel hpBonusLabel;

	[SerializeField]
	private UILabel attackLabel;

	[SerializeField]
	private UILabel attackNewLabel;

	[SerializeField]
	private UILabel attackBonusLabel;

	[SerializeField]
	private UILabel speedLabel;

	[SerializeField]
	private UILabel speedNewLabel;

	[SerializeField]
	private UILabel speedBonusLabel;
	[SerializeField]
	private UILabel kizunaLabel;
	[SerializeField]
	private UISlider expSlider;

	[SerializeField]
	private UILabel toNextLevelLabel;

	[SerializeField]
	private GameObject messageObj;

	[SerializeField]
	private UILabel messageLabel;
	
	private PlayerHeroData beforeHeroData =  PlayerHeroData.Null;

	private PlayerHeroData currentHeroData = PlayerHeroData.Null;

	public void SetPlayerHeroData(PlayerHeroData beforePlayerHeroData, PlayerHeroData currentPlayerHeroData)
	{
		beforeHeroData = beforePlayerHeroData;
		this.currentHeroData = currentPlayerHeroData;

		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		beforeLavelLabel.text = beforeHeroData.level + string.Empty;
		afterLevelLabel.text = currentHeroData.level + string.Empty;

		bool isLevelUp = beforeHeroData.level < currentHeroData.level;
		// True only when the level did not rise and the hero was already at max before, for
		// example 50 (max) to 50.
		bool justReachedLevelMax = !isLevelUp && beforeHeroData.isLevelMax;
		bool isCurrentLevelMax = currentHeroData.isLevelMax;
		
		// Cases: a level-up below max shows the level text and a hidden max sprite; a level-up to
		// max hides the after-level labels and shows the max sprite at x 140; already at max hides
		// the level text and shows the max sprite at x 50; no level-up below max hides both.
		afterLevelTextLabel.cachedGameObject.SetActive(!isCurrentLevelMax);
		afterLevelLabel.cachedGameObject.SetActive(!isCurrentLevelMax);
		levelTextContainer.SetActive(!justReachedLevelMax && isLevelUp);
		maxSprite.SetActive(isCurrentLevelMax || justReachedLevelMax);
		
		if(justReachedLevelMax)
		{
			maxSprite.transform.localPosition = new Vector3(50,40,0);
		}
		else if(isCurrentLevelMax)
		{
			maxSprite.transform.localPosition = new Vector3(140,40,0);
		}
		
		var heroData = currentHeroData.heroData;
		// Each stat compares this-level values; colors and the bonus tween depend on the equipment
		// flag and on the bonus against heroData's maximum.
		SetParameterText(hpLabel,hpNewLabel,hpBonusLabel,beforeHeroData.hpAtThisLevel,currentHeroData.hpAtThisLevel,currentHeroData.actualHpBonus,heroData.maxHpBonus, currentHeroData.isEquippedHpUp);
		SetParameterText(attackLabel,attackNewLabel,attackBonusLabel,beforeHeroData.attackAtThisLevel,currentHeroData.attackAtThisLevel,currentHeroData.actualAttackBonus,heroData.maxAttackBonus, currentHeroData.isEquippedAttackUp);
		SetParameterText(speedLabel,speedNewLabel,speedBonusLabel,beforeHeroData.speedAtThisLevel,currentHeroData.speedAtThisLevel,currentHeroData.actualSpeedBonus,heroData.maxSpeedBonus, currentHeroData.isEquippedSpeedUp);
		
		// Kizuna counts as changed when its display text differs; an unchanged value shows without
		// an arrow.
		var isLevelUpKizuna = beforeHeroData.kizunaText != currentHeroData.kizunaText;
		var kizunaFormat = isLevelUpKizuna ? "{0} → [ffcc00]{1}[-]" : "{1}";
		kizunaLabel.text = string.Format(kizunaFormat, beforeHeroData.kizunaText, currentHeroData.kizunaText);
		
		expSlider.value = currentHeroData.expProgress;

		// At max level the remaining exp is shown as "-".
		var toNextLevelLabelText = string.Format("次のレベルまで {0}", currentHeroData.isLevelMax ? "-" : currentHeroData.toLevelupExp.ToString()); 
		toNextLevelLabel.text = toNextLevelLabelText;
		
		var messageLabelText = "タッグ技「[ffcc00]{0}[-]」\nを習得しました";
		// The message text is always set, and only made visible when the tag special id changed.
		messageLabel.text = string.Format(messageLabelText, currentHeroData.tagSpecialData.nameNoReturn);

		var showMessage = beforeHeroData.tagSpecialId != currentHeroData.tagSpecialId;
		messageObj.SetActive(showMessage);

		// Only direct children are searched for UITable.
		foreach(Transform child in transform)
		{
			var table = child.GetComponent<UITable>();
			if(table != null)
			{
				table.Reposition();
			}
		}

	}

	/// <summary>
	/// Writes one stat row. The new-value label stays empty when the value did not change. Both
	/// labels turn green when equipment raises this stat. The bonus shows as "+N" only when it is
	/// positive.
	/// </summary>
	private void SetParameterText(UILabel oldValueLabel,UILabel newValueLabel,UILabel bonusValueLabel,int oldValue, int newValue,int bonusValue,int maxBonusValue, bool isEquippedUp)
	{
		oldValueLabel.text = string.Format("{0}", oldValue);
		newValueLabel.text = oldValue != newValue ? string.Format(" → [ffcc00]{0}[-]", newValue) : string.Empty;

		oldValueLabel.color = isEquippedUp ? Color.green : Color.white;
		newValueLabel.color = isEquippedUp ? Color.green : Color.white;

		bonusValueLabel.text = bonusValue > 0 ? "+" + bonusValue : string.Empty;

		var bonusTween = bonusValueLabel.GetComponent<TweenColor>();
		if (bonusTween != null)
		{
			bonusTween.tweenFactor = 0;
			// The label starts at the tween's from color and the tween is rewound, so it begins
			// from a known state each redraw.
			bonusValueLabel.color = bonusTween.from;

			// The color tween runs only once the bonus reaches its maximum; for example, a bonus
			// of 30 with a maximum of 30 runs it, and 29 does not.
			bonusTween.enabled = bonusValue >= maxBonusValue;
		}
	}
}
