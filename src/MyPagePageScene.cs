/*
 * Drives the home page. On init it raises a clear shield, requests the login bonus and the page
 * data, then fills the banner carousel, deck panels and badges before starting the start-up chain.
 * That chain runs either the first-gacha tutorial or, otherwise, the terms agreement, the purchase
 * restore and InitialProcessInner. InitialProcessInner picks at most one follow-up: a gacha or
 * operation recovery dialog, the login bonus page, challenges, a review prompt or news. Recovery
 * dialogs call InitialProcess again when they close, so the chain resumes until nothing is
 * pending. The remaining public methods are button handlers, including a special-move cut-in
 * played over the deck.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MyPagePageScene : PageSceneRoot
{
  /// <summary>
  /// Shared by both gacha recovery dialogs and the operation recovery dialog; the No label is used
  /// only by the gacha dialogs.
  /// </summary>
  private const string RestoreConfirmTitle = "確認";
  private const string RestoreConfirmMessage = "前回のガチャの結果\nを確認しますか？";
  private const string RestoreOpeConfirmMessage = "前回のオペの結果\nを確認します。";
  private const string RestoreConfirmButtonYes = "はい";
  private const string RestoreConfirmButtonNo = "いいえ";
  /// <summary>
  /// Maps a special move's cut-in type to a prefab under Resources/GUI for OnClickCharacterSD. None
  /// and Radiation share one prefab, and a type missing from this table makes the lookup throw
  /// KeyNotFoundException.
  /// </summary>
  private readonly Dictionary<CutinEffectType, string> SkillCutinTypeNames = new Dictionary<CutinEffectType, string>() { { CutinEffectType.None, "CutinEffect001" }, { CutinEffectType.TopToBottom, "CutinEffect002" }, { CutinEffectType.Radiation, "CutinEffect001" }, { CutinEffectType.RightToLeft, "CutinEffect003" }, { CutinEffectType.RightToFront, "CutinEffect004" }, { CutinEffectType.TopRightToBottomLeft, "CutinEffect005" }, { CutinEffectType.TopLeftToBottomRight, "CutinEffect006" }, { CutinEffectType.TwoImages, "CutinEffect007" } };
  /// <summary>
  /// Read by InitialProcessInner: the review window is a candidate only while this is above zero
  /// and the battle value flag is set.
  /// </summary>
  public static int storeReviewTerm = 0;
  /// <summary>
  /// Holds the end time of the last showroom banner received in LoadMyPageResponse; it is static,
  /// so it outlives a reload of this page.
  /// </summary>
  private static DateTime currentShowroomBannerEndAt = new DateTime();
  [SerializeField]
  private List<MyPageHeroPanel> deckHeroPanelList;
  [SerializeField]
  private List<MyPageSdCharacterPanel> deckSdCharacterPanelList;
  [SerializeField]
  private MyPageBanner myPageBanner;
  [SerializeField]
  private NewsBadge newsBadge;
  [SerializeField]
  private Badge messageBadge;
  [SerializeField]
  private Badge challengeBadge;
  [SerializeField]
  private Transform cutinAnimationCenter;
  [SerializeField]
  private UIPanel cutinTransparentPanel;
  [SerializeField]
  private UIPanel cutinSkipPanel;
  [SerializeField]
  private EventIconEffect eventIconEffect;
  [SerializeField]
  private GameObject firstGachaButton;
  [SerializeField]
  private Transform firstGachaArrowTransform;
  [SerializeField]
  private GameObject debugPanel;
  [SerializeField]
  private UILabel debugButtonLabel;
  /// <summary>
  /// The cut-in prefab instance currently on screen. SkipCutin destroys it and resets this to null,
  /// and its null check makes a skip do nothing when no cut-in was started.
  /// </summary>
  private GameObject cutinAnimationObject;
  /// <summary>
  /// Endless bobbing tween on the first gacha arrow, started in InitMypage and killed in
  /// OnClickFirstGachaMenu.
  /// </summary>
  private Tweener firstGachaArrowTweener;

  public override string pageCode
  {
    get
    {
      return "mpg-a001";
    }
  }

  public override Type defaultGroupScene
  {
    get
    {
      return typeof (MyPageGroupScene);
    }
  }

  public override Type defaultTransitionSource
  {
    get
    {
      return (Type) null;
    }
  }

  public override bool isShowPageHeader
  {
    get
    {
      return false;
    }
  }

  public override bool alwaysCallStartScene
  {
    get
    {
      return true;
    }
  }

  public override bool isUnloadUnusedAssets
  {
    get
    {
      return false;
    }
  }

  private static MyPageApiManager mypageApiManager
  {
    get
    {
      return MyPageApiManager.instance;
    }
  }

  /// <summary>
  /// Read from the singleton on every access, so code that runs after a refresh sees the newest
  /// response.
  /// </summary>
  private static MypageResponse mypageResponse
  {
    get
    {
      return MyPageApiManager.instance.mypageResponse;
    }
  }

  /// <summary>
  /// Stores rank / 30 from the last time the backup notice was shown, kept in PlayerPrefsX so it
  /// persists across launches. For example, showing at rank 95 stores 3, and the notice becomes due
  /// again at rank 120, where rank / 30 is 4.
  /// </summary>
  public static int lastRankPointShownBackupWindow
  {
    get
    {
      return PlayerPrefsX.GetInt("last_rank_shown_backup_window", 0);
    }
    set
    {
      PlayerPrefsX.SetInt("last_rank_shown_backup_window", value);
    }
  }

  /// <summary>
  /// Reading this property has a side effect: whenever it returns true it saves latestNewsId as the
  /// stored id. A second read in the same state then passes only through the time or force checks.
  /// </summary>
  private bool needShowNews
  {
    get
    {
      bool isNextShowTimePassed = DateTimeUtil.Now > ApplicationLogic.instance.nextNewsShow;
      int storedNewsId = PlayerPrefsX.GetInt("niku_lates_news_id", 0);
      int latestNewsId = MyPagePageScene.mypageResponse.latestNewsId;
      bool hasNewerNews = storedNewsId < latestNewsId;
      bool isForceShow = NewsData.IsForceShowNews();
      // Any one of the three conditions is enough; for example, a stored id of 12 and a latest id
      // of 14 shows news even before nextNewsShow.
      bool needShow = isNextShowTimePassed || hasNewerNews || isForceShow;
      if (needShow)
        PlayerPrefsX.SetInt("niku_lates_news_id", latestNewsId);
      return needShow;
    }
  }

  private bool needShowMeatChallenge
  {
    get
    {
      bool isNextShowTimePassed = DateTimeUtil.Now > ApplicationLogic.instance.nextChallengeShow;
      bool hasUnclearedChallenge = !PanelMissionHelper.isAllChallangeCleared;
      bool isSavedPanelFirst = PanelMissionHelper.savedShownPanelID == 1;
      // All four must hold: the next show time has passed, a challenge is still uncleared, panel
      // missions are enabled and the saved panel id is 1.
      return isNextShowTimePassed && hasUnclearedChallenge && (PanelMissionHelper.isPanelMissionEnabled && isSavedPanelFirst);
    }
  }

  private bool needShowBackupNotification
  {
    get
    {
      int rank = PlayerDataManager.instance.playerData.rank;
      bool isRankPointUpThanBefore = MyPagePageScene.lastRankPointShownBackupWindow < rank / 30;
      bool isAlreadyRegistered = false;
      // IsNullOrEmpty guards the Count read, so a null list counts as not registered.
      if (!PlayerDataManager.instance.playerData.sNSTransferTypes.IsNullOrEmpty())
        isAlreadyRegistered = PlayerDataManager.instance.playerData.sNSTransferTypes.Count > 0;
      DebugScreen.Log("MyPagePageScene#needShowBackupNotification isAlreadyRegistered : " + (object) isAlreadyRegistered + " isRankPointUpThanBefore : " + (object) isRankPointUpThanBefore, false);
      // Due only with no SNS transfer type registered, a new 30-rank bucket reached since the last
      // notice, and rank at most 990.
      return !isAlreadyRegistered && isRankPointUpThanBefore && rank <= 990;
    }
  }

  private bool isRestorePurchasedGacha
  {
    get
    {
      // True only when the restore flag is set and a premium set hero id or a beginners gacha id
      // was saved; a zero id leaves nothing to replay.
      if (GachaAnimation.isRestorePurchasedItem)
        return GachaAnimation.nonFinishPremiumSetHeroId != 0 || GachaAnimation.nonFinishBeginnersGachaId != 0;
      return false;
    }
  }

  private bool isRestorePremiumGacha
  {
    get
    {
      if (GachaAnimation.isRestorePremiumGacha)
        return GachaAnimation.nonFinishPremiumSetHeroId != 0;
      return false;
    }
  }

  private bool isRestoreBeginnersGacha
  {
    get
    {
      if (GachaAnimation.isRestoreBeginnersGacha)
        return GachaAnimation.nonFinishBeginnersGachaId != 0;
      return false;
    }
  }

  private bool validateRecoveryGacha
  {
    get
    {
      // When none of the three cases applies, the saved recovery data is also cleared, so reading
      // this property is not free of side effects.
      bool needsRecovery = this.isRestorePurchasedGacha || this.isRestorePremiumGacha || this.isRestoreBeginnersGacha;
      if (!needsRecovery)
        GachaAnimation.ResetGachaRecoveryData();
      return needsRecovery;
    }
  }

  public override List<string> requierdAssetBundleNames
  {
    get
    {
      // A HashSet drops duplicates when several heroes or banners share a bundle.
      HashSet<string> stringSet = new HashSet<string>();
      PlayerDeckData currentDeckData = PlayerRegularDeckData.GetCurrentDeckData();
      for (int index = 0; index < currentDeckData.playerHeroList.Count; ++index)
        AssetBundleListMaker.instance.GetMypagePlayerHeroData(ref stringSet, currentDeckData.playerHeroList[index]);
      List<BannerData> myPageBannerList = BannerData.GetMyPageBannerList();
      for (int index = 0; index < myPageBannerList.Count; ++index)
        stringSet.Add(AssetNameHelper.GetBannerName(myPageBannerList[index]));
      // Quest banners fill the carousel slots left by the regular MyPage banners; for example, 8
      // dots and 5 banners leave room for 3.
      List<BannerData> filteredList = QuestBannerData.GetCurrentOpenBannerDatas(BannerData.Type.Mypage, this.myPageBanner.PageDotCountMax - myPageBannerList.Count);
      for (int index = 0; index < filteredList.Count; ++index)
      {
        // The bundle name is the icon name up to the first dot, so banner_01.png gives banner_01;
        // an empty icon adds string.Empty to the set.
        string str = filteredList[index].icon.IsNullOrEmpty() ? string.Empty : filteredList[index].icon.Split('.')[0];
        stringSet.Add(str);
      }
      return stringSet.ToList<string>();
    }
  }

  public override void OnPressBackKey()
  {
    SystemHelper.ShowConfirmExitWindow();
  }

  public override void Awake()
  {
    base.Awake();
    MobageAdEventSender.isMobageSendAnalytics = true;
    // Routes carousel taps to OnClickBanner, which opens the banner's link.
    this.myPageBanner.onClickBanner = new Action<BannerData>(this.OnClickBanner);
  }

  public override void InitAsync(Action onComplete)
  {
    // base.InitAsync, which receives onComplete, runs only after LoadScene finishes, whether it
    // succeeded or took one of its error paths.
    this.LoadScene((Action) (() =>
    {
      this.debugPanel.SetActive(false);
      base.InitAsync(onComplete);
    }));
  }

  public override void Start()
  {
    base.Start();
    // Auto-scroll starts 2 seconds after Start in unscaled time; LoadMyPageResponse turns
    // scrolling off while it fills the list.
    this.StartCoroutine(this.StartBannerScroll());
  }

  public override void SlideIn(Action onComplete)
  {
    // SD characters are active only while the page is sliding in or shown, and are hidden before
    // it slides out.
    this.SetSdCharacter(true);
    base.SlideIn(onComplete);
  }

  public override void SlideOut(Action onComplete)
  {
    this.SetSdCharacter(false);
    base.SlideOut(onComplete);
  }

  public void OnApplicationPause(bool isPaused)
  {
    // Only resuming from a pause triggers the serial and invite code check; pausing does nothing.
    if (isPaused)
      return;
    SerialCodeSequenceManager.instance.CheckSerialAndInviteCode();
  }

  private IEnumerator StartBannerScroll()
  {
    yield return (object) TimeUtils.WaitForSecondsIgnoreTimeScale(2f);
    this.myPageBanner.SetScrollSetting(true);
  }

  private void SetSdCharacter(bool isActive)
  {
    for (int index = 0; index < this.deckSdCharacterPanelList.Count; ++index)
      this.deckSdCharacterPanelList[index].gameObject.SetActive(isActive);
  }

  private IEnumerator SetPlayerDeck()
  {
    // Loads one deck slot at a time: the hero panel, then the SD panel, then a wait for a fixed
    // update before the next slot, spreading the work over frames.
    PlayerDeckData currentDeckData = PlayerRegularDeckData.GetCurrentDeckData();
    int i = 0;
    while (i < this.deckHeroPanelList.Count)
    {
      MyPageHeroPanel aHeroPanel = this.deckHeroPanelList[i];
      MyPageSdCharacterPanel aSdCharacterPanel = this.deckSdCharacterPanelList[i];
      PlayerHeroData aPlayerHeroData = currentDeckData.playerHeroList[i];
      yield return (object) this.StartCoroutine(aHeroPanel.SetPlayerHeroDataCo(aPlayerHeroData));
      yield return (object) this.StartCoroutine(aSdCharacterPanel.SetPlayerHeroDataCo(aPlayerHeroData));
      yield return (object) YieldInstructionCache.WaitForFixedUpdate;
      ++i;
    }
  }

  /// <summary>
  /// Chains the login bonus call and the page data request. onComplete is called on success,
  /// through LoadMyPageResponse, and on each failure path.
  /// </summary>
  private void LoadScene(Action onComplete)
  {
    // The clear shield stays up until InitMypage or one of the error callbacks below hides it.
    SceneRoot.shieldManager.ShowClearSuperShield();
    SystemServiceGenerated.New().LoginBonusIfNeeded((Action<LoginBonusResponse>) (loginBonusResponse =>
    {
      // Badges are zeroed before the page request so old counts are not left on screen while
      // waiting; LoadMyPageResponse sets the real numbers.
      this.newsBadge.SetNumber(0);
      this.messageBadge.SetNumber(0);
      this.challengeBadge.SetNumber(0);
      MyPagePageScene.mypageApiManager.CallMypageIfNeeded((Action) (() => this.StartCoroutine(this.LoadMyPageResponse(onComplete))), (Action<ErrorData>) (error =>
      {
        // On a page data error the page still completes init and drops the shield; only error code
        // 301014 also moves to the PVP menu page.
        onComplete.Call();
        SceneRoot.shieldManager.HideClearSuperShield();
        if (error.errorCode != 301014)
          return;
        this.ChangePageSceneWithPageBlackOut<PVPMenuPageScene>(null);
      }));
    }), (Action<ErrorData>) (errorData =>
    {
      // If the login bonus call fails, the page data is never requested and the page completes
      // init without resetting the badges.
      SceneRoot.shieldManager.HideClearSuperShield();
      onComplete.Call();
    }));
  }

  /// <summary>
  /// Builds the banner list, fills the deck, sets the badges and starts InitMypage, yielding a
  /// frame between the later stages.
  /// </summary>
  private IEnumerator LoadMyPageResponse(Action onComplete)
  {
    List<int> ignoreBannerIds = MyPagePageScene.mypageResponse.ignoreBannerIds;
    List<BannerData> filteredBannerDataList = new List<BannerData>((IEnumerable<BannerData>) BannerData.GetMyPageBannerList());
    Niku.Models.Data.ShowroomBannerData showRoomBannerData = MyPagePageScene.mypageResponse.showroomBanner;
    if (showRoomBannerData != null)
    {
      MyPagePageScene.currentShowroomBannerEndAt = showRoomBannerData.endAt;
      // CompareTo returns 1 only when the end time is later than now, so an expired showroom
      // banner is left out, although its end time is still stored.
      if (MyPagePageScene.currentShowroomBannerEndAt.CompareTo(DateTimeUtil.Now) == 1)
      {
        BannerData showroomBanner = new BannerData(showRoomBannerData.icon, 2, showRoomBannerData.startAt, showRoomBannerData.endAt, showRoomBannerData.link, 3);
        filteredBannerDataList.Add(showroomBanner);
      }
    }
    // Walks backwards so RemoveAt does not shift entries that still need checking.
    for (int index = filteredBannerDataList.Count - 1; index >= 0; --index)
    {
      if (ignoreBannerIds != null && ignoreBannerIds.Contains(filteredBannerDataList[index].id))
        filteredBannerDataList.RemoveAt(index);
    }
    // Counts the free carousel slots after the showroom banner and ignored ids are applied; a
    // maximum of 8 with 6 banners left asks for at most 2 quest banners.
    int availableCount = this.myPageBanner.PageDotCountMax - filteredBannerDataList.Count;
    List<BannerData> questBannerDataList = QuestBannerData.GetCurrentOpenBannerDatas(BannerData.Type.Mypage, availableCount);
    // The two lists are sorted separately before they are joined, so quest banners always follow
    // the regular ones, whatever their priority.
    filteredBannerDataList.Sort((IComparer<BannerData>) new BannerData.BannerDataPrioritySorter());
    questBannerDataList.Sort((IComparer<BannerData>) new BannerData.BannerDataPrioritySorter());
    filteredBannerDataList.AddRange((IEnumerable<BannerData>) questBannerDataList);
    this.myPageBanner.SetBannerDataList(filteredBannerDataList);
    this.myPageBanner.SetScrollSetting(false);
    // Yielding the bare enumerator makes Unity run SetPlayerDeck as a nested coroutine, so the
    // badges update only after every deck slot is set.
    yield return (object) this.SetPlayerDeck();
    this.messageBadge.SetNumber(MyPagePageScene.mypageResponse.message);
    this.newsBadge.SetBadgeNumber(MyPagePageScene.mypageResponse.newsIds);
    yield return (object) YieldInstructionCache.WaitForEndOfFrame;
    // The challenge badge updates only when cleared mission ids came back; otherwise it stays at
    // the zero set in LoadScene.
    if (!MyPagePageScene.mypageResponse.clearMissionIds.IsNullOrEmpty())
    {
      PlayerMissionData.SetDataList(MyPagePageScene.mypageResponse.clearMissionIds, PlayerMissionData.MissionType.Normal);
      int unseenUnfinishedMissionNumber = PlayerMissionData.GetUnseenUnfinishedMissionNumber(MyPagePageScene.mypageResponse.notClearTermMissions);
      this.challengeBadge.SetNumber(unseenUnfinishedMissionNumber);
      PlayerMissionData.RemovePlantedData();
    }
    yield return (object) YieldInstructionCache.WaitForEndOfFrame;
    // InitMypage hides the shield and starts the tutorial or the start-up chain; onComplete runs a
    // frame later.
    this.InitMypage();
    yield return (object) YieldInstructionCache.WaitForEndOfFrame;
    onComplete.Call();
  }

  private void InitialProcess(bool hasBonusLogin)
  {
    // Login campaign data is loaded before every evaluation, so the login bonus branch sees the
    // current campaign state.
    LoginCampaignData.GetLoginCampaignData((Action) (() => this.InitialProcessInner(hasBonusLogin)));
  }

  private void InitialProcessInner(bool hasBonusLogin)
  {
    // The branches are checked in this order and at most one runs per call. The recovery branches
    // pass InitialProcess as their close action, so the chain is evaluated again after the dialog.
    if (GachaAnimation.IsNonFinishGacha)
    {
      // A gacha left unfinished before the tutorial was completed marks the gacha tutorial step as
      // done.
      if (!TutorialManager.instance.isTutorialCompleted)
        TutorialManager.instance.isGachaTutorialCompleted = true;
      // This overload takes no close action, so the chain does not resume from this dialog.
      this.ShowConfirmRecoveryGacha();
    }
    else if (this.validateRecoveryGacha)
    {
      this.ShowConfirmRecoveryGacha((Action) (() => this.InitialProcess(hasBonusLogin)));
    }
    else if (OperationHelper.isNeedToRecoveryAnimation)
    {
      this.ShowConfirmOpeRecovery((Action) (() => this.InitialProcess(hasBonusLogin)));
    }
    else if (SerialCodeSequenceManager.instance.HasReservedSerialOrInviteCode())
    {
      // A reserved serial or invite code is handled in place of every later branch.
      SerialCodeSequenceManager.instance.CheckSerialAndInviteCode();
    }
    else if (hasBonusLogin || LoginBonusPageScene.hasLoginCampaign)
    {
      this.ChangePageSceneWithBlackOut<LoginBonusPageScene>(null);
    }
    else if (PanelMissionHelper.isShowPanelMissionRewardScene)
    {
      this.ChangePageSceneWithBlackOut<PanelMissionRewardPageScene>(PanelChallengePageScene.CreateSceneParam(true));
    }
    else if (this.needShowMeatChallenge)
    {
      this.ChangePageSceneWithBlackOut<PanelChallengePageScene>(null);
      ApplicationLogic.instance.lastChallengeShown = DateTimeUtil.Now;
    }
    else if (MyPagePageScene.storeReviewTerm > 0 && BattleValueData.isShowingStoreReview)
      this.ShowReviewWindow();
    else if (this.needShowNews)
      this.ShowNewsWindow((Action) (() =>
      {
        if (!this.needShowBackupNotification)
          return;
        this.ShowBackupNotification();
      }));
    // Runs on every call after whichever branch was taken, including calls where no branch ran.
    PVPMatchingCancelHelper.CheckAndCallMatchingCancelPenalty();
  }

  private void ShowBackupNotification()
  {
    // The register button moves to the data backup page; cancel just closes the window.
    LargeMessageWindowScene.Open("データバックアップのご案内", string.Empty, "端末の故障、紛失やアプリを誤って\n削除してしまった場合にバックアップより\n復元が可能になります。\n\nあなたの大事なプレイヤーデータを\n守るために、ぜひご登録をお願いします。", new Button.Params("キャンセル", (Action) null, Button.Params.Type.Default), new Button.Params("登録する", (Action) (() => this.ChangePageSceneWithSlideFade<DataBackupRegisterPageScene>(null)), Button.Params.Type.Default), (Action) null, false, (string) null);
    // Saves the current 30-rank bucket as soon as the window opens, whichever button is pressed,
    // so the notice waits for the next bucket.
    MyPagePageScene.lastRankPointShownBackupWindow = PlayerDataManager.instance.playerData.rank / 30;
  }

  private void ShowReviewWindow()
  {
    ReviewWindowScene.SceneParams sceneParams = new ReviewWindowScene.SceneParams();
    sceneParams.title = "マッスルショットを\nお楽しみいただけてますか？";
    sceneParams.body = string.Empty;
    // The review window opens from the OnRateReview tutorial's completion callback, so that
    // tutorial is shown first.
    TutorialManager.instance.ShowTutorial(TutorialData.Code.OnRateReview, (System.Action) null, (System.Action) (() => ReviewWindowScene.Open(sceneParams.title, sceneParams.body, true, (Action) null, false)));
  }

  private void InitMypage()
  {
    // isNull is checked first, so hasLoginBonus is read only from a loaded response.
    bool hasBonusLogin = !LoginBonusPageScene.loginBonusResponse.isNull && LoginBonusPageScene.loginBonusResponse.hasLoginBonus;
    SceneRoot.shieldManager.HideClearSuperShield();
    // The first-gacha tutorial path runs only with no unfinished gacha, the tutorial incomplete
    // and no login bonus; every other case goes through the agreement and the restore.
    if (!GachaAnimation.IsNonFinishGacha && !TutorialManager.instance.isTutorialCompleted && !hasBonusLogin)
    {
      if (TutorialManager.instance.isGachaTutorialCompleted)
      {
        // Marked complete before the finishing tutorial plays, so the next load takes the normal
        // path.
        TutorialManager.instance.isTutorialCompleted = true;
        FirstGachaTutorialManager.instance.ShowTutorial(TutorialData.Code.OnTutorialGachaFinish, (System.Action) null, (System.Action) (() =>
        {
          MobageAdEventSender.SendTutorialCompleteEvent();
          TutorialManager.instance.isInitialDownloadCompleted = true;
          // After the finishing tutorial comes the optional post-tutorial asset download, and then
          // the MyPage group scene is reloaded.
          AssetBundleDownloadPageScene.ShowIfNeeded(AssetBundleDownloadPageScene.DownloadType.AfterTutorial, (Action) (() => SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<MyPageGroupScene>((object) null)), false);
        }));
      }
      else
      {
        FirstGachaTutorialManager instance = FirstGachaTutorialManager.instance;
        System.Action action = (System.Action) (() =>
        {
            this.firstGachaButton.SetActive(true);
          // The shield goes back up while the first gacha button is offered; OnClickFirstGachaMenu
          // hides it again.
          SceneRoot.shieldManager.ShowClearSuperShield();
            this.firstGachaArrowTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // The arrow moves from the origin to 30 units up in 0.45 s and back, and Loops(-1)
            // with Yoyo repeats this without end.
            this.firstGachaArrowTweener = HOTween.To((object) this.firstGachaArrowTransform, 0.45f, new TweenParms().Prop("localPosition", (object) new Vector3(0.0f, 30f, 0.0f)).Loops(-1, LoopType.Yoyo));
        });
        instance.ShowTutorial(TutorialData.Code.OnTutorialGachaStart, (System.Action) null, action);
      }
    }
    else
      this.ConfirmAgreementIfNeeded((Action) (() => this.RestoreIfNeeded(hasBonusLogin)));
    // Plays on every path, tutorial or not.
    this.eventIconEffect.PlayEffect();
  }

  public void OnClickFirstGachaMenu()
  {
    SceneRoot.shieldManager.HideClearSuperShield();
    // Stops the endless arrow tween before leaving the page.
    HOTween.Kill(this.firstGachaArrowTweener);
    this.firstGachaButton.SetActive(false);
    this.ChangePageSceneWithSlideFade<FirstGachaSelectPageScene>(null);
  }

  private void RestoreIfNeeded(bool hasBonusLogin)
  {
    PurchaseManager iap = PurchaseManager.instance;
    // A restore failure clears needsRestore and the gacha recovery data, then jumps to the title
    // page instead of continuing the chain.
    iap.RestoreIfNeeded((Action) (() => this.RestoreSuccess(hasBonusLogin)), (Action<ErrorData>) (error =>
    {
      DebugScreen.Log("<color=red>------------------------error.actionType = </color>" + error.actionType + "<color=red>------------------------</color>", false);
      DebugScreen.Log("<color=red>------------------------error.errorCode = </color>" + (object) error.errorCode + "<color=red>------------------------</color>", false);
      iap.needsRestore = false;
      GachaAnimation.ResetGachaRecoveryData();
      Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TitlePageScene>(null);
    }));
  }

  private void RestoreSuccess(bool hasBonusLogin)
  {
    PurchaseManager instance = PurchaseManager.instance;
    // With a restored purchase response, its success window comes first and gacha recovery is
    // offered when it closes; otherwise the chain starts straight away.
    if (instance.shopPurchaseResponse != null)
    {
      instance.ShowRestoreSuccessWindow(instance.shopPurchaseResponse, (Action) (() =>
      {
        if (this.validateRecoveryGacha)
          this.ShowConfirmRecoveryGacha((Action) (() => this.InitialProcess(hasBonusLogin)));
        else
          this.InitialProcess(hasBonusLogin);
      }));
    }
    else
      this.InitialProcess(hasBonusLogin);
  }

  private void ShowConfirmRecoveryGacha()
  {
    // Handles a gacha draw left unfinished: Yes redraws it into a fresh GachaSectionData, and No
    // discards it and reloads the MyPage group scene.
    MessageWindowScene.Open(RestoreConfirmTitle, RestoreConfirmMessage, new Button.Params(RestoreConfirmButtonYes, (Action) (() =>
    {
      SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
      // A nonzero step-up id takes precedence and forces the gacha type to Step before the step
      // draw; a failure of either draw only resets the gacha data.
      if (GachaAnimation.nonFinishStepUpGachaId != 0)
      {
        SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(GachaAnimation.nonFinishStepUpGachaId);
        SceneRoot.sectionDataManager.gachaSectionData.gachaData.gachaType = (int)GachaData.Type.Step;
        GachaServiceGenerated.New().GachaDrawStep(GachaAnimation.nonFinishStepUpGachaId, (GachaServiceGenerated.OnSuccessGachaDrawStep) (response => this.ChangePageSceneWithBlackOut<GachaAnimationPageScene>(GachaAnimationPageScene.CreateSceneParam(true))), (GachaServiceGenerated.OnFailureGachaDrawStep) (error => GachaAnimation.ResetGachaData()), true);
      }
      else
        GachaServiceGenerated.New().GachaDraw(GachaAnimation.nonFinishGachaId, (GachaServiceGenerated.OnSuccessGachaDraw) (response =>
        {
          // The gacha data is looked up only after a successful draw, just before the animation
          // page opens.
          SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(GachaAnimation.nonFinishGachaId);
          this.ChangePageSceneWithBlackOut<GachaAnimationPageScene>(GachaAnimationPageScene.CreateSceneParam(true));
        }), (GachaServiceGenerated.OnFailureGachaDraw) (error => GachaAnimation.ResetGachaData()), true, false);
    }), Button.Params.Type.Default), new Button.Params(RestoreConfirmButtonNo, (Action) (() =>
    {
      GachaAnimation.ResetGachaData();
      SceneRoot.sceneManager.ChangeGroupScene<MyPageGroupScene>();
    }), Button.Params.Type.Default));
  }

  private void ShowConfirmRecoveryGacha(Action onCloseAction)
  {
    MessageWindowScene.Open(RestoreConfirmTitle, RestoreConfirmMessage, new Button.Params(RestoreConfirmButtonYes, (Action) (() =>
    {
      // Without a purchase response, one is fetched through GachaResultRecovery first; if that
      // fails, the recovery data is cleared and the chain resumes.
      if (PurchaseManager.instance.shopPurchaseResponse == null)
        PurchaseManager.instance.GachaResultRecovery((Action) (() => this.MoveGachaRecoveryAnimation(onCloseAction)), (Action) (() =>
        {
            GachaAnimation.ResetGachaRecoveryData();
          onCloseAction.Call();
        }));
      else
        this.MoveGachaRecoveryAnimation(onCloseAction);
    }), Button.Params.Type.Default), new Button.Params(RestoreConfirmButtonNo, (Action) (() =>
    {
      // Declining discards the recovery data and resumes the chain through onCloseAction.
      GachaAnimation.ResetGachaRecoveryData();
      onCloseAction.Call();
    }), Button.Params.Type.Default));
  }

  private void ShowConfirmOpeRecovery(Action onCloseAction)
  {
    // With a removeSlotNumber of 0, the recovery data is cleared and the chain resumes without a
    // dialog.
    if (OperationHelper.removeSlotNumber == 0)
    {
      OperationHelper.ClearRecoveryData();
      onCloseAction.Call();
    }
    else
    {
      OperationSectionData operationSectionData = SceneRoot.sectionDataManager.operationSectionData;
      // The dialog has only an OK button, so operation recovery cannot be declined.
      MessageWindowScene.Open(RestoreConfirmTitle, RestoreOpeConfirmMessage, new Button.Params("OK", (Action) (() =>
      {
        // A value of -1 replays the equipment lottery with the saved selections; any other value
        // reuses one slot of the hero's equipment.
        if (OperationHelper.removeSlotNumber == -1)
        {
          OperationHelper.RecoveryEquipLottery(OperationHelper.selectedPlayerHeroDataId, OperationHelper.selectedEquipmentDataId, OperationHelper.selectedMaterialNumber, OperationHelper.resourcesHeroIds, (EquipmentServiceGenerated.OnSuccessEquipLottery) (response =>
          {
            operationSectionData.SetOpeAnimationRecoveryData(response);
            this.ChangePageSceneWithBlackOut<OperationAnimationPageScene>(null);
          }), (EquipmentServiceGenerated.OnFailureEquipLottery) (error =>
          {
            OperationHelper.ClearRecoveryData();
            onCloseAction.Call();
          }));
        }
        else
        {
          PlayerHeroData byLongId = PlayerHeroData.GetDataByLongId(OperationHelper.selectedPlayerHeroDataId);
          // removeSlotNumber is one-based here: slot 2 reads index 1 of
          // equipmentItemListContainsNull.
          operationSectionData.SetOpeAnimationData(byLongId, byLongId.equipmentItemListContainsNull[OperationHelper.removeSlotNumber - 1], (RewardData) null, true, true);
          this.ChangePageSceneWithBlackOut<OperationAnimationPageScene>(null);
        }
      }), Button.Params.Type.Default));
    }
  }

  private void MoveGachaRecoveryAnimation(Action onCloseAction)
  {
    ShopPurchaseResponse shopPurchaseResponse = PurchaseManager.instance.shopPurchaseResponse;
    SceneRoot.sectionDataManager.gachaSectionData = new GachaSectionData();
    // Gacha data is chosen by priority: the beginners id, then the premium set hero id, then the
    // step-up id. With none set, the recovery data is reset and no page opens.
    if (GachaAnimation.nonFinishBeginnersGachaId != 0)
      SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(GachaAnimation.nonFinishBeginnersGachaId);
    else if (GachaAnimation.nonFinishPremiumSetHeroId != 0)
      SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.CreateGachaDataDummy(BattleValueData.premiumNominateEffectType, BattleValueData.premiumNominateGachaType);
    else if (GachaAnimation.nonFinishStepUpGachaId != 0)
    {
      SceneRoot.sectionDataManager.gachaSectionData.gachaData = GachaData.GetDataById(GachaAnimation.nonFinishGachaId);
    }
    else
    {
      DebugScreen.LogError(this.GetType().ToString() + "#MoveGachaRecoveryAnimation is not beginners or premium gacha\ngachaData設定してない");
      GachaAnimation.ResetGachaRecoveryData();
      return;
    }
    // Reads the player and heroes from the purchase response, so a response must be present by the
    // time this runs.
    SceneRoot.sectionDataManager.gachaSectionData.gachaDrawResponse = GachaDrawResponse.Create(shopPurchaseResponse.player, shopPurchaseResponse.heros, 0, shopPurchaseResponse.gotKajibaPoint, (List<RewardData>) null);
    this.ChangePageSceneWithBlackOut<GachaAnimationPageScene>(GachaAnimationPageScene.CreateSceneParam(true));
  }

  private void ConfirmAgreementIfNeeded(Action onComplete)
  {
    if (ApplicationLogic.instance.isRequiredAgreement)
    {
      // Takes three callbacks: the first opens the terms in a web view, and the second sends the
      // agreement and continues on success. The third shows a notice whose OK reopens this check,
      // repeating until the player agrees.
      AgreementWindowScene.Open((Action) (() => WebViewPageScene.ShowAgreement(false)), (Action) (() => SystemServiceGenerated.New().Agreement((SystemServiceGenerated.OnSuccessAgreement) (response => onComplete.Call()), (SystemServiceGenerated.OnFailureAgreement) null)), (Action) (() => MessageWindowScene.Open((string) null, "キン肉マン マッスルショットを\nプレイするには、\n「利用規約」へ同意していただく\n必要があります。", new Button.Params("OK", (Action) (() => this.ConfirmAgreementIfNeeded(onComplete)), Button.Params.Type.Default), (Button.Params) null, (Button.Params) null, (Action) null, true, false)), (Action) null);
    }
    else
      onComplete.Call();
  }

  private void ShowNewsWindow(Action onCloseComplete = null)
  {
    Debug.Log((object) (this.name + "#ShowNewsWindow -in-"));
    NewsWindowScene.OpenWithApiCall((Action) (() =>
    {
      // On close, the latest news id is marked shown and the badge is refreshed before the
      // caller's callback runs.
      NewNewsManager.instance.SetShown(MyPagePageScene.mypageResponse.latestNewsId);
      this.newsBadge.SetBadgeNumber(MyPagePageScene.mypageResponse.newsIds);
      onCloseComplete.Call();
    }));
  }

  public void OnClickMenuButton()
  {
    Debug.Log((object) "OnClickMenuButton -in-");
    this.ChangePageSceneWithSlideFade<OtherMenuPageScene>(null);
  }

  public void OnClickNotificationsButton()
  {
    Debug.Log((object) "OnClickNotificationsButton -in-");
    this.ShowNewsWindow();
  }

  public void OnClickMessageBoxButton()
  {
    Debug.Log((object) "OnClickMessageBoxButton -in-");
    this.ChangePageSceneWithSlideFade<MessageBoxPageScene>(null);
  }

  public void OnClickChallengeButton()
  {
    Debug.Log((object) "OnClickChallengeButton -in-");
    // Panel id 1 opens the panel challenge page, as in needShowMeatChallenge; any other value
    // opens the mission list.
    if (PanelMissionHelper.savedShownPanelID == 1)
      this.ChangePageSceneWithSlideFade<PanelChallengePageScene>(null);
    else
      this.ChangePageSceneWithSlideFade<MissionListPageScene>(null);
  }

  public void OnClickBanner(BannerData bannerData)
  {
    Debug.Log((object) "OnClickBanner -in-");
    // A null banner is ignored.
    if (bannerData == null)
      return;
    Debug.Log((object) ("OnClickBanner bannerData.id=" + (object) bannerData.id));
    InAppLinkManager.instance.OpenLink(bannerData.link, (System.Action) null, (System.Action) null);
  }

  public void OnClickBattleButton()
  {
    Debug.Log((object) "OnClickBattleButton -in-");
    SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<BattleGroupScene>();
  }

  public void OnClickMultiBattleButton()
  {
    Debug.Log((object) "OnClickMultiBattleButton -in-");
    // With co-op disabled by config, a notice is shown instead. With it enabled, a full hero box
    // aborts before the battle section data is replaced.
    if (Config.coopQuestEnable)
    {
      if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
        return;
      // A fresh BattleSectionData in multi mode replaces any earlier battle state.
      SectionDataManager.instance.battleSectionData = new BattleSectionData()
      {
        isMultiMode = true
      };
      this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>(null);
    }
    else
      MessageWindowScene.Open("協力バトル停止中", "協力プレイを一時停止しております。\n詳細は[ニュース]をご確認下さい。", new Button.Params("OK", (Action) null, Button.Params.Type.Default), (Button.Params) null, (Button.Params) null, (Action) null, false, false);
  }

  public void OnClickDebugUpdateUserinfoButton()
  {
    Debug.Log((object) "OnClickDebugUpdateUserinfoButton -in-");
    SystemServiceGenerated.New().Userinfo((SystemServiceGenerated.OnSuccessUserinfo) (response =>
    {
      BoxHelper.ClearCache();
      BoxHelper.isClearCacheFlag = true;
    }));
  }

  public void OnClickDebugOpenDebugFormButton()
  {
    Debug.Log((object) "OnClickDebugOpenDebugFormButton -in-");
    // Opens the server's debug form for this player in the external browser, with the URL built
    // from Config.GameServerUrl and the player code.
    Application.OpenURL(Config.GameServerUrl + "debug?player_code=" + SceneRoot.playerDataManager.playerData.playerCode);
  }

  public void OnClickNewDebugOpenDebugFormButton()
  {
    Debug.Log((object) "OnClickNewDebugOpenDebugFormButton -in-");
    Application.OpenURL(Config.GameServerUrl + "debugnew/players/player_info/" + SceneRoot.playerDataManager.playerData.playerCode);
  }

  public void OnClickCharacterPanel(int index)
  {
    // index is the deck slot, in the same order SetPlayerDeck uses.
    HeroDetailPageScene.Show(PlayerRegularDeckData.GetCurrentDeckData().playerHeroList[index], HeroDetailPageMode.PlayerHero);
  }

  public void OnClickCharacterSD(int index)
  {
    PlayerHeroData playerHeroData = PlayerRegularDeckData.GetCurrentDeckData().playerHeroList[index];
    SpecialData specialData = playerHeroData.specialData;
    // A special with id 0 has no cut-in, so the tap does nothing.
    if (specialData.id == 0)
      return;
    this.cutinSkipPanel.cachedGameObject.SetActive(true);
    // Dims the backdrop to 0.75 alpha over 0.1 s while the cut-in plays.
    HOTween.To((object) this.cutinTransparentPanel, 0.1f, new TweenParms().Prop("alpha", (object) 0.75f));
    // The prefab path is GUI/ plus the table name for the special's cut-in type.
    this.cutinAnimationObject = UnityEngine.Object.Instantiate(Resources.Load("GUI/" + this.SkillCutinTypeNames[specialData.cutinEffectType])) as GameObject;
    this.cutinAnimationObject.transform.parent = this.cutinAnimationCenter;
    this.cutinAnimationObject.transform.localPosition = Vector3.zero;
    this.cutinAnimationObject.transform.localScale = Vector3.one;
    // Layer 0 is applied to every child, inactive ones included, because GetComponentsInChildren
    // is called with true.
    this.SetLayerOnAll(this.cutinAnimationObject, 0);
    // When the effect finishes, the backdrop fades back out, and only after that is the skip panel
    // hidden.
    this.cutinAnimationObject.GetComponent<CutinEffectBase>().InitializeEffectForMyPage(playerHeroData, (System.Action) (() =>
    {
      Sequence instance = new Sequence();
      instance.Append((IHOTweenComponent) HOTween.To((object) this.cutinTransparentPanel, 0.1f, new TweenParms().Prop("alpha", (object) 0.0f)));
      instance.AppendCallback((TweenDelegate.TweenCallback) (() => this.cutinSkipPanel.cachedGameObject.SetActive(false)));
      instance.Play();
    }));
  }

  public void SkipCutin()
  {
    // Does nothing when no cut-in object exists.
    if ((UnityEngine.Object) this.cutinAnimationObject == (UnityEngine.Object) null)
      return;
    this.cutinSkipPanel.cachedGameObject.SetActive(false);
    // The shield blocks input during the 0.1 s fade and is hidden in the same callback that
    // destroys the cut-in.
    Singleton<ShieldManager>.Instance.ShowClearSuperShield();
    Sequence instance = new Sequence();
    instance.Append((IHOTweenComponent) HOTween.To((object) this.cutinTransparentPanel, 0.1f, new TweenParms().Prop("alpha", (object) 0.0f)));
    instance.AppendCallback((TweenDelegate.TweenCallback) (() =>
    {
      Singleton<ShieldManager>.Instance.HideClearSuperShield();
      UnityEngine.Object.Destroy((UnityEngine.Object) this.cutinAnimationObject);
      this.cutinAnimationObject = (GameObject) null;
    }));
    instance.Play();
  }

  private void SetLayerOnAll(GameObject obj, int layer)
  {
    foreach (UnityEngine.Component child in obj.GetComponentsInChildren<Transform>(true))
      child.gameObject.layer = layer;
  }
}
