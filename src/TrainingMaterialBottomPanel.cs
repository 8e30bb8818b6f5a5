/*
 * Shows the training cost, experience gain and level change for the current selection. The decide
 * button is enabled only when the player has enough fight money and has selected at least one
 * item.
 */
using Beltelio.Scene;
using Niku.Models.Data;
using UnityEngine;

public class TrainingMaterialBottomPanel : BaseScript
{
	public void SetData(HeroTrainSectionData heroTrainSectionData)
	{
		this.heroTrainSectionData = heroTrainSectionData;
		Niku.Models.Data.PlayerHeroData basePlayerHeroData = this.heroTrainSectionData.basePlayerHeroData;
		Niku.Models.Data.PlayerHeroData afterTrainExpectPlayerHeroData = this.heroTrainSectionData.afterTrainExpectPlayerHeroData;
		bool hasEnoughFightMoney = this.heroTrainSectionData.hasEnoughFightMoney;
		// NGUI colour markup turns the amount red when money is short, e.g. 1500 becomes
		// [ff0000]1500[-].
		string formatMessage = (!hasEnoughFightMoney) ? "[ff0000]{0}[-]" : "{0}";
		string text = this.heroTrainSectionData.totalRequiredMoney + string.Empty;
		this.requierdMoneyLable.text = string.Format(formatMessage, text);
		this.earnExpLabel.text = this.heroTrainSectionData.totalEarnExt + string.Empty;
		bool isLevelMax = basePlayerHeroData.isLevelMax;
		this.beforeLevelLabel.text = ((!isLevelMax) ? string.Format("{0} → ", basePlayerHeroData.level, afterTrainExpectPlayerHeroData.level) : "MAX");
		// At max level the label reads MAX in green and its colour tween runs; otherwise it is
		// white with the tween off.
		this.beforeLevelLabel.color = ((!isLevelMax) ? Color.white : new Color(174f / 255f, 1f, 0f, 1f));
		TweenColor component = this.beforeLevelLabel.GetComponent<TweenColor>();
		if (component != null)
		{
			component.enabled = isLevelMax;
		}
		// Hidden at max level; otherwise it shows the expected level in yellow, or MAX in green
		// with its tween when training reaches max.
		this.afterLevelLabel.cachedGameObject.SetActive(!isLevelMax);
		if (!isLevelMax)
		{
			bool isLevelMax2 = afterTrainExpectPlayerHeroData.isLevelMax;
			this.afterLevelLabel.text = ((!isLevelMax2) ? afterTrainExpectPlayerHeroData.level.ToString() : "MAX");
			this.afterLevelLabel.color = ((!isLevelMax2) ? new Color(1f, 204f / 255f, 0f, 1f) : new Color(174f / 255f, 1f, 0f, 1f));
			component = this.afterLevelLabel.GetComponent<TweenColor>();
			if (component != null)
			{
				component.enabled = isLevelMax2;
			}
		}
		bool hasSelectedItems = heroTrainSectionData.allSelectItems.Count > 0;
		this.decideButton.isEnabled = (hasEnoughFightMoney && hasSelectedItems);
	}

	[SerializeField]
	private UILabel requierdMoneyLable;

	[SerializeField]
	private UILabel earnExpLabel;

	[SerializeField]
	private UILabel beforeLevelLabel;

	[SerializeField]
	private UILabel afterLevelLabel;

	[SerializeField]
	private UIButton decideButton;

	private HeroTrainSectionData heroTrainSectionData;
}
