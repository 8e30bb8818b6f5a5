/*
 * Hosts an in-game web view page. The static Show methods store the page settings (URL, title,
 * bottom margin, button area, wiki flag) in static fields. They then either switch to this page
 * scene or, if it is already current, restart it. StartScene reads those fields to set up the
 * panel, and its deferred callback loads the URL through the WebViewManager singleton. Leaving the
 * page hides the web view and, if the app resumed from a pause in the meantime, sends a ping to
 * the server.
 */
using Beltelio;
using System;
using Niku.Service;
using Niku.Models.Data.Response;
using UnityEngine;

public class WebViewPageScene : PageSceneRoot
{
    [SerializeField]
    private WebViewPanel fullScreenWebViewPanel = null;

    [SerializeField]
    private WebViewPanel webViewPanel = null;

    [SerializeField]
    private GameObject bottomAncchor = null;

    [SerializeField]
    private GameObject helpPageButton = null;

    [SerializeField]
    private UILabel announcement = null;

    [SerializeField]
    private GameObject backButton = null;

    [SerializeField]
    private GameObject forwardButton = null;

    [SerializeField]
    private GameObject browserButton = null;

    /// <summary>
    /// These fields are static because Show sets them before the scene instance starts; StartScene
    /// and the property getters read them afterwards.
    /// </summary>
    private static bool isShowPageHeaderTitle;

    private static string pageHeaderTitle = string.Empty;

    private static bool hasButton;

    private static int currentBottomDistance;

    /// <summary>
    /// This is set true when the app resumes from a pause and set false by StartScene, so TermAsync
    /// pings only when a resume happened while this page was up.
    /// </summary>
    private static bool isNeedToPing;

    /// <summary>
    /// One-shot flag set by ShowGoogleTransferDataHelp before calling Show. It makes the next load
    /// use no delay and is reset right after that load.
    /// </summary>
    private static bool isChildUrl;

    private static bool isWikiLink;


    private static string pageUrl = string.Empty;

    private static bool isShowCommonUI = true;

    public override bool isShowCommonScene
    {
        get
        {
            return isShowCommonUI;
        }
    }

    public override string pageCode
    {
        get
        {
            return "-";
        }
    }

    public override string pageTitle
    {
        get
        {
            return isShowPageHeaderTitle ? pageHeaderTitle : string.Empty;
        }
    }

    /// <summary>
    /// This always returns the full-screen panel, so StartScene keeps webViewPanel deactivated.
    /// </summary>
    private WebViewPanel currentWebViewPanel
    {
        get
        {
            return fullScreenWebViewPanel;
        }
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        isNeedToPing = !pauseStatus;
    }

    public static void Show(string title, string url, bool showCommonUI = false, bool showPageHeaderTitle = false, bool buttonInformation = false, int defaultBottomDistanceY = 75, bool isWiki = false)
    {
        // The wiki flag is recorded even when the link opens externally, and StartScene later uses
        // it to decide whether the browser button shows.
        isWikiLink = isWiki;

        // 設定が有効ならウィキは外部ブラウザで開く
        if (SettingsManager.instance.wikiBrowserEnable && isWiki)
        {
            LinkHelper.OpenLink(url, null, null);
            return;
        }
        
        DebugScreen.Log("WebViewPageScene#Show url=" + url);

        // hasButton simply ends up equal to buttonInformation.
        if (buttonInformation)
        {
            hasButton = buttonInformation;
        }
        else
        {
            hasButton = false;
        }

        currentBottomDistance = defaultBottomDistanceY;

        pageUrl = url;

        isShowCommonUI = showCommonUI;

        isShowPageHeaderTitle = showPageHeaderTitle;

        pageHeaderTitle = title;

        // The check compares scene names. When this page is already current, it restarts in place
        // so the new static settings apply, and the header title is reloaded.
        if (SceneRoot.sceneManager.currentPageScene.name != typeof(WebViewPageScene).Name)
        {
            SceneRoot.sceneManager.currentPageScene.ChangePageSceneWithPageBlackOut<WebViewPageScene>();
        }
        else
        {
            SceneRoot.sceneManager.currentPageScene.StartScene();
            CommonScene.instance.ReloadPageTitle();
        }
    }

    public static void ShowAgreement(bool showCommonUI = false)
    {
        Show("利用規約", Config.WebBaseUrl + "agreement_message", showCommonUI);
    }

    public static void ShowCredit(bool showCommonUI = false)
    {
        Show("クレジット", Config.WebBaseUrl + "credit", showCommonUI);
    }

    public static void ShowSettlement()
    {
        Show("資金決済法に基づく表記", Config.WebBaseUrl + "settlement");
    }

    public static void ShowGachaRate(int gachaId)
    {
        string url = Config.GameServerUrl + "web/gacha_rate";
        // A gachaId of 0 adds no query; for example, 12 gives "web/gacha_rate?gacha_id=12".
        url += (gachaId != 0 ? ("?gacha_id=" + gachaId) : string.Empty);
        Show("出現超人一覧", url);
    }

    public static void ShowTokushou()
    {
        string url = Config.isIOS ? "https://publisher.example/ebiz/app/app_ebiz_ios_ja.html" : "http://publisher.example/ebiz/app/app_ebiz_android_ja.html";
        Show("特定商取引法に基づく表記", url);
    }

    public static void ShowPrivacyPolicy()
    {
        string url = Config.isIOS ? "https://publisher.example/privacy/app/app_pp_ios_ja.html" : "http://publisher.example/privacy/app/app_pp_android_ja.html";
        Show("プライバシーポリシー", url);
    }

    public static void ShowHelp()
    {
        Show("ヘルプ", Config.WebBaseUrl + "help");
    }

    public static void ShowGoogleTransferDataHelp()
    {
        isChildUrl = true;
        Show("注意項目の確認", Config.WebBaseUrl + "help#title15");
    }

    public static void ShowBeforeInquiry()
    {
        // This leaves the common UI and header title off, reserves the bottom button area, and
        // sets the bottom distance to 475 instead of 75.
        Show("お問い合わせの前に", Config.WebBaseUrl + "inquiry", false, false, true, 475);
    }
    public override void BackPageScene()
    {
		Singleton<WebViewManager>.Instance.Hide();
        base.BackPageScene();
    }

    public override void OnPressBackKey()
    {
        this.BackPageScene();
    }

	public override void StartScene()
    {
        // The flag is cleared on every start, so only a pause resumed during this visit triggers
        // the ping on exit.
        isNeedToPing = false;

        browserButton.SetActive(isWikiLink);

        Singleton<WebViewManager>.Instance.BackButton = backButton;
        Singleton<WebViewManager>.Instance.ForwardButton = forwardButton;

        if (LoginManager.isLoggedIn)
        {
            PanelMissionHelper.RequestPanelMissionAchieve(19);
        }

        // The manager is reset before the panel layout and URL load that follow.
        Singleton<WebViewManager>.Instance.Reset();

        fullScreenWebViewPanel.gameObject.SetActive(this.currentWebViewPanel == fullScreenWebViewPanel);
        webViewPanel.gameObject.SetActive(this.currentWebViewPanel == webViewPanel);

        #region Async

        // The bottom anchor, web view margin and URL load all happen in a callback passed to
        // WaitForEndOfFrameAndCall.
        StartCoroutine(WaitForEndOfFrameAndCall(()=>
        {
            if (hasButton)
            {
                // 下にボタンがある場合、そのボタンの余白を取る
                bottomAncchor.SetActive(true);
            }
            else
            {
                bottomAncchor.SetActive(false);
            }

            // WebView が使う領域の調整
            UIWidget widget = this.currentWebViewPanel.webViewArea;
            // The bottom anchor offset takes the distance from Show (75 by default), and
            // UpdateAnchors applies it before the margin is handed to the manager.
            widget.bottomAnchor.absolute = currentBottomDistance;
            widget.UpdateAnchors();
            
            Singleton<WebViewManager>.Instance.SetMargin(this.currentWebViewPanel.webViewArea);

            float loadInterval = 1.0f;
            // URLs containing these substrings get a 4.5 s load interval instead of 1 s; a child
            // URL overrides either value to 0.
            if (pageUrl.IndexOf(@"bit.ly") >= 0 || pageUrl.IndexOf("gamematome") >= 0)
            {
                loadInterval = 4.5f;
            }

            loadInterval = isChildUrl ? 0.0f : loadInterval;

            Singleton<WebViewManager>.Instance.LoadUrl(pageUrl, loadInterval);
            isChildUrl = false;
        }, 1));

        // On the launch group scene the help button and the announcement label are hidden.
        bool isNotLaunchScene = SceneRoot.sceneManager.currentGroupScene.name != typeof(LaunchGroupScene).Name;

        helpPageButton.SetActive(isNotLaunchScene);
        announcement.gameObject.SetActive(isNotLaunchScene);

        #endregion

        base.StartScene();
    }

    public override void TermAsync(Action onComplete)
    {
        // The ping's response is ignored, and base termination goes ahead without waiting for it.
        if (isNeedToPing)
        {
            SystemServiceGenerated.New().Ping(delegate(PingResponse response)
            {
                return;  
            });
        }
        
        Singleton<WebViewManager>.Instance.Hide();
        base.TermAsync(onComplete);
    }

    public void OnClickClose()
    {
        BackPageScene();
    }

    public void OnClickBackButton()
    {
        Singleton<WebViewManager>.Instance.BackPage();
    }

    public void OnClickForwardButton()
    {
        Singleton<WebViewManager>.Instance.ForwordPage();
    }

    public void OnClickOpenBrowser()
    {
        Singleton<WebViewManager>.Instance.OpenBrowser();
    }

    public void OnClickInquiry()
    {
        if (ApplicationLogic.instance.hasSession)
        {
            // The reference code is the string hash of the player code plus the current UTC time,
            // written as 8 uppercase hex digits. It tags the sent log files; one callback puts it
            // in the contact mail and the other sends the mail empty.
            string loginString = ApplicationLogic.instance.playerCode + DateTime.UtcNow.ToString();
            string referenceCode = loginString.GetHashCode().ToString("X8");

            BattleLogger.SendLogFiles(() => MailHelper.SendMailToContact("Reference Code: " + referenceCode), () => MailHelper.SendMailToContact(string.Empty), referenceCode);
        }
        else
        {
            MailHelper.SendMailToContact(string.Empty);
        }
    }

    public void OnClickHelp()
    {
        // Hides the current web view before Show restarts or switches this page to the help URL.
        Singleton<WebViewManager>.Instance.Hide();
        ShowHelp();
    }
}
