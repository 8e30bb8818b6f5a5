/*
 * Builds the main menu list and routes each entry to a page, a web view or a dialog. ReloadList
 * clears and refills the list; some entries depend on Config.isAppStoreInApply, on an Android
 * build, or on month rules for age changes. It runs on init and again after the wiki opens.
 * InitAsync fills the list before waiting a frame and calling the base init. The slide overrides
 * show the vertical scroll bar only after sliding in and hide it before sliding out. Both data
 * refetch entries ask for confirmation first, and the game data refetch is limited to once every
 * five minutes.
 */
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OtherMenuPageScene : AbstractMenuPageScene
{
    public override string pageCode
    {
        get
        {
            return "etc-a001";
        }
    }

    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(LaunchGroupScene);
        }
    }

    public override System.Type defaultTransitionSource
    {
        get
        {
            return typeof(MyPagePageScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "メニュー";
        }
    }

    /// <summary>
    /// Reads the mypage response held by MyPageApiManager on every access; ReloadList compares its
    /// wikiUpdatedAt with the last seen wiki time.
    /// </summary>
    private static MypageResponse mypageResponse
    {
        get
        {
            return MyPageApiManager.instance.mypageResponse;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs rather than a field, so the five-minute limit in OnClickMasterUpdateData
    /// still holds after the page is recreated or the app restarts.
    /// </summary>
    public DateTime lastMasterUpdateButtonClickTime
    {
        get
        {
            return PlayerPrefsX.GetDateTime("last_master_update_button_click_time");
        }
        set
        {
            PlayerPrefsX.SetDateTimeAndSave("last_master_update_button_click_time", value);
        }
    }

    public override void InitAsync(Action onComplete)
    {
        // The list is filled before the frame wait, so it already holds its items when the base
        // init runs and completes.
        this.ReloadList();

        StartCoroutine(WaitForSkipFrame(delegate
        {
            base.InitAsync(onComplete);
        }));
    }

    public override void SlideIn(Action onComplete = null)
    {
        base.SlideIn(delegate()
        {
            this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
            // onComplete defaults to null, so it is invoked only when a caller passes one.
            if (onComplete != null) onComplete();
        });
    }

    public override void SlideOut(Action onComplete = null)
    {
        this.listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    private void OnClickChatSettingListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<ChatSettingPageScene>();
    }

    private void OnClickSerialCodeListItem(ListItemParam param)
    {
        Application.OpenURL(ApplicationLogic.instance.versionInfo.linkDomain + "/web/serial");
    }

    private void OnClickHelpListItem(ListItemParam param)
    {
        WebViewPageScene.ShowHelp();
    }

    private void OnClickReserveListItem(ListItemParam param)
    {
        // Opens the reserve list only when at least one event booking or hero booking notification
        // exists; with both counts at zero a notice is shown instead.
        if (LocalNotificationHelper.eventBookingNotification.Count == 0 && LocalNotificationHelper.totalHeroBookingNotif == 0)
        {
            DynamicMessageWindowScene.Open("注意", "現在、予約中のバトルはありません", new Button.Params("OK"), null);
            return;
        }

        base.ChangePageSceneWithSlideFade<ReservePageScene>();
    }

    private void OnClickAgeVerificationListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<AgeVerificationPageScene>();
    }

    private void OnClickSettingListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<SettingPageScene>();
    }

    private void OnClickNotificationSettingListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<NotificationSettingPageScene>();
    }

    private void OnClickHeroBallCategoryListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<HeroBallInfoPageScene>();
    }

    private void OnClickContactListItem(ListItemParam param)
    {
        WebViewPageScene.ShowBeforeInquiry();
    }

    private void OnClickUserAchievementListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<UserAchievementMenuPageScene>();
    }

    private void OnClickTransferListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<TransferMenuPageScene>();
    }

    private void OnClickDataBackupListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<DataBackupPageScene>();
    }

    private void OnClickBattleRecord(ListItemParam param)
    {
        // Goes through the scene manager's current page rather than calling base on this page,
        // unlike the other entries.
        Singleton<SceneManager>.Instance.currentPageScene.ChangePageSceneWithSlideFade<BattleRecordPageScene>();
    }

    private void OnClickBackToTitle(ListItemParam param)
    {
        // Jumps straight to the title page with a black-out transition instead of a slide-fade.
        Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TitlePageScene>();
    }

    private void OnClickUserNameEditListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<UserNameEditPageScene>();
    }

    private void OnClickPolicyCopylightListItem(ListItemParam param)
    {
        base.ChangePageSceneWithSlideFade<PolicyCopyrightMenuPageScene>();
    }

    private void OnClickLobiListItem(ListItemParam param)
    {
        LinkHelper.InternalOpenWindow(delegate()
        {
            LobiHelper.OpenPublicCommunity();
        });
    }

    private void OnClickMasterUpdateData(ListItemParam param)
    {
        string re = "\nゲームデータに不具合があった場合に、\nデータを再取得して頂くと\n正常に動作する場合があります。\n\n問題が解決しない場合には、\nお手数ですが、お問合わせ下さい。";

        LargeMessageWindowScene.Open("ゲームデータ再取得について", string.Empty, re, new Button.Params("キャンセル"), new Button.Params("OK", delegate()
        {
            // Five-minute limit: if the stored time is 10:00, a press at 10:03 gets the notice and
            // a press at 10:06 refetches. The time is stored only in the callback passed first to
            // MasterAndMaterial, so a request whose callback never runs leaves the limit open.
            if (DateTimeUtil.Now > this.lastMasterUpdateButtonClickTime.AddMinutes(5.0)) //5min時間のチェック
            {
                SystemService.New().MasterAndMaterial(delegate()
                {
                    this.lastMasterUpdateButtonClickTime = DateTimeUtil.Now;
                }, null, SystemService.MasterUpdateMode.ForceUpdateAll);
            }
            else
            {
                MessageWindowScene.Open("注意", "先ほどデータの取得に成功しました。\n再度更新する場合は、しばらく時間を\nおいてからお試しください。", new Button.Params("OK"), null, null, null, true, false);
            }

        }), null);
    }

    private void OnClickUpdateData(ListItemParam param)
    {
        string re = "\n画像データに不具合があった場合に、\nデータを再取得して頂くと\n正常に動作する場合があります。\n\n問題が解決しない場合には、\nお手数ですが、お問合わせ下さい。";
        LargeMessageWindowScene.Open("画像データ再取得について", string.Empty,
            re, new Button.Params("キャンセル"), new Button.Params("OK", delegate()
            {
                // Started as a coroutine on this page, so the shield delay in
                // ToAssetBundleDownloadPage runs only while this object stays active.
                base.StartCoroutine(this.ToAssetBundleDownloadPage());
            }), null);


    }

    private void OnClickWikiListItem(ListItemParam param)
    {
        LinkHelper.OpenWiki(this.OnWikiOpened);
    }

    private void ReloadList()
    {
        // Cleared first so that a second call, such as the one from OnWikiOpened, replaces the
        // items instead of appending duplicates.
        this.listContainer.Clear();

        if (!Config.isAppStoreInApply)
        {
            // A wikiUpdatedAt with more ticks than MyPageApiManager.wikiUpdateTime adds the 新着情報！
            // badge text; equal or earlier times give the plain item.
            if (MyPageApiManager.wikiUpdateTime.Ticks < OtherMenuPageScene.mypageResponse.wikiUpdatedAt.Ticks)
            {
                this.AddListItem("otr_koryakuWiki", "攻略Wiki", "新着情報！", new Action<ListItemParam>(this.OnClickWikiListItem));

            }
            else
            {
                this.AddListItem("otr_koryakuWiki", "攻略Wiki", new Action<ListItemParam>(this.OnClickWikiListItem));
            }

            this.AddListItem("otr_lobiBoard", "掲示板", new Action<ListItemParam>(this.OnClickLobiListItem));
        }

        // The serial code entry needs both an Android build and the campaign flag from the version
        // info.
        if (Config.isAndroid && ApplicationLogic.instance.versionInfo.serialCampaignEnable)
        {
            this.AddListItem("otr_serialCode", "シリアルコード", new Action<ListItemParam>(this.OnClickSerialCodeListItem));
        }
        if (!Config.isAppStoreInApply)
        {
            this.AddListItem("otr_serifMenu", "セリフ設定", new Action<ListItemParam>(this.OnClickChatSettingListItem));
        }
        // Entries from here on are added unconditionally, except the age item, which
        // AddAgeVerificationListItemIfNeeded decides, and the achievement item.
        this.AddListItem("otr_reserveList", "予約バトル一覧", new Action<ListItemParam>(this.OnClickReserveListItem));
        this.AddAgeVerificationListItemIfNeeded("otr_ageUpdate", "年齢制限の変更");
        this.AddListItem("otr_settings", "各種設定", new Action<ListItemParam>(this.OnClickSettingListItem));
        this.AddListItem("otr_pushSetting", "通知設定", new Action<ListItemParam>(this.OnClickNotificationSettingListItem));
        this.AddListItem("otr_help", "ヘルプ", new Action<ListItemParam>(this.OnClickHelpListItem));
        this.AddListItem("otr_aquirement", "お問い合わせ", new Action<ListItemParam>(this.OnClickContactListItem));
        this.AddListItem("otr_usernameEdit", "プレイヤー名変更", new Action<ListItemParam>(this.OnClickUserNameEditListItem));
        this.AddListItem("otr_master_updateData", "ゲームデータ再取得", new Action<ListItemParam>(this.OnClickMasterUpdateData));
        this.AddListItem("otr_updateData", "画像データ再取得", new Action<ListItemParam>(this.OnClickUpdateData));
        this.AddListItem("otr_dataTransfer", "機種変更/秘密の質問", new Action<ListItemParam>(this.OnClickTransferListItem));
        this.AddListItem("otr_dataBackup", "データのバックアップ", new Action<ListItemParam>(this.OnClickDataBackupListItem));
        this.AddListItem("otr_backToTitle", "タイトルに戻る", new Action<ListItemParam>(this.OnClickBackToTitle));
        this.AddListItem("otr_battleRecord", "戦績表示", new Action<ListItemParam>(this.OnClickBattleRecord));
        // Without braces this condition covers only the achievement item; the two items after it
        // are always added.
        if(Config.isAndroid)
        this.AddListItem("otr_userAchivement", "ユーザー達成", new Action<ListItemParam>(this.OnClickUserAchievementListItem));
        this.AddListItem("otr_heroballInfo", "超人玉確認", new Action<ListItemParam>(this.OnClickHeroBallCategoryListItem));
        this.AddListItem("otr_policyCopylight", "利用規約等", new Action<ListItemParam>(this.OnClickPolicyCopylightListItem));
    }

    /// <summary>
    /// Three outcomes. If lastPopUpMonth is not the current month, no age item is added. If
    /// IsLaterThanThisMonth holds for lastMenuUpdateMonth, the item leads to the age page.
    /// Otherwise the item is added with the extra true argument, and its click only tells the
    /// player the age cannot change until next month.
    /// </summary>
    private void AddAgeVerificationListItemIfNeeded(string iconSpriteName, string title)
    {
        if (!PlayerShopPresentAgeData.IsOnSameMonth(PlayerShopPresentAgeData.lastPopUpMonth))
        {
            return;
        }
        else if (PlayerShopPresentAgeData.IsLaterThanThisMonth(PlayerShopPresentAgeData.lastMenuUpdateMonth))
        {
            this.AddListItem(iconSpriteName, title, new Action<ListItemParam>(this.OnClickAgeVerificationListItem));
        }

        else
        {
            AddListItem(iconSpriteName, title, true, param =>
            {
                MessageWindowScene.Open("注意", "翌月まで年齢を変更する\nことができません。",
                    new Button.Params("OK"), null, null, null, false, false);
            });
        }
    }
    /// <summary>
    /// Passed to LinkHelper.OpenWiki as its callback from the wiki list item.
    /// </summary>
    public void OnWikiOpened()
    {
        //ミッション
        PanelMissionHelper.RequestPanelMissionAchieve(8);

        // ★ WIKIのミッション後のNew表記対応
        this.ReloadList();
    }

    private IEnumerator ToAssetBundleDownloadPage()
    {
        // The clear shield covers the screen for 0.4 seconds and is lifted before the download
        // page is shown.
        SceneRoot.shieldManager.ShowClearSuperShield();
        yield return new WaitForSeconds(0.4f);


        SceneRoot.shieldManager.HideClearSuperShield();
        //AssetDowonload画面へ
        AsyncAssetCacheRemover.instance.isClearAssetBundle = true;
        AssetBundleDownloadPageScene.ShowIfNeeded(AssetBundleDownloadPageScene.DownloadType.All, delegate
        {
            SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<LaunchGroupScene>(null);
        }, false);

    }
}
