/*
 * Fills a hero detail panel's icon, level, experience and stat labels from one PlayerHeroData.
 * SetPlayerHeroData stores the data and then calls UpdateDisplay, which reads only that stored
 * field. UpdateDisplay passes each of HP, attack and speed through SetParameterLabel. Awake must
 * run before the first UpdateDisplay, because it resolves the level-max icon that UpdateDisplay
 * writes to.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;
using Holoville.HOTween;


public class AbstractHeroDetailParameterPanel : BaseScript {
	
	[SerializeField] protected PlayerHeroIcon heroIcon;
	[SerializeField] protected UISprite favoriteSprite;
	[SerializeField] protected UISprite typeSprite;
	[SerializeField] protected UILabel kizunaLabel;
	[SerializeField] protected UILabel categoryNameLabel;
	[SerializeField] protected UILabel levelLabel;
	[SerializeField] protected GameObject maxObject;
	/// <summary>
	/// Set in Awake from the HeroDetailLevelMaxIcon on maxObject. It stays null when maxObject is
	/// unassigned.
	/// </summary>
	protected LevelMaxIcon levelMaxIcon {get;set;}
	[SerializeField] protected UILabel maxLevelLabel;
	[SerializeField] protected GameObject expObj;
	[SerializeField] protected UISlider expSlider;
	[SerializeField] protected UILabel toNextLevelExpLabel;
	[SerializeField] protected UILabel hpLabel;
	[SerializeField] protected UILabel hpBonusLabel;
	[SerializeField] protected UILabel attackLabel;
	[SerializeField] protected UILabel attackBonusLabel;
	[SerializeField] protected UILabel speedLabel;
	[SerializeField] protected UILabel speedBonusLabel;
	[SerializeField] protected UILabel abilityNameLabel;
	protected PlayerHeroData playerHeroData;

	public override void Awake ()
	{
		base.Awake ();
		if (maxObject != null)
		{
			levelMaxIcon = maxObject.SafeGetComponent<HeroDetailLevelMaxIcon>();
		}
	}

	public virtual void SetPlayerHeroData (PlayerHeroData playerHeroData) {
		this.playerHeroData = playerHeroData;
		UpdateDisplay();
	}

	/// <summary>
	/// Needs playerHeroData to be set, so reach it through SetPlayerHeroData. Subclasses that
	/// override it can call base to keep these labels filled.
	/// </summary>
	protected virtual void UpdateDisplay () {
		heroIcon.SetPlayerHeroData(playerHeroData);
		favoriteSprite.gameObject.SetActive(playerHeroData.isProtected);
		typeSprite.spriteName = playerHeroData.attackTypeEnum.GetIconSpriteName();
		kizunaLabel.text = playerHeroData.kizunaText;
		categoryNameLabel.text = playerHeroData.heroCategoryName;
		// At max level the number is left out, so the label reads just "Lv." and maxObject is
		// shown next to it instead.
		levelLabel.text = "Lv." + (playerHeroData.isLevelMax ? string.Empty : playerHeroData.level.ToString ());
		maxObject.SetActive(playerHeroData.isLevelMax);
		levelMaxIcon.isStatusMax = playerHeroData.isStatusMax;
		maxLevelLabel.text = "最大Lv." + playerHeroData.maxLevel;

		expSlider.value = playerHeroData.expProgress;
		// Shows "-" at max level, in place of the remaining experience.
		toNextLevelExpLabel.text = "次のレベルまで " + (playerHeroData.isLevelMax ? "-" : playerHeroData.toLevelupExp.ToString ());
		// Hides the experience area in collection mode, whatever the hero's data.
		expObj.SetActive(!HeroDetailPageScene.isCollectionMode);
		HeroData heroData = playerHeroData.heroData;
		SetParameterLabel(hpLabel, hpBonusLabel, playerHeroData.hpAtThisLevel, playerHeroData.actualHpBonus, heroData.maxHpBonus, playerHeroData.isEquippedHpUp);
		SetParameterLabel(attackLabel, attackBonusLabel, playerHeroData.attackAtThisLevel, playerHeroData.actualAttackBonus, heroData.maxAttackBonus, playerHeroData.isEquippedAttackUp);
		SetParameterLabel(speedLabel, speedBonusLabel, playerHeroData.speedAtThisLevel, playerHeroData.actualSpeedBonus, heroData.maxSpeedBonus, playerHeroData.isEquippedSpeedUp);

		abilityNameLabel.text = playerHeroData.abilityName;
	}

	/// <summary>
	/// The bonus label is hidden when the bonus is zero or less. The stat turns green when the
	/// matching up-item is equipped. For example, a bonus of 30 against a max bonus of 30 shows
	/// "+30" and enables the color tween; a bonus of 10 shows "+10" with no tween.
	/// </summary>
	protected virtual void SetParameterLabel (UILabel mainLabel, UILabel bonusLabel, int mainValue, int bonusValue, int maxBonusValue, bool isEquippedUp) {

		mainLabel.text = mainValue.ToString ();
		bonusLabel.text = "+" + bonusValue;
		bonusLabel.gameObject.SetActive(bonusValue > 0);
		mainLabel.color = isEquippedUp ? Color.green : Color.white;
		TweenColor tween = bonusLabel.GetComponent<TweenColor>();
		if (tween != null) {
			// Rewinds the tween and resets the label to the tween's start color, so a label reused
			// for a non-max hero does not keep a mid-tween color.
			tween.tweenFactor = 0;
			bonusLabel.color = tween.from;
			tween.enabled = bonusValue >= maxBonusValue;
		}
	}
}
