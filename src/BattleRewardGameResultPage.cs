/*
 * Shows a battle's rewards in stages: money, friend points and the exp bar count up, an optional
 * rank-up window opens, hero rewards open one by one as capsules, and then material, ticket and
 * gacha icons fade in. InitAnimation takes each list from the quest clear response or the tutorial
 * clear response, depending on whether the tutorial is complete, and lays out the containers.
 * Ticket and gacha icons are tagged with special-reward sprites through counters filled by
 * SetAmountInSpecialRewards and used up by SetOtherIconByRewards in icon order. PlayAnimation
 * starts the PlayAnimationExecute coroutine, which moves _currentAnimation through AnimationState.
 * Each SkipAnimation call finishes the current stage, and the stage guards and conditional waits
 * in the coroutine then end early.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public class BattleRewardGameResultPage : AbstractGameResultPage
{
    /// <summary>
    /// Heroes at this index or later open straight away without the capsule animation.
    /// </summary>
    private const int VIEWABLE_HERO_MAX_AMOUNT = 20;
    /// <summary>
    /// Height of one row of hero icons; rows hold 5 icons, as computed in InitAnimation.
    /// </summary>
    private const int REWARD_HERO_WIDGET_HEIGHT = 120;

    [SerializeField]
    private UIPanel basePanel;

    //SerializeField
    [SerializeField]
    private UILabel earnedMoneyLabel;

    [SerializeField]
    private UILabel earnedExpLabel;

    [SerializeField]
    private UISlider expSlider;

    [SerializeField]
    private UILabel remainExpLabel;

    [SerializeField]
    private UILabel earnedFriendPointLabel;

    [SerializeField]
    [Header("報酬")]
    private UIWidget earnedHeroIconContainer;

    [SerializeField]
    private UIWidget earnedMaterialIconContainer;

    [SerializeField]
    private UIScrollView RewardGridScrollView;

    //ListContainer
    [SerializeField]
    private ListContainer rewardHeroListContainer;

    [SerializeField]
    private ListContainer earnedMaterialListContainer;

    /// <summary>
    /// Captured in InitAnimation; picks the quest or tutorial response for every later read of
    /// heroes, materials, money, exp and friend points.
    /// </summary>
    private bool _isTutorialComplete;

    //フィールド
    private AnimationState _currentAnimation;
    private bool _isEarnedHeroesTransitionFinished;
    /// <summary>
    /// Set by the first skip during the hero stage; from then on heroes that are not new open
    /// without animation.
    /// </summary>
    private bool _isSkippingEarnedHeroesAnimation;

    /// <summary>
    /// Remaining number of the icons now being added that carry each special-reward sprite; zeroed
    /// and filled per item type by SetAmountInSpecialRewards, then counted down by
    /// SetOtherIconByRewards.
    /// </summary>
    private int itemHostClearRewardAmount = 0;
    private int itemclearCountRewardAmount = 0;
    private int itemnoContinueRewardAmount = 0;
    private int itemstageClearRewardAmount = 0;
    private int itemspeedClearRewardAmount = 0;
    int heroIconCount = 0;
    int materialIconCount = 0;
    SpecialRewardsData specialRewardsData;

    /// <summary>
    /// InitAnimation reads this even when the tutorial is incomplete (store review term, ticket and
    /// gacha amounts), so it must be set in both cases.
    /// </summary>
    QuestClearResponse questClearResponse {
        get{
        return battleSectionData.questClearResponse;
        }
    }
    TutorialClearResponse tutorialClearResponse {
        get{
        return battleSectionData.tutorialClearResponse;
        }
    }

    public override void SetBattleSectionData(BattleSectionData battleSectionData)
    {
        base.SetBattleSectionData(battleSectionData);
    }

    protected override void InitAnimation()
    {
        _isTutorialComplete = TutorialManager.instance.isTutorialCompleted;

        MyPagePageScene.storeReviewTerm = questClearResponse.storeReviewTermId;

        //UIの初期化
        earnedMoneyLabel.text = ItemType.Money.GetUnit() + "0";
        earnedExpLabel.text = "0";
        // The bar starts at the pre-battle progress; the setter keeps only the fractional part.
        expProgress = battleSectionData.beforePlayerData.currentRankExpProgress;
        remainExpLabel.text = "あと" + battleSectionData.beforePlayerData.expToNextRank;
        // Hidden until PlayAnimationExecute fades it in with the post-battle value.
        remainExpLabel.alpha = 0;
        earnedFriendPointLabel.text = "0pt";

        earnedHeroIconContainer.alpha = 1;

        // When this is non-null, hero and material icons receive label sprites from
        // battleRewardLabelContainer.
        specialRewardsData = TutorialManager.instance.isTutorialCompleted ? questClearResponse.specialRewards : tutorialClearResponse.specialRewards;
        // Must run before SetOtherIcons, which looks these sprite names up through
        // RewardSpriteName.
        battleSectionData.SetRewardSpriteName(specialRewardsData);//報酬達成条件のスプライト取得してセットする

        // Also sets heroIconCount, which the layout below needs.
        SetRewardHeroIcons(specialRewardsData);


        // Example: 7 heroes give ceil(7/5) = 2 rows, so the height is 2 * 120 + 10 = 250 and the
        // material container sits 250 units below the hero container.
        int line = (int)Mathf.Ceil((float)heroIconCount / 5);   //列数
        int containerHeight = line * REWARD_HERO_WIDGET_HEIGHT; //ドロップ武将のコンテナ生成中の高さ得る
        containerHeight = line * REWARD_HERO_WIDGET_HEIGHT + 10;
        Vector3 containerMiddlePosition = earnedHeroIconContainer.transform.localPosition + Vector3.down * containerHeight;//獲得アイコンコンテナの位置
        earnedMaterialIconContainer.transform.localPosition = containerMiddlePosition;//武将数を超え、他の報酬アイコンの位置

        // Sets materialIconCount, the starting position for the ticket icons below.
        SetEarnedMaterialIcons(specialRewardsData);


        //Sprite add sequence順番
        int resultCount = materialIconCount;
        //チケット
        int ticketAmount = questClearResponse.earnedTicketAmount;
        //ガチャ
        int tiketOrGachaAmount = questClearResponse.earnedGachaAmount;


        //チケット
        SetOtherIcons(specialRewardsData, ItemType.Ticket, resultCount, ticketAmount);
        // The loop in SetOtherIcons runs from resultCount to resultCount + itemAmount, so the
        // start only shifts indices: with resultCount 3 and amount 2, i is 3 and 4 and two icons
        // are added.
        resultCount = resultCount + ticketAmount;

        //ガチャ
        SetOtherIcons(specialRewardsData, ItemType.ServiceGacha, resultCount, tiketOrGachaAmount);

        // Runs after every icon has been added, so the scroll view measures the final content.
        SetScrollBar();
        _currentAnimation = AnimationState.EarnedPoints;
    }

    /**
     * 英雄たちの報酬
     */
    private void SetRewardHeroIcons(SpecialRewardsData specialRewardsData)
    {
        // Each hero reward becomes one list item; its label sprite stays empty when there are no
        // special rewards.
        heroIconCount = _isTutorialComplete ? questClearResponse.heros.Count : tutorialClearResponse.heros.Count;
        for (int i = 0; i < heroIconCount; i++)
        {
            var heroData = _isTutorialComplete ? questClearResponse.heros[i] : tutorialClearResponse.heros[i];
            string spriteLabelName = string.Empty;
            if (specialRewardsData != null)
            {
                spriteLabelName = battleSectionData.battleRewardLabelContainer.PoolLabelSpriteName(ItemType.Hero, heroData.heroId);
            }

            var item = new BattleRewardHeroIcon.ItemParam(heroData, spriteLabelName);
            rewardHeroListContainer.Add<ListItemBase>(new ListItemParam(item));
        }
    }
    /**
     * 受け取った他のアイコンを設定する
     */
    private void SetEarnedMaterialIcons(SpecialRewardsData specialRewardsData)
    {
        materialIconCount = _isTutorialComplete ? questClearResponse.earnedMaterialDataList.Count : tutorialClearResponse.earnedMaterialDataList.Count;
        for (int i = 0; i < materialIconCount; i++)
        {
            var materialData = _isTutorialComplete ? questClearResponse.earnedMaterialDataList[i] : tutorialClearResponse.earnedMaterialDataList[i];
            // The sprite is looked up by the material's id.
            var item = new EarnedMaterialIconListItem.ItemParam(GetSpriteLabelName(ItemType.Material, materialData), materialData);
            earnedMaterialListContainer.Add<ListItemBase>(new ListItemParam(item));
        }
    }

    /// <summary>
    /// Hero data gives heroId and material data gives id; any other object uses id 0. Returns an
    /// empty string when there are no special rewards.
    /// </summary>
    string GetSpriteLabelName(ItemType itemType,object item)
    {
        if (specialRewardsData != null)
        {
            int id = 0;
            if (item is PlayerHeroData)
            {
                id = (item as PlayerHeroData).heroId;
            }
            else if (item is MaterialData)
            {
                id = (item as MaterialData).id;
            }
            return battleSectionData.battleRewardLabelContainer.PoolLabelSpriteName(itemType,id);
        }
        return string.Empty;
    }

    /**
     * 他のアイコン（リフレッシュチケット、ガチャ）と特殊報酬（ボス撃破、クリア回数）の報酬追加。
     * @param resultCount
     * @param itemAmount
     */
    private void SetOtherIcons(SpecialRewardsData specialRewardsData, ItemType itemType, int resultCount, int itemAmount)
    {
        //特殊報酬居たら、報酬の残り数えて、受け取り表示順に合わせて表示数 受け取り画像追加する
        SetAmountInSpecialRewards(specialRewardsData, itemType);

        for (int i = resultCount; i < resultCount + itemAmount; i++)
        {
            // A placeholder with no material data; the icon itself is set up by
            // SetOtherIconByRewards right after.
            var item = new EarnedMaterialIconListItem.ItemParam(string.Empty, null);
            var itm     = earnedMaterialListContainer.Add<ListItemBase>(new ListItemParam(item));
            EarnedMaterialIconListItem slotIcon = (EarnedMaterialIconListItem) itm;
            SetOtherIconByRewards(slotIcon.EarnedMaterialIcon, itemType);
        }
    }

    /**
     * 特殊報酬とボス撃破、クリア回数を判別。
     * スプライト設定
     */
    private void SetOtherIconByRewards(EarnedMaterialIcon aIcon, ItemType itemType)
    {
        // Each icon uses one unit from the first non-zero counter in this order. Example: host
        // clear 1, clear count 2 and four icons give HostClear, ClearCount, ClearCount and then a
        // plain icon.
        if (itemHostClearRewardAmount > 0)
        {
            SetOtherIcon(aIcon, itemType, battleSectionData.RewardSpriteName(BattleSectionData.RewardType.HostClear));
            itemHostClearRewardAmount--;
        }
        else if (itemclearCountRewardAmount > 0)
        {
            SetOtherIcon(aIcon, itemType, battleSectionData.RewardSpriteName(BattleSectionData.RewardType.ClearCount));
            itemclearCountRewardAmount--;
        }
        else if (itemnoContinueRewardAmount > 0)
        {
            SetOtherIcon(aIcon, itemType, battleSectionData.RewardSpriteName(BattleSectionData.RewardType.NoContinue));
            itemnoContinueRewardAmount--;
        }
        else if (itemstageClearRewardAmount > 0)
        {
			string stageClearSpriteName = battleSectionData.RewardSpriteName(BattleSectionData.RewardType.StageClear);
            SetOtherIcon(aIcon, itemType, stageClearSpriteName);
            itemstageClearRewardAmount--;
        }
        else if (itemspeedClearRewardAmount > 0)
        {
			SetOtherIcon(aIcon, itemType, battleSectionData.RewardSpriteName(BattleSectionData.RewardType.SpeedClear));
            itemspeedClearRewardAmount--;
        }
        else
        {
            // With no special reward left, the icon gets the default empty sprite name.
            SetOtherIcon(aIcon, itemType);
        }
    }

    /** 特殊報酬の中にリフレッシュチケット、ガチャの判別 */
    private void SetAmountInSpecialRewards(SpecialRewardsData specialRewardsData, ItemType itemType)
    {
        itemHostClearRewardAmount = 0;
        itemclearCountRewardAmount = 0;
        itemnoContinueRewardAmount = 0;
        itemstageClearRewardAmount = 0;
        itemspeedClearRewardAmount = 0;
       
        // Host clear is tested with its own flag; the other four rewards are tested by itemAmount
        // > 0.
        if (specialRewardsData.hasHostClearReward)
        {
            // Only rewards of the item type now being added are counted.
            if(specialRewardsData.hostClearReward.itemTypeEnum == itemType)
            {
                itemHostClearRewardAmount = specialRewardsData.hostClearReward.itemAmount;
            }
        }

        if (specialRewardsData.clearCountReward.itemAmount > 0)
        {
            if(specialRewardsData.clearCountReward.itemTypeEnum == itemType)
            {
                itemclearCountRewardAmount = specialRewardsData.clearCountReward.itemAmount;
            }
        }

        if (specialRewardsData.noContinueReward.itemAmount > 0)
        {
            if(specialRewardsData.noContinueReward.itemTypeEnum == itemType)
            {
                itemnoContinueRewardAmount = specialRewardsData.noContinueReward.itemAmount;
            }
        }

        if (specialRewardsData.stageClearReward.itemAmount > 0)
        {
            if(specialRewardsData.stageClearReward.itemTypeEnum == itemType)
            {
                itemstageClearRewardAmount = specialRewardsData.stageClearReward.itemAmount;
            }
        }

        if (specialRewardsData.speedClearReward.itemAmount > 0)
        {
            if(specialRewardsData.speedClearReward.itemTypeEnum == itemType)
            {
                itemspeedClearRewardAmount = specialRewardsData.speedClearReward.itemAmount;
            }
        }
    }

    /** 他のアイコン追加 */
    private void SetOtherIcon(EarnedMaterialIcon aIcon, ItemType itemType, string spriteName = "")
    {
        aIcon.SetOtherData(itemType, spriteName);
        aIcon.gameObject.SetActive(true);
        // Starts transparent so the EarnedMaterials stage can fade it in.
        aIcon.widget.alpha = 0;
    }


    protected override void PlayAnimation()
    {
        // Replaces the base fade-wait with the staged coroutine. It is started by name because
        // StopCoroutine with a string, as used in FinishAnimation, only stops coroutines started
        // that way.
        GetComponent<Collider>().enabled = true;
        isAnimating = true;
        StartCoroutine("PlayAnimationExecute");
    }

    /** スクロールビーの再設定	 */
    private void SetScrollBar()
    {
        // ResetPosition recomputes the content bounds. The scroll bar and scrolling are enabled
        // only when the content overflows, and the same flag triggers SkipAnimationOnBigAmount.
        RewardGridScrollView.ResetPosition();
        RewardGridScrollView.verticalScrollBar.gameObject.SetActive(RewardGridScrollView.shouldMoveVertically);
        RewardGridScrollView.enabled = RewardGridScrollView.shouldMoveVertically;
    }


    #region Animation Method

    /// <summary>
    /// Counts a label up by tweening this object's targetLabelValue, whose setter rewrites
    /// targetLabel. The target fields are shared, so only one label can count at a time. A looping
    /// sound plays during the count.
    /// </summary>
    private IEnumerator TweenLabelBegen(UILabel targetLabel, float duration, int fromValue, int toValue, string prefix = "", string suffix = "", float waitTime = 0)
    {
        this.targetLabel = targetLabel;
        targetLabelPrefix = prefix;
        targetLabelSuffix = suffix;
        targetLabelValue = fromValue;

        // HOTween finds the property by its name string, so targetLabelValue must stay public
        // under that name.
        var labelCountTween = HOTween.To(this, duration, new TweenParms().Prop("targetLabelValue", toValue));

        Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_84);
        // A skip calls HOTween.Complete(this), which finishes this tween and ends the wait early.
        yield return StartCoroutine(labelCountTween.WaitForCompletion());
        Singleton<SoundManagerUI>.Instance.StopLoopSE();

        // 指定時間待つまでクールタイム
        yield return new WaitForSeconds(waitTime);
    }

    private UILabel targetLabel;
    private String targetLabelPrefix = string.Empty, targetLabelSuffix = string.Empty;

    public int targetLabelValue
    {
        get { return _targetLabelValue; }
        set
        {
            _targetLabelValue = value;
            // Example: with the money unit as prefix and value 250, the label shows the unit
            // followed by 250.
            targetLabel.text = targetLabelPrefix + _targetLabelValue + targetLabelSuffix;
        }
    }

    private int _targetLabelValue;

    /// <summary>
    /// Fades a widget after an optional delay and runs onComplete. It then waits up to waitTime
    /// while condition holds; a null condition counts as always true.
    /// </summary>
    private IEnumerator TweenAlphaBegen(UIWidget target, float duration, float alphaTo, float waitTime = 0, float delay = 0, Action onComplete = null, Func<bool> condition = null)
    {
        
        yield return StartCoroutine(HOTween.To(target, duration, new TweenParms().Prop("alpha", alphaTo).Delay(delay)
                                                                  .OnComplete(() => { if(onComplete != null) onComplete(); })).WaitForCompletion());
        yield return ConditionalWaitForSeconds(waitTime, () => condition != null ? condition() : true);
    }

    private IEnumerator PlayAnimationExecute()
    {
        // Each EarnedPoints step is guarded by the state. SkipAnimation moves the state to
        // LevelUp, so the remaining guards fail and every wait ends at once.
        _currentAnimation = AnimationState.EarnedPoints;
        var alphaDuration = 0.3f;
        int targetValue = _isTutorialComplete ? questClearResponse.earnedMoney : tutorialClearResponse.earnedMoney;
        if (_currentAnimation == AnimationState.EarnedPoints)
        {
            yield return StartCoroutine(TweenLabelBegen(earnedMoneyLabel, 0.5f, 0, targetValue, ItemType.Money.GetUnit(), string.Empty, 0.3f));
        }
        yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => _currentAnimation == AnimationState.EarnedPoints));
        
        if (_currentAnimation == AnimationState.EarnedPoints)
        {
            targetValue = _isTutorialComplete ? questClearResponse.earnedFriendPoint : tutorialClearResponse.earnedFriendPoint;
            yield return StartCoroutine(TweenLabelBegen(earnedFriendPointLabel, 0.5f, 0, targetValue, string.Empty, "pt", 0.3f));
        }
        yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => _currentAnimation == AnimationState.EarnedPoints));

        if (_currentAnimation == AnimationState.EarnedPoints)
        {

            //バー、徐々にアニメーション
            float startPrg = battleSectionData.beforePlayerData.currentRankExpProgress;
            float targetPrg = targetProgress;
            // Example: progress 0.6 before and a rank-up to progress 0.2 give a target of 1.2 and
            // a duration of (1.2 - 0.6) * 2 = 1.2 s. The exp number below counts over the same
            // time.
            float expAnimDuration = (targetPrg - startPrg) * 2;

            // The setter wraps the value modulo 1, so on a rank-up the bar fills and restarts from
            // empty.
            HOTween.To(this, expAnimDuration, new TweenParms().Prop("expProgress", targetPrg));


            targetValue = _isTutorialComplete ? questClearResponse.earnedExp : tutorialClearResponse.earnedExp;

            yield return StartCoroutine(TweenLabelBegen(earnedExpLabel, expAnimDuration, 0, targetValue, string.Empty, string.Empty, 0.3f));

        }
        yield return StartCoroutine(ConditionalWaitForSeconds(0.2f, () => _currentAnimation == AnimationState.EarnedPoints));

        if (_currentAnimation == AnimationState.EarnedPoints)
        {
            // Shows the post-battle exp still needed for the next rank.
            remainExpLabel.text = "あと" + PlayerDataManager.instance.playerData.expToNextRank;
            HOTween.To(remainExpLabel, 0.5f, new TweenParms().Prop("alpha", 1f));
        }
        yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => _currentAnimation == AnimationState.EarnedPoints));

        // LevelUp has no animation; a skip in this state does nothing.
        _currentAnimation = AnimationState.LevelUp;

        //プレイヤーランクUP有るか検査
        var isRankuped = battleSectionData.isRankuped;
        if (isRankuped)
        {
            var isWindowShowing = true;
            GameResultPlayerRankupWindowScene.Open(battleSectionData.beforePlayerData, PlayerDataManager.instance.playerData,
                                                   () => { isWindowShowing = false; }, false);

            //ランクアップウインドウ表示終わるまで次アニメーション開始しない
            while (isWindowShowing)
            {
                yield return YieldInstructionCache.WaitForEndOfFrame;
            }
        }

        _currentAnimation = AnimationState.EarnedHeroes;
        _isSkippingEarnedHeroesAnimation = false;
        _isEarnedHeroesTransitionFinished = false;


        // Each id is removed after its first match, so only the first copy of a new hero counts as
        // new.
        var newHeroIdSet = battleSectionData.GetNewHeroIdSet();
        yield return StartCoroutine(TweenAlphaBegen(earnedHeroIconContainer, alphaDuration, 1, 0.3f));
        _isEarnedHeroesTransitionFinished = true;


        var heroCount = 0;
        while (heroCount < rewardHeroListContainer.Count)
        {
            // When the rewards overflow the view, every iteration calls SkipAnimation, which
            // switches this stage into skip mode.
            SkipAnimationOnBigAmount();

            if (_currentAnimation == AnimationState.EarnedHeroes)
            {
                //ガチャガチャ画像 排出
                var listItemBase = (BattleRewardHeroIcon.ItemParam)rewardHeroListContainer.GetItemAt(heroCount).listItemParam.itemValue;
                var heroId = listItemBase.playerHeroData.heroId;
                var isNew = newHeroIdSet.Contains(heroId);
                newHeroIdSet.Remove(heroId);

                var battleRewardHeroIcon = (BattleRewardHeroIcon)rewardHeroListContainer.GetItemAt(heroCount);

                //2個目以降、ゲット武将already取得してる時、直接開く
                if ((_isSkippingEarnedHeroesAnimation && !isNew) || heroCount >= VIEWABLE_HERO_MAX_AMOUNT)
                {
                    battleRewardHeroIcon.RewardHeroIcon.SetOpenCapsule();
                }
                else
                {
                    // Plays the capsule while the base panel slides out and back, with a different
                    // sound effect for new and known heroes.
                    yield return StartCoroutine(battleRewardHeroIcon.RewardHeroIcon.PlayCapsuleAnimation(isNew, GetHidePanelSequence(), GetShowPanelSequence(), isNew ? SeId.SE_91 : SeId.SE_92));
                    yield return null;
                    yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => _currentAnimation == AnimationState.EarnedHeroes));
                }

            }
            heroCount++;
        }

        //アニメーションが表示された時だけ途切れる
        if (!_isSkippingEarnedHeroesAnimation)
        {
            // The pause before the materials runs only if the hero stage was not skipped.
            yield return StartCoroutine(ConditionalWaitForSeconds(0.5f, () => _currentAnimation == AnimationState.EarnedHeroes));
        }

        _currentAnimation = AnimationState.EarnedMaterials;

        var count = 0;

        for (var i = 0; i < earnedMaterialListContainer.Count; i++)
        {
            var earnedMaterialIconListItem = (EarnedMaterialIconListItem)earnedMaterialListContainer.GetItemAt(i);
            var earnedMaterialIcon = earnedMaterialIconListItem.EarnedMaterialIcon;

            SkipAnimationOnBigAmount();

            if (_currentAnimation == AnimationState.EarnedMaterials)
            {
                var index = count++;
                // These fades are not awaited, so the icons run together with a stagger of index *
                // 0.1 s; the fourth icon starts after 0.3 s. Each icon shines once its fade
                // completes.
                StartCoroutine(TweenAlphaBegen(earnedMaterialIcon.widget, alphaDuration, 1, 0, index * 0.1f, earnedMaterialIcon.PlayShiningEffect, () => _currentAnimation == AnimationState.EarnedMaterials)); //残数 スプライト 設定して光る獲得
                
            }

        }
        yield return new WaitForSeconds(0.5f);

        // This stops this coroutine through FinishAnimation and clears isAnimating.
        FinishAnimation();
    }

    /// <summary>
    /// 武将の獲得・獲得武将サマリーを隠す際のトランジション
    /// </summary>
    private Sequence GetHidePanelSequence()
    {
        var sequence = new Sequence();
        sequence.Append(HOTween.To(basePanel, 0.2f, new TweenParms().Prop("alpha", 0f)));
        // Inserted at time 0, so the slide of 40 units to the left runs alongside the fade.
        sequence.Insert(0, HOTween.To(basePanel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.left * 40)));
        return sequence;
    }

    /// <summary>
    /// 武将の獲得・獲得武将サマリーを表示する際のトランジション
    /// </summary>
    private Sequence GetShowPanelSequence()
    {
        var sequence = new Sequence();
        sequence.Append(HOTween.To(basePanel, 0.2f, new TweenParms().Prop("alpha", 1f)));
        // Reverses the hide sequence by moving the panel back to the origin while fading it in.
        sequence.Insert(0, HOTween.To(basePanel.transform, 0.2f, new TweenParms().Prop("localPosition", Vector3.zero)));
        return sequence;
    }

    private IEnumerator ConditionalWaitForSeconds(float seconds, Func<bool> condition)
    {
        while (seconds > 0 && condition())
        {
            // Counts unscaled time, so the wait still ends when time scale is 0. It ends when the
            // time runs out or the condition turns false, and a non-positive duration ends it at
            // once.
            seconds -= Time.unscaledDeltaTime;
            yield return null;
        }
    }

    private float targetProgress
    {
        get
        {
            // Example: rank 5 to 6 with new progress 0.3 gives 1 + 0.3 = 1.3, so the bar passes
            // one full rank.
            float rankProgress = PlayerDataManager.instance.playerData.rank
                               - battleSectionData.beforePlayerData.rank;
            return PlayerDataManager.instance.playerData.currentRankExpProgress + rankProgress;
        }
    }

    public float expProgress
    {
        get { return _expProgress; }
        set
        {
            // %1はslider表示限界対策
            _expProgress = value % 1;
            expSlider.value = _expProgress;
        }
    }

    public int textValue
    {
        get { return _value; }
        set
        {
            _value = value;
            currentLabel.text = _value + suffix;
        }
    }

    private UILabel currentLabel;
    private int _value;
    private float _expProgress;
    private string suffix = string.Empty;


    #endregion

    private void SkipAnimationOnBigAmount()
    {
        // True when the reward icons overflow the scroll view.
        if (RewardGridScrollView.shouldMoveVertically)
        {
            SkipAnimation();
        }
    }

    #region バック時、アニメーションスキップ制御

    protected override void FinishAnimation()
    {
        // ここから先は最終表示物状態
        StopCoroutine("PlayAnimationExecute");
        base.FinishAnimation();
    }

    /// <summary>
    /// Each call finishes only the current stage. OnFinishPage calls it while isAnimating is true.
    /// </summary>
    protected override void SkipAnimation()
    {
        // アニメーションキャンセル
        switch (_currentAnimation)
        {
            // Number Tween
            case AnimationState.EarnedPoints:
                {
                    // 戦闘結果表示の為のアニメードラベル制御ーを強制終了
                    HOTween.Complete(this);
                    HOTween.Complete(earnedMoneyLabel);
                    HOTween.Complete(earnedExpLabel);
                    HOTween.Complete(earnedFriendPointLabel);
                    Singleton<SoundManagerUI>.Instance.StopLoopSE();

                    //獲得お金
                    earnedMoneyLabel.text = ItemType.Money.GetUnit() + (_isTutorialComplete ? questClearResponse.earnedMoney : tutorialClearResponse.earnedMoney);
                    //獲得エクスペリエンス
                    earnedExpLabel.text = (_isTutorialComplete ? questClearResponse.earnedExp : tutorialClearResponse.earnedExp) + string.Empty;
                    //エクスペリエンス進行度
                    expProgress = targetProgress;
                    //ランクアップまで残りの経験値
                    remainExpLabel.text = "あと" + PlayerDataManager.instance.playerData.expToNextRank;
                    remainExpLabel.alpha = 1;

                    //獲得友情ポイント
                    earnedFriendPointLabel.text = (_isTutorialComplete ? questClearResponse.earnedFriendPoint : tutorialClearResponse.earnedFriendPoint) + "pt";

                    // Leaving EarnedPoints makes the remaining guards and conditional waits of
                    // that stage end immediately.
                    _currentAnimation = AnimationState.LevelUp;
                }
                break;

                // タイミング設定タイミングのみ（リザルト内でアニメ一切なし）
                case AnimationState.LevelUp:
                {
                }
                break;

            // ガチャガチャ獲得制御
            case AnimationState.EarnedHeroes:
                {
                    if (!_isSkippingEarnedHeroesAnimation)
                    {
                        // Only the first skip changes anything; new heroes still play their
                        // capsule after it.
                        _isSkippingEarnedHeroesAnimation = true;
                        if (!_isEarnedHeroesTransitionFinished)
                        {
                            _isEarnedHeroesTransitionFinished = true;
                            // Completes the container fade if it is still running, so the
                            // transition is done before the heroes open.
                            HOTween.Complete(earnedHeroIconContainer);
                            earnedHeroIconContainer.alpha = 1;
                        }
                    }
                }
                break;

            // 報酬アイコン獲得
            case AnimationState.EarnedMaterials:
                {
                    earnedMaterialIconContainer.alpha = 1;
                    
                    for (var i = 0; i < earnedMaterialListContainer.Count; i++)
                    {
                        var earnedMaterialIconListItem = (EarnedMaterialIconListItem)earnedMaterialListContainer.GetItemAt(i);
                        var earnedMaterialIcon = earnedMaterialIconListItem.EarnedMaterialIcon;
                        // Makes every icon visible at once instead of waiting for its staggered
                        // fade.
                        earnedMaterialIcon.widget.alpha = 1;
                    }

                    FinishAnimation();
                    // Set to End last, so later SkipAnimation calls match no case.
                    _currentAnimation = AnimationState.End;
                }

                break;
        }
    }

    #endregion
    

    /// <summary>
    /// The stages of PlayAnimationExecute in the order they run; SkipAnimation switches on the
    /// current one.
    /// </summary>
    private enum AnimationState
    {
        EarnedPoints,
        LevelUp,
        EarnedHeroes,
        EarnedMaterials,
        End,
    }
}
