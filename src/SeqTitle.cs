/*
 * Runs the title screen. OnOpenUI finds the label and shows the build date text, then starts a
 * one-second wait before buttons are accepted. A stage button stores the stage and level and shows
 * the loading screen. After a one-second fade wait, the code resets the time settings and loads
 * SeqBattle. The quit states stop the music, mask the buttons and show loading for a second before
 * SeqExit is requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku;
using Beltelio;

public class SeqTitle : UIBase
{
    private enum TITLE_STS
    {
        NONE,
        INIT,
        DEBWAIT,
        EXEC,
        QUITCHK,
        QUITWAIT,
        STGFADE,
        EXIT,
        CNT
    }

    public enum TTLBOT_ID
    {
        QUIT = -1,

        NONE = 0,

        STAGE01,
        STAGE02,
        STAGE03,
        STAGE04,
        STAGE05,
        STAGE06,
        STAGE07,
        CNT
    }

    private TITLE_STS _TitleSts;

    private float _DebWaitCnt;
    private float _FadeWaitCNT;

    // ビルド日時表示用
    private UILabel _TitleVer;

    public SeqTitle() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _TitleSts = TITLE_STS.NONE;

        Initialized = false;

        // フェード時間
        _FadeWaitCNT = 0.0f;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

    }

    protected override void Start()
    {
        //射出照準の状態を消しておく
        TargetAimManager.Clear();
    }

    protected override void FixedUpdate()
    {
        if (!Initialized)
        {
            return;
        }

        if ((Application.platform == RuntimePlatform.Android) && (Input.GetKeyDown(KeyCode.Escape)))
        {
        }

        switch (_TitleSts)
        {
            case TITLE_STS.INIT:
                break;

            case TITLE_STS.DEBWAIT:
                // Boxing never gives null, so the elapsed time alone ends the wait. Button clicks
                // are ignored until this sets EXEC.
                if (null != (object)_DebWaitCnt && (_DebWaitCnt += Time.deltaTime) >= 1.0f)
                {
                    _DebWaitCnt = 0.0f;

                    _TitleSts = TITLE_STS.EXEC;
                }
                break;

            case TITLE_STS.EXEC:

                break;

            case TITLE_STS.STGFADE:
                if (null != (object)_FadeWaitCNT && (_FadeWaitCNT += Time.deltaTime) >= 1.0f)
                {
                    // Time scale and the fixed step are reset here before the battle scene loads.
                    // Moving to EXIT afterwards makes sure NextScene is requested only once.
                    Time.timeScale = 1.0f;
                    Time.fixedDeltaTime = 0.0234375f;
                    AuthModel.PlayData.btl_boot_mode = 1;
                    UIManager.NextScene("SeqBattle", false, true);

                    _TitleSts = TITLE_STS.EXIT;
                }
                break;

            case TITLE_STS.QUITCHK:
                // This state does its setup in a single pass, then reuses _DebWaitCnt for a
                // one-second wait in QUITWAIT.
                _DebWaitCnt = 0;
                SoundManagerUI.Instance.StopBGM();
                UIManager.ButtonMask(true);
                UIManager.CtrlNowLoading(true, true, true);
                _TitleSts = TITLE_STS.QUITWAIT;
                break;

            case TITLE_STS.QUITWAIT:
                if (null != (object)_DebWaitCnt && (_DebWaitCnt += Time.deltaTime) >= 1.0f)
                {
                    _TitleSts = TITLE_STS.EXIT;
                    UIManager.NextScene("SeqExit", false, true);
                }
                break;

            case TITLE_STS.EXIT:
                break;
        }
    }

    public override IEnumerator OnOpenUI()
    {
        _TitleSts = TITLE_STS.INIT;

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
        _TitleSts = TITLE_STS.DEBWAIT;
    }

    private bool Initialize()
    {
        // The label lookup is cached, so a retry after a failure searches again only while the
        // label is still missing.
        if (null == _TitleVer)
        {
            if (!TryGetChildComponent<UILabel>("Layer1/titlever", out _TitleVer))
            {
                return false;
            }
        }

        var tObj = GameObject.Instantiate((Object)Resources.Load("Version/BuildDateTime")) as TextAsset;

        _TitleVer.text = tObj.text;

        return true;
    }

    private void _StartBattle(int stgno)
    {
        // Level is always reset to 1, and _FadeWaitCNT is zeroed so the STGFADE wait lasts a full
        // second.
        AuthModel.PlayData.stage = stgno;
        AuthModel.PlayData.level = 1;
        _FadeWaitCNT = 0.0f;

        UIManager.ShowNowLoading();

        _TitleSts = TITLE_STS.STGFADE;
    }

    private void _QuitGame()
    {
    }

    void OnClickStartButton(int index)
    {
        if (TITLE_STS.EXEC != _TitleSts)
        {
            return;
        }

        // NONE is 0, so STAGE01 is 1. Any other index goes to _StartBattle as the stage number
        // itself; for example, index 3 (STAGE03) starts stage 3.
        switch ((TTLBOT_ID)index)
        {
            case TTLBOT_ID.NONE:
                // なんもなし、エラー
                break;

            case TTLBOT_ID.QUIT:
                _QuitGame();
                break;

            default:
                _StartBattle((int)index);
                break;
        }
    }


}
