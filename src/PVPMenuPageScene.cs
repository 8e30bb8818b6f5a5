/*
 * Runs the coliseum (PvP) menu page: it draws the season's title, dates, stamina cost, gimmicks,
 * medal banners, grade icon and the solo or tag hero panels, then starts matchmaking from the
 * match button. Most labels and the solo-or-tag choice come from static lookups that first try the
 * open coliseum and then fall back to the next one. On load it chains three checks in order: the
 * enemy-not-found notice, the season-end reward check, and then the cancel-penalty check plus the
 * tutorial. The match button passes through deck validation, a stamina check, a server medal-limit
 * check and an optional warning dialog before it builds a fresh PVPSectionData and moves to a
 * matching page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using At;
using Beltelio;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Service;
using UnityEngine;
using Valtetec.Service;

public class PVPMenuPageScene : PageSceneRoot
{
    #region inspector

    [SerializeField]
    private PvpHeroPanels singleHeroPanels;
    [SerializeField]
    private PvpHeroPanels tagHeroPanels;
    [SerializeField]
    private UISprite tagMatchButtonSprite;
    [SerializeField]
    private UILabel staminaCostLabel;
    [SerializeField]
    private UILabel coliseumScheduleLabel;
    [SerializeField]
    private UILabel medalScheduleLabel;
    [SerializeField]
    private ColiseumBanner coliseumBanner;
    [SerializeField]
    private GameObject ColiseumGimmickGroupObject;
    [SerializeField]
    private List<UILabel> coliseumGimmickLabelList;
    /// <summary>
    /// Row width in UI units at which SetGimmickInfo wraps gimmick labels onto a new row.
    /// </summary>
    private const int GIMMICK_LABEL_MAX_WIDTH = 310;
    [SerializeField]
    private GameObject pvpOfflineButton;
    [SerializeField]
    private GameObject pvpDeckButton;
    [SerializeField]
    private GameObject DeckButtonObject;
    [SerializeField]
    private GameObject ColiseumTutorialButtonObject;
    [SerializeField]
    private GameObject ColiseumTutorialColliderObject;
    [SerializeField]
    private ShougoGradeIcon shougoGradeIcon;
    [SerializeField]
    private ParticleSystem shougoGradeParticle;
    #endregion

    #region field
    /// <summary>
    /// Set while a medal exchange list request is in flight, so repeated banner taps send only one
    /// request; both response callbacks clear it.
    /// </summary>
    bool isClicked = false;
    #endregion

    #region property
    /// <summary>
    /// Stored in PlayerPrefs so it lasts between sessions. Before it is first set, it reads as the
    /// default DateTime, which is earlier than any real date, so the first daily-limit warning is
    /// always shown.
    /// </summary>
    public static DateTime lastDailyMedalNotification
    {
        get { return PlayerPrefsX.GetDateTime("last_daily_medal_notification", new DateTime()); }
        set { PlayerPrefsX.SetDateTime("last_daily_medal_notification", value); }
    }

    /// <summary>
    /// Choice returned by the tag matching mode window; SelectTagMatchingMode acts only on Random,
    /// Create and Search.
    /// </summary>
    public enum TagMatchingMode
    {
        None,
        Random,
        Create,
        Search,
    }

    public override string pageCode { get { return "pvp-a001"; } }
    public override Type defaultGroupScene { get { return typeof(BattleGroupScene); } }
    public override Type defaultTransitionSource { get { return typeof(BattleMenuPageScene); } }
    /// <summary>
    /// Uses the open term's name, else a fixed "next coliseum" title when a term is scheduled, else
    /// the generic coliseum title.
    /// </summary>
    public override string pageTitle
    {
        get
        {
            ColiseumTerm coliseumTerm_Open = ColiseumTerm.GetCurrentOpenColiseumTerm();
            if (coliseumTerm_Open != null)
            {
                return coliseumTerm_Open.name;
            }
            else
            {
                var coliseumTerm_Next = ColiseumTerm.GetNextColiseumTerm();
                if (coliseumTerm_Next != null)
                {
                    return "次回超人コロシアム";
                }
                else
                {
                    return "超人コロシアム";
                }
            }
        }
    }

    /// <summary>
    /// Shows the open term's dates, else the next term's, as month/day pairs, and is empty when
    /// neither exists.
    /// </summary>
    public override string pageSubTitle
    {
        get
        {
            const string dateString = "M/d";
            ColiseumTerm coliseumTerm_Open = ColiseumTerm.GetCurrentOpenColiseumTerm();
            if (coliseumTerm_Open != null)
            {
                return string.Format("{0} 〜 {1}", coliseumTerm_Open.startAt.ToString(dateString), coliseumTerm_Open.endAt.ToString(dateString));
            }
            else
            {
                ColiseumTerm coliseumTerm_Next = ColiseumTerm.GetNextColiseumTerm();
                if (coliseumTerm_Next != null)
                {
                    return string.Format("{0} 〜 {1}", coliseumTerm_Next.startAt.ToString(dateString), coliseumTerm_Next.endAt.ToString(dateString));
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// A HashSet collects the bundle names, so a hero that appears twice in the deck is listed only
    /// once.
    /// </summary>
    public override List<string> requierdAssetBundleNames
    {
        get
        {
            var result = new HashSet<string>();
            currentColiseumDeckData.playerHeroIds.ForEach(aPlayerHeroId =>
            {
                result.Add(AssetNameHelper.GetHeroFullName(PlayerHeroData.GetDataByLongId(aPlayerHeroId).heroId));
            });
            return result.ToList();
        }
    }

    private PVPSectionData pvpSectionData { get { return SceneRoot.sectionDataManager.pvpSectionData; } }
    private RoomTagManager roomTagManager { get { return RoomTagManager.instance; } }

    /// <summary>
    /// Chooses the solo or tag deck by isSoloColiseum, so it changes with the schedule and is read
    /// fresh on every access.
    /// </summary>
    private PlayerDeckData currentColiseumDeckData
    {
        get
        {
            return isSoloColiseum ? (PlayerDeckData)PlayerColiseumSingleDeckData.GetCurrentDeckData() : PlayerColiseumTagDeckData.GetCurrentDeckData();
        }
    }

    private PlayerColiseumGradeData playerColiseumGradeData
    {
        get
        {
            return PlayerColiseumGradeData.GetPlayerColiseumGradeData();
        }
    }

    private bool isCurrentColiseumOpen
    {
        get
        {
            var coliseumData = ColiseumData.GetCurrentOpenColiseumData();
            return coliseumData != null;
        }
    }

    /// <summary>
    /// Tries the open schedule, then the next one, then the last opened one, and reads that entry's
    /// mode. It returns false (tag mode) when no schedule exists at all.
    /// </summary>
    private bool isSoloColiseum
    {
        get
        {
            ColiseumScheduleData coliseumScheduleData = ColiseumScheduleData.GetCurrentOpenColiseumScheduleData();
            if (coliseumScheduleData == null)
            {
                coliseumScheduleData = ColiseumScheduleData.GetNextColiseumScheduleData();
            }
            if (coliseumScheduleData == null)
            {
                coliseumScheduleData = ColiseumScheduleData.GetLastOpenedColiseumScheduleData();
            }
            return coliseumScheduleData != null ? coliseumScheduleData.isSoloMatch : false;
        }
    }

    /// <summary>
    /// A slot whose hero id is 0 counts as empty, so the deck is complete only when no entry has id
    /// 0.
    /// </summary>
    private bool isDeckAllExist
    {
        get
        {
            bool hasHeroInDeck = currentColiseumDeckData.playerHeroList.Exists(aData => aData.id == 0);

            return !hasHeroInDeck;
        }
    }

    /// <summary>
    /// Both conditions must hold: the deck has no empty slot and every hero can be added to a PvP
    /// deck.
    /// </summary>
    private bool isDeckCanPvp
    {
        get
        {
            bool hasUnusableHeroInDeck = currentColiseumDeckData.playerHeroList.Exists(aData => !aData.canAddPvpDeck);
            return !hasUnusableHeroInDeck && isDeckAllExist;
        }
    }

    /// <summary>
    /// Set by the tutorial coroutines; StartTutorialSequence uses it to choose between restarting
    /// the tutorial and resuming it.
    /// </summary>
    private bool isTutorial { get; set; }

    #endregion method

    #region public method

    /// <summary>
    /// The synchronous UI setup runs first, because the later dialogs and tutorial draw on top of
    /// it. The check chain is callback-driven, so base.InitAsync is called as soon as the chain has
    /// started.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        SoundManagerUI.Instance.PlayBGM(BgmId.BGM_25, SoundManagerUI.CrossFadeTypes.NormalSoundVolume, 0.5f, 0f);
        ShowDebugButton();
        SetHeroEffect();
        SetTagMatchButtonSprite();
        SetStaminaCostLabel();
        SetColiseumScheduleLabel();
        SetMedalExchangeBanner();
        SetGimmickInfo();
        SetShougoIcon();

        // The chain runs in this order: the enemy-not-found dialog, then the season reward check.
        // The cancel penalty runs after the season check finishes, and the tutorial starts only
        // when no season result page was opened.
        CheckIsMatchingEnemyMatchingFailed(() =>
        {
            CheckIsSeasonEnd(
                () =>
                {
                    CheckIsCancelPenalty();
                },
                () =>
                {
                    StartCoroutine(StartTutorialSequence());
                });
        });

        base.InitAsync(onComplete);
    }

    /// <summary>
    /// The two schedule texts are the Kin and Niku medal exchange periods, in that order.
    /// </summary>
    private void SetMedalExchangeBanner()
    {
        coliseumBanner.SetBannerDataList(BannerData.GetPvpMenuBanner());
        coliseumBanner.SetScheduleData(GetColiseumExchangeScheduleText(MedalExchangeData.MedalType.Kin), GetColiseumExchangeScheduleText(MedalExchangeData.MedalType.Niku));
    }

    public override void BackPageScene()
    {
        SceneRoot.sceneManager.JumpPageSceneWithBlackOut<BattleMenuPageScene>(null);
    }

    /// <summary>
    /// Only the panel set for the current mode is active, and it is filled from the same mode's
    /// deck.
    /// </summary>
    void SetHeroEffect()
    {
        singleHeroPanels.gameObject.SetActive(isSoloColiseum);
        tagHeroPanels.gameObject.SetActive(!isSoloColiseum);
        if (isSoloColiseum)
        {
            singleHeroPanels.SetHeroPanels(currentColiseumDeckData.playerHeroList);
        }
        else
        {
            tagHeroPanels.SetHeroPanels(currentColiseumDeckData.playerHeroList);
        }
    }

    /// <summary>
    /// When the coliseum is open, the label shows the start stamina cost. When only a future
    /// coliseum exists, it gets the next-gimmick caption. When neither exists, the label is hidden.
    /// </summary>
    void SetStaminaCostLabel()
    {
        if(isCurrentColiseumOpen)
        {
            staminaCostLabel.text = string.Format("消費スタミナ：{0}", ColiseumValueData.startStamina);
        }
        else
        {
            var nextColiseumData = ColiseumData.GetNextColiseumData();
            if(nextColiseumData != null)
            {
                staminaCostLabel.text = "次回出現ギミック";
            }
            else
            {
                staminaCostLabel.gameObject.SetActive(false);
            }
        }
    }

    void SetTagMatchButtonSprite()
    {
        tagMatchButtonSprite.spriteName = isSoloColiseum ? "btn_singleMatch" : "btn_tagMatch";
        // MakePixelPerfect resizes the widget to the newly chosen sprite, because the solo and tag
        // images can differ in size.
        tagMatchButtonSprite.MakePixelPerfect();
        // The button is greyed whenever no coliseum is open. OnClickTagMatchButton calls this
        // again after its out-of-period dialog, to refresh the state.
        tagMatchButtonSprite.GetComponent<SimpleSpriteGrayscaleEffect>().SafeSetGray(!isCurrentColiseumOpen);
    }

    void SetColiseumScheduleLabel()
    {
        var coliseumScheduleData = ColiseumScheduleData.GetCurrentOpenColiseumScheduleData();
        if (coliseumScheduleData != null)
        {
            coliseumScheduleLabel.text = coliseumScheduleData.GetRemainOpenTimeStr();
        }
        else
        {
            var nextColiseumScheduleData = ColiseumScheduleData.GetNextColiseumScheduleData();
            if (nextColiseumScheduleData != null)
            {
                const string dateString = "M/d";
                const string timeString = "HH:mm";
                // Only the start date is shown, so the end appears as a time on that same day.
                coliseumScheduleLabel.text = string.Format("次回開催：{0} {1} 〜 {2}", nextColiseumScheduleData.startAt.ToString(dateString), nextColiseumScheduleData.startAt.ToString(timeString), nextColiseumScheduleData.endAt.ToString(timeString));
            }
            else
            {
                coliseumScheduleLabel.text = "次回開催の予定は現在ありません";
            }
        }
    }

    /// <summary>
    /// Prefers an exchange period that is open now. Otherwise it takes the future period with the
    /// earliest start. Otherwise it shows a dash.
    /// </summary>
    private string GetColiseumExchangeScheduleText(MedalExchangeData.MedalType type)
    {
        string dateString = string.Empty;

        var medalExchangeData = MedalExchangeData.GetDataList().Find(aData => aData.IsOpen() && aData.medalTypeEnum == type);
        if (medalExchangeData == null)
        {
            var futureMedalExchangeData = MedalExchangeData.GetDataList().FindAll(aData => aData.startAt > DateTimeUtil.Now && aData.medalTypeEnum == type);
            if (futureMedalExchangeData.Count > 0)
            {
                medalExchangeData = futureMedalExchangeData[0];
                // The loop keeps the earliest start. With future starts of the 10th, 5th and 8th,
                // it begins with the 10th, switches to the 5th and keeps it.
                foreach (var element in futureMedalExchangeData)
                {
                    if (element.startAt < medalExchangeData.startAt)
                    {
                        medalExchangeData = element;
                    }
                }
            }
        }

        if (medalExchangeData != null)
        {
            const string dateTimeString = "M/d HH:mm";
            dateString = string.Format("交換期間：{0} ～ {1}", medalExchangeData.startAt.ToString(dateTimeString), medalExchangeData.endAt.ToString(dateTimeString));
        }
        else
        {
            dateString = "交換期間：ー";
        }

        return dateString;
    }

    /// <summary>
    /// If neither an open nor a next coliseum exists, the whole gimmick group is hidden. Otherwise
    /// every label is hidden first, so labels left over from a longer list do not stay visible.
    /// </summary>
    private void SetGimmickInfo()
    {
        var coliseumData = ColiseumData.GetCurrentOpenColiseumData();
        if (coliseumData == null)
        {
            coliseumData = ColiseumData.GetNextColiseumData();
        }
        if (coliseumData == null)
        {
            ColiseumGimmickGroupObject.SetActive(false);
            return;
        }

        foreach (var element in coliseumGimmickLabelList)
        {
            element.gameObject.SetActive(false);
        }

        var coliseumInfoList = coliseumData.coliseumStageData.GetColiseumInfoDataList();
        const int HORIZONTAL_INTERVAID = 15;
        const int VERTICAL_INTERVAID = -26;
        var totalWidth = 0f;
        var lineCount = 0;
        // Indexing coliseumGimmickLabelList[i] requires at least as many labels as there are
        // gimmicks.
        for (var i = 0; i < coliseumInfoList.Count; ++i)
        {
            var gimmickLabel = coliseumGimmickLabelList[i];
            gimmickLabel.gameObject.SetActive(true);
            gimmickLabel.text = coliseumInfoList[i].gimmickName;

            // Labels are laid out left to right and wrap when the next label would pass 310. For
            // widths 120, 150 and 100: the first goes to x 0 (running total 135), the second to x
            // 135 (total 300), and the third overflows (300+100 > 310), so it moves to row 1 at x
            // 0, y -26.
            bool isOverWidth = totalWidth + gimmickLabel.width > GIMMICK_LABEL_MAX_WIDTH;
            if (isOverWidth)
            {
                ++lineCount;
            }
            var localPosition = new Vector2(isOverWidth ? 0 : totalWidth, lineCount * VERTICAL_INTERVAID);
            gimmickLabel.transform.localPosition = localPosition;

            // The running total is the right edge of this label plus a 15-unit gap, measured from
            // the label's own x, so it restarts after a wrap.
            totalWidth = localPosition.x + gimmickLabel.width + HORIZONTAL_INTERVAID;
        }
    }

    private void SetShougoIcon()
    {
        shougoGradeIcon.SetShougoData(playerColiseumGradeData.point, ShougoHelper.IconSize.M);
        // The particle plays only for grade group 5 and is stopped otherwise. Both branches
        // tolerate a missing particle reference.
        if(playerColiseumGradeData.shougoGradeGroup == 5 && shougoGradeParticle != null)
        {
            shougoGradeParticle.Play();
        }
        else if (shougoGradeParticle != null)
        {
            shougoGradeParticle.Stop();
        }
    }

    /// <summary>
    /// Consumes the enemy-not-found flag set on PVPSectionData: it shows the notice once and clears
    /// the flag, so the notice does not repeat on the next visit. onFinish is passed to the window
    /// as its final callback instead of being called directly.
    /// </summary>
    private void CheckIsMatchingEnemyMatchingFailed(Action onFinish)
    {
        if (pvpSectionData.isEnemyNotFound)
        {
            var windowEvent = onFinish;
            MessageWindowScene.Open("確認", "対戦相手が見つかりませんでした。\nもう一度マッチングを行ってください。",
                new Button.Params("OK", null, Button.Params.Style.Normal),
                null, null, windowEvent);
            pvpSectionData.isEnemyNotFound = false;
        }
        else
        {
            onFinish.Call();
        }
    }

    /// <summary>
    /// Grade and Niku medal data are captured before the reward request, so the response can be
    /// compared with them. A change in lastColiseumTermId means a season reward was granted.
    /// </summary>
    private void CheckIsSeasonEnd(Action onFinish, Action onStartTutorial)
    {
        var beforeGradeData = PlayerColiseumGradeData.GetPlayerColiseumGradeData();
        var beforeNikuMedalData = PlayerMedalData.GetCurrentPlayerMedalDataByType(MedalExchangeData.MedalType.Niku);

        ColiseumServiceGenerated.New()
            .ColiseumGradeReward(
                (response) =>
                {
                    var afterGradeData = PlayerColiseumGradeData.GetPlayerColiseumGradeData();
                    var afterNikuMedalData = PlayerMedalData.GetCurrentPlayerMedalDataByType(MedalExchangeData.MedalType.Niku);

                    bool isGradeReward = afterGradeData.lastColiseumTermId != beforeGradeData.lastColiseumTermId;
                    if (isGradeReward)
                    {
                        // The medal gain is the difference clamped at zero. For example, 120
                        // medals before and 150 after gives 30, and a drop gives 0. onFinish goes
                        // to the result page, so the cancel-penalty check runs from there, and
                        // this path does not start the tutorial.
                        var sceneParam = PVPSeasonResultPageScene.SceneParam.ShowSeasonEndParameters(
                            afterGradeData.lastColiseumPoint,
                            ColiseumTerm.GetDataById(afterGradeData.lastColiseumTermId).tournamentNumber,
                            Mathf.Max(0, afterNikuMedalData.amount - beforeNikuMedalData.amount),
                            afterGradeData.point,
                            onFinish);
                        ChangePageSceneWithBlackOut<PVPSeasonResultPageScene>(sceneParam);
                    }
                    else
                    {
                        onFinish.Call();
                        onStartTutorial.Call();
                    }
                });
    }

    private void CheckIsCancelPenalty()
    {
        PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
    }

    /// <summary>
    /// Hides the tutorial spotlight and the deck-button overlay, so they do not carry over when the
    /// page is formatted.
    /// </summary>
    public override void Format()
    {
        SceneRoot.shieldManager.HideClearBoxSpotShield();
        DeckButtonObject.SetActive(false);
        base.Format();
    }

    /// <summary>
    /// Replaces the shared PVPSectionData with a new instance, capturing pre-match player and grade
    /// data for later comparison. It requires an open coliseum, because it dereferences the current
    /// coliseum data. Callers reach it only after OnClickTagMatchButton has confirmed one.
    /// </summary>
    private void InitPVPSectionData(bool isSoloPvp = false)
    {
        InitLog();

        SceneRoot.sectionDataManager.pvpSectionData = new PVPSectionData();
        pvpSectionData.isSoloPvp = isSoloPvp;
        pvpSectionData.beforePlayerData = SceneRoot.playerDataManager.playerData;
        pvpSectionData.beforePlayerGradeData = PlayerColiseumGradeData.GetPlayerColiseumGradeData();
        pvpSectionData.coliseumStageData = ColiseumData.GetCurrentOpenColiseumData().coliseumStageData;
        pvpSectionData.pvpDeckData = currentColiseumDeckData;
    }

    /// <summary>
    /// The flow is deck validation, then the stamina check, then the mode-specific server check,
    /// then ColiseumCheck, then matching. The clear shield blocks input during the requests, and
    /// the error callbacks remove it.
    /// </summary>
    private void CheckDeck()
    {
        if (isDeckCanPvp)
        {
            BattleStaminaCheckHelper.CheckStamina(ColiseumValueData.startStamina, () =>
            {
                ShowClearShield();
                if (!isSoloColiseum)
                {
                    ColiseumServiceGenerated.New()
                    .ColiseumCheck(
                        (response) =>
                        {
                            ColiseumCheck(response.isDailyMedalMaxAmount, response.isMedalMaxAmount, SelectTagMatchingMode);
                        },
                        (response) =>
                        {
                            HideClearShield();
                        });
                }
                else
                {
                    ColiseumServiceGenerated.New()
                    .SoloColiseumCheck(
                         (response) =>
                         {
                             ColiseumCheck(response.isDailyMedalMaxAmount, response.isMedalMaxAmount, JoinOrCreateSoloEnemyMatchingRoom);
                         },
                        (response) =>
                        {
                            HideClearShield();
                        });
                }
            });
        }
        else
        {
            // An incomplete deck is reported before the unusable-hero message, so the user first
            // fills the empty slots.
            string errorMessage = !isDeckAllExist ? "未設定の超人が含まれています。チーム編成を行ってください。" : " コロシアムで使用できない超人がチームに含まれています。\nチームメンバーを変更してください。";
            MessageWindowScene.Open("エラー", errorMessage,
                    new Button.Params("OK", null, Button.Params.Style.Normal),
                    null, null, null);
        }
    }

    /// <summary>
    /// Decides whether a medal-limit warning comes before onSuccess. The daily-limit warning
    /// appears at most once per calendar day: it only shows when today is later than the stored
    /// date, and OK records today. After that, the same day falls through to the total-limit check.
    /// </summary>
    private void ColiseumCheck(bool isDailyMedalMaxAmount, bool isMedalMaxAmount, System.Action onSuccess)
    {
        int result = DateTime.Compare(DateTimeUtil.Now.Date, lastDailyMedalNotification.Date);
        if (isDailyMedalMaxAmount && result > 0)
        {
            // The shield is lifted so the dialog can be used. Cancel leaves it off, and OK puts it
            // back before continuing.
            HideClearShield();
            MessageWindowScene.Open("注意", "本日の獲得枚数が上限に達しているため、\nこれ以上KINメダルは獲得できません。\nKINメダルは獲得できませんが、\nゲームを開始しますか？",
           new Button.Params("キャンセル", null, Button.Params.Style.Normal),
           new Button.Params("OK", () =>
           {
               ShowClearShield();
               lastDailyMedalNotification = DateTimeUtil.Now.Date;
               onSuccess.Invoke();
           }, Button.Params.Style.Normal));
        }
        else if (isMedalMaxAmount)
        {
            HideClearShield();
            LargeMessageWindowScene.Open("注意", string.Empty,
               "所持KINメダル枚数が\n上限に達しているため、\nこれ以上KINメダルを\n獲得できません。\nKINメダル交換を行ってください。\nKINメダルは獲得できませんが、\nゲームを開始しますか？",
                new Button.Params("キャンセル", null, Button.Params.Style.Normal),
                new Button.Params("OK",
                    () =>
                    {
                        ShowClearShield();
                        onSuccess.Invoke();
                    }, Button.Params.Style.Normal),
                null
            );
        }
        else
        {
            onSuccess.Invoke();
        }
    }

    /// <summary>
    /// Solo matches never use a room tag, so the flag is cleared before the section data is built
    /// for solo play.
    /// </summary>
    private void JoinOrCreateSoloEnemyMatchingRoom()
    {
        roomTagManager.coliseumUseRoomTag = false;

        InitPVPSectionData(isSoloPvp: true);
        SceneRoot.loadingManager.ShowLoading();
        PvpSessionService.New().JoinOrCreateSoloEnemyMatchingRoom
            (SceneRoot.playerDataManager.CreatePVPPlayer(), playerColiseumGradeData.shougoGrade,playerColiseumGradeData.matchingShougoGradeGroup ,0,
            (metadata, joinedOrCreatedPvpSession) =>
            {
                SceneRoot.loadingManager.HideLoading();
                if (metadata.isSuccess)
                {
                    pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
                    pvpSectionData.pvpSession.sessionState = PvpSession.SessionStates.SoloEnemyMatch;
                    BattleLogger.WriteLog("JoinOrCreatePVPSession Service : Success");
                    HideClearShield();
                    // On success the session is stored in the new section data and marked as an
                    // enemy-match session before the page change. The next page reads the session
                    // from there.
                    StartCoroutine(ScrollBarHelper.Instance.Co_ClearScrollBarPositions());
                    ChangePageSceneWithSlideFade<PVPEnemyMatchPageScene>(null);
                }
                else
                {
                    HideClearShield();
                    SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK", null, Button.Params.Style.Normal));
                }
            });
    }

    /// <summary>
    /// The shield is dropped so the mode window can take input. Random re-shields and matches at
    /// once. Create and Search continue only if the password window leaves coliseumUseRoomTag set.
    /// </summary>
    private void SelectTagMatchingMode()
    {
        HideClearShield();
        TagMatchingModeSelectWindowScene.Open((mode) =>
        {
            if (mode == TagMatchingMode.Random)
            {
                ShowClearShield();
                JoinOrCreateTagMatchingRoom();
            }
            else if (mode == TagMatchingMode.Create || mode == TagMatchingMode.Search)
            {
                SetTagMatchPasswordWindowScene.Open(mode, () =>
                {
                    if (roomTagManager.coliseumUseRoomTag)
                    {
                        CreateOrSearchPasswordedTagMatchingRoom(mode);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Same flow as the solo version, but it marks the session as TagMatch. On failure it prefers
    /// the server's error message and falls back to the localized connection error when that
    /// message is empty.
    /// </summary>
    private void JoinOrCreateTagMatchingRoom()
    {
        roomTagManager.coliseumUseRoomTag = false;

        InitPVPSectionData();
        SceneRoot.loadingManager.ShowLoading();
        PvpSessionService.New().JoinOrCreateTagMatchingRoom
            (SceneRoot.playerDataManager.CreatePVPPlayer(), playerColiseumGradeData.shougoGrade,playerColiseumGradeData.matchingShougoGradeGroup ,0,
            (metadata, joinedOrCreatedPvpSession) =>
            {
                SceneRoot.loadingManager.HideLoading();
                if (metadata.isSuccess)
                {
                    pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
                    pvpSectionData.pvpSession.sessionState = PvpSession.SessionStates.TagMatch;
                    BattleLogger.WriteLog("JoinOrCreatePVPSession Service : Success");
                    HideClearShield();
                    StartCoroutine(ScrollBarHelper.Instance.Co_ClearScrollBarPositions());
                    ChangePageSceneWithSlideFade<PVPTagMatchPageScene>(null);
                }
                else
                {
                    var dialogTitle = Localization.Get("connection_error_title");
                    var message = metadata.error.message;
                    if (string.IsNullOrEmpty(message))
                    {
                        message = Localization.Get("connection_error_message");
                    }
                    HideClearShield();
                    SystemMessageManager.OpenDialog(dialogTitle, message, new Button.Params("OK", null, Button.Params.Style.Normal));
                }
            });
    }

    /// <summary>
    /// Create asks the coliseum service for a room tied to the chosen tag id and then joins it with
    /// the returned id and token. Search only prepares the section data and opens the room list
    /// page.
    /// </summary>
    private void CreateOrSearchPasswordedTagMatchingRoom(TagMatchingMode mode)
    {
        if (mode == TagMatchingMode.Create)
        {
            ShowClearShield();
            ColiseumServiceGenerated.New().ColiseumTagRoomCreate(roomTagManager.coliseumRoomTagId,
            (response) =>
            {
                CreatePasswordedTagMatchingRoom(response.room.roomId, response.room.roomToken);
                HideClearShield();
            },
            (ErrorData) =>
            {
                HideClearShield();
            });
        }
        else if (mode == TagMatchingMode.Search)
        {
            ShowClearShield();
            InitPVPSectionData();
            HideClearShield();
            ChangePageSceneWithSlideFade<PVPTagMatchingRoomListPageScene>(null);
        }
    }

    /// <summary>
    /// Creates the PvP session for a room already reserved by ColiseumTagRoomCreate, then enters
    /// the tag match page the same way as random matching.
    /// </summary>
    private void CreatePasswordedTagMatchingRoom(string roomId, string roomToken)
    {
        InitPVPSectionData();
        SceneRoot.loadingManager.ShowLoading();
        PvpSessionService.New().CreatePasswordedTagMatchingRoom
            (SceneRoot.playerDataManager.CreatePVPPlayer(), roomId, roomToken,
            (metadata, joinedOrCreatedPvpSession) =>
            {
                SceneRoot.loadingManager.HideLoading();
                if (metadata.isSuccess)
                {
                    pvpSectionData.pvpSession = joinedOrCreatedPvpSession;
                    pvpSectionData.pvpSession.sessionState = PvpSession.SessionStates.TagMatch;
                    BattleLogger.WriteLog("CreatePVPSession Service - Passworded : Success");
                    HideClearShield();
                    ChangePageSceneWithSlideFade<PVPTagMatchPageScene>(null);
                }
                else
                {
                    HideClearShield();
                    SystemMessageManager.OpenDialog(Localization.Get("connection_error_title"), Localization.Get("connection_error_message"), new Button.Params("OK", null, Button.Params.Style.Normal));
                }
            });
    }

    /// <summary>
    /// Waits for the end of this frame and one more frame, so the page has finished building before
    /// any tutorial window opens. Nothing runs when no tutorial step remains.
    /// </summary>
    private IEnumerator StartTutorialSequence()
    {
        yield return YieldInstructionCache.WaitForEndOfFrame;
        yield return null;

        var nextTutorial = PvPTutorialManager.instance.GetNextTutorialCode(isSoloPvp: isSoloColiseum);
        if (nextTutorial != TutorialData.Code.None)
        {
            // When no run has set isTutorial on this page yet, the tutorial restarts from its
            // first step; otherwise it resumes at the next step.
            if (!isTutorial)
            {
                StartCoroutine(RunTutorialFromBeginning(isSoloColiseum));
            }
            else
            {
                StartCoroutine(RunTutorial(nextTutorial));
            }
        }
    }

    /// <summary>
    /// Resets the tutorial progress for the mode, shows its opening step, then spotlights the deck
    /// button. isTutorial stays true, so a later pass resumes with RunTutorial instead of resetting
    /// again.
    /// </summary>
    private IEnumerator RunTutorialFromBeginning(bool isSoloPvp)
    {
        isTutorial = true;

        PvPTutorialManager.instance.ForceResetTutorial(isSoloPvp);
        yield return StartCoroutine(PvPTutorialManager.instance.ShowTutorialIfNeededCo(isSoloPvp ? TutorialData.Code.OnSoloColiseumStart : TutorialData.Code.OnColloseumStart));

        FocusShieldOnPvPDeckButton();
    }

    private void FocusShieldOnPvPDeckButton()
    {
        Debug.Log("FocusShieldOnPvPDeckButton");
        SceneRoot.shieldManager.ShowClearBoxSpotShield(spotlightTarget: pvpDeckButton);
        DeckButtonObject.SetActive(true);
    }

    private void FocusShieldOnTutorialColliderButton()
    {
        Debug.Log("FocusShieldOnTutorialColliderButton");

        SceneRoot.shieldManager.ShowClearBoxSpotShield(spotlightTarget: ColiseumTutorialColliderObject);
        ColiseumTutorialButtonObject.SetActive(true);
    }

    /// <summary>
    /// The OK button only sets a flag. The video plays from the window's final callback, and only
    /// when that flag is true.
    /// </summary>
    private void OpenVideoTutorialConfirmationWindow(string message)
    {
        bool playVideo = false;
        System.Action encodeTutorialVideo = () =>
        {
            if (playVideo)
            {
                Handheld.PlayFullScreenMovie(ApplicationLogic.instance.versionInfo.pvpMovieUrl, Color.black, FullScreenMovieControlMode.CancelOnInput);
            }
        };

        MessageWindowScene.Open("確認", message,
            new Button.Params("キャンセル", null, Button.Params.Style.Normal),
            new Button.Params("OK", () =>
            {
                playVideo = true;
            }, Button.Params.Style.Normal),
            null, encodeTutorialVideo);
    }

    /// <summary>
    /// Shows each remaining step in turn and asks the manager for the step after it, until None is
    /// returned.
    /// </summary>
    private IEnumerator RunTutorial(TutorialData.Code startFrom)
    {
        TutorialData.Code nextTutorial = startFrom;
        isTutorial = true;

        while (nextTutorial != TutorialData.Code.None)
        {
            yield return StartCoroutine(PvPTutorialManager.instance.ShowTutorialIfNeededCo(nextTutorial));

            // This step waits for the player: it spotlights the collider and polls every fixed
            // update until OnClickTutorialCollider deactivates the button object.
            if (nextTutorial == TutorialData.Code.OnSoloColloseumDescription1)
            {
                FocusShieldOnTutorialColliderButton();
                while (ColiseumTutorialButtonObject.activeSelf)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }

            nextTutorial = PvPTutorialManager.instance.GetNextTutorialCode(isSoloPvp: isSoloColiseum, currentCode: nextTutorial);
        }

        // The flag is cleared and the coliseum tutorial wiki opens only after the last step.
        isTutorial = false;
        LinkHelper.OpenColiseumTutorialWiki();
    }

    private void InitLog()
    {
        BattleLogger.InitLogger(ApplicationLogic.instance.playerCode, BattleLogMode.Coliseum, Config.versionInt, ApplicationLogic.instance.masterDataVersion);
    }

    private void ShowClearShield()
    {
        SceneRoot.shieldManager.ShowClearSuperShield();
    }

    private void HideClearShield()
    {
        SceneRoot.shieldManager.HideClearSuperShield();
    }
    #endregion

    #region event

    /// <summary>
    /// Refuses to start outside the open period, and refreshes the button's grey state when the
    /// dialog is dismissed.
    /// </summary>
    public void OnClickTagMatchButton()
    {

        var coliseumData = ColiseumData.GetCurrentOpenColiseumData();
        if (coliseumData == null)
        {
            MessageWindowScene.Open("エラー", " コロシアムはただいま開催期間外です。\n開催期間を確認してください。", new Button.Params("OK", 
            () => {
                SetTagMatchButtonSprite();
            }, Button.Params.Style.Normal), null, null);
            return;
        }
        CheckDeck();
    }

    /// <summary>
    /// Hides the tutorial overlay, clears the selected deck number to -1 and marks the deck page as
    /// entered from this menu, then opens the solo or tag deck selection page.
    /// </summary>
    public void OnClickPVPDeckButton()
    {
        DeckButtonObject.SetActive(false);
        ColiseumDeckHelper.currentSelectedDeckNumber = -1;
        ColiseumDeckHelper.isFromPvpMenu = true;
        if (isSoloColiseum)
        {
            ChangePageSceneWithPageBlackOut<PVPSoloDeckSelectPageScene>(null);
        }
        else
        {
            ChangePageSceneWithPageBlackOut<PVPDeckSelectPageScene>(null);
        }
    }

    /// <summary>
    /// A null bannerData is ignored. The cast converts the looked-up medal type back to the enum
    /// used by the exchange page.
    /// </summary>
    public void OnClickMedalExchangeButton(ColiseumSwipeBannerButton button)
    {       
        if (button.bannerData != null && !isClicked)
        {
            isClicked = true;
            var selectedMedalType = MedalExchangeData.GetMedalType(button.bannerData.typeEnum);
            ShowClearShield();
            MedalExchangeServiceGenerated.New()
            .MedalExchangeList(selectedMedalType,
            (response) =>
            {
                isClicked = false;
                HideClearShield();
                ChangePageSceneWithSlideFade<MedalExchangePageScene>(new MedalExchangePageScene.SceneParam((MedalExchangeData.MedalType)selectedMedalType));
            },
            (error) =>
            {
                isClicked = false;
                HideClearShield();
            });
        }
    }

    public void OnClickTutorialButton()
    {
        LinkHelper.OpenLink("https://bit.ly/1sA2UP4");
    }

    public void OnClickShougoIcon()
    {
        ChangePageSceneWithSlideFade<PVPShougoDescriptionPageScene>(null);
    }

    /// <summary>
    /// Deactivating the button object ends the wait loop in RunTutorial, so the tutorial moves on
    /// to its next step.
    /// </summary>
    public void OnClickTutorialCollider()
    {
        SceneRoot.shieldManager.HideClearBoxSpotShield();
        ColiseumTutorialButtonObject.SetActive(false);
    }
    #endregion

    #region private event

    /// <summary>
    /// The offline button is hidden every time the page initialises.
    /// </summary>
    private void ShowDebugButton()
    {
        pvpOfflineButton.SetActive(false);
    }
    #endregion
}
