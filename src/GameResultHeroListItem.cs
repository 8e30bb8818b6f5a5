/*
 * Shows one hero's result row in three phases. The phases are an exp bar filling level by level, a
 * stat panel of old, new and bonus values, and a tag-skill panel. SetData must run first: it
 * stores the before and after data and draws the "before" state. Each Start...Animation coroutine
 * sets isPlayingAnimation and calls its matching Finish method when done. A caller can call a
 * Finish method early to skip to the final state.
 */
using System.Collections;

using UnityEngine;
using Holoville.HOTween;

using Niku.Models.Data;

using Beltelio.Scene;

public class GameResultHeroListItem : ListItemBase
{
    /// <summary>
    /// NGUI markup: the new value is tinted yellow by [FFFF00] and [-] ends the tint.
    /// </summary>
    private const string statOldValueFormat = ": {0}";
    private const string statNewValueFormat = "→ [FFFF00]{0}[-]";

    #region Field

    [SerializeField]
    private PlayerHeroIcon playerHeroIcon;

    [SerializeField]
    private UIPanel expUpPanel;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UISlider expSlider;

    [SerializeField]
    private UISprite levelupSprite;

    [SerializeField]
    private UIPanel statUpPanel;

    [SerializeField]
    private UILabel hpOldValueLabel;

    [SerializeField]
    private UILabel hpNewValueLabel;

    [SerializeField]
    private UILabel hpBonusValueLabel;

    [SerializeField]
    private UILabel attackPowerOldValueLabel;

    [SerializeField]
    private UILabel attackPowerNewValueLabel;

    [SerializeField]
    private UILabel attackPowerBonusValueLabel;

    [SerializeField]
    private UILabel speedOldValueLabel;

    [SerializeField]
    private UILabel speedNewValueLabel;

    [SerializeField]
    private UILabel speedBonusValueLabel;

    [SerializeField]
    private UIPanel tagSkillPanel;

    [SerializeField]
    private UILabel tagSkillLabel;

    #endregion

    #region Public Properties

    public PlayerHeroData beforePlayerHeroData {
        get;
        private set;
    }

    public PlayerHeroData afterPlayerHeroData {
        get;
        private set;
    }

    public bool isShowingWindow {
        get;
        private set;
    }

    public bool isPlayingAnimation {
        get;
        private set;
    }

    /// <summary>
    /// Only valid after SetData; both data objects are dereferenced.
    /// </summary>
    public bool isLevelup {
        get {
            return beforePlayerHeroData.level < afterPlayerHeroData.level;
        }
    }

    public bool isGetTagSkill {
        get;
        private set;
    }

    #endregion

    #region Public Methods

    public void SetData(PlayerHeroData beforePlayerHeroData, PlayerHeroData afterPlayerHeroData)
    {
        isShowingWindow = false;
        isPlayingAnimation = false;

        // Both fields must be set before SetPlayerHeroData, which reads afterPlayerHeroData for
        // the new values and bonuses.
        this.beforePlayerHeroData   = beforePlayerHeroData;
        this.afterPlayerHeroData    = afterPlayerHeroData;

        levelupSprite.gameObject.SetActive(false);

        SetPlayerHeroData(this.beforePlayerHeroData);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Draws the given hero's current state, but takes every "new" stat and bonus from
    /// afterPlayerHeroData. The stat panel therefore always compares this hero against the
    /// post-battle hero.
    /// </summary>
    private void SetPlayerHeroData(PlayerHeroData playerHeroData)
    {
        playerHeroIcon.SetPlayerHeroData(playerHeroData);

        titleLabel.text = playerHeroData.heroData.titleName;
        nameLabel.text = playerHeroData.name;
        SetLevelLabel(levelLabel, playerHeroData.level, playerHeroData.maxLevel);
        expSlider.value = playerHeroData.expProgress;

        HeroData heroData = playerHeroData.heroData;

        SetParameterText(
            hpOldValueLabel,
            hpNewValueLabel,
            hpBonusValueLabel,
            playerHeroData.hpAtThisLevel,
            afterPlayerHeroData.hpAtThisLevel,
            afterPlayerHeroData.hpBonus,
            heroData.maxHpBonus,
            playerHeroData.isEquippedHpUp
        );

        SetParameterText(
            attackPowerOldValueLabel,
            attackPowerNewValueLabel,
            attackPowerBonusValueLabel,
            playerHeroData.attackAtThisLevel,
            afterPlayerHeroData.attackAtThisLevel,
            afterPlayerHeroData.attackBonus,
            heroData.maxAttackBonus,
            playerHeroData.isEquippedAttackUp
        );

        SetParameterText(
            speedOldValueLabel,
            speedNewValueLabel,
            speedBonusValueLabel,
            playerHeroData.speedAtThisLevel,
            afterPlayerHeroData.speedAtThisLevel,
            afterPlayerHeroData.speedBonus,
            heroData.maxSpeedBonus,
            playerHeroData.isEquippedSpeedUp
        );

        // A tag skill counts as gained whenever the tag special id changed between before and
        // after.
        isGetTagSkill = afterPlayerHeroData.tagSpecialId != playerHeroData.tagSpecialId;

        tagSkillLabel.text = isGetTagSkill ?
                                string.Format("「[ffcc00]{0}[-]」習得!!", afterPlayerHeroData.tagSpecialData.nameNoReturn) :
                                "[999999]新しく習得するタッグ技はありません[-]";

        // The stat panel's table is re-laid out after label text changes, since empty labels
        // change row sizes.
        statUpPanel.GetComponent<UITable>().Reposition();
    }

    /// <summary>
    /// Example: oldValue 120 and newValue 135 give ": 120" and a yellow "→ 135". Equal values leave
    /// the new label empty, and a bonus of 0 leaves the bonus label empty.
    /// </summary>
    private void SetParameterText(UILabel oldValueLabel, UILabel newValueLabel, UILabel bonusValueLabel, int oldValue, int newValue, int bonusValue, int maxBonusValue, bool isEquippedUp)
    {
        oldValueLabel.text      = string.Format(statOldValueFormat, oldValue);
        newValueLabel.text      = oldValue != newValue ? string.Format(statNewValueFormat, newValue) : string.Empty;
        bonusValueLabel.text    = bonusValue > 0 ? "+" + bonusValue : string.Empty;

        oldValueLabel.color     = isEquippedUp ? Color.green : Color.white;
        newValueLabel.color     = isEquippedUp ? Color.green : Color.white;

        TweenColor tweenColor = bonusValueLabel.GetComponent<TweenColor>();

        // The tween is rewound and the label set to its start color before deciding, so a reused
        // row restarts the blink from its beginning. It blinks only when bonusValue reaches or
        // exceeds maxBonusValue.
        if (tweenColor != null) {
            tweenColor.tweenFactor = 0;
            bonusValueLabel.color = tweenColor.from;

            tweenColor.enabled = bonusValue >= maxBonusValue;
        }
    }

    private void SetLevelLabel(UILabel label, int currentLevel, int maxLevel)
    {
        // Level 50 with max 50 shows "MAX"; level 49 shows "49" in white with its tween disabled.
        bool isLevelMax = currentLevel >= maxLevel;

        label.text = isLevelMax ? "MAX" : currentLevel.ToString();
        label.color = isLevelMax ? new Color(0.682352948f, 1f, 0f, 1f) : Color.white;

        TweenColor tweenColor = label.GetComponent<TweenColor>();

        if (tweenColor != null) {
            if (isLevelMax) {
                label.color = tweenColor.from;
                tweenColor.tweenFactor = 0;
            }

            tweenColor.enabled = isLevelMax;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Animates the bar from the before level up to the after level. Wait is seconds per full bar,
    /// and a tween's length scales with the distance left. Example: before level 3 at 0.4, after
    /// level 5 at 0.3. Level 3 fills 0.4→1 in 1.2 s then resets to 0, level 4 fills a whole bar in
    /// 2 s, and level 5 fills 0→0.3 in 0.6 s.
    /// </summary>
    public IEnumerator StartExpUpAnimation()
    {
        isPlayingAnimation = true;

        var currentPlayerHeroData = beforePlayerHeroData;
        var wait = 2f;

        for (var level = beforePlayerHeroData.level; level <= afterPlayerHeroData.level; level++) {
            // isPlayingAnimation is cleared by FinishExpUpAnimation, so an external skip makes the
            // coroutine stop at its next check.
            if (!isPlayingAnimation) {
                yield break;
            }

            var nextPlayerHeroData = new PlayerHeroData(currentPlayerHeroData.heroId, level + 1, 1, false);

            bool isMaxLevel = level >= afterPlayerHeroData.maxLevel;

            // Every level below the target fills to the end. Reaching maxLevel also fills to the
            // end, and the bar then stays at 1 instead of wrapping to 0.
            if (level < afterPlayerHeroData.level || isMaxLevel) {
                var targetValue = 1f;
                var duration = ((targetValue - expSlider.value) * wait);
                HOTween.To(expSlider, duration, new TweenParms().Prop("value", targetValue));
                yield return new WaitForSeconds(duration);

                // This is checked again after the wait because a skip may have happened during the
                // tween.
                if (!isPlayingAnimation) {
                    yield break;
                }

                levelupSprite.gameObject.SetActive(1 == 1 && !beforePlayerHeroData.isLevelMax);
                expSlider.value = isMaxLevel ? 1f : 0f;
            } else {
                float targetValue = afterPlayerHeroData.expProgress;
                var duration = ((targetValue - expSlider.value) * wait);
                HOTween.To(expSlider, duration, new TweenParms().Prop("value", targetValue));
                yield return new WaitForSeconds(duration);
            }
            currentPlayerHeroData = nextPlayerHeroData;
        }

        // Finish runs while isPlayingAnimation is still true, so it snaps every widget to the
        // after data.
        FinishExpUpAnimation();
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    public void FinishExpUpAnimation()
    {
        // The guard makes a second call, or a call after the coroutine ended, do nothing.
        if (isPlayingAnimation) {
            HOTween.Kill(expSlider);
            isPlayingAnimation = false;

            playerHeroIcon.SetPlayerHeroData(afterPlayerHeroData);

            titleLabel.text = afterPlayerHeroData.heroData.titleName;
            nameLabel.text = afterPlayerHeroData.name;
            SetLevelLabel(levelLabel, afterPlayerHeroData.level, afterPlayerHeroData.maxLevel);
            expSlider.value = afterPlayerHeroData.expProgress;
        }
    }

    /// <summary>
    /// Fades the exp panel out and the stat panel in over 0.5 s together. Only the stat panel's
    /// fade is waited on before the final alphas are forced.
    /// </summary>
    public IEnumerator StartStatUpAnimation()
    {
        const float animationTime = 0.5f;
        isPlayingAnimation = true;

        statUpPanel.alpha = 0;

        HOTween.To(expUpPanel, animationTime, new TweenParms().Prop("alpha", 0)).WaitForCompletion();
        yield return StartCoroutine(HOTween.To(statUpPanel, animationTime, new TweenParms().Prop("alpha", 1)).WaitForCompletion());

        FinishStatUpAnimation();
    }

    /// <summary>
    /// Kills both fades and sets their end alphas directly. It works as both the normal ending and
    /// a skip.
    /// </summary>
    public void FinishStatUpAnimation()
    {
        HOTween.Kill(statUpPanel);
        HOTween.Kill(expUpPanel);
        statUpPanel.alpha = 1;
        expUpPanel.alpha = 0;
        isPlayingAnimation = false;
    }

    /// <summary>
    /// Same pattern as the stat animation: the stat panel fades out while the tag-skill panel fades
    /// in over 0.5 s.
    /// </summary>
    public IEnumerator StartGetTagSkillAnimation()
    {
        const float animationTime = 0.5f;
        isPlayingAnimation = true;

        statUpPanel.alpha = 1f;
        tagSkillPanel.alpha = 0;

        HOTween.To(statUpPanel, animationTime, new TweenParms().Prop("alpha", 0)).WaitForCompletion();
        yield return StartCoroutine(HOTween.To(tagSkillPanel, animationTime, new TweenParms().Prop("alpha", 1)).WaitForCompletion());
        FinishGetTagSkillAnimation();
    }

    public void FinishGetTagSkillAnimation()
    {
        HOTween.Kill(statUpPanel);
        HOTween.Kill(tagSkillPanel);
        statUpPanel.alpha = 0;
        tagSkillPanel.alpha = 1f;
        isPlayingAnimation = false;
    }

    #endregion

    private void OnWindowClose()
    {
        isShowingWindow = false;
    }
}
