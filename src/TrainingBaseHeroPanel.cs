/*
 * Fills the training base-hero panel by comparing the base hero with the hero expected after
 * training. It sets the icon, attack type and kizuna text, makes kizuna flicker when it would
 * grow, and writes the three stat rows through SetParameterLabel. It also sets the experience
 * sliders and the level or max indicator, and shows a notice when a rate-up event or beginner
 * bonus applies.
 */
using Beltelio.Scene;
using UnityEngine;

public class TrainingBaseHeroPanel : BaseScript
{
	public void SetHeroTrainSectionData(HeroTrainSectionData heroTrainSectionData)
	{
		Niku.Models.Data.PlayerHeroData basePlayerHeroData = heroTrainSectionData.basePlayerHeroData;
		Niku.Models.Data.PlayerHeroData afterTrainExpectPlayerHeroData = heroTrainSectionData.afterTrainExpectPlayerHeroData;
		// Whether the level rises decides if the stat rows show the expected gain.
		bool isLevelUp = basePlayerHeroData.level < afterTrainExpectPlayerHeroData.level;
		this.baseHeroIcon.SetPlayerHeroData(basePlayerHeroData, true, false);
		this.typeSprite.spriteName = afterTrainExpectPlayerHeroData.attackTypeEnum.GetIconSpriteName();
		this.kizunaLabel.text = afterTrainExpectPlayerHeroData.kizunaText;
		// Flickers only while kizuna is below the hero's maximum and the training would earn some.
		if (basePlayerHeroData.kizuna < basePlayerHeroData.heroData.maxKizuna && heroTrainSectionData.totalEarnKizuna > 0)
		{
			this.kizunaSprite.GetComponent<WhiteFlickeringEffect>().StartFlickeringEffect();
		}
		else
		{
			this.kizunaSprite.GetComponent<WhiteFlickeringEffect>().StopFlickeringEffect();
		}
		Niku.Models.Data.HeroData heroData = basePlayerHeroData.heroData;
		// The plus value is the expected stat minus the current one; e.g. 1200 hp now and 1260
		// expected gives +60, shown only on level up.
		this.SetParameterLabel(this.hpLabel, this.hpPlusLabel, this.hpBonusLabel, basePlayerHeroData.hpAtThisLevel, isLevelUp, afterTrainExpectPlayerHeroData.hp - basePlayerHeroData.hp, afterTrainExpectPlayerHeroData.actualHpBonus, heroData.maxHpBonus, basePlayerHeroData.isEquippedHpUp);
		this.SetParameterLabel(this.attackLabel, this.attackPlusLabel, this.attackBonusLabel, basePlayerHeroData.attackAtThisLevel, isLevelUp, afterTrainExpectPlayerHeroData.attack - basePlayerHeroData.attack, afterTrainExpectPlayerHeroData.actualAttackBonus, heroData.maxAttackBonus, basePlayerHeroData.isEquippedAttackUp);
		this.SetParameterLabel(this.speedLabel, this.speedPlusLabel, this.speedBonusLabel, basePlayerHeroData.speedAtThisLevel, isLevelUp, afterTrainExpectPlayerHeroData.speed - basePlayerHeroData.speed, afterTrainExpectPlayerHeroData.actualSpeedBonus, heroData.maxSpeedBonus, basePlayerHeroData.isEquippedSpeedUp);
		// At max level there is no experience to the next level, so a dash is shown.
		this.toNextExpLabel.text = ((!basePlayerHeroData.isLevelMax) ? (basePlayerHeroData.toLevelupExp + string.Empty) : "-");
		// The before slider fills when the expected hero is at max level. The after slider fills
		// whenever the level rises, e.g. level 10 to 11; otherwise it shows the expected progress.
		this.beforeExpSlider.value = ((!afterTrainExpectPlayerHeroData.isLevelMax) ? basePlayerHeroData.expProgress : 1f);
		this.afterExpSlider.value = ((!(basePlayerHeroData.level < afterTrainExpectPlayerHeroData.level)) ? afterTrainExpectPlayerHeroData.expProgress : 1f);
		if (afterTrainExpectPlayerHeroData.isLevelMax)
		{
			this.afterLevelLabel.text = string.Empty;
		}
		else
		{
			this.afterLevelLabel.text = afterTrainExpectPlayerHeroData.level.ToString();
		}
		this.levelMaxIcon.isStatusMax = afterTrainExpectPlayerHeroData.isStatusMax;
		this.levelMaxIcon.gameObject.SetActive(afterTrainExpectPlayerHeroData.isLevelMax);
		// Visible during a rate-up event or for a beginner with the bonus enabled. The beginner
		// text wins when both apply, and when neither does the label is hidden with its old text.
		this.successLabel.gameObject.SetActive(Niku.Models.Data.TrainEventData.IsInTrainRateUpEvent() || (ApplicationLogic.instance.versionInfo.beginnerBonusEnable && PlayerDataManager.instance.playerData.isBeginner));
		if (ApplicationLogic.instance.versionInfo.beginnerBonusEnable && PlayerDataManager.instance.playerData.isBeginner)
		{
			this.successLabel.text = "ランク29迄!大成功・超成功発生率UP中!!";
		}
		else if (Niku.Models.Data.TrainEventData.IsInTrainRateUpEvent())
		{
			this.successLabel.text = "大成功・超成功発生率UP中！！";
		}
	}

	/// <summary>
	/// Writes one stat row: the main value in green when an equipped item raises it, a "+" gain
	/// only on level up, and a "+" bonus only when positive, e.g. bonus 0 leaves the bonus label
	/// empty.
	/// </summary>
	private void SetParameterLabel(UILabel mainLabel, UILabel plusLabel, UILabel bonusLabel, int mainValue, bool isLevelup, int plusValue, int bonusValue, int maxBonusValue, bool isEquippedUp)
	{
		mainLabel.text = mainValue.ToString();
		plusLabel.text = ((!isLevelup) ? string.Empty : ("+" + plusValue));
		mainLabel.color = ((!isEquippedUp) ? Color.white : Color.green);
		bonusLabel.text = ((bonusValue <= 0) ? string.Empty : ("+" + bonusValue));
		// The bonus colour tween restarts from its start colour and runs only once the bonus
		// reaches the hero's maximum, e.g. bonus 50 with maximum 50.
		TweenColor component = bonusLabel.GetComponent<TweenColor>();
		if (component != null)
		{
			component.tweenFactor = 0f;
			bonusLabel.color = component.from;
			component.enabled = (bonusValue >= maxBonusValue);
		}
	}

	[SerializeField]
	private PlayerHeroIcon baseHeroIcon;

	[SerializeField]
	private UISprite typeSprite;

	[SerializeField]
	private UISprite kizunaSprite;

	[SerializeField]
	private UILabel kizunaLabel;

	[SerializeField]
	private UILabel hpLabel;

	[SerializeField]
	private UILabel hpBonusLabel;

	[SerializeField]
	private UILabel hpPlusLabel;

	[SerializeField]
	private UILabel attackLabel;

	[SerializeField]
	private UILabel attackBonusLabel;

	[SerializeField]
	private UILabel attackPlusLabel;

	[SerializeField]
	private UILabel speedLabel;

	[SerializeField]
	private UILabel speedBonusLabel;

	[SerializeField]
	private UILabel speedPlusLabel;

	[SerializeField]
	private UILabel toNextExpLabel;

	[SerializeField]
	private UISlider beforeExpSlider;

	[SerializeField]
	private UISlider afterExpSlider;

	[SerializeField]
	private UILabel afterLevelLabel;

	[SerializeField]
	private LevelMaxIcon levelMaxIcon;

	[SerializeField]
	private UILabel successLabel;
}
