/*
 * Battle selection page. On init it resets the shared battle section data and gives the
 * priority-sorted quest banners to the banner. Each battle button checks the hero box limit,
 * writes the chosen episode type or multi mode into the section data, and moves to the next page.
 * Slide in and slide out play every tween on the button bases forward or in reverse, then call
 * onComplete after the longest duration. The wiki and schedule badges are set in Awake and hidden
 * once those screens are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku;
using Beltelio;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// <summary>
/// バトルする
/// </summary>
public class BattleMenuPageScene : PageSceneRoot
{
    [SerializeField]
    BattleMenuBanner battleMenuBanner;

    [SerializeField]
    GameObject[] battleButtonsBase;
    [SerializeField]
    GameObject wikiButton;
    [SerializeField]
    GameObject wikiBadge;
    [SerializeField]
    GameObject eventScheduleButton;
    [SerializeField]
    GameObject eventScheduleBadge;

    public override string pageCode
    {
        get
        {
            return "qst-e001";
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
            return null;
        }
    }

    public override string pageTitle
    {
        get
        {
            return "バトル選択";
        }
    }

    /// <summary>
    /// Collects bundle names from both the current quest banners and the open quest banner data;
    /// the set drops names that appear in both.
    /// </summary>
    public override List<string> requierdAssetBundleNames
    {
        get
        {
            HashSet<string> requierdAssetBundleNameSet = new HashSet<string>();

            BannerData.GetBannerListNow(BannerData.Type.Quest).ForEach(
                (BannerData bannerData) => requierdAssetBundleNameSet.Add(AssetNameHelper.GetBannerName(bannerData))
            );

            QuestBannerData.GetCurrentOpenBannerDatas(BannerData.Type.Quest, -1).ForEach(
                (BannerData questBannerData) => requierdAssetBundleNameSet.Add(AssetNameHelper.GetBannerName(questBannerData))
            );

            return requierdAssetBundleNameSet.ToList();
        }
    }

    public override bool isUnloadUnusedAssets
    {
        get
        {
            return false;
        }
    }

    BattleSectionData battleSectionData
    {
        get
        {
            return SectionDataManager.instance.battleSectionData;
        }
    }

    /// <summary>
    /// Reads a stored flag that is false when absent; while it is false, Awake shows the event
    /// schedule badge.
    /// </summary>
    public static bool isShownReturnMatchTutorial
    {
        get
        {
            return PlayerPrefsX.GetBool("is_shown_return_match_tutorial", false);
        }
    }

    static MypageResponse mypageResponse
    {
        get
        {
            return MyPageApiManager.instance.mypageResponse;
        }
    }

    public override void OnPressBackKey()
    {
        sceneManager.ChangeGroupSceneIfNeeded<MyPageGroupScene>();
    }

    public override void Awake()
    {
        base.Awake();

        battleMenuBanner.onClickBanner = OnClickEventBattleButton;
        if (!Config.isAppStoreInApply)
        {
            // The badge shows when the server's wiki update time is later than the locally stored
            // one, compared in ticks.
            wikiBadge.SetActive(MyPageApiManager.wikiUpdateTime.Ticks < mypageResponse.wikiUpdatedAt.Ticks);
            eventScheduleBadge.SetActive(!isShownReturnMatchTutorial);
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        EventScheduleData.ClearOpenScheduleCache();

        // A new BattleSectionData is made on every init, so choices from earlier visits are
        // dropped before the buttons write to it.
        sectionDataManager.battleSectionData = new BattleSectionData();

        List<BannerData> bannerList = BannerData.GetDataList(BannerData.Type.Quest);

        // Falls back to the open quest banner data when the quest banner list is null or empty.
        if ((bannerList == null) || (bannerList.Count == 0))
        {
            bannerList = QuestBannerData.GetCurrentOpenBannerDatas(BannerData.Type.Quest, -1);
        }
        // Sorting comes after the fallback, so whichever list is used ends up in priority order.
        bannerList.Sort(new BannerData.BannerDataPrioritySorter());

        battleMenuBanner.SetBannerDataList(bannerList);
        base.InitAsync(onComplete);
    }

    public override void SlideIn(System.Action onComplete)
    {
        SetButton(true);
        float maxDuration = 0f;
        // maxDuration ends as the longest tween duration. For example, tweens of 0.3 and 0.5
        // seconds give 0.5, so onComplete waits for the slowest one.
        foreach (GameObject battleButtonBase in battleButtonsBase)
        {
            UITweener[] tweens = battleButtonBase.GetComponents<UITweener>();
            foreach (UITweener tween in tweens)
            {
                if (tween.duration > maxDuration)
                {
                    maxDuration = tween.duration;
                }
                tween.PlayForward();
            }
        }

        // With no button bases there is nothing to wait for, so onComplete is called at once.
        if (0 < battleButtonsBase.Length)
        {
            StartCoroutine(WaitAndCall(maxDuration, onComplete));
        }
        else
        {
            onComplete.Call();
        }
    }

    public override void SlideOut(System.Action onComplete)
    {
        SetButton(false);
        float maxDuration = 0f;
        foreach (GameObject battleButtonBase in battleButtonsBase)
        {
            UITweener[] tweens = battleButtonBase.GetComponents<UITweener>();
            foreach (UITweener tween in tweens)
            {
                if (tween.duration > maxDuration)
                {
                    maxDuration = tween.duration;
                }
                tween.PlayReverse();
            }
        }

        if (0 < battleButtonsBase.Length)
        {
            StartCoroutine(WaitAndCall(maxDuration, onComplete));
        }
        else
        {
            onComplete.Call();
        }
    }

    void SetButton(bool isActive)
    {
        // The wiki button stays hidden whenever Config.isAppStoreInApply is set, even during slide
        // in.
        wikiButton.SetActive(!Config.isAppStoreInApply && isActive);
        eventScheduleButton.SetActive(isActive);
    }

    void CheckHeroCount(System.Action onSucces)
    {
        // When the alert is shown, onSucces is not called and the page change is skipped.
        if (HeroBoxMaxAlertHelper.ShowHeroBoxMaxAlert())
        {
            return;
        }
        onSucces.Call();
    }

    // kinnikuman
    public void OnClickKinnikuManButton()
    {
        CheckHeroCount(() =>
        {
            battleSectionData.episodeType = EpisodeData.Type.KinnikuMan;
            this.ChangePageSceneWithSlideFade<StorySelectPageScene>();
        });
    }

    public void OnClickKinnikuMan2ndButton()
    {
        CheckHeroCount(() =>
        {
            battleSectionData.episodeType = EpisodeData.Type.KinnikuMan2nd;
            this.ChangePageSceneWithSlideFade<StorySelectPageScene>();
        });
    }

    // event
    public void OnClickEventBattleButton(BannerData bannerData)
    {
        // bannerData is not read, so every event banner leads to the same quest selection page.
        CheckHeroCount(() =>
        {
            // isMultiMode is cleared explicitly, so a visit to multi mode earlier on this page
            // does not carry over.
            battleSectionData.isMultiMode = false;
            battleSectionData.episodeType = EpisodeData.Type.Event;

            this.ChangePageSceneWithSlideFade<QuestSelectPageScene>();
        });
    }

    // multi
    public void OnClickMultiBattleButton()
    {
        // When co-op is disabled by config, only a notice window opens and the hero box is not
        // checked.
        if (Config.coopQuestEnable)
        {
            CheckHeroCount(() =>
            {
                battleSectionData.isMultiMode = true;
                this.ChangePageSceneWithSlideFade<CoopDeckSelectPageScene>();
            });
        }
        else
        {
            MessageWindowScene.Open("協力バトル停止中", "協力プレイを一時停止しております。\n詳細は[ニュース]をご確認下さい。", new Button.Params("OK"), null, null, null, false, false);
        }
    }

    // event_schedule
    public void OnClickEventScheduleButton()
    {
        this.ChangePageSceneWithSlideFade<EventSchedulePageScene>();
        // The badge is hidden after the page change is requested and is not shown again by this
        // page.
        eventScheduleBadge.SetActive(false);
    }

    public void OnClickWikiButton()
    {
        LinkHelper.OpenWiki(OnWikiOpened, true, true, string.Empty, true, 0, null);
    }

    /// <summary>
    /// Wiki開いた際のコールバック
    /// </summary>
    public void OnWikiOpened()
    {
        PanelMissionHelper.RequestPanelMissionAchieve(8);
        wikiBadge.SetActive(false);
    }
}
