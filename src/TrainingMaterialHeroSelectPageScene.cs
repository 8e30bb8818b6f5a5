/*
 * Lets the player pick material for a hero's training in a grid that has hero and
 * enhancement-material tabs. Selections go into the shared heroTrainSectionData: hero icons go
 * through OnClickHeroIcon, and material icons go through OnClickMaterialIcon and
 * AddMaterialItem/RemoveMaterialItem. Each change updates the toggle counts and the bottom panel.
 * InitAsync restores the material list and TermAsync backs it up, and the decide button commits it
 * only after the kizuna, bonus and experience warnings are accepted. Icons are masked when a hero
 * is the base, in a deck, protected, a helper, or would push the total cost above the player's
 * money.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;

public class TrainingMaterialHeroSelectPageScene : AbstractMaterialBoxGridPageScene
{
    #region protected var
    [SerializeField]
    private TrainingMaterialBottomPanel trainingMaterialBottomPanel;

    #endregion

    public override string pageCode
    {
        get { return "tkn-a002"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(HeroGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(TrainingHeroPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "素材選択";
        }
    }

    /// <summary>
    /// Splits the hero box into heroes that share the base hero's baseEvolutionHeroId and all
    /// others, caching the split on first use. The cache counts as filled once both keys exist,
    /// even when the box is empty. Each call returns new lists run through the current sort and
    /// filter, so a sort change applies without rebuilding the cache.
    /// </summary>
    protected Dictionary<string, List<PlayerHeroData>> trainingMaterialHeroDicionary
    {
        get
        {
            if (!_trainingMaterialHeroDicionary.Any())
            {
                _trainingMaterialHeroDicionary.Add(SAME_HERO, new List<PlayerHeroData>());
                _trainingMaterialHeroDicionary.Add(OTHER_HERO, new List<PlayerHeroData>());

                foreach (PlayerHeroData playerHeroData in BoxHelper.heroBoxPlayerHeroDataList)
                {
                    if (playerHeroData.heroData.baseEvolutionHeroId == heroTrainSectionData.basePlayerHeroData.baseEvolutionHeroId)
                    {
                        _trainingMaterialHeroDicionary[SAME_HERO].Add(playerHeroData);
                        continue;
                    }

                    _trainingMaterialHeroDicionary[OTHER_HERO].Add(playerHeroData);
                }
            }

            return new Dictionary<string, List<PlayerHeroData>>
            {
                { SAME_HERO, new List<PlayerHeroData>(heroListSortFilteringManager.SortFilteringPlayerHeroDataList(_trainingMaterialHeroDicionary[SAME_HERO])) },
                { OTHER_HERO, new List<PlayerHeroData>(heroListSortFilteringManager.SortFilteringPlayerHeroDataList(_trainingMaterialHeroDicionary[OTHER_HERO])) }
            };
        }
    }

    /// <summary>
    /// Unlike trainingMaterialHeroDicionary, this returns the cached dictionary itself, which holds
    /// sameAwakePlayerHeroList under SAME_HERO without sorting or filtering.
    /// </summary>
    protected Dictionary<string, List<PlayerHeroData>> awakeBaseHeroMatchPlayerHeroDataDict
    {
        get
        {
            if (!_awakeBaseHeroMatchPlayerHeroDataDict.Any())
            {
                _awakeBaseHeroMatchPlayerHeroDataDict.Add(SAME_HERO, sameAwakePlayerHeroList);
            }
            return _awakeBaseHeroMatchPlayerHeroDataDict;
        }
    }

    protected override void OnChangeToggle(bool forceSeparatoteView = false)
    {
        // When the hero tab is selected, refine is off and the sort is anything other than
        // Ability, the separate view is forced regardless of the argument.
        if (this.heroToggleManager.IsHeroSelected && !isRefineOn && sortParameter != SortParameter.Ability)
        {
            forceSeparatoteView = true;
        }
        base.OnChangeToggle(forceSeparatoteView);

        if (this.CurrentContainer != null)
        {
            // The position resets and the scroll reload are deferred through WaitForSkipFrame with
            // 1, and they happen only when a container exists.
            StartCoroutine(WaitForSkipFrame(() =>
            {
                this.CurrentContainer.ResetPosition();
                this.CurrentContainer.ResetTarminatePosition();
                this.LoadNewToggleScroll((Toggle) this.heroToggleManager.SelectedToggle);
            }, 1));
        }
    }

    ///<summary>
    ///シーンスクロール読み込み、baseシーンの読みこみ前にまず呼ばれる
    ///</summary>
    public override void InitAsync(Action onComplete)
    {
        // Order matters here: the section data is cleaned and its material list restored before
        // the bottom panel reads it and before base.InitAsync runs.
        this.ClearLastToggleScrollCache();

        this.heroToggleManager.SetHeroToggleType(HeroToggleItem.tabSelectedType.EnhancementMaterial);
        this.heroTrainSectionData.RemoveProtected();
        this.heroTrainSectionData.revertMaterialListIfNeeded();

        this.trainingMaterialBottomPanel.SetData(this.heroTrainSectionData);

        base.InitAsync(onComplete);

        OnChangeToggle(true);

        // forceHideToggle is true when the base hero is not an awakening material, and the toggle
        // bar is set active with that value. The bar therefore shows only for non-awakening bases,
        // and the grid position takes the same flag.
        var forceHideToggle = !heroTrainSectionData.basePlayerHeroData.heroData.isAwakeMaterial;
        this.heroToggleManager.gameObject.SetActive(forceHideToggle);
        heroMaterialGridContainer.SetPosition(forceHideToggle);
        this.heroToggleManager.ResetToggleCount();
    }

    public override void TermAsync(Action onComplete)
    {
        // The material list is backed up on leaving, and InitAsync calls
        // revertMaterialListIfNeeded on the next entry.
        this.heroTrainSectionData.backUpMaterialList();
        base.TermAsync(onComplete);
    }

    protected override void ReloadPlayerHeroListData(List<PlayerHeroData> playerHeroDatas = null)
    {
        List<PlayerHeroData> temp = null;
        base.ReloadPlayerHeroListData(temp);

        this.UpdateHeroCountLabel();
    }

    public override void StartScene()
    {
        base.StartScene();
        // The counts are set after the toggle refresh: the hero tab shows the selected heroes, and
        // the material tab shows GetMaterialSelectCount.
        this.OnChangeToggle();
        this.heroToggleManager.SetToggleCount(HeroToggleItem.tabSelectedType.Hero, heroTrainSectionData.selectedHeroDataList.Count);
        this.heroToggleManager.SetToggleCount(HeroToggleItem.tabSelectedType.EnhancementMaterial, heroTrainSectionData.GetMaterialSelectCount);
    }

    protected override void OnClickHeroIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        base.OnClickHeroIcon(playerHeroGridIcon);

        var playerHeroData = playerHeroGridIcon.playerHeroData;

        // A new selection at the limit stops here, and IsMaterialCountMax has already shown its
        // warning. An icon that is already selected skips this check, so deselecting is never
        // blocked.
        if (!playerHeroGridIcon.IsSelected()
            && IsMaterialCountMax(playerHeroData))
        {
            return;
        }

        bool isDefaultState = playerHeroGridIcon.state == PlayerHeroGridIcon.State.Default;
        bool isNotMaterialHero = !heroTrainSectionData.IsMaterialHero(playerHeroData);
        bool isMinimumCount = !heroTrainSectionData.isMaterialCountMax && heroTrainSectionData.IsTypeSelectMax;

        // A hero is added only when the icon is in its default state, the hero is not yet a
        // material, the material count is under its cap and IsTypeSelectMax holds. Every other
        // case calls RemoveHeroMaterial.
        if (isDefaultState && isNotMaterialHero && isMinimumCount)
        {
            heroTrainSectionData.AddHeroMaterial(playerHeroData);
        }
        else
        {
            heroTrainSectionData.RemoveHeroMaterial(playerHeroData);
        }
        this.heroToggleManager.SetToggleCount(heroTrainSectionData.selectedHeroDataList.Count);

        RefreshDisplay();
    }

    /// <summary>
    /// Returns true when this icon's training cost on top of the current total exceeds the player's
    /// money. For example, 500 added to 1,200 against 1,600 owned gives 1,700 &gt; 1,600, so true.
    /// An exact match still counts as affordable.
    /// </summary>
    private bool IsNoMoney(PlayerHeroGridIcon playerHeroGridIcon)
    {
        int addMoney
            = this.heroTrainSectionData.basePlayerHeroData.GetTrainRequiredMoney(playerHeroGridIcon.playerHeroData);
        int beforeMoney = this.heroTrainSectionData.totalRequiredMoney;
        int playerMoney = SceneRoot.playerDataManager.playerData.money;

        return addMoney + beforeMoney > playerMoney;
    }

    protected override void UpdateMaterialsItem(PlayerHeroGridIcon playerHeroGridIcon)
    {
        // Only enhancement materials and sale heroes get a state here: lightly masked when none
        // are owned, lightly masked with the no-money flag when unaffordable, and default
        // otherwise.
        if (playerHeroGridIcon.playerHeroData.heroData.isEnhancementMaterial
            || playerHeroGridIcon.playerHeroData.heroData.isSaleHero)
        {
            if (!playerHeroGridIcon.playerHeroData.anyPlayerHero)
            {
                playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedLight);
            }
            else if (IsNoMoney(playerHeroGridIcon))
            {
                playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedLight);
                playerHeroGridIcon.SetNoMoney(true);
            }
            else
            {
                playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.Default);
                playerHeroGridIcon.SetNoMoney(false);
                playerHeroGridIcon.SetSortParameter(
                    SortParameter.None, LevelParameterPanel.MainLabelShowType.PlayerHeroCount);
            }

            UpdateGridIcon(playerHeroGridIcon, playerHeroGridIcon.playerHeroData);
        }

        // The owned-count label is applied to every icon, whichever branch above ran.
        playerHeroGridIcon.SetSortParameter(
            SortParameter.None, LevelParameterPanel.MainLabelShowType.PlayerHeroCount);
    }

    /// <summary>
    /// These heroes can never be material: the base hero, any deck member, protected heroes and
    /// helper-deck heroes.
    /// </summary>
    private bool IsNeverSelect(PlayerHeroData playerHeroData, bool isBaseHero)
    {
        return isBaseHero || playerHeroData.isInAnyPlayerDeck || playerHeroData.isProtected || playerHeroData.isHelperDeckHero;
    }

    private bool CanSelect(PlayerHeroGridIcon playerHeroGridIcon)
    {
        var playerHeroData = playerHeroGridIcon.playerHeroData;
        bool isBaseHero = heroTrainSectionData.IsBaseHero(playerHeroData);

        // A hero is selectable only when IsNeverSelect excludes it for none of its reasons and its
        // cost is affordable.
        return !(IsNeverSelect(playerHeroData, isBaseHero) || IsNoMoney(playerHeroGridIcon));
    }

    protected override void UpdatePlayerHeroGridIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        base.UpdatePlayerHeroGridIcon(playerHeroGridIcon);

        // Earlier overlays are wiped so that each marker below is set from this hero's data alone.
        playerHeroGridIcon.ClearDisplay();

        var playerHeroData = playerHeroGridIcon.playerHeroData;
        bool isBaseHero = heroTrainSectionData.IsBaseHero(playerHeroData);

        if (!CanSelect(playerHeroGridIcon))
        {
            playerHeroGridIcon.SetLockIcon(playerHeroData.isProtected);
            playerHeroGridIcon.SetUsing(playerHeroData.isInAnyPlayerDeck);
            playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedHeavy);

            // Helper-deck heroes outside both the current coliseum deck and the current regular
            // deck are shown as friends; the rest are marked in use.
            if (playerHeroData.isHelperDeckHero)
            {
                if (!playerHeroData.isInCurrentColiseumDeck && !playerHeroData.isInCurrentRegularDeck)
                {
                    playerHeroGridIcon.SetFriend(true);
                }
                else
                {
                    playerHeroGridIcon.SetUsing(true);
                }
            }
        }

        int materialIndex = heroTrainSectionData.GetMaterialIndex(playerHeroData);
        playerHeroGridIcon.SetSelectCountIndex(materialIndex, false, string.Empty);
        playerHeroGridIcon.SetTarget(isBaseHero);

        // Excluded heroes do not also get the no-money marker, even when they are unaffordable.
        bool isNoMoney = IsNoMoney(playerHeroGridIcon) && !IsNeverSelect(playerHeroData, isBaseHero);
        playerHeroGridIcon.SetNoMoney(isNoMoney);

        if (playerHeroGridIcon.playerHeroData.heroData.isAwakeMaterial)
        {
            playerHeroGridIcon.SetSortParameter(
                SortParameter.None, LevelParameterPanel.MainLabelShowType.Kizuna);
        }
        else
        {
            // With refine on and the Ability sort, the icons show Level instead.
            bool needChangeSortParameterIcon = isRefineOn
                                               && heroListSortFilteringManager.sortParameter == SortParameter.Ability;

            playerHeroGridIcon.SetSortParameter(
                needChangeSortParameterIcon ? SortParameter.Level : heroListSortFilteringManager.sortParameter,
                LevelParameterPanel.MainLabelShowType.Level);

            if (playerHeroGridIcon.playerHeroData.heroData.isEnhancementMaterial
                && !playerHeroGridIcon.playerHeroData.anyPlayerHero)
            {
                playerHeroGridIcon.SetState(PlayerHeroGridIcon.State.MaskedLight);
            }
        }
    }

    protected override void OnClickMaterialIcon(PlayerHeroGridIcon playerHeroGridIcon)
    {
        var itemPlayerHeroData = playerHeroGridIcon.playerHeroData;

        // Looks up every owned copy of this hero id; with none, there is nothing to pick.
        var sameHeroDataList = PlayerHeroData.GetDataListByHeroId(itemPlayerHeroData.heroId);
        if (sameHeroDataList.Count == 0)
        {
            return;
        }

        // Only a new selection is checked against the cap and the money. An already selected icon
        // always proceeds, so it can be removed.
        if (!playerHeroGridIcon.IsSelected())
        {
            if (IsMaterialCountMax(playerHeroGridIcon.playerHeroData) || IsNoMoney(playerHeroGridIcon))
            {
                return;
            }
        }

        base.OnClickMaterialIcon(playerHeroGridIcon);

        // A single copy is toggled directly. With several copies, SetSelectMaterialIcon lets the
        // user choose and reports back through the add and remove callbacks.
        if (sameHeroDataList.Count == 1)
        {
            var playerHeroData = sameHeroDataList.First();

            if (!playerHeroGridIcon.IsSelected())
            {
                AddMaterialItem(playerHeroData, playerHeroGridIcon);
            }
            else
            {
                RemoveMaterialItem(playerHeroData, playerHeroGridIcon, true);
            }
        }
        else
        {
            SetSelectMaterialIcon(heroTrainSectionData, playerHeroGridIcon, sameHeroDataList,
                                        result =>
                                        {
                                            AddMaterialItem(result, playerHeroGridIcon);
                                        }, (result, removeFlag) =>
                                        {
                                            RemoveMaterialItem(result, playerHeroGridIcon, removeFlag);
                                        });
        }
    }

    protected override void AddMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon)
    {
        // The section data is updated before the toggle count and base.AddMaterialItem run, so
        // both see the new material.
        this.heroTrainSectionData.AddMaterial(addItem);
        this.heroToggleManager.SetToggleCount(heroTrainSectionData.GetMaterialSelectCount);
        base.AddMaterialItem(addItem, onTapPlayerHeroGridIcon);
    }

    protected override void RemoveMaterialItem(PlayerHeroData addItem, PlayerHeroGridIcon onTapPlayerHeroGridIcon, bool isRemove)
    {
        // When isRemove is false the section data is left as it is, but the count is still
        // refreshed and the base still runs.
        if (isRemove)
        {
            this.heroTrainSectionData.RemoveMaterial(addItem);
        }
        this.heroToggleManager.SetToggleCount(heroTrainSectionData.GetMaterialSelectCount);
        base.RemoveMaterialItem(addItem, onTapPlayerHeroGridIcon, isRemove);
    }

    protected override void UpdateGridIcon(PlayerHeroGridIcon playerHeroGridIcon, PlayerHeroData playerHeroData)
    {
        base.UpdateGridIcon(playerHeroGridIcon, playerHeroData);

        // The section data is read from SceneRoot.sectionDataManager here, not through the page's
        // own heroTrainSectionData.
        var heroTrainSectionData = SceneRoot.sectionDataManager.heroTrainSectionData;

        // A hero id found in materialDataDictionary shows its material index and the size of its
        // list, so three selected copies show "3". Otherwise the counter is hidden with index 0.
        if (heroTrainSectionData.materialDataDictionary.ContainsKey(playerHeroData.heroId))
        {
            var materialIndex = heroTrainSectionData.GetMaterialIndex(playerHeroGridIcon.playerHeroData);
            var materialCountString = heroTrainSectionData.materialDataDictionary[playerHeroData.heroId].Count.ToString();
            playerHeroGridIcon.SetSelectCountIndex(materialIndex, true, materialCountString);
        }
        else
        {
            playerHeroGridIcon.SetSelectCountIndex(0, false, string.Empty);
        }
    }

    protected override void ShowMaterialGridContainer()
    {
        base.ShowMaterialGridContainer();

        var heroTrainSectionData = SceneRoot.sectionDataManager.heroTrainSectionData;

        // The branch order sets the priority: an awakening-material base always gets the awake
        // list, whichever tab is selected. The material tab passes the material click and update
        // handlers instead of the hero ones.
        if (heroTrainSectionData.basePlayerHeroData.heroData.isAwakeMaterial)
        {
            this.heroMaterialGridContainer.SetDataList(awakeBaseHeroMatchPlayerHeroDataDict,
                                                    this.OnClickHeroIcon, this.UpdatePlayerHeroGridIcon);
        }
        else if (this.heroToggleManager.IsHeroSelected)
        {
            this.heroMaterialGridContainer.SetDataList(trainingMaterialHeroDicionary,
                                                    this.OnClickHeroIcon, this.UpdatePlayerHeroGridIcon);
        }
        else if (this.heroToggleManager.IsEnhancementMaterialSelected)
        {
            this.heroMaterialGridContainer.SetDataList(enhancementHeroTypeInMaterialPlayerHeroDataList,
                                                        this.OnClickMaterialIcon, this.UpdateMaterialsItem);
        }

        // Positions are recalculated even when no branch set new data.
        this.heroMaterialGridContainer.RecalculateAllItemPositionByWidget();
    }

    protected override void RefreshDisplay()
    {
        // The bottom panel is refreshed from the section data before the base redraw.
        trainingMaterialBottomPanel.SetData(heroTrainSectionData);
        base.RefreshDisplay();
    }

    public override void BackPageScene()
    {
        ClearCache();
        base.BackPageScene();
    }

    protected override void SetScrollBarByContainer()
    {
        // The ability grid is used only for the hero tab in refine mode; every other case uses the
        // material grid. The current page's scroll view follows whichever container is chosen.
        if (heroToggleManager.SelectedToggle.myType == HeroToggleItem.tabSelectedType.Hero && isRefineOn)
        {
            CurrentContainer = heroAbilityGridContainer;
            SceneManager.Instance.currentPageScene.SceneScrollView = CurrentContainer.scrollView;
        }
        else
        {
            CurrentContainer = heroMaterialGridContainer;
            SceneManager.Instance.currentPageScene.SceneScrollView = CurrentContainer.scrollView;
        }
    }

    protected override IEnumerator Co_StabilizeAndLoadScrollbar(ItemContainerBase listContainer)
    {
        // Waits until the end of the frame before resetting positions and reading the scroll
        // state.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        listContainer.ResetPosition();
        listContainer.ResetTarminatePosition();

        // The scroll bar shows only when the content can scroll. In that case the saved global
        // value is restored; otherwise the view is reset.
        listContainer.scrollView.verticalScrollBar.alpha = listContainer.scrollView.shouldMoveVertically ? 1 : 0;

        if (listContainer.scrollView.shouldMoveVertically)
        {
            SceneScrollView.verticalScrollBar.value
                = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        }
        else
        {
            listContainer.scrollView.ResetPosition();
        }

        SceneScrollView.OnScrollBar();
    }

    public void OnClickClearButton()
    {
        // Clears the selections, toggle counts and cache, then redraws.
        heroTrainSectionData.ResetSelectItems();
        heroToggleManager.ResetToggleCount();
        ClearCache();
        RefreshDisplay();
    }

    public void OnClickDecideButton()
    {
        // Each check either calls its callback at once or shows a dialog whose OK runs it. Cancel
        // passes null, so the chain stops and nothing is decided.
        CheckMaxKizuna(() =>
        {
            CheckMaxBonus(() =>
            {
                heroTrainSectionData.decideMaterialListEdit();
                BackPageScene();
                ClearCache();
            });
        });
    }

    private bool IsMaterialCountMax(PlayerHeroData playerHeroData)
    {
        // The types in use are the selected heroes plus the material hero ids. With a max of 10, 6
        // heroes and 4 material kinds give 10, which is not under 10, so a new type is refused.
        bool isSelectTypeLessThanMax
            = heroTrainSectionData.selectedHeroDataList.Count + heroTrainSectionData.materialDataDictionary.Count
                < heroTrainSectionData.MaxMaterialTypeCount;

        // Heroes already chosen as material return false, so they can always be deselected. A true
        // result comes only after a warning window has opened.
        if (!heroTrainSectionData.IsMaterialHero(playerHeroData))
        {
            var extraMessage = string.Empty;

            // When both limits apply, the type limit is reported instead of the count limit.
            if (!isSelectTypeLessThanMax)
            {
                extraMessage = "1回の特訓で選択できる\n素材数は10種類迄です。";
            }
            else if (heroTrainSectionData.isMaterialCountMax)
            {
                extraMessage = "1回の特訓で選択できる\n素材数は50体迄です。";
            }
            else
            {
                return false;
            }
            MessageWindowScene.Open("注意",
                                    extraMessage,
                                    new Button.Params("OK", null));
            return true;
        }
        return false;
    }

    private void CheckMaxKizuna(Action callback)
    {
        var basePlayerHeroData = heroTrainSectionData.basePlayerHeroData;
        var heroData = basePlayerHeroData.heroData;
        var totalEarnKizuna = heroTrainSectionData.totalEarnKizuna;

        // Warns only when kizuna is gained and would pass the max: 90 plus 20 against a max of 100
        // gives 110 > 100. Reaching the max exactly passes without a warning.
        if (totalEarnKizuna > 0
            && basePlayerHeroData.kizuna + totalEarnKizuna > heroData.maxKizuna)
        {
            MessageWindowScene.Open("【警告】絆値が最大を超えます",
                                    "絆の最大値を超えて特訓します。\n本当によろしいですか？",
                                    new Button.Params("キャンセル", null),
                                    new Button.Params("OK", callback));
        }
        else
        {
            callback();
        }
    }

    private void CheckMaxBonus(Action callback)
    {
        var basePlayerHeroData = heroTrainSectionData.basePlayerHeroData;
        var heroData = basePlayerHeroData.heroData;

        string extraMessage = string.Empty;

        int totalEarnHPBonus = heroTrainSectionData.totalEarnHPBonus;
        int totalEarnAttackBonus = heroTrainSectionData.totalEarnAttackBonus;
        int totalEarnSpeedBonus = heroTrainSectionData.totalEarnSpeedBonus;

        // Each stat that would pass its max is appended to one name list, joined by the Japanese
        // comma, so a single dialog names them all.
        if (totalEarnHPBonus > 0
            && basePlayerHeroData.hpBonus + totalEarnHPBonus > heroData.maxHpBonus)
        {
            extraMessage += "HP";
        }
        if (totalEarnAttackBonus > 0
            && basePlayerHeroData.attackBonus + totalEarnAttackBonus > heroData.maxAttackBonus)
        {
            if (!string.IsNullOrEmpty(extraMessage))
            {
                extraMessage += "、";
            }
            extraMessage += "攻撃力";
        }
        if (totalEarnSpeedBonus > 0
            && basePlayerHeroData.speedBonus + totalEarnSpeedBonus > heroData.maxSpeedBonus)
        {
            if (!string.IsNullOrEmpty(extraMessage))
            {
                extraMessage += "、";
            }
            extraMessage += "スピード";
        }

        // A bonus warning returns early, so the experience check runs only when no bonus
        // overflows.
        if (!string.IsNullOrEmpty(extraMessage))
        {
            MessageWindowScene.Open("注意",
                string.Format("{0}のボーナス値が最大を超えてしまいますが、素材として使用してよろしいですか？", extraMessage),
                new Button.Params("キャンセル", null),
                new Button.Params("OK", callback));
            return;
        }

        // The level is computed from current plus earned experience. Any gain that lands at or
        // above the max level warns, including when the base is already at the max level.
        int totalEarnExp = heroTrainSectionData.totalEarnExt;
        var currentLevel = heroData.GetLevelByExp(basePlayerHeroData.exp + totalEarnExp);
        if (totalEarnExp > 0 && currentLevel >= heroData.maxLevel)
        {
            MessageWindowScene.Open("注意",
                "経験値が最大を超えてしまいますが、素材として使用してよろしいですか？",
                new Button.Params("キャンセル", null),
                new Button.Params("OK", callback));
            return;
        }

        // No warning is needed, so the callback runs straight away.
        callback();
    }
}
