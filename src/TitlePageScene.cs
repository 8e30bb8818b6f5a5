/*
 * Title screen that gates entry to the game. Tapping start checks a login lock, runs a migration
 * and a server version check, and stops at an update window if one is needed. It asks for
 * agreement when there is no game token, then changes to the login page. The isShowingUpdateApp
 * and isShowingAgreement flags outlast a disable, so OnEnable reopens the update window or
 * restarts the start flow. The page also handles the Google sign-in buttons, the transfer menu and
 * the debug panel, which is shown only in debug builds.
 */
using UnityEngine;
using Beltelio;
using Niku.Models.Data.Response;
using Niku.Service;
using Niku.Models.Data;
using System;

public class TitlePageScene : PageSceneRoot
{
    [SerializeField] private UILabel versionLabel;

    [SerializeField]
    private UILabel playerCodeLabel;

    [SerializeField]
    private GameObject googlePlusSigninButton;

    [SerializeField]
    private GameObject googlePlusSignoutButton;

    [SerializeField]
    private TitleDebugPanel debugPanel;

    bool isShowingAgreement;
    //Applicationバージョンあっていない
    bool isShowingUpdateApp;
    #region プロパティ
    // 画面識別コード
    public override string pageCode { get { return "top-a002"; } }
    // デフォルトのグループSceneタイプ
    public override Type defaultGroupScene { get { return typeof(LaunchGroupScene); } }
    // 遷移先指定
    public override Type defaultTransitionSource { get { return typeof(SplashPageScene); } }
    // RGB演出のシーンではshieldManager と commonSceneManager の生成を抑制する
    public override bool isShowCommonScene { get { return false; } }
    #endregion

    #region 初期化
    public override void OnPressBackKey()
    {
        SystemHelper.ShowConfirmExitWindow();
    }

    public override void Awake()
    {
        Application.targetFrameRate = 60;

        if (!Config.isDebug)
        {
            // Non-debug builds always use the fixed game server, set before base.Awake runs.
            Config.GameServerUrl = "https://game-api.example/";
        }

        base.Awake();
        BaseDisplayAdjuster.Readjust();
    }

    public override void Init()
    {
        base.Init();
        UpdateLabelDisplay();
    }

    void UpdateLabelDisplay()
    {
        debugPanel.UpdateDisplay();
        versionLabel.text = "Ver " + Config.version;
        playerCodeLabel.text = "ID:" + ApplicationLogic.instance.playerCode;
    }

    public override void StartScene()
    {
        base.StartScene();
        // A new response object replaces any version info left from an earlier visit before the
        // next check.
        ApplicationLogic.instance.versionInfo = new RequiredVersionResponse();

        debugPanel.gameObject.SetActive(Config.isDebug);

        if (GooglePlusManager.instance.canAutoSignin)
        {
            GooglePlusSignin();
        }

        URLSchemeProcessor.ProcessURLScheme();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // An update takes precedence over agreement: if both flags are set, only the update window
        // is reopened.
        if (isShowingUpdateApp)
        {
            ShowApplicationUpdateWindow();
        }
        else if (isShowingAgreement)
        {
            // isShowingAgreement is cleared only by agreeing. So if the window was closed by its
            // show-agreement button, this reopens it by running the whole start flow again.
            OnClickTapToStart();
        }
    }
    #endregion

    #region Google Plus

    void UpdateGooglePlusButton()
    {
        // Exactly one of the two buttons is visible, matching the authentication state.
        googlePlusSigninButton.SetActive(!GooglePlusManager.instance.IsAuthenticated());
        googlePlusSignoutButton.SetActive(GooglePlusManager.instance.IsAuthenticated());
    }

    void HideGooglePlusButton()
    {
        googlePlusSigninButton.SetActive(false);
        googlePlusSignoutButton.SetActive(false);
    }

    #endregion

    #region 内部メソッド

    // ログインページへ遷移
    private void ToLoginPage()
    {
        // The BGM starts only when nothing is playing, so a running track is not restarted, such
        // as the one started by skipping the opening animation.
        if (!SoundManagerUI.Instance.isPlayingBGM)
        {
            SoundManagerUI.Instance.PlayBGM(BgmId.BGM_18, SoundManagerUI.CrossFadeTypes.Mute, 0.5f);
        }

        this.ChangePageSceneWithBlackOut<LoginPageScene>(null);
    }

    //バージョンチェック
    void CallVersion(Action<bool> onComplete, bool ignoreErrorHandle = false)
    {
        CallVersionInner(isSuccess =>
        {
            // When isAppStoreInApply is set, the check runs a second time and only the second
            // result reaches onComplete; the first result is dropped.
            if (!Config.isAppStoreInApply)
            {
                onComplete.Call(isSuccess);
            }
            else
            {
                CallVersionInner(isSuccess2 =>
                {
                    onComplete.Call(isSuccess2);
                }, ignoreErrorHandle);
            }
        }, ignoreErrorHandle);
    }

    //バージョンチェック
    void CallVersionInner(Action<bool> onComplete, bool ignoreErrorHandle)
    {
        SystemService.New().Version(
            (response) =>
            {
                // needsUpdate is read from ApplicationLogic rather than from the response. In this
                // class, isShowingUpdateApp is only ever set to true, never cleared.
                if (ApplicationLogic.instance.versionInfo.needsUpdate)
                {
                    isShowingUpdateApp = true;
                }

                onComplete.Call(true);
            },
            (errorData) =>
            {
                (ignoreErrorHandle ? onComplete : null).Call(false);
            },
            ignoreErrorHandle);
    }
    void ShowApplicationUpdateWindow()
    {
        LargeMessageWindowScene.Open(
            "アプリアップデート",
            string.Empty,
            "アプリがアップデートされました。\n「更新」ボタンを押し、ストアから\nアップデートして下さい。\n更新に失敗する場合は、\n端末を再起動してください。",
            new Button.Params("更新", () =>
            {
                // The window's single button opens the store page.
                Application.OpenURL(Config.AppMarketUrl);
            }));
    }

    // 利用規約文章の確認
    private void ConfirmAgreementIfNeeded(Action onComplete)
    {
        // Players who already hold a game token skip the window and continue at once.
        if (!ApplicationLogic.instance.hasGameToken)
        {
            // Set before opening so that OnEnable can restart the flow if the page is re-enabled
            // before the player agrees.
            isShowingAgreement = true;

            AgreementWindowScene.Open(
                 onClickShowAgreement: () => WebViewPageScene.ShowAgreement(false),
                 onClickYes: () =>
                 {
                     isShowingAgreement = false;
                     onComplete.Call();
                 },
                 onClickNo: () => MessageWindowScene.Open(
                       null,
                       "キン肉マン マッスルショットを\nプレイするには、\n「利用規約」へ同意していただく\n必要があります。",
                       new Button.Params("OK", () => ConfirmAgreementIfNeeded(onComplete)),
                       null,
                       null,
                       null,
                       true,
                       false)
            );
        }
        else
        {
            onComplete.Call();
        }
    }
    #endregion

    #region グーグルプラス
    public void GooglePlusSignin()
    {
        GooglePlusSignin(null);
    }

    public void GooglePlusSignin(Action onComplete)
    {
        DebugScreen.Log(name + "#GooglePlusSignin -in-",false);

        HideGooglePlusButton();

        // isSuccess is not checked: the buttons are updated and onComplete runs after every
        // attempt.
        GooglePlusManager.instance.Authenticate((isSuccess) =>
        {
            UpdateGooglePlusButton();
            onComplete.Call();
        });
    }

    private void GooglePlusSignout()
    {
        Debug.Log(name + "#GooglePlusSignout -in-");
        GooglePlusManager.instance.SignOut();
        UpdateGooglePlusButton();
    }

    #endregion

    #region アクション

    // ゲームを開始するボタンが押された際の処理。
    public void OnClickTapToStart()
    {
        // The error count is reset on every tap, before the lock is checked.
        Metadata.loginErrorCount = 0;

        if (Metadata.canStartGame)
        {
            Debug.Log(name + "#OnClickTransferButton -in-");

            MigrationManager.instance.MigrateIfNeeded();

            //バージョンチェック
            CallVersion((isSuccess) =>
            {
                // Only the update flag is checked here, not isSuccess.
                if (isShowingUpdateApp)
                {
                    ShowApplicationUpdateWindow();
                    return;
                }

                // 利用規約の確認
                ConfirmAgreementIfNeeded(() =>
                {
                    // ログインページへ遷移
                    ToLoginPage();
                });
            });
        }
        else
        {
            // Example: if the last error was 3 minutes ago, the dialog below is shown. Six minutes
            // after the error, the lock is lifted and the method calls itself once, now taking the
            // canStartGame branch.
            if (Metadata.lastLoginErrorTime.AddMinutes(5) < Beltelio.Util.DateTimeUtil.Now)
            {
                Metadata.canStartGame = true;
                Metadata.loginErrorCount = 0;
                OnClickTapToStart();
            }
            else
            {
                // ログインエラーが出たらしばらく時間を開けてくださいのダイアログを出して入れないようにする。
                SystemMessageManager.OpenDialog(
                     "ログインエラー",
                     "ただいま、ゲームにログイン\nしにくい状況となっております。\n申し訳ありませんが、\n時間をおいてから再度お試しください。",
                     new Button.Params("OK")
                );
            }
        }
    }

    /// <summary>
    /// 引き継ぎボタンが押された際の処理。
    /// </summary>
    public void OnClickTransferButton()
    {
        Debug.Log(name + "#OnClickTransferButton -in-");

        //バージョンチェック
        CallVersion((isSuccess) =>
        {
            // CallVersion is called with ignoreErrorHandle true, so a failed check also lands here
            // with isSuccess false and goes straight to the transfer menu.
            if (ApplicationLogic.instance.hasGameToken && isSuccess)
            {
                var playerCode = string.Empty;
                var gameToken = ApplicationLogic.instance.gameToken;

                // The login sends an empty player code with the stored game token; the transfer
                // menu opens whether it succeeds or fails.
                SystemService.New().Login(
                    playerCode,
                    gameToken,
                    Config.platformCode,
                    Config.version,
                    response =>
                        {
                            this.ChangePageSceneWithPageBlackOut<TransferMenuPageScene>(null);
                        },
                    errorData =>
                        {
                            this.ChangePageSceneWithPageBlackOut<TransferMenuPageScene>(null);
                        }
                    );
            }
            else
            {
                this.ChangePageSceneWithPageBlackOut<TransferMenuPageScene>(null);
            }
        }, true);
    }

    /// <summary>
    /// Googleサインインボタンが押された際の処理。
    /// </summary>
    public void OnClickGooglePlusSigninButton()
    {
        Debug.Log(name + "#OnClickGooglePlusSigninButton -in-");
        GooglePlusSignin();
    }

    /// <summary>
    /// Googleサインアウトボタンが押された際の処理。
    /// </summary>
    public void OnClickGooglePlusSignoutButton()
    {
        Debug.Log(name + "#OnClickGooglePlusSignoutButton -in-");
        GooglePlusSignout();
    }

    /// <summary>
    /// Wikiボタンが押された際の処理。
    /// </summary>
    public void OnClickWikiButton()
    {
        Debug.Log(name + "#OnClickWikiButton -in-");
        LinkHelper.OpenWiki();
    }

    #endregion
}
