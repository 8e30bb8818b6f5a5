/*
 * Base for scene roots used after login, setting up process-wide services and routing device
 * input. Awake marks the scene loaded, extends caching, adjusts old iOS audio, sends a launch
 * event on first sign-in, starts push registration unless disabled and hooks group scene changes
 * to switch music. Init tags the crash reporter with server, build and debug values, and
 * OnApplicationPause sends a resume event and ping on return and resets stamina notifications on
 * leaving. Update polls Escape and passes a throttled back press to the exit dialog, the open
 * window or the current page depending on loading and shield state. In debug builds, logged errors
 * are forwarded to a remote channel at most once per 15 seconds.
 */
using UnityEngine;
using Niku.Service;
using GooglePlayGames.OurUtils;
using GooglePlayGames;

/// <summary>
/// ログイン後にシーンに掛かるのための基底クラス
/// シーンをロードした時に行わなければならない処理を行う
/// </summary>
public class BaseScene : SceneRoot
{
    /// <summary>
    /// Set in Awake; OnApplicationPause checks it before touching any manager.
    /// </summary>
    public static bool isLoaded
    {
        get { return _isLoaded; }
    }

    public static bool isPlaying { get; private set; }

    public static bool isPlayFromBaseScene{
        get { return _isPlayFromBaseScene; }
        set { _isPlayFromBaseScene = value; }
    }

    /// <summary>
    /// True only when all eight managers are non-null; OnApplicationPause checks it before
    /// isInitialSceneLoaded and shouldSendPing dereference them.
    /// </summary>
    protected static bool isManagersLoaded
    {
        get
        {
            bool isLoadedManagers = sceneManager != null
            && shieldManager != null
            && loadingManager != null
            && masterDataManager != null
            && playerDataManager != null
            && sectionDataManager != null
            && assetBundleManager != null
            && myPageApiManager != null;

            return isLoadedManagers;
        }
    }

    protected static bool isInitialSceneLoaded
    {
        get { return sceneManager.isInitialSceneLoaded; }
    }

    /// <summary>
    /// No ping while any loading shield is up, while in the launch group scene, or while on the
    /// game, PvP or web view pages.
    /// </summary>
    protected static bool shouldSendPing
    {
        get
        {
            bool shouldSendPing = !loadingManager.isEnableAnyShiled
                && sceneManager.currentGroupScene.name != typeof(LaunchGroupScene).Name
                && sceneManager.currentPageScene.name != typeof(GamePageScene).Name
                && sceneManager.currentPageScene.name != typeof(PvpPageScene).Name
                && sceneManager.currentPageScene.name != typeof(WebViewPageScene).Name
            ;
            return shouldSendPing;
        }
    }

    public override void Awake()
    {
        base.Awake();

        _isLoaded = true;

        Caching.expirationDelay = 4320000;  // キャッシュの最大保存日数を伸ばす 50日

        PlayGamesHelperObject.CreateObject();

        if (Application.platform == RuntimePlatform.IPhonePlayer
            && IOSConfigHelper.GetIOSVersionFloat() < 7.0f
        )
        {
            AudioConfiguration config = AudioSettings.GetConfiguration();
            config.sampleRate = 44100;
            AudioSettings.Reset(config);
        }

        if (GooglePlusManager.instance.firstTimeSignIn)
        {
            MobageAdEventSender.SendLaunchEventWithFox();
        }

        if (!Config.disablePush)
        {
            InitPushNotification();
        }

        LocalNotificationManager.ClearAllReceivedNotifications();

        Input.multiTouchEnabled = false;

        // Music for the next group scene is chosen when the change starts, in
        // OnStartChangeGroupScene.
        sceneManager.onStartChangeGroupScene += OnStartChangeGroupScene;
        
        Beltelio.Util.TextFileUtil.Touch();
        // Starts the error throttle window at launch, so errors within the first 15 seconds are
        // not forwarded.
        lastSlackSendTime = System.DateTime.Now;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Subscribed and removed in matching enable and disable calls, both gated by
        // Config.isDebug, so the error forwarder runs only in debug builds.
        if (Config.isDebug) Application.logMessageReceived += HandleLog;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (Config.isDebug) Application.logMessageReceived -= HandleLog;
    }
    
    private static bool _isLoaded = false;
    private static bool _isPlayFromBaseScene = true;
    private static System.DateTime lastSlackSendTime = System.DateTime.MinValue;
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error)
        {
            // Only errors are forwarded, with a fixed message and the stack trace. After a send at
            // t = 0 s, an error at 10 s is dropped and one at 20 s is sent and restarts the
            // window.
            if ((System.DateTime.Now - lastSlackSendTime).TotalSeconds < 15) {
                return;
            }
            DebugStaticCoroutine.DoCoroutine(NPHelper.Send("Unity Debug環境でエラー出てるよ", stackTrace));
            lastSlackSendTime = System.DateTime.Now;
        }
    }

    public override void Init()
    {
        base.Init();
        
        // Failures in the crash reporter setup are logged so they do not propagate out of Init.
        try
        {
            InitCrittercismBasicInfo();
        }
        catch(System.Exception aException)
        {
            Debug.LogError(aException.ToString());
        }
    }

    //onLoadWebviewでやろうと思ったけど、ログイン前の解析有効化処理ができないので、それのための関数と言ったところ
    private void InitCrittercismBasicInfo()
    {
        // Tags reports with the user name and with the server URL, build time and debug flag, both
        // as breadcrumbs and as key values, and makes unhandled exceptions count as crashes.
        string aUserName = ApplicationLogic.instance.crittercismUsername;
        Crittercism.SetUsername(aUserName);
        Crittercism.SetLogUnhandledExceptionAsCrash(true);

        Crittercism.LeaveBreadcrumb(string.Format("{0}: {1}", "ServerAddress", Config.GameServerUrl));
        Crittercism.LeaveBreadcrumb(string.Format("{0}: {1}", "BuildDate", Config.buildDataTime));
        Crittercism.LeaveBreadcrumb(string.Format("{0}: {1}", "IsDebug", Config.isDebug.ToString()));

        Crittercism.SetValue("ServerAddress", Config.GameServerUrl);
        Crittercism.SetValue("BuildDate", Config.buildDataTime);
        Crittercism.SetValue("IsDebug", Config.isDebug.ToString());
    }

    public void OnApplicationPause(bool paused)
    {
        // isManagersLoaded comes before isInitialSceneLoaded because the latter dereferences
        // sceneManager. Notification handling and URL scheme forwarding below run on every call
        // regardless.
        if (isLoaded
            && isManagersLoaded
            && !paused
            && isInitialSceneLoaded
        )
        {
            MobageAdEventSender.SendResumeEvent();

            if ( shouldSendPing )
            {
                var aService = SystemServiceGenerated.New();
                // The ping's response is ignored; the call only contacts the server.
                aService.Ping( (_) => { });
            }
        }

        // Going to the background re-arms the stamina local notification; coming back clears
        // notifications already received.
        if (paused)
        {
            LocalNotificationHelper.ResetStaminaLocalPushNotification();
        }
        else
        {
            LocalNotificationManager.ClearAllReceivedNotifications();
        }

        URLSchemeProcessor.OnApplicationPause(paused);
    }

    private void InitPushNotification()
    {
        DebugScreen.Log("#PushNotification.Initialize");
        PushNotification.Initialize();
        
        // Listeners are added before Register so the token callback is in place when registration
        // answers.
        DebugScreen.Log("#PushNotification.AddOnRegisterListener");
        PushNotification.AddOnRegisterListener(OnPushNotificationRegistered);
        PushNotification.AddOnMessageListener(OnPushMessageReceived);

        DebugScreen.Log("#PushNotification.Register");
        RegisterPushNotification();
    }

    /// <summary>
    /// プッシュ通知利用許可
    /// </summary>
    private void RegisterPushNotification()
    {
        // Platforms other than Android register with an empty sender id.
        var aGcmSenderId = string.Empty;

        // GCM送信者IDの登録(ユーザに通知が届く際の送信者のアドレス指定らしい)
        // 登録しないと、プッシュの通知を受けれない
        // @see http://gihyo.jp/dev/serial/01/android_advanced/10?page=1#h3_signup
        if (Application.platform == RuntimePlatform.Android)
        {
            aGcmSenderId = Config.GoogleApiApplicationId;
        }
        
        PushNotification.Register(aGcmSenderId);
        PushNotification.notificationEnabled = SettingsManager.instance.notificationEnable;
    }
    /// <summary>
    /// Stays null until registration reports a token; LoginManager.CallSaveToken sends it only when
    /// it is non-null and non-empty.
    /// </summary>
    public static string pushToken = null;

    private void OnStartChangeGroupScene(System.Type groupSceneType)
    {
        // A throwaway instance of the incoming group scene type is created only to read its music
        // setting; a type that is not a GroupSceneRoot leaves the music untouched.
        var aInstance = System.Activator.CreateInstance(groupSceneType) as GroupSceneRoot;
        if (aInstance == null)
        {
            return;
        }

        var bgm = aInstance.bgmSetting;
        // None stops the music, NoChange keeps the current track, and any other id fades to that
        // track using the scene's fade type and duration.
        switch (bgm.bgmId)
        {
            case BgmId.None:
                Beltelio.Singleton<SoundManagerUI>.Instance.StopBGM();
                break;
            case BgmId.NoChange:
                break;
            default:
                Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(bgm.bgmId, bgm.crossFadeType, bgm.fadeDuration);
                break;
        }
    }

    public void OnPushNotificationRegistered(string token)
    {
        pushToken = token;
    }

    public void OnPushMessageReceived(string message)
    {
        // OSの通知に表示するだけで、ゲーム内部には反映しない
    }

    public void Update()
    {
        isPlaying = Application.isPlaying;

        // pressKey
        if (Input.GetKey(KeyCode.Escape))
        {
            // GetKey is true on every frame the key is held, so the throttle in OnPressBackKey is
            // what limits handling to one press per half second.
            OnPressBackKey();
        }
    }

    private bool isNoShieldAndLoading
    {
        get
        {
            var isNoShieldAndLoading = !shieldManager.isEnableAnyShieldExcludeWindowBack && !loadingManager.isEnableAnyShiled;
            return isNoShieldAndLoading;
        }
    }

    private float lastBackPressedTime;
    private void OnPressBackKey()
    {
        // isThrottled is true when more than 0.5 s have passed since the last accepted press; such
        // a press is accepted and its time recorded, any other is dropped. After a press accepted
        // at 10.0 s, one at 10.3 s is dropped and one at 10.6 s goes through.
        var isThrottled = lastBackPressedTime + 0.5f < Time.realtimeSinceStartup;
        if (isThrottled)
        {
            lastBackPressedTime = Time.realtimeSinceStartup;
        }
        else
        {
            return;
        }

        // Long loading and the download page always get the exit dialog, even under shields.
        // Otherwise back is ignored while a loading shield or any shield other than the window
        // back shield is up; it goes to the open window when the window back shield is on, else to
        // the current page.
        if (isExceptionalCase)
        {
            SystemHelper.ShowConfirmExitWindow();
        }
        else if(isNoShieldAndLoading)
        {
            if (!shieldManager.isEnableWindowBackShield)
            {
                sceneManager.currentPageScene.OnPressBackKey();
            }
            else if (sceneManager.currentWindowScene != null)
            {
                sceneManager.currentWindowScene.OnPressBackKey();
            }
        }
    }

    private bool isExceptionalCase
    {
        get
        {
            var isExceptionalCase = loadingManager.isEnableLongLoading
                || sceneManager.currentPageScene.name == typeof(AssetBundleDownloadPageScene).Name
            ;

            return isExceptionalCase;
        }
    }
}
