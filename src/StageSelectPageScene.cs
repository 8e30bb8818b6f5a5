/*
 * Page that lists the stages of one quest and sends the player on to helper selection or co-op
 * deck selection when a stage is picked. The quest comes from a scene parameter, given as a query
 * string or a SceneParam, which replaces the battle section data. Otherwise it comes from section
 * data already set when InitAsync runs. SetStageListPanel rebuilds the header and the stage rows,
 * and starts the floating help text for uncleared wars-tower quests. Page code, title, BGM and
 * slide directions all follow that section data and whether the player is going back.
 */
using System;

using NORVIRIX;
using Niku.Models.Data;
using Beltelio;
using UnityEngine;

public class StageSelectPageScene : PageSceneRoot
{
    public class SceneParam
    {
        /// <summary>
        /// The constructor is private, so instances come only from the factory methods, and
        /// playerQuestData is looked up by questId on every read.
        /// </summary>
        private SceneParam(int questId)
        {
            this.questId = questId;
        }

        public int questId { get; private set; }

        public PlayerQuestData playerQuestData { get { return PlayerQuestData.GetDataByQuestId(questId); } }

        public static SceneParam CreateByQueryParameter(string queryParameter)
        {
            var queryParameters = queryParameter.GetQueryParameters();
            SceneParam sceneParam = null;

            // quest_id wins when both keys are present, and when neither is present the result is
            // null. A quest_id of 42 gives questId 42, while a non-numeric value makes
            // Convert.ToInt32 throw a FormatException.
            if (queryParameters.ContainsKey("quest_id"))
            {
                sceneParam = CreateByQuestId(Convert.ToInt32(queryParameters["quest_id"]));
            }
            else if (queryParameters.ContainsKey("quest"))
            {
                sceneParam = CreateByQuestId(Convert.ToInt32(queryParameters["quest"]));
            }

            return sceneParam;
        }

        public static SceneParam CreateByQuestId(int questId)
        {
            return new SceneParam(questId);
        }
    }

    [SerializeField]
    private QuestListItem stageListHeader;

    [SerializeField]
    private ListContainer stageListContainer;

    [SerializeField]
    private WikiQuestButton wikiButton;

    [SerializeField]
    private FloatingTextAnimation floatingTextAnimation;

    private bool isBackToQuestSelectPage = false;
    private bool isShowingStory = false;

    public override string pageCode
    {
        get
        {
            // Event episodes report qst-b002 and every other episode type reports qst-a002.
            return battleSectionData.episodeType == EpisodeData.Type.Event ? "qst-b002" : "qst-a002";
        }

    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(BattleGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(QuestSelectPageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return battleSectionData.playerQuestData.isWarsTower ? "ウォーズタワー" : battleSectionData.episodeType.GetName();
        }
    }

    private static BgmId warsTowerStageBgm { get { return (BgmId)BattleValueData.warsTowerBgm; } }

    BattleSectionData battleSectionData { get { return SceneRoot.sectionDataManager.battleSectionData; } }

    public override PageSceneRootBgmSetting bgmSetting
    {
        get 
        {
            // Wars-tower quests use their own BGM with a 1.0 fade, while other quests keep the
            // base setting.
            return
                battleSectionData.playerQuestData.isWarsTower ?
                    new PageSceneRootBgmSetting()
                    {
                        bgmId = warsTowerStageBgm,
                        fadeDuration = 1.0f
                    } :
                    base.bgmSetting;
        }
    }

    public override void SlideIn(Action onComplete)
    {
        // Moving forward slides in from the right, and coming back slides in from the left.
        var from = isForward ? Vector3.right : Vector3.left;
        SlideIn(onComplete, from);
    }

    public override void SlideOut(Action onComplete)
    {
        // The scrollbar is hidden and the rows are cleared before the page slides away;
        // SetStageListPanel rebuilds them on the next visit.
        stageListContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        stageListContainer.Clear();
        // Only BackPageScene sets this flag and InitAsync resets it, so the page leaves to the
        // right only when going back.
        var to = isBackToQuestSelectPage ? Vector3.right : Vector3.left;
        SlideOut(onComplete, to);
    }

    public override void BackPageScene()
    {
        if (!isShowingStory)
        {
            isBackToQuestSelectPage = true;
            base.BackPageScene();
        }
    }

    public override void InitWithParam (object sceneParam)
    {
        Debug.Log(name + " sceneParam=" + sceneParam);

        SceneParam param = null;

        if (sceneParam != null)
        {
            // Any non-null parameter starts from new section data, replacing the previous quest,
            // mode and episode settings.
            SceneRoot.sectionDataManager.battleSectionData = new BattleSectionData();

            if (sceneParam is string)
            {
                param = SceneParam.CreateByQueryParameter(sceneParam.ToString());
            }
            else
            {
                // Any parameter that is neither a string nor a SceneParam makes this cast throw an
                // InvalidCastException.
                param = (SceneParam)sceneParam;
            }

            // A null parse result or questId 0 leaves the new section data without a quest, and no
            // list is built here.
            if (param != null && param.questId != 0)
            {
                battleSectionData.playerQuestData = param.playerQuestData;
                battleSectionData.episodeType = param.playerQuestData.episodeType;
                SetStageListPanel(param.playerQuestData);
            }
        }

        base.InitWithParam(sceneParam);
    }

    public override void InitAsync (Action onComplete)
    {
        isBackToQuestSelectPage = false;

        // This rebuilds the list even if InitWithParam already built it. SetStageListPanel clears
        // the container first, so rows are not duplicated.
        if (!battleSectionData.playerQuestData.isNull)
        {
            SetStageListPanel(battleSectionData.playerQuestData);
        }
            
        wikiButton.ShowWikiQuestButtonIfNeeded();
        base.InitAsync(onComplete);
    }

    //  ここだけ override スクロールバーのレイアウトに反映させるのに必要
    public override void SetScrollBar()
    {
        if (Singleton<SceneManager>.Instance.currentPageScene != null)
        {
            // Scroll positions are stored per page title plus quest name, so each quest's list
            // reopens at its own stored scroll value.
            ScrollBarHelper.GlobalKey = Singleton<SceneManager>.Instance.currentPageScene.pageTitle + battleSectionData.playerQuestData.questData.name;

            if (Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null)
            {
                var sceneScrollView = Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView;
                sceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
                sceneScrollView.OnScrollBar();
            }
        }
    }

    private void SetStageListPanel(PlayerQuestData playerQuestData)
    {
        stageListHeader.SetPlayerQuestData(playerQuestData);

        stageListContainer.Clear();
        foreach (var playerStageData in playerQuestData.playerStageDataList)
        {
            var listItemParam = new ListItemParam(playerStageData, OnClickStageListItem);
            // Row clicks go to OnClickStageListItem. Reward-button clicks, forwarded by
            // StageListItem.OnClickRewardButton, go to this helper.
            listItemParam.onClickButton1 = BattleSelectHelper.OnClickStageListItemRewardButton;
            stageListContainer.Add<ListItemBase>(listItemParam);
        }
        stageListContainer.ResetPosition();
        stageListContainer.RecalculateAllItemPositionByWidget();
        // The scrollbar shows only when the rebuilt list can scroll vertically.
        stageListContainer.scrollView.verticalScrollBar.gameObject.SetActive(stageListContainer.scrollView.shouldMoveVertically);

        SetFloatingTextAnimation(playerQuestData);
    }

    private void SetFloatingTextAnimation(PlayerQuestData playerQuestData)
    {
      var isActive = playerQuestData.isWarsTower && !playerQuestData.isClear;
      // Shown only for uncleared wars-tower quests. The object is activated before the animation
      // starts because Unity cannot start a coroutine on an inactive GameObject, and deactivating
      // it stops a running help loop.
      floatingTextAnimation.gameObject.SetActive(isActive);
      if (isActive)
      {
        floatingTextAnimation.SetHelpTextAnimation();
      }
    }

    public void OnClickStageListItem(ListItemParam listItemParam)
    {
        // Reset before either path, so picking a stage from this list is never treated as a return
        // match.
        battleSectionData.isReturnMatch = false;

        BattleSelectHelper.OnClickStageListItem(
            listItemParam,
            () =>
            {
                battleSectionData.isMultiMode = false;
                ChangePageSceneWithSlideFade<HelperSelectPageScene>();
            },
            (mode, OpenModeSelectWindow) =>
            {
                // When co-op is disabled, a message window with one OK button is shown and
                // isMultiMode is left unchanged.
                if (!Config.coopQuestEnable)
                {
                    MessageWindowScene.Open("協力バトル停止中", "協力プレイを一時停止しております。\n詳細は[ニュース]をご確認下さい。", new Button.Params("OK"));
                    return;
                }

                battleSectionData.isMultiMode = true;
                var sceneParam = new CoopDeckSelectPageScene.SceneParams()
                {
                    isLineBattle = mode == RoomModeSelectWindow.GameMode.Line
                };

                // Line mode goes straight to deck selection. Otherwise players at or above
                // coopFilterRank choose room properties first, and lower ranks get both filters
                // set to false.
                if (sceneParam.isLineBattle)
                {
                    ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                }
                else if (PlayerDataManager.instance.playerData.rank >= BattleValueData.coopFilterRank)
                {
                    // The two choices are copied into sceneParam before the page change, and
                    // OpenModeSelectWindow is passed on as the window's second callback.
                    RoomPropertiesSelectWindow.Open(
                        (lvlMax, kzn30) =>
                        {
                            sceneParam.isLvlMax = lvlMax;
                            sceneParam.isKzn30 = kzn30;
                            ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                        },
                        OpenModeSelectWindow
                    );

                }
                else
                {
                    sceneParam.isLvlMax = false;
                    sceneParam.isKzn30 = false;
                    ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(sceneParam);
                }
            },
            false
        );
    }
}
