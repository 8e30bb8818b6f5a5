/*
 * Page where the player picks an event or Chousenken quest from a pooled list and can toggle
 * between the two modes. StartScene and the toggle both go through UpdateDisplay, which clears the
 * pools and rebuilds the list in coroutines. ShowContent then reveals the header, the toggle
 * button and the scroll bar. The WarsTower release runs when the player's rank qualifies, the
 * tower term is open and the tower is not yet released. ShowContent then slides the list down one
 * row and plays a flash animation that rebuilds the list with the tower entry and stores the
 * released flag. Clicking an item records the quest in the shared battle section data and slides
 * to stage select, with isBackToBattleMenu deciding the slide direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Niku.Models.Data;

/// <summary>
/// 探索修行選択画面
/// </summary>
public class QuestSelectPageScene : PageSceneRoot
{
    [SerializeField]
    private PoolListContainer questListContainer;
    [SerializeField]
    private ChousenkenToggleButton toggleButton;
    [SerializeField]
    private UIPanel contentPanel;
    [SerializeField]
    private UIPanel scrollBarPanel;
    [SerializeField]
    private QuestSelectPageAnimation questSelectPageAnimation;
    [SerializeField]
    private UIAnchor animationAnchor;
    
    public override string pageCode
    {
        get
        {
            // Event episodes use code qst-b001 and every other episode type uses qst-a001.
            return battleSectionData.episodeType == EpisodeData.Type.Event ? "qst-b001" : "qst-a001";
        }
    }

    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(BattleGroupScene);
        }
    }

    public override System.Type defaultTransitionSource
    {
        get
        {
            return typeof(BattleMenuPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            // The title follows isChousenkenBattle, so ShowContent reloads it after each toggle.
            return isChousenkenBattle ? "挑戦権" : "イベント";
        }
    }

    public override List<string> requierdAssetBundleNames
    {
        get
        {
            // A HashSet collapses episodes that share a header bundle name into one entry.
            HashSet<string> list = new HashSet<string>();
            var playerEpisodeDataList = PlayerEpisodeData.GetDataListByType(battleSectionData.episodeType);
            playerEpisodeDataList.ForEach(aData => list.Add(AssetNameHelper.GetEpisodeHeaderName(aData.episodeId)));
            return list.ToList();
        }
    }

    /// <summary>
    /// Static cache filled on first read and dropped in Format, so all instances share one list
    /// until the page is formatted again.
    /// </summary>
    private static List<EventScheduleData> _reservedList = null;
    public static List<EventScheduleData> reservedList
    {
        get {
            if(_reservedList == null){

                _reservedList = EventScheduleData.reservedList;
            }
            return _reservedList;
        }
    }

    BattleSectionData battleSectionData
    {
        get
        {
            return SceneRoot.sectionDataManager.battleSectionData;
        }
    }

    PlayerEpisodeData _currentPlayerEpisode;
    /// <summary>
    /// Loaded lazily here and eagerly in Awake. It is always the event episode, whatever the
    /// section's episode type.
    /// </summary>
    PlayerEpisodeData currentPlayerEpisode
    {
        get
        {
            if (_currentPlayerEpisode == null)
            {
                _currentPlayerEpisode = PlayerEpisodeData.GetEventEpisodeData();
            }
            return _currentPlayerEpisode;
        }
    }

    UIProgressBar scrollBar
    {
        get
        {
            return questListContainer.scrollView.verticalScrollBar;
        }
    }

    /// <summary>
    /// The key comes from TowerTermData.GetWarsReleasedTermKey instead of being fixed, unlike
    /// isFirstWarsTowerReleased below.
    /// </summary>
    public static bool isWarsTowerReleased
    {
        get
        {
            return PlayerPrefsX.GetBool(TowerTermData.GetWarsReleasedTermKey(), false);
        }
        set
        {
            PlayerPrefsX.SetBool(TowerTermData.GetWarsReleasedTermKey(), value);
        }
    }

    /// <summary>
    /// Single fixed key, saved immediately on set. It only gates the one-time tutorial in
    /// OnReleasedWarsTower.
    /// </summary>
    bool isFirstWarsTowerReleased
    {
        get
        {
            return PlayerPrefsX.GetBool("niku_wars_tower_released_flag", false);
        }
        set
        {
            PlayerPrefsX.SetBoolAndSave("niku_wars_tower_released_flag", value);
        }
    }

    static bool isCanWarsTower
    {
        get
        {
            return PlayerDataManager.instance.playerData.rank >= BattleValueData.warsTowerEnableRank;
        }
    }

    /// <summary>
    /// Read by SlideOut: true slides right, back toward the battle menu, and false slides left.
    /// Click handlers clear it just before changing page, and StartScene resets it to true.
    /// </summary>
    bool isBackToBattleMenu = true;

    /// <summary>
    /// Evaluated once when the component is created, not on each display.
    /// </summary>
    bool isWarsTowerOpen = TowerTermData.isOpen();

    private void UpdateDisplay(System.Action onComplete = null)
    {
        // The toggle's badge appears only in event mode, and only when at least one Chousenken
        // quest exists.
        bool isToggleNotification = !isChousenkenBattle && currentPlayerEpisode.GetPlayerQuestDataList(false, true, false).Count > 0;
        toggleButton.SetNotification(isToggleNotification);
        toggleButton.panel.Invalidate(true);

        StartCoroutine(SetDataList(onComplete));
    }

    private IEnumerator SetDataList(System.Action onComplete)
    {
        // Both the shared pool and the list are cleared, with an end-of-frame wait between
        // clearing and refilling.
        ListItemPoolContainer.instance.Clear();
        questListContainer.Clear();
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // The tower entry is requested only when it is released, the rank qualifies and the term
        // is open. onComplete runs once the add coroutine reaches its first yield, which is before
        // the list items are set.
        StartCoroutine(AddDataToQuestListContainer(isCanWarsTower && isWarsTowerReleased && isWarsTowerOpen));
        onComplete.Call();
    }

    /// <summary>
    /// Builds one ListItemParam and one click action per quest, in the same order, so SetDataList
    /// receives parallel lists. WarsTower-category quests route to OnClickWarsTower and all other
    /// quests route to OnClickQuestListItem.
    /// </summary>
    private IEnumerator AddDataToQuestListContainer(bool isShowWarsTower = false, System.Action onComplete = null)
    {
        var playerQuestList = currentPlayerEpisode.GetPlayerQuestDataList(false, isChousenkenBattle, isShowWarsTower);
        yield return null;
        var list = new List<ListItemParam>();
        var actionList = new List<System.Action<ListItemParam>>();
        for (int i = 0; i < playerQuestList.Count; i++)
        {
            ListItemParam param;
            if (playerQuestList[i].questData.categoryEnum == QuestData.Category.WarsTower)
            {
                var warsTowerParam = new ListItemParam(playerQuestList[i], OnClickWarsTower);
                param = warsTowerParam;

                actionList.Add(OnClickWarsTower);
            }
            else
            {
                var questParam = new ListItemParam(playerQuestList[i], OnClickQuestListItem);
                param = questParam;

                actionList.Add(OnClickQuestListItem);
            }
            
            list.Add(param);
        }
        questListContainer.SetDataList(list, actionList);
        onComplete.Call();
    }

    /// <summary>
    /// The tutorial shows only the first time across all terms, while the per-term released flag is
    /// set on every call.
    /// </summary>
    void OnReleasedWarsTower()
    {
        if(!isFirstWarsTowerReleased)
        {
            TutorialManager.instance.ShowTutorial(TutorialData.Code.OnOpenWarsTower);
            isFirstWarsTowerReleased = true;
        }
        isWarsTowerReleased = true;
    }

    /// <summary>
    /// Plays the flash animation, then runs the callback, then hides the shield that ShowContent
    /// showed before starting the release.
    /// </summary>
    void ReleaseAnimation(QuestSelectPageAnimation param, System.Action onReleased = null)
    {
        StartCoroutine(Co_ShowShield(param, () => {
            onReleased.Call();
            Beltelio.Singleton<ShieldManager>.Instance.HideClearSuperShield();
        }));
    }

    IEnumerator Co_ShowShield(QuestSelectPageAnimation param, System.Action onFinish = null)
    {
        yield return StartCoroutine(Co_ReleaseAnimation(param));
        onFinish.Call();
    }

    IEnumerator Co_ReleaseAnimation(QuestSelectPageAnimation param)
    {
        // Resets both flash panels to transparent and collapses the white bar to 0×7 before
        // activating the object. It then waits for a frame end before building the sequence.
        param.flashingBgPanel.alpha = 0f;
        param.flashingWhitePanel.alpha = 0f;
        questSelectPageAnimation.gameObject.SetActive(true);
        param.flashingWhiteSprite.SetDimensions(0, 7);
        yield return YieldInstructionCache.WaitForEndOfFrame;

        var seq = new Holoville.HOTween.Sequence();
        seq.AppendCallback(() => {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_181, 1f);
        });
        // The steps run one after another: background fade-in, white panel fade-in, the bar
        // widening to 625, then the bar growing to 138 tall in 0.1s.
        seq.Append(Holoville.HOTween.HOTween.To(param.flashingBgPanel, SlideInOutDuration, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 1)
            .Ease(Holoville.HOTween.EaseType.Linear)
        ));
        seq.Append(Holoville.HOTween.HOTween.To(param.flashingWhitePanel, SlideInOutDuration, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 1)
            .Ease(Holoville.HOTween.EaseType.Linear)
        ));
        seq.Append(Holoville.HOTween.HOTween.To(param.flashingWhiteSprite, SlideInOutDuration, new Holoville.HOTween.TweenParms()
            .Prop("width", 625)
            .Ease(Holoville.HOTween.EaseType.Linear)
        ));
        seq.Append(Holoville.HOTween.HOTween.To(param.flashingWhiteSprite, 0.1f, new Holoville.HOTween.TweenParms()
            .Prop("height", 138)
            .Ease(Holoville.HOTween.EaseType.Linear)
        ));
        // At the peak of the flash the list is rebuilt with the tower entry forced in. The panel
        // anchors are reset after that list has been set.
        seq.AppendCallback(() => {
            questListContainer.Clear();
            StartCoroutine(AddDataToQuestListContainer(true, () => {
                questListContainer.panel.ResetAnchors();       
            }));
        });
        seq.AppendInterval(SlideInOutDuration);
        // The background drops at once and the sound effect is swapped. The white panel then fades
        // out in 0.06s, and 0.5s is held before the sequence completes.
        seq.AppendCallback(() =>
        {
            param.flashingBgPanel.alpha = 0f;
            Beltelio.Singleton<SoundManagerUI>.Instance.StopSE();
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_165, 1f);
        });
        seq.Append(Holoville.HOTween.HOTween.To(param.flashingWhitePanel, 0.06f, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 0)
            .Ease(Holoville.HOTween.EaseType.Linear)
        ));
        seq.AppendInterval(0.5f);
        seq.Play();
        yield return seq.WaitForCompletion();
    }

    public override void SlideOut(System.Action onComplete)
    {
        Vector3 direction = isBackToBattleMenu ? Vector3.right : Vector3.left;
        base.SlideOut(onComplete, direction);
        questListContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
    }

    public override PageSceneRootBgmSetting bgmSetting
    {
        get
        {
            return new PageSceneRootBgmSetting()
            {
                bgmId = BgmId.BGM_14,
                fadeDuration = 1f,
            };
        }
    }

    public override void BackPageScene()
    {
        // Going back uses the group scene change to BattleGroupScene rather than a page slide.
        SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<BattleGroupScene>();
    }

    public override void Format()
    {
        base.Format();
        // Clearing the static cache makes the next read of reservedList fetch
        // EventScheduleData.reservedList again.
        _reservedList = null;
    }

    public override void InitWithParam(object sceneParam)
    {
        Debug.Log(name + " sceneParam=" + sceneParam);
        BattleSelectHelper.InitSceneParam(sceneParam);
        base.InitWithParam(sceneParam);
    }

    public override void StartScene()
    {
        base.StartScene();
        // Reset here because a forward navigation from an earlier visit leaves it false.
        isBackToBattleMenu = true;

        //一旦 questListContainerをキャッシュクリア
        UpdateDisplay(onComplete: () => {
            StartCoroutine(ShowContent());
        });
        // Content is hidden immediately, and ShowContent sets it back to 1 after the header and
        // scroll bar are prepared.
        contentPanel.alpha = 0;
    }

    public override void Awake()
    {
        base.Awake();
        _currentPlayerEpisode = PlayerEpisodeData.GetEventEpisodeData();
    }

    public void OnClickWarsTower(ListItemParam param)
    {
        var playerQuestData = (PlayerQuestData)param.itemValue;
        Debug.Log(name + "#OnClickWarsTower playerQuestData=" + playerQuestData.questData.name);

        // A term id of 0 is treated as no open term: an error dialog is shown and nothing else
        // changes.
        if(TowerTermData.OpenTermId == 0)
        {
            MessageWindowScene.Open("エラー", "ウォーズタワーはただいま開催期間外です。\n開催期間を確認してください。", new Button.Params("OK", null, 0));
            return;
        }

        isBackToBattleMenu = false;
        battleSectionData.playerQuestData = playerQuestData;
        this.ChangePageSceneWithSlideFade<StageSelectPageScene>();
    }

    public void OnClickQuestListItem(ListItemParam param)
    {
        var playerQuestData = (PlayerQuestData)param.itemValue;
        Debug.Log(name + "#OnClickQuestListItem playerQuestData=" + playerQuestData.questData.name);
        var result = InAppLinkQuestSelectPageHelper.Instance.ToStageSelectPage(playerQuestData);
        // Under-grade results only show a warning and stay on this page. Under-rank results show a
        // warning whose OK callback sets the slide direction and changes page. Any other result
        // stores the quest and moves on with a left slide.
        switch (result)
        {
            case InAppLinkQuestSelectPageHelper.UnderShougoGrade:
                BattleSelectHelper.UnderShougoGradeWarning(playerQuestData.questId);
                break;
            case InAppLinkQuestSelectPageHelper.UnderRanked:
                System.Action<bool> adaptBackToBattleMenu = (isBackToBattle) => {
                    isBackToBattleMenu = isBackToBattle;
                    this.ChangePageSceneWithSlideFade<StageSelectPageScene>();
                };
                BattleSelectHelper.UnderRankedWarning(playerQuestData, onOk: adaptBackToBattleMenu);
                break;
            default:
                isBackToBattleMenu = false;

                //選択したクエストを保持
                battleSectionData.playerQuestData = playerQuestData;
                this.ChangePageSceneWithSlideFade<StageSelectPageScene>();
                break;
        }
        // The schedule cache is cleared on every click, whichever branch ran.
        EventScheduleData.ClearOpenScheduleCache();
    }

    private IEnumerator ToggleAnimation()
    {
        // isAnimating blocks OnClickTicketListItem until the list has been hidden, rebuilt and
        // shown again.
        isAnimating = true;
        scrollBarPanel.alpha = 0f;

        yield return StartCoroutine(HideContent());
        UpdateDisplay(onComplete: () =>
        {
            StartCoroutine(ShowContent(() => {
                isAnimating = false;
            }));
        });
    }

    private IEnumerator HideContent()
    {
        toggleButton.HideSwitchButton();
        CommonScene.instance.pageHeader.HidePageHeaderAnimation();
        // Waits for the content panel to fade fully out before the list is rebuilt.
        yield return StartCoroutine(Holoville.HOTween.HOTween.To(contentPanel, SlideInOutDuration, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 0.0f))
            .WaitForCompletion());
    }

    private IEnumerator ShowContent(System.Action onComplete = null)
    {
        // Waits one fixed update, then refreshes the title and toggle sprite for the current mode,
        // then waits SlideInOutDuration before updating the scroll bar.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        CommonScene.instance.ReloadPageTitle();
        toggleButton.SetButtonSprite(isChousenkenBattle);
        toggleButton.ShowSwitchButton();
        CommonScene.instance.pageHeader.ShowPageHeaderAnimation();

        yield return new WaitForSeconds(SlideInOutDuration);

        if (isChousenkenBattle)
        {
            //イベント専用クエストでヘッダー更新処理が入っことに限ってわずかな遅延取得
            yield return new WaitForSeconds(0.05f);
        }

        scrollBar.ForceUpdate();

        SetScrollBar();

        questListContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
        contentPanel.alpha = 1f;
        yield return Holoville.HOTween.HOTween.To(scrollBarPanel, SlideInOutDuration, new Holoville.HOTween.TweenParms()
            .Prop("alpha", 1f)).WaitForCompletion();

        // The release runs only for a tower that is not yet released and whose rank and term
        // conditions hold. The shield shown here is hidden again by ReleaseAnimation.
        if (!isWarsTowerReleased && isCanWarsTower && isWarsTowerOpen)
        {
            Beltelio.Singleton<ShieldManager>.Instance.ShowClearSuperShield();

            questListContainer.scrollView.ResetPosition();

            // The list drops by one item height with a 40-unit overshoot, then settles back. For a
            // start y of 100 and items 120 tall, it moves to -60 in 0.5s and then to -20 in 0.1s.
            startQuestListPosition = questListContainer.transform.localPosition.y;
            float listItemHeight = questListContainer.listItemWidget.height;
            float moveDownPosition = startQuestListPosition - listItemHeight;

            Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();

            seq.Append(Holoville.HOTween.HOTween.To(questListContainer.gameObject.transform, 0.5f,
                new Holoville.HOTween.TweenParms()
                .Prop("localPosition", new Vector3(0.0f, moveDownPosition - 40.0f, 0.0f))
                .Ease(Holoville.HOTween.EaseType.Linear)));

            seq.Append(Holoville.HOTween.HOTween.To(questListContainer.gameObject.transform, 0.1f,
               new Holoville.HOTween.TweenParms()
               .Prop("localPosition", new Vector3(0.0f, moveDownPosition, 0.0f))
               .Ease(Holoville.HOTween.EaseType.Linear)));

            seq.AppendCallback(() => {
            });
            seq.Play();

            yield return seq.WaitForCompletion();

            // The animation is anchored to the first pooled item when one exists; otherwise its
            // anchor container is left unchanged.
            var firstItem = questListContainer.GetPoolListItemAt(0);
            if (firstItem != null)
            {
                animationAnchor.container = questListContainer.GetPoolListItemAt(0).gameObject;
            }
            questSelectPageAnimation.gameObject.SetActive(true);
            ReleaseAnimation(questSelectPageAnimation, OnReleasedWarsTower);
        }
        // onComplete does not wait for the release animation, which continues in its own
        // coroutine.
        onComplete.Call();
    }
    bool isChousenkenBattle;
    bool isAnimating;

    float startQuestListPosition;

    public void OnClickTicketListItem()
    {
        if (isAnimating)
        {
            return;
        }
        // Switching into Chousenken mode is refused with a notice when no Chousenken quest exists;
        // switching back to event mode is always allowed.
        if(!isChousenkenBattle && currentPlayerEpisode.GetPlayerQuestDataList(false, true, false).Count <= 0)
        {
            MessageWindowScene.Open("注意", "挑戦権を所持していません。", new Button.Params("OK", null, 0));
            return;
        }
        // The flag flips before the animation so the rebuilt list and the title reflect the new
        // mode.
        isChousenkenBattle = !isChousenkenBattle;
        StartCoroutine(ToggleAnimation());
        
    }

}
