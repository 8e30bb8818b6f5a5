/*
 * Lets the user pick one sort order and narrow a hero or friend list by hero attribute and ability
 * category, with a switch flipping between the sort panel and the refine panel. Open packs
 * SceneParams and adds the scene. InitWithParam snapshots the current global filter state unless
 * reopening, mirrors it onto the toggles and counts the matching heroes. Each toggle change writes
 * straight into the mode's sort-filtering manager or into RefineParameterExtension and refreshes
 * the shown/owned count, so cancel has to restore the snapshot. OK hands onValueChanged over as
 * the close action only when something changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Scene;

public class SortFilteringWindowScene : WindowSceneRoot
{
    public class SceneParams : SceneParamsBase
    {
        public SortFilteringMode sortFilteringMode;
        // ヒーローリストを外から渡して、外で設定した並び順を反映してソートしないといけない場合に使用する
        public List<PlayerHeroData> heroList;
        /// <summary>
        /// When nonzero, UpdateHeroAmountText uses this as the owned total instead of the list
        /// size.
        /// </summary>
        public int heroMaxCollectionNumber;
        /// <summary>
        /// Owned-total override for the plain hero branch; zero falls back to heroList.Count.
        /// </summary>
        public int maxCountNumber;

        /// <summary>
        /// Becomes the close action only when OK closes the window after at least one toggle
        /// change.
        /// </summary>
        public Action onValueChanged;
        /// <summary>
        /// When true, InitWithParam skips SaveInitState, so cancel restores whatever snapshot this
        /// instance already holds.
        /// </summary>
        public bool reopen;
    }

    [SerializeField]
    private List<AttributeToggle> attributeToggleList;

    [SerializeField]
    private List<SortParameterToggle> sortParameterToggleList;

    /// <summary>
    /// Template row: one clone per ability category is created under refineParameterTable and kept
    /// in refineParameterToggleDict.
    /// </summary>
    [SerializeField]
    private RefineParameterToggle refineParameterToggle;

    [SerializeField]
    private UITable refineParameterTable;

    [SerializeField]
    private ListContainer refineParameterContainer;

    [SerializeField]
    private UIButton okButton;

    [SerializeField]
    private UILabel okButtonLabel;

    [SerializeField]
    private UILabel resetButtonLabel;

    [SerializeField]
    private UIWidget sortPanel;

    [SerializeField]
    private UIWidget refinePanel;

    [SerializeField]
    private UILabel shownHeroCountLabel;

    [SerializeField]
    private Switch toggleSwitch;

    private List<PlayerHeroData> heroList = new List<PlayerHeroData>();
    /// <summary>
    /// Set by every user toggle handler and reset in InitWithParam; it decides whether OK passes
    /// onValueChanged to onCloseAction.
    /// </summary>
    private bool valueChanged;
    private int shownHero;   //表示数超人数
    private int ownedHero;   //所持超人数
    private int heroMaxCollectionNumber;//超人道場にて必要なヒーローの所持数
    /// <summary>
    /// SaveInitState fills this and the following snapshot fields: the refine on/off flag, the sort
    /// parameter, a copy of the refine dictionary and one attribute flag per toggle index.
    /// OnClickCancelButton restores all of them.
    /// </summary>
    private bool initIsRefineOn;
    private SortParameter sortParameterInitState;
    /// <summary>
    /// Keyed by ability category id, so repeated ShowSortParameter calls reuse the same rows
    /// instead of cloning again.
    /// </summary>
    private Dictionary<int, RefineParameterToggle> refineParameterToggleDict = new Dictionary<int, RefineParameterToggle>();
    private bool isSorting = true;
    private Dictionary<int, bool> refineInitStateDictionary = new Dictionary<int, bool>();
    private List<bool> attributeInitState = new List<bool>();

    private AbstractSortFilteringManager sortFilteringManager
    {
        // Looked up on each access from the mode in SceneParams, so sceneParams must be set first.
        get { return AbstractSortFilteringManager.GetInstance(sceneParams.sortFilteringMode); }
    }

    private bool isFriendList
    {
        get { return sceneParams.sortFilteringMode == SortFilteringMode.FriendList; }
    }

    private SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }

    private bool shouldEnableOKButton
    {
        // OK needs at least one attribute selected; with every attribute off, no hero could match.
        get { return attributeToggleList.Exists(aToggle => aToggle.toggle.value); }
    }

    private bool isAttributeOn
    {
        // True when at least one attribute is deselected, which means the attribute filter narrows
        // the list; with all attributes selected it is false.
        get { return attributeToggleList.Any(aToggle => !aToggle.toggle.value); }
    }

    /// <summary>
    /// シーンが開いているかどうか
    /// 他のシーンはスタック(threePageScene,subSceneなど)で管理しているため、
    /// OpenSceneは呼ばれず、hierarchyにインスタンスを増やしていくので、
    /// ちゃんと中のシーンが開いているかどうか判定できるようにするためプロパティを作っている
    /// active=trueをみているのはCloseSceneを呼んだあとにシーンがactiveFalseになるまでタイムラグがあるため。
    /// </summary>
    public static bool existsActive
    {
        get { return SceneRoot.sceneManager.IsActive<SortFilteringWindowScene>(); }
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
        // Sets the switch to the current panel before attaching the handler, then shows the
        // matching panel.
        toggleSwitch.SetIsOn(isSorting);
        toggleSwitch.onValueChanged = OnChangeValue;
        ShowTogglePanel();
    }

    public override void SetScrollBar()
    {
        // When the current page has a scroll view, restores its vertical scroll value from the
        // value ScrollBarHelper holds under its global key.
        if (SceneManager.Instance.currentPageScene.SceneScrollView != null)
        {
            SceneManager.Instance.currentPageScene.SceneScrollView.verticalScrollBar.value
            = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        }
    }

    private void SaveInitState()
    {
        Debug.LogWarning("SortFilteringWindowScene#SaveInitState");
        attributeInitState = new List<bool>();
        // Stores one flag per toggle in list order. OnClickCancelButton restores by the same
        // index, so the toggle list order must not change while the window is open.
        for (int i = 0; i < attributeToggleList.Count; i++)
        {
            bool attributeValue = sortFilteringManager.IsAttributeSelected(attributeToggleList[i].attribute);
            attributeInitState.Add(attributeValue);
        }

        initIsRefineOn = RefineParameterExtension.isRefineOn;
        sortParameterInitState = sortFilteringManager.sortParameter;
        // Copied into a new dictionary so that the snapshot is a separate instance from the live
        // one.
        refineInitStateDictionary = new Dictionary<int, bool>(RefineParameterExtension.refineActiveDictPlayerPrefs);
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        valueChanged = false;

        this.heroList = this.sceneParams.heroList;
        this.heroMaxCollectionNumber = this.sceneParams.heroMaxCollectionNumber;

        if (!this.sceneParams.reopen)
        {
            SaveInitState();
        }

        ShowSortParameter();
        UpdateHeroAmountText();
    }

    public override void OnPressBackKey()
    {
        OnClickCancelButton();
    }

    private void ShowSortParameter()
    {
        //Attributeの表示
        for (int i = 0; i < attributeToggleList.Count; i++)
        {
            // The handler is detached while the value is set from the manager, so any change
            // notification from this assignment reaches no window handler and does not set
            // valueChanged.
            attributeToggleList[i].onValueChanged = null;
            attributeToggleList[i].toggle.value = sortFilteringManager.IsAttributeSelected(attributeToggleList[i].attribute);
            attributeToggleList[i].onValueChanged = OnAttributeValueChanged;
        }

        // ソート項目の表示
        for (int i = 0; i < sortParameterToggleList.Count; i++)
        {
            // All rows are reactivated first, then rows beyond the selectable count are hidden:
            // with six rows and four parameters, rows 4 and 5 end up inactive.
            sortParameterToggleList[i].gameObject.SetActive(true);
        }
        List<SortParameter> sortParameterList = sortFilteringManager.selectableSortParameterList;
        int sortParameterCount = sortParameterList.Count;
        SortParameter curSortParam = sortFilteringManager.sortParameter;

        for (int i = 0; i < sortParameterToggleList.Count; i++)
        {
            if (i < sortParameterCount)
            {
                SortParameterToggle sortParameterToggle = sortParameterToggleList[i];
                sortParameterToggle.SetSortParameter(sortParameterList[i]);
                sortParameterToggle.onValueChanged = null;

                // Only the row for the current sort parameter is switched on here; the other rows
                // keep the values they already have.
                if (sortParameterToggle.sortParam == curSortParam)
                {
                    sortParameterToggle.toggle.value = true;
                }

                sortParameterToggle.onValueChanged = OnSortParameterValueChanged;
            }
            else
            {
                sortParameterToggleList[i].gameObject.SetActive(false);
            }
        }

        Dictionary<int, bool> dict = RefineParameterExtension.refineActiveDictPlayerPrefs;
        List<AbilityCategoryData> dataList = AbilityCategoryData.GetDataPriorityList();
        for (int i = 0; i < dataList.Count; i++)
        {
            RefineParameterToggle toggle = GetRefineParameterToggle(dataList[i]);
            toggle.SetRefineParameter(dataList[i]);
            // A category id missing from the stored dictionary counts as off.
            bool active = dict.ContainsKey(dataList[i].id) ? dict[dataList[i].id] : false;
            toggle.onValueChanged = null;
            toggle.toggle.value = active;
            toggle.onValueChanged = OnRefineParameterValueChanged;
        }

        // Repositioning after the rows are filled lays out any newly cloned rows, and the
        // scrollbars then match the new content size.
        refineParameterTable.Reposition();
        refineParameterContainer.scrollView.UpdateScrollbars();
    }

    private RefineParameterToggle GetRefineParameterToggle(AbilityCategoryData abilityCategoryData)
    {
        RefineParameterToggle toggle = null;
        if (refineParameterToggleDict.ContainsKey(abilityCategoryData.id))
        {
            toggle = refineParameterToggleDict[abilityCategoryData.id];
        }
        else
        {
            // A new row is parented under the table with zero local position and unit scale, then
            // registered by id so that it is built only once.
            toggle = Instantiate(refineParameterToggle) as RefineParameterToggle;
            toggle.transform.parent = refineParameterTable.transform;
            toggle.transform.localPosition = Vector3.zero;
            toggle.transform.localScale = Vector3.one;
            refineParameterToggleDict.Add(abilityCategoryData.id, toggle);
        }
        return toggle;
    }

    private void ShowTogglePanel()
    {
        // Panels are switched only by alpha: both stay active, and one of them is fully
        // transparent.
        sortPanel.alpha = 0f;
        refinePanel.alpha = 0f;

        if (isSorting)
        {
            sortPanel.alpha = 1f;
        }
        else
        {
            refinePanel.alpha = 1f;
        }
    }

    private void UpdateHeroAmountText()
    {
        // Counts in one of three ways: by a nonzero collection number, by the friend list, or by
        // the plain hero list. For example, heroMaxCollectionNumber 30 with 50 heroes, refine off
        // and 12 heroes in selected attributes gives the label "12/30".
        if (heroMaxCollectionNumber != 0)
        {
            ownedHero = heroMaxCollectionNumber;

            List<PlayerHeroData> originHeroList = new List<PlayerHeroData>(heroList);
            List<PlayerHeroData> refinedHeroList = RefineParameterExtension.isRefineOn
                                                        ? AbilityInfoMapData.GetDataByHavingAllSelectedCategory(originHeroList)
                                                        : originHeroList;
            shownHero = refinedHeroList.Where(f => sortFilteringManager.IsAttributeSelected((HeroAttribute)f.heroData.attribute)).Count();
        }
        else if (isFriendList)
        {
            // On the helper selection page, the helper cache is used, and the quest's no-limit
            // flag chooses between all helpers and the rarity-5 helpers. Elsewhere, the friend
            // list page's friends are used.
            bool isHelper = SceneRoot.sceneManager.currentPageScene.GetType() == typeof(HelperSelectPageScene);
            List<FriendData> friends = null;
            if (isHelper)
            {
                friends = SceneRoot.sectionDataManager.battleSectionData.isNoLimitRarityQuest
                                    ? HelperSelectPageScene.helpersResponseCache.helpers
                                    : HelperSelectPageScene.helpersResponseCache.rarity5Helpers;
            }
            else
            {
                friends = FriendListPageScene.friendListPageData.friendListResponse.friends;
            }

            ownedHero = friends.Count;

            List<FriendData> refineFriends = RefineParameterExtension.isRefineOn ? FriendListSortFilteringManager.instance.DoSortFiltering(friends) : friends;
            // Friends are matched by the attribute of their leader hero.
            shownHero = refineFriends.Where(f => sortFilteringManager.IsAttributeSelected((HeroAttribute)f.leaderPlayerHero.heroData.attribute)).Count();
        }
        else
        {
            ownedHero = sceneParams.maxCountNumber != 0 ? sceneParams.maxCountNumber : heroList.Count;

            List<PlayerHeroData> originHeroList = new List<PlayerHeroData>(heroList);
            List<PlayerHeroData> refinedHeroList = RefineParameterExtension.isRefineOn
                                                        ? AbilityInfoMapData.GetDataByHavingAllSelectedCategory(originHeroList)
                                                        : originHeroList;
            shownHero = refinedHeroList.Where(f => sortFilteringManager.IsAttributeSelected((HeroAttribute)f.heroData.attribute)).Count();
        }

        shownHeroCountLabel.text = shownHero + "/" + ownedHero;
        UpdateResetButtonText();
    }

    private void UpdateResetButtonText()
    {
        // Shows the reset wording while any refine or attribute filter is active and the cancel
        // wording otherwise, mirroring the branch in OnClickResetButton.
        resetButtonLabel.text = RefineParameterExtension.isRefineOn || isAttributeOn ? "リセット" : "キャンセル";
    }

    // ダイアログを片付けるときに呼ばれるコールバック
    protected override void PostClose()
    {
        RemoveValueChangeEvents();
        base.PostClose();
    }

    public static void Open(SortFilteringMode sortFilteringMode, List<PlayerHeroData> heroList = null, int heroMaxCollectionNumber = 0, int maxCountNumber = 0, bool reopen = false, Action onValueChanged = null)
    {
        SceneParams param = new SceneParams();
        param.sortFilteringMode = sortFilteringMode;
        param.onValueChanged = onValueChanged;
        param.isDelayButtonEvent = true;
        param.heroList = heroList;
        param.maxCountNumber = maxCountNumber;
        param.heroMaxCollectionNumber = heroMaxCollectionNumber;
        param.reopen = reopen;

        SceneRoot.sceneManager.AddScene<SortFilteringWindowScene>(null, param);
    }

    private void RemoveValueChangeEvents()
    {
        attributeToggleList.ForEach(aToggle =>
        {
            aToggle.onValueChanged = null;
        });
        sortParameterToggleList.ForEach(aToggle =>
        {
            aToggle.onValueChanged = null;
        });
    }

    private void UpdateOkButtonEnable()
    {
        okButton.isEnabled = shouldEnableOKButton;
        okButtonLabel.color = shouldEnableOKButton ? Color.white : Color.gray;
    }

    public void OnClickOkButton()
    {
        // When the filters hide every owned hero, the window closes and a notice opens whose OK
        // callback calls SortModePanel's sort mode button. This branch assigns no onCloseAction.
        if (shownHero == 0 && ownedHero > 0)
        {
            Close();
            Action callBack = () =>
            {
                SortModePanel.Instance.OnClickSortModeButton(true);
            };
            MessageWindowScene.Open("注意", "該当する超人が存在しません。\n条件を変更してください。", new Button.Params("OK"), null, null, callBack);
        }
        else
        {
            // onValueChanged runs as the close action only if a toggle changed; otherwise no
            // action is attached.
            onCloseAction = valueChanged ? sceneParams.onValueChanged : null;
            Close();
        }
    }

    public void OnClickResetButton()
    {
        if (RefineParameterExtension.isRefineOn || isAttributeOn)
        {
            // Refine toggles are switched off and every attribute is switched on, the count is
            // refreshed, and the stored refine dictionary is then replaced by an empty one. With
            // no filter active, the button acts as cancel.
            foreach (KeyValuePair<int, RefineParameterToggle> pair in refineParameterToggleDict)
            {
                pair.Value.toggle.value = false;
            }

            foreach (AttributeToggle attributeToggle in attributeToggleList)
            {
                attributeToggle.toggle.value = true;
            }

            UpdateHeroAmountText();

            RefineParameterExtension.refineActiveDictPlayerPrefs = new Dictionary<int, bool>();
        }
        else
        {
            OnClickCancelButton();
        }
    }

    private void OnClickCancelButton()
    {
        //ソートを開いたときに初期化をしておく
        for (int i = 0; i < attributeInitState.Count; i++)
        {
            // Restores by index, matching the order SaveInitState used.
            sortFilteringManager.SetAttributeSelected(attributeToggleList[i].attribute, attributeInitState[i]);
        }
        sortFilteringManager.sortParameter = this.sortParameterInitState;

        // The snapshot dictionary itself becomes the live one again, together with the saved
        // refine on/off flag.
        RefineParameterExtension.refineActiveDictPlayerPrefs = refineInitStateDictionary;
        RefineParameterExtension.isRefineOn = initIsRefineOn;

        // Cleared so that a cancel never runs the caller's onValueChanged.
        onCloseAction = null;
        Close();
    }

    public void OnAttributeValueChanged(AttributeToggle attributeToggle)
    {
        valueChanged = true;
        HeroAttribute attribute = attributeToggle.attribute;
        bool isSelected = attributeToggle.toggle.value;
        Debug.Log(this.name + "#OnAttributeValueChanged attribute=" + attribute + " isSelected=" + isSelected);

        // The manager is updated before the OK state and the count are refreshed, since both read
        // the current selection.
        sortFilteringManager.SetAttributeSelected(attribute, isSelected);
        UpdateOkButtonEnable();
        UpdateHeroAmountText();
    }

    public void OnSortParameterValueChanged(SortParameterToggle sortParameterToggle)
    {
        valueChanged = true;
        SortParameter sortParameter = sortParameterToggle.sortParam;
        bool isSelected = sortParameterToggle.toggle.value;
        Debug.Log(this.name + "#OnSortParameterValueChanged sortParameter=" + sortParameter + " isSelected=" + isSelected);

        // Deselect events are ignored, so the manager keeps the last selected parameter.
        if (isSelected)
        {
            sortFilteringManager.sortParameter = sortParameter;
        }
    }

    public void OnRefineParameterValueChanged(RefineParameterToggle refineParameterToggle)
    {
        valueChanged = true;
        int refineParameter = refineParameterToggle.refineParam.id;
        bool isSelected = refineParameterToggle.toggle.value;

        // Stores this category's state by id, then recounts with the new refine set.
        RefineParameterExtension.SetRefineActiveList(refineParameter, isSelected);
        UpdateHeroAmountText();
    }

    public void OnChangeValue(Switch sw)
    {
        if (toggleSwitch.isOn)
        {
            isSorting = true;
        }
        else
        {
            isSorting = false;
        }
        ShowTogglePanel();
    }
}
