/*
 * Runs the startup sequence before the title screen. A one-second wait leads into a resource check
 * started as a coroutine, which records the asset version data, loads resources while showing
 * progress, and marks the assets installed. FixedUpdate drives an enum state machine, and
 * CheckResource moves it to EXIT once loading is done, which then requests SeqTitle. The logo
 * states fade each sprite name in LogoNameList in and out. The licence-related fields hold
 * response values and keys.
 */
using Beltelio;
using UnityEngine;
using Niku;
using System.Collections;
using System.Collections.Generic;

public class SeqLogo : UIBase
{
    public TextAsset ServiceBinder;

    /// <summary>
    /// LICENSED has no initializer, so it is 0; the other codes are set explicitly.
    /// </summary>
    public static int LICENSED;
    public static int NOT_LICENSED = 1;
    public static int LICENSED_OLD_KEY = 2;
    public static int ERROR_NOT_MARKET_MANAGED = 3;
    public static int ERROR_SERVER_FAILURE = 4;
    public static int ERROR_OVER_QUOTA = 5;
    public static int ERROR_CONTACTING_SERVER = 257;
    public static int ERROR_INVALID_PACKAGE_NAME = 258;
    public static int ERROR_NON_MATCHING_UID = 259;

    private string m_PublicKey_Modulus_Base64;

    private string m_PublicKey_Exponent_Base64;

    private AndroidJavaObject m_Activity;

    private AndroidJavaObject m_LVLCheckType;

    private string m_PackageName;

    private int m_Nonce;

    private string m_ResponseCode_Received;

    private string m_PackageName_Received;

    private int m_Nonce_Received;

    private int m_VersionCode_Received;

    private string m_UserID_Received;

    private string m_Timestamp_Received;

    private int m_MaxRetry_Received;

    private string m_LicenceValidityTimestamp_Received;

    private string m_GracePeriodTimestamp_Received;

    private string m_UpdateTimestamp_Received;

    private string m_FileName1_Received;

    private string m_FileName2_Received;

    private int m_FileSize1_Received;

    private int m_FileSize2_Received;

    // 表示用スプライト
    private string[] LogoNameList = new string[]{
        "GARRIREX_logo"
    };


    private enum NIKU_STATE
    {
        NONE,
        INIT,
        DEBWAIT,
        FADEIN,
        EXEC,
        FADEOUT,
        AUTH,
        RESOURCE_START,
        RESOURCE_ACTIVE,
        EXIT,
        ERROR,
        TREM,
    }

    private NIKU_STATE State;

    private float _DebWaitCnt;

    UISprite _LogoSprite;
    int _LogoDispCnt;
    float _LogoWaitTime;

    public SeqLogo() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        Initialized = false;

        State = NIKU_STATE.NONE;

        // ロゴ文字
        _LogoSprite = null;
        _LogoDispCnt = 0;
        _LogoWaitTime = 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Start()
    {
        // Start runs the same setup as OnOpenUI, so the state machine can begin counting even if
        // OnOpenUI has not run yet.
        Initialized = Initialize();

        _DebWaitCnt = 0;
        State = NIKU_STATE.DEBWAIT;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (!Initialized)
        {
            return;
        }

        switch (State)
        {
            case NIKU_STATE.DEBWAIT:
                // Boxing a float is never null, so only the accumulated time counts. After one
                // second, this state goes straight to RESOURCE_START.
                if (null != (object)_DebWaitCnt && (_DebWaitCnt += Time.deltaTime) >= 1.0f)
                {
                    State = NIKU_STATE.RESOURCE_START;
                }
                break;
            case NIKU_STATE.FADEIN:
                // Alpha rises by 2 per second, so from 0 it reaches 1 in about 0.5 s. It is then
                // clamped to exactly 1 before the hold state.
                _LogoSprite.spriteName = LogoNameList[_LogoDispCnt];
                _LogoSprite.MakePixelPerfect();
                _LogoSprite.alpha += 2 * Time.deltaTime;
                if (_LogoSprite.alpha >= 1)
                {
                    _LogoSprite.alpha = 1;
                    State = NIKU_STATE.EXEC;
                }
                break;
            case NIKU_STATE.EXEC:
                _LogoWaitTime += Time.deltaTime;
                // The logo stays fully visible for just over one second before fading out.
                if (_LogoWaitTime > 1.0f)
                {
                    _LogoWaitTime = 0.0f;
                    State = NIKU_STATE.FADEOUT;
                }
                break;
            case NIKU_STATE.FADEOUT:
                _LogoSprite.alpha -= 2 * Time.deltaTime;
                if (_LogoSprite.alpha <= 0)
                {
                    // The index advances once alpha reaches 0. With the single name in
                    // LogoNameList, the index becomes 1, which equals Length, so the sequence
                    // moves on to resource loading.
                    _LogoDispCnt++;
                    _LogoSprite.alpha = 0;
                    if (_LogoDispCnt < LogoNameList.Length)
                    {
                        State = NIKU_STATE.FADEIN;
                    }
                    else
                    {
                        State = NIKU_STATE.RESOURCE_START;
                    }
                }
                break;

            case NIKU_STATE.AUTH:

                break;

            case NIKU_STATE.RESOURCE_START:
                // The coroutine is started once, because the state leaves RESOURCE_START straight
                // away. RESOURCE_ACTIVE then idles until CheckResource sets EXIT.
                UIManager.SetCoroutine(CheckResource());
                State = NIKU_STATE.RESOURCE_ACTIVE;
                break;

            case NIKU_STATE.RESOURCE_ACTIVE:

                break;

            case NIKU_STATE.EXIT:
                UIManager.NextScene("SeqTitle", true, true);
                break;

            case NIKU_STATE.ERROR:
                UIManager.NextScene("SeqExit", false, true);
                break;
        }
    }



    public override IEnumerator OnOpenUI()
    {
        State = NIKU_STATE.INIT;

        Show();

        for (int _timeOut = 0; _timeOut < 216000; ++_timeOut)
        {
            Initialized = Initialize();

            if (Initialized)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (!Initialized)
        {
            Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
        }

        _DebWaitCnt = 0;
        State = NIKU_STATE.DEBWAIT;
    }

    private bool Initialize()
    {
        // Returns false while the Layer1/Logo sprite can't be found, so OnOpenUI keeps retrying
        // each fixed update.
        if (!TryGetChildComponent<UISprite>("Layer1/Logo", out _LogoSprite))
        {
            return false;
        }

        return true;
    }

    private IEnumerator CheckResource()
    {
        yield return UIManager.CtrlNowLoading(true, true, true);

        bool version_change = false;

        AuthModel.Instance.LoadVersion();
        _VersionData data = AuthModel.VersionData;
        // If either stored asset version differs from the value written here, both are updated and
        // is_as_installed is cleared. This is saved before loading starts, so an interrupted load
        // leaves the flag false for the next run.
        if (data.all_as_version != 66)
        {
            version_change = true;
            data.all_as_version = 66;
        }
        if (data.menu_as_version != 1)
        {
            version_change = true;
            data.menu_as_version = 1;
        }
        if (version_change)
        {
            data.is_as_installed = false;
        }

        AuthModel.Instance.SaveVersion();

        Coroutine _coroutine = UIManager.SetCoroutine(UIManager.LoadResources());

        // The progress display is used only when a download object is active; otherwise the code
        // just waits for the load coroutine.
        if (null != AssetBundleManagerValnovan.ActiveWWW)
        {
            UIManager.g_cUISystemNowLoading.ShowMainProgress();
            UIManager.g_cUISystemNowLoading.ShowSubProgress();
            UIManager.g_cUISystemNowLoading.ShowMSGProgress();
            UIManager.g_cUISystemNowLoading.UpdateProgressMSG("データを展開しています。");
            UIManager.g_cUISystemNowLoading.UpdateMainProgress(0.0f);
            UIManager.g_cUISystemNowLoading.UpdateSubProgress(0.0f);

            while (true)
            {
                UIManager.g_cUISystemNowLoading.UpdateSubProgress(AssetBundleManagerValnovan.ActiveWWW.progress);

                // The sub bar follows progress each fixed update. The loop ends when progress
                // reaches exactly 1 or an error string appears.
                if (AssetBundleManagerValnovan.ActiveWWW.progress == 1.0f || AssetBundleManagerValnovan.ActiveWWW.error != null)
                {
                    break;
                }

                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // The download finishing does not end the load, so the coroutine itself is awaited
            // before the main bar moves to half.
            yield return _coroutine;

            UIManager.g_cUISystemNowLoading.UpdateMainProgress(0.5f);
            UIManager.g_cUISystemNowLoading.UpdateSubProgress(0.0f);
        }
        else
        {
            yield return _coroutine;
        }

        // The installed flag is set again only after the load coroutine has finished, on both
        // branches.
        AuthModel.VersionData.is_as_installed = true;

        AuthModel.Instance.SaveVersion();

        State = NIKU_STATE.EXIT;
    }

    /// <summary>
    /// This dialog callback quits the application whichever button was pressed.
    /// </summary>
    void ErrorNeedDriveSize(UISystemDialog target, int pressButton)
    {
        Application.Quit();
        target.OnCloseUI();
    }
}
