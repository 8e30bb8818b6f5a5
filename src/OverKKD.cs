/*
 * Runs a one-shot gauge-filling overlay during battle, driven by a state machine in Update that
 * starts only after OnOpenUI has initialized the object. In the solo path, the player's drag
 * movements fill a gauge sprite. Each band of the fill raises the shake strength and changes the
 * flame effects. When RingMeat reports FINISH, CheckKKD combines the fill with the battle's result
 * flag to pick success or failure. In the co-op path, the screen waits for
 * AuthModel.PlayData.over_kkdsts to report the outcome. Coroutines run the visuals and signal back
 * through GaugeMode. Every path ends in EXIT, which writes status 1, turns off the ball fire and
 * destroys the object.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Beltelio;

public class OverKKD : UIBase
{
    /// <summary>
    /// Per-move gauge increment while the fill is at or below 0.8; CheckNikuGauge uses the same
    /// value as a literal.
    /// </summary>
    private const float GAUGE_SLIDE_INCREACE = 0.022f;
    /// <summary>
    /// Smaller per-move increment once the fill is above 0.8, so the last stretch fills more
    /// slowly.
    /// </summary>
    private const float GAUGE_SLIDE_INCREACE2 = 0.014f;
    /// <summary>
    /// Starting wait between shake steps in _KKDBoundEffect; the constructor copies it into
    /// BoundGulWait.
    /// </summary>
    private const float BOUNDGUL_WAIT = 0.033333335f;
    /// <summary>
    /// Shorter shake wait; CheckNikuGauge writes this same value into BoundGulWait once the fill
    /// reaches 0.8.
    /// </summary>
    private const float BOUNDGUL_WAIT2 = 0.022222223f;
    /// <summary>
    /// Gate for Update. It stays false until OnOpenUI's Initialize call succeeds, so no state runs
    /// before then.
    /// </summary>
    private bool _OverKKDInit;
    private Transform _Transform;
    /// <summary>
    /// Current state of the Update state machine; Awake sets it to INIT.
    /// </summary>
    private OVERKKD_CONF_STS _OverKKDConf;
    [SerializeField]
    private UIPanel OverKKDPanel;
    [SerializeField]
    private GameObject KKDGaugeWindowObj;
    [SerializeField]
    private GameObject KKDGaugeBgObject;
    [SerializeField]
    private UISprite KKDGaugeFrameSprite;
    [SerializeField]
    private UISprite KKDGaugeFrameBgSprite;
    [SerializeField]
    private UISprite KKDGaugeSprite;
    [SerializeField]
    private UISprite KKDGaugeWhiteSprite;
    [SerializeField]
    private UISprite KKDSwipeTextSprite;
    [SerializeField]
    private GameObject KKDWidowObj;
    [SerializeField]
    private KKDSuccessAnimation KKDSuccessAnim;
    [SerializeField]
    private UISprite KKDSwipeHandSprite;
    [SerializeField]
    private Transform KKDSwipeHandTrans;
    [SerializeField]
    private GameObject[] KKDFireFlame1Obj;
    [SerializeField]
    private GameObject[] KKDFireFlame2Obj;
    [SerializeField]
    private GameObject[] KKDFaildSmokeObj;
    [SerializeField]
    private UISprite KKDGrowEffectSprite;
    [SerializeField]
    private Transform KKDGrowEffectTrans;
    [SerializeField]
    private UISprite KKDWhiteBackSprite;
    [SerializeField]
    private GameObject KKDWaitHost;
    /// <summary>
    /// The four player balls, fetched by index from SeqBattle in the INIT state and used by every
    /// later state.
    /// </summary>
    private ChrBall[] PlayerChrBall;
    /// <summary>
    /// Set on the first detected drag, or forced in the resume and failure paths. It stops the
    /// SwipeHand hint loop and keeps the first-touch flame from starting twice.
    /// </summary>
    private bool FirstTouchFlg;
    /// <summary>
    /// Keeps GaugeBlinkWhiteSprite looping; clearing it ends the loop after the current pulse.
    /// </summary>
    private bool BlinkGaugeFlg;
    /// <summary>
    /// Current fill band. It also signals between coroutines and states: MAX lets WAIT proceed, and
    /// END lets EXIT destroy the object.
    /// </summary>
    private GAUGEGROW_MODE GaugeMode;
    /// <summary>
    /// Band from the previous CheckNikuGauge call, so a flame change starts only when the band
    /// actually changes.
    /// </summary>
    private GAUGEGROW_MODE OldGaugeMode;
    private FLICKCHECK FlickCheckX;
    private FLICKCHECK FlickCheckY;
    /// <summary>
    /// Final scale of the grow effect in _KKDGaugeWhiteOut, which grows from (0,0,1) up to this.
    /// </summary>
    private readonly Vector3 KKD_GROW_SCALE;
    private Vector2 NowTouchPos;
    private Vector2 OldTouchPos;
    /// <summary>
    /// Keeps the _KKDBoundEffect shake loop running; clearing it makes the loop restore
    /// BoundInitPos.
    /// </summary>
    private bool BoundFlg;
    /// <summary>
    /// Shake strength, read again on every loop pass, so CheckNikuGauge can raise it while the
    /// shake is already running.
    /// </summary>
    private float BoundValue;
    private float BoundGulWait;
    private Vector3 BoundInitPos;
    /// <summary>
    /// Ensures the second-shock-wave fire burst in KKD_SUCCESS happens only once per entry into
    /// that state.
    /// </summary>
    private bool BallFireFlg;

    public OverKKD()
    {
        KKD_GROW_SCALE = new Vector3(30f, 30f, 1f);
        NowTouchPos = Vector2.zero;
        OldTouchPos = Vector2.zero;
        BoundGulWait = BOUNDGUL_WAIT;
        BoundInitPos = Vector3.zero;
    }

    /// <summary>
    /// Caches the transform and puts the state machine back to its uninitialized INIT state, so
    /// Update does nothing until OnOpenUI runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _Transform = base.transform;
        _OverKKDInit = false;
        _OverKKDConf = OVERKKD_CONF_STS.INIT;
    }

    /// <summary>
    /// Overrides the base Start with an empty body; base.Start is not called.
    /// </summary>
    protected override void Start()
    {
    }

    /// <summary>
    /// Steps the state machine once per frame. Most transitions wait on values set elsewhere:
    /// RingMeat's meat type, AuthModel.PlayData.over_kkdsts (the raw numbers match
    /// AuthModelOverKKDStatus), GaugeMode written by coroutines, and KKDSuccessAnim's flags.
    /// </summary>
    private void Update()
    {
        if (!_OverKKDInit)
        {
            return;
        }
        switch (_OverKKDConf)
        {
            case OVERKKD_CONF_STS.INIT:
                // The fixed count of four matches the four indices requested from
                // SeqBattle.GetChrBall.
                PlayerChrBall = new ChrBall[4];
                for (int i = 0; i < 4; i++)
                {
                    PlayerChrBall[i] = SeqBattle.GetChrBall(i);
                }
                KKDInit();
                // Status 0 is the solo start. Status 4 goes to the co-op wait. Any other status
                // leaves the state at INIT, so this whole case runs again on the next frame.
                if (AuthModel.PlayData.over_kkdsts == 0)
                {
                    NikuGaugeInit();
                    // Resume with the result already finished: the gauge goes straight to FINISH
                    // without waiting for input. Live balls get a short fire lifetime of 0.2.
                    if (SeqBattle.ChkResumeKKDFinish())
                    {
                        RingMeat.Instance.G_MeatType = RingMeat.MEATTYPE.FINISH;
                        FirstTouchFlg = true;
                        KKDSwipeHandSprite.enabled = false;
                        StartCoroutine(GaugeBlinkWhiteSprite());
                        KKDGaugeWindowObj.SetActive(true);
                        ChrBall[] array = PlayerChrBall;
                        for (int j = 0; j < array.Length; j++)
                        {
                            ChrBall chrBall = array[j];
                            if (!chrBall.chrStatus.IsConsideredDead)
                            {
                                chrBall.G_KKDFireParticle.startLifetime = 0.2f;
                            }
                        }
                    }
                    else if (!SeqBattle.Instance.KKDSuccessFlag && SeqBattle.Instance.G_KKDFixedFlg)
                    {
                        RingMeat.Instance.G_MeatType = RingMeat.MEATTYPE.FINISH;
                        FirstTouchFlg = true;
                        KKDSwipeHandSprite.enabled = false;
                        KKDSwipeTextSprite.enabled = false;
                        KKDGaugeWindowObj.SetActive(true);
                    }
                    else
                    {
                        // Normal start: shows the hand hint and the blinking gauge, and starts
                        // both shakes at strength 0. Both touch positions are seeded with the
                        // current pointer, so the first frame counts as no movement.
                        RingMeat.Instance.G_MeatType = RingMeat.MEATTYPE.KKD;
                        StartCoroutine(SwipeHand());
                        StartCoroutine(GaugeBlinkWhiteSprite());
                        SeqBattle.SetBoundEffectEndless(0f);
                        KKDBoundEffect(0f);
                        NowTouchPos = InputManager.GetMouseNowKKD();
                        OldTouchPos = NowTouchPos;
                        KKDGaugeWindowObj.SetActive(true);
                    }
                    _OverKKDConf = OVERKKD_CONF_STS.GAUGE_START;
                }
                else if (AuthModel.PlayData.over_kkdsts == 4)
                {
                    KKDWaitHost.SetActive(true);
                    _OverKKDConf = OVERKKD_CONF_STS.WAIT_COOP;
                }
                OverKKDPanel.enabled = true;
                SeqBattle.Instance._PlayRoundBGM(true);
                break;
            case OVERKKD_CONF_STS.WAIT:
                // Continues only after the success visuals have set GaugeMode to MAX, or WAIT_COOP
                // has set it directly.
                if ((AuthModel.PlayData.over_kkdsts == 2 || AuthModel.PlayData.over_kkdsts == 6) && GaugeMode == GAUGEGROW_MODE.MAX)
                {
                    // Ends true only if the array is non-empty and no ball is still in
                    // CONF_PCREBIRTH; one rebirthing ball keeps the state in WAIT.
                    bool allBallsReady = false;
                    ChrBall[] playerChrBall = PlayerChrBall;
                    foreach (ChrBall chrBall in playerChrBall)
                    {
                        if (chrBall.GetConf() == ChrBall.CONF_STS.CONF_PCREBIRTH)
                        {
                            allBallsReady = false;
                            break;
                        }
                        allBallsReady = true;
                    }
                    if (allBallsReady)
                    {
                        // Status 2 (solo) returns to GAUGE_START, and status 6 (co-op) returns to
                        // WAIT_COOP. Status 3 written next then leads both to KKD_SUCCESS.
                        _OverKKDConf = ((AuthModel.PlayData.over_kkdsts != 2) ? OVERKKD_CONF_STS.WAIT_COOP : OVERKKD_CONF_STS.GAUGE_START);
                        AuthModel.PlayData.over_kkdsts = 3;
                    }
                }
                break;
            case OVERKKD_CONF_STS.GAUGE_START:
                // While the meat type is EXEC_WAIT, each frame reads the drag. Any type other than
                // EXEC_WAIT or FINISH leaves this state idle.
                if (RingMeat.Instance.G_MeatType == RingMeat.MEATTYPE.EXEC_WAIT)
                {
                    CheckNikuGauge();
                }
                else
                {
                    if (RingMeat.Instance.G_MeatType != RingMeat.MEATTYPE.FINISH)
                    {
                        break;
                    }
                    if (AuthModel.PlayData.over_kkdsts == 0)
                    {
                        SeqBattle.Instance.K_KKDResultDetermined = true;
                        // On a resume after the finish, the earlier success flag is reused instead
                        // of being computed and sent again.
                        if (!SeqBattle.ChkResumeKKDFinish())
                        {
                            // Success needs the battle's isSuccess flag and a fill above 0.5 (see
                            // CheckKKD). The fixed flag and BattleResumeAccess record the result
                            // right away.
                            SeqBattle.Instance.KKDSuccessFlag = CheckKKD(SeqBattle.Instance.KKDResultData.isSuccess);
                            SeqBattle.Instance.G_KKDFixedFlg = true;
                            SeqBattle.BattleResumeAccess();
                        }
                        if (SeqBattle.Instance.KKDSuccessFlag)
                        {
                            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_77, 1f);
                            ChrBall[] array = PlayerChrBall;
                            for (int j = 0; j < array.Length; j++)
                            {
                                ChrBall chrBall = array[j];
                                if (!chrBall.chrStatus.IsConsideredDead)
                                {
                                    chrBall.SetPCRebirth();
                                }
                            }
                            KKDSwipeTextSprite.enabled = false;
                            StartCoroutine(KKDSuccessGaugeFire());
                            // Status 2 plus the MAX mode set by KKDSuccessGaugeFire let WAIT
                            // continue once the rebirths finish.
                            AuthModel.PlayData.over_kkdsts = 2;
                            _OverKKDConf = OVERKKD_CONF_STS.WAIT;
                        }
                        else
                        {
                            ChrBall[] playerChrBall2 = PlayerChrBall;
                            foreach (ChrBall chrBall2 in playerChrBall2)
                            {
                                chrBall2.KKDFireOff(0);
                            }
                            Singleton<SoundManagerUI>.Instance.StopBGM();
                            StartCoroutine(KKDFaild());
                            // KKDFaild sets GaugeMode to END when its fades finish, which lets
                            // EXIT destroy the object.
                            _OverKKDConf = OVERKKD_CONF_STS.EXIT;
                        }
                    }
                    else
                    {
                        // With a status other than 0, this state only waits for status 3 and then
                        // plays the success animation.
                        if (AuthModel.PlayData.over_kkdsts != 3)
                        {
                            break;
                        }
                        BallFireFlg = false;
                        _OverKKDConf = OVERKKD_CONF_STS.KKD_SUCCESS;
                    }
                }
                break;
            case OVERKKD_CONF_STS.WAIT_COOP:
                // Co-op success. A value is drawn from NikuMath.GetRand and discarded. GaugeMode
                // is set to MAX directly so WAIT's gauge check passes without the fill animation.
                if (AuthModel.PlayData.over_kkdsts == 6)
                {
                    NikuMath.GetRand(1000, 0, true);
                    Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_77, 1f);
                    SeqBattle.Instance.KKDSuccessFlag = true;
                    ChrBall[] array = PlayerChrBall;
                    for (int j = 0; j < array.Length; j++)
                    {
                        ChrBall chrBall3 = array[j];
                        if (!chrBall3.chrStatus.IsConsideredDead)
                        {
                            chrBall3.SetPCRebirth();
                        }
                    }
                    KKDWaitHost.SetActive(false);
                    GaugeMode = GAUGEGROW_MODE.MAX;
                    _OverKKDConf = OVERKKD_CONF_STS.WAIT;
                }
                else if (AuthModel.PlayData.over_kkdsts == 7 || AuthModel.PlayData.over_kkdsts == 8)
                {
                    NikuMath.GetRand(1000, 0, true);
                    ChrBall[] playerChrBall3 = PlayerChrBall;
                    foreach (ChrBall chrBall4 in playerChrBall3)
                    {
                        chrBall4.KKDFireOff(0);
                    }
                    Singleton<SoundManagerUI>.Instance.StopBGM();
                    KKDWaitHost.SetActive(false);
                    GaugeMode = GAUGEGROW_MODE.END;
                    _OverKKDConf = OVERKKD_CONF_STS.EXIT;
                }
                else if (AuthModel.PlayData.over_kkdsts == 3)
                {
                    BallFireFlg = false;
                    KKDWidowObj.SetActive(true);
                    KKDSuccessAnim.PlayKKDSecond();
                    _OverKKDConf = OVERKKD_CONF_STS.KKD_SUCCESS;
                }
                break;
            case OVERKKD_CONF_STS.KKD_SUCCESS:
                // KKDSuccesAnimFlg ends the sequence. Until then, the second shock wave fires each
                // live ball once, using BallFireFlg as a latch.
                if (KKDSuccessAnim.KKDSuccesAnimFlg)
                {
                    _OverKKDConf = OVERKKD_CONF_STS.EXIT;
                    GaugeMode = GAUGEGROW_MODE.END;
                }
                else if (KKDSuccessAnim.GetSecondShockWaveFlg() && !BallFireFlg)
                {
                    BallFireFlg = true;
                    ChrBall[] array = PlayerChrBall;
                    foreach (ChrBall chrBall5 in array)
                    {
                        if (!chrBall5.chrStatus.IsConsideredDead)
                        {
                            chrBall5.KKDFireOn();
                            chrBall5.KKDFireOff(0);
                        }
                    }
                }
                break;
            case OVERKKD_CONF_STS.EXIT:
                // Waits for GaugeMode END so that failure fades or success animation finish before
                // teardown. Writing status 1 marks the sequence done.
                if (GaugeMode == GAUGEGROW_MODE.END)
                {
                    RingMeat.Instance.G_MeatType = RingMeat.MEATTYPE.NONE;
                    AuthModel.PlayData.over_kkdsts = 1;
                    ChrBall[] array = PlayerChrBall;
                    foreach (ChrBall chrBall6 in array)
                    {
                        chrBall6.KKDFireOff(1);
                    }
                    Object.Destroy(base.gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// Waits one fixed update and shows the UI, then retries Initialize once per fixed update for
    /// up to 216000 attempts. It logs a warning with the frame count on success, or a failure
    /// warning. Success opens the gate that lets Update run.
    /// </summary>
    public override IEnumerator OnOpenUI()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Show();
        int frame = 0;
        while (frame < 216000)
        {
            _OverKKDInit = Initialize();
            if (_OverKKDInit)
            {
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
            frame++;
        }
        if (!_OverKKDInit)
        {
            Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
        }
        else
        {
            Debug.LogWarning("(" + frame + ")フレームで初期化成功");
        }
    }

    /// <summary>
    /// Centers the overlay horizontally and hides the gauge window and panel; Update's INIT state
    /// shows them again. It always reports success.
    /// </summary>
    private bool Initialize()
    {
        _Transform.localPosition = new Vector3(0f, _Transform.localPosition.y, _Transform.localPosition.z);
        KKDGaugeWindowObj.SetActive(false);
        OverKKDPanel.enabled = false;
        return true;
    }

    /// <summary>
    /// Resets the gauge to empty with a gray frame, hides all flame, smoke and white-out effects,
    /// and puts both band fields back to NONE.
    /// </summary>
    private void NikuGaugeInit()
    {
        KKDGaugeSprite.fillAmount = 0f;
        KKDGaugeWhiteSprite.fillAmount = KKDGaugeSprite.fillAmount;
        OldTouchPos = Vector2.zero;
        FlickCheckX = FLICKCHECK.NONE;
        FlickCheckY = FLICKCHECK.NONE;
        FirstTouchFlg = false;
        KKDGaugeFrameSprite.spriteName = "gaugeFrame_GRAY";
        GameObject[] kKDFireFlame1Obj = KKDFireFlame1Obj;
        foreach (GameObject gameObject in kKDFireFlame1Obj)
        {
            gameObject.SetActive(false);
        }
        GameObject[] kKDFireFlame2Obj = KKDFireFlame2Obj;
        foreach (GameObject gameObject2 in kKDFireFlame2Obj)
        {
            gameObject2.SetActive(false);
        }
        GameObject[] kKDFaildSmokeObj = KKDFaildSmokeObj;
        foreach (GameObject gameObject3 in kKDFaildSmokeObj)
        {
            gameObject3.SetActive(false);
        }
        KKDGrowEffectTrans.localScale = new Vector3(0f, 0f, 1f);
        KKDGrowEffectSprite.enabled = false;
        KKDWhiteBackSprite.alpha = 1f;
        KKDWhiteBackSprite.enabled = false;
        GaugeMode = GAUGEGROW_MODE.NONE;
        OldGaugeMode = GAUGEGROW_MODE.NONE;
    }

    private void KKDInit()
    {
        BoundFlg = false;
        BoundValue = 0f;
        KKDWaitHost.SetActive(false);
    }

    /// <summary>
    /// Failure visuals. First it stops the hints, shakes, blink and flames. Then it drains the fill
    /// from its current value to 0 over 0.3, plays a sound, shows the smoke, waits 1, and fades
    /// every gauge sprite out over 0.3. Setting GaugeMode to END last is what lets EXIT run.
    /// </summary>
    private IEnumerator KKDFaild()
    {
        if (!FirstTouchFlg)
        {
            FirstTouchFlg = true;
            KKDSwipeHandSprite.enabled = false;
        }
        // The fill is captured before the fade starts, so the drain interpolates from a fixed
        // start instead of from the changing value.
        float _fillamount = KKDGaugeSprite.fillAmount;
        SeqBattle.SetBoudEffectFinish();
        BoundFlg = false;
        KKDSwipeTextSprite.enabled = false;
        KKDGaugeBgObject.SetActive(false);
        BlinkGaugeFlg = false;
        GameObject[] kKDFireFlame1Obj = KKDFireFlame1Obj;
        foreach (GameObject _fireflame1 in kKDFireFlame1Obj)
        {
            _fireflame1.SetActive(false);
        }
        GameObject[] kKDFireFlame2Obj = KKDFireFlame2Obj;
        foreach (GameObject _fireflame2 in kKDFireFlame2Obj)
        {
            _fireflame2.SetActive(false);
        }
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            KKDGaugeSprite.fillAmount = Fade.Lerp(_fillamount, 0f, _t);
            KKDGaugeWhiteSprite.fillAmount = KKDGaugeSprite.fillAmount;
        }, 0.3f, false));
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_37, 1f);
        GameObject[] kKDFaildSmokeObj = KKDFaildSmokeObj;
        foreach (GameObject _faildsmoke in kKDFaildSmokeObj)
        {
            _faildsmoke.SetActive(true);
        }
        yield return this.WaitForFixedSeconds(1f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            KKDGaugeSprite.alpha = Fade.Lerp(1f, 0f, _t);
            float alpha = KKDGaugeSprite.alpha;
            KKDGaugeFrameBgSprite.alpha = alpha;
            KKDGaugeFrameSprite.alpha = alpha;
            KKDGaugeWhiteSprite.alpha = alpha;
        }, 0.3f, false));
        GaugeMode = GAUGEGROW_MODE.END;
    }

    /// <summary>
    /// Success visuals: fills the gauge from its current value to 1 over 0.5 and switches the frame
    /// sprite. It then sets MAX, which WAIT checks, and runs the MAX flame change and the white-out
    /// together, waiting for both.
    /// </summary>
    private IEnumerator KKDSuccessGaugeFire()
    {
        float _fillamount = KKDGaugeSprite.fillAmount;
        SeqBattle.SetBoudEffectFinish();
        BoundFlg = false;
        KKDGaugeBgObject.SetActive(false);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            KKDGaugeSprite.fillAmount = Fade.Lerp(_fillamount, 1f, _t);
            KKDGaugeWhiteSprite.fillAmount = KKDGaugeSprite.fillAmount;
        }, 0.5f, false));
        KKDGaugeFrameSprite.spriteName = "gaugeFrame_BLIGHT";
        GaugeMode = GAUGEGROW_MODE.MAX;
        Coroutine cr = StartCoroutine(KKDGaugeFireFlameOn(GaugeMode));
        Coroutine cr2 = StartCoroutine(_KKDGaugeWhiteOut());
        yield return cr;
        yield return cr2;
    }

    /// <summary>
    /// Moves the hint hand down 150 units and back, 0.2 each way. FirstTouchFlg is checked only
    /// between cycles, so a cycle in progress always finishes.
    /// </summary>
    private IEnumerator SwipeHand()
    {
        Vector3 _start_pos = new Vector3(100f, 0f, 0f);
        Vector3 _end_pos = new Vector3(100f, -150f, 0f);
        KKDSwipeHandTrans.localPosition = _start_pos;
        KKDSwipeHandSprite.enabled = true;
        while (!FirstTouchFlg)
        {
            KKDSwipeHandTrans.localPosition = _start_pos;
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                KKDSwipeHandTrans.localPosition = Fade.Lerp(_start_pos, _end_pos, _t);
            }, 0.2f, false));
            yield return YieldInstructionCache.WaitForFixedUpdate;
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                KKDSwipeHandTrans.localPosition = Fade.Lerp(_end_pos, _start_pos, _t);
            }, 0.2f, false));
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        KKDSwipeHandSprite.enabled = false;
    }

    /// <summary>
    /// Pulses the white overlay at a strength and speed set by the current band: NONE and MAX peak
    /// at 0.3 over 0.1, FIRST at 0.4 over 0.03, SECOND at 0.6 over 0.01. GaugeMode is read again at
    /// each pulse, so band changes take effect on the next pulse.
    /// </summary>
    private IEnumerator GaugeBlinkWhiteSprite()
    {
        BlinkGaugeFlg = true;
        while (BlinkGaugeFlg)
        {
            KKDGaugeWhiteSprite.alpha = 0f;
            switch (GaugeMode)
            {
                case GAUGEGROW_MODE.NONE:
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0f, 0.3f, _t);
                    }, 0.1f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0.3f, 0f, _t);
                    }, 0.1f, false));
                    break;
                case GAUGEGROW_MODE.FIRST:
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0f, 0.4f, _t);
                    }, 0.03f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0.4f, 0f, _t);
                    }, 0.03f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    break;
                case GAUGEGROW_MODE.SECOND:
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0f, 0.6f, _t);
                    }, 0.01f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0.6f, 0f, _t);
                    }, 0.01f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    break;
                case GAUGEGROW_MODE.MAX:
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0f, 0.3f, _t);
                    }, 0.1f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    yield return StartCoroutine(Fade.FloatFade(_t =>
                    {
                        KKDGaugeWhiteSprite.alpha = Fade.Lerp(0.3f, 0f, _t);
                    }, 0.1f, false));
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    break;
            }
        }
        KKDGaugeWhiteSprite.alpha = 0f;
    }

    /// <summary>
    /// Turns on the flames for the given band one object at a time, with a random GetRandF(0.2f,
    /// 0.1f) wait plus a fixed update between them. FIRST swaps the first-band flames for the first
    /// two second-band flames, SECOND lights all second-band flames, and MAX turns them off.
    /// </summary>
    private IEnumerator KKDGaugeFireFlameOn(GAUGEGROW_MODE _gauge_mode)
    {
        switch (_gauge_mode)
        {
            case GAUGEGROW_MODE.NONE:
                GameObject[] array = KKDFireFlame1Obj;
                foreach (GameObject _fireflame2 in array)
                {
                    _fireflame2.SetActive(true);
                    float _rand2 = (float)NikuMath.GetRandF(0.2f, 0.1f);
                    yield return new WaitForSeconds(_rand2);
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                break;
            case GAUGEGROW_MODE.FIRST:
                GameObject[] array2 = KKDFireFlame1Obj;
                foreach (GameObject _fireflame4 in array2)
                {
                    _fireflame4.SetActive(false);
                }
                for (int i = 0; i < 2; i++)
                {
                    KKDFireFlame2Obj[i].SetActive(true);
                    float _rand = (float)NikuMath.GetRandF(0.2f, 0.1f);
                    yield return new WaitForSeconds(_rand);
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                break;
            case GAUGEGROW_MODE.SECOND:
                GameObject[] array3 = KKDFireFlame2Obj;
                foreach (GameObject _fireflame3 in array3)
                {
                    _fireflame3.SetActive(true);
                    float _rand3 = (float)NikuMath.GetRandF(0.2f, 0.1f);
                    yield return new WaitForSeconds(_rand3);
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                break;
            case GAUGEGROW_MODE.MAX:
                GameObject[] array4 = KKDFireFlame2Obj;
                foreach (GameObject _fireflame in array4)
                {
                    _fireflame.SetActive(false);
                }
                break;
        }
        yield return null;
    }

    /// <summary>
    /// Records the current position as the shake center before starting the loop, so the shake
    /// offsets and the final restore are relative to it.
    /// </summary>
    private void KKDBoundEffect(float _gul)
    {
        BoundFlg = true;
        BoundValue = _gul;
        BoundInitPos = _Transform.localPosition;
        StartCoroutine(_KKDBoundEffect());
    }

    /// <summary>
    /// Each step offsets x and y by separate random values in ±BoundValue×3.5, then waits
    /// BoundGulWait. For example, BoundValue 1.5 allows up to ±5.25. When BoundFlg clears, the
    /// object goes back to the recorded center.
    /// </summary>
    private IEnumerator _KKDBoundEffect()
    {
        float _gul = 0f;
        while (BoundFlg)
        {
            _gul = BoundValue * 3.5f;
            float _rand1 = (float)NikuMath.GetRandF(0f - _gul, _gul);
            float _rand2 = (float)NikuMath.GetRandF(0f - _gul, _gul);
            _Transform.localPosition = new Vector3(BoundInitPos.x + _rand1, BoundInitPos.y + _rand2, _Transform.localPosition.z);
            yield return this.WaitForFixedSeconds(BoundGulWait);
        }
        _Transform.localPosition = BoundInitPos;
    }

    /// <summary>
    /// Grows the glow from zero to KKD_GROW_SCALE over 0.2, then covers the screen with the white
    /// sprite. It stops the blink, hides the gauge, waits 0.1, and prepares the success animation.
    /// Last it fades the white away over 0.5.
    /// </summary>
    private IEnumerator _KKDGaugeWhiteOut()
    {
        KKDWidowObj.SetActive(true);
        KKDGrowEffectSprite.enabled = true;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            KKDGrowEffectTrans.localScale = Fade.Lerp(new Vector3(0f, 0f, 1f), KKD_GROW_SCALE, _t);
        }, 0.2f, false));
        KKDWhiteBackSprite.enabled = true;
        KKDGrowEffectSprite.enabled = false;
        BlinkGaugeFlg = false;
        KKDGaugeWindowObj.SetActive(false);
        yield return this.WaitForFixedSeconds(0.1f);
        KKDSuccessAnim.Setup();
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            KKDWhiteBackSprite.alpha = Fade.Lerp(1f, 0f, _t);
        }, 0.5f, false));
        KKDWhiteBackSprite.enabled = false;
    }

    /// <summary>
    /// Reads the pointer once per frame and does nothing unless it moved. Any movement adds 0.022
    /// at or below 0.8, or 0.014 above. Starting from 0, fourteen moves give about 0.308 and enter
    /// the 0.3 band. Reaching 0.8 replaces the fill with a random GetRandF(0.95f, 0.8f) value. The
    /// result picks the band, the shake strength and the flame changes.
    /// </summary>
    private void CheckNikuGauge()
    {
        NowTouchPos = InputManager.GetMouseNowKKD();
        float _fillamount = KKDGaugeSprite.fillAmount;
        if (OldTouchPos != NowTouchPos)
        {
            if (OldTouchPos.x < NowTouchPos.x)
            {
                FlickCheckX = FLICKCHECK.PLUS;
            }
            else if (OldTouchPos.x > NowTouchPos.x)
            {
                FlickCheckX = FLICKCHECK.MINUS;
            }
            else
            {
                FlickCheckX = FLICKCHECK.NONE;
            }
            if (OldTouchPos.y < NowTouchPos.y)
            {
                FlickCheckY = FLICKCHECK.PLUS;
            }
            else if (OldTouchPos.y > NowTouchPos.y)
            {
                FlickCheckY = FLICKCHECK.MINUS;
            }
            else
            {
                FlickCheckY = FLICKCHECK.NONE;
            }
            if (FlickCheckX != FLICKCHECK.NONE || FlickCheckY != FLICKCHECK.NONE)
            {
                // The first movement lights the flames for the current band right away, since a
                // band change may not happen until later.
                if (!FirstTouchFlg)
                {
                    FirstTouchFlg = true;
                    StartCoroutine(KKDGaugeFireFlameOn(GaugeMode));
                }
                // Example: a fill of 0.79 gets +0.022 to reach 0.812, which is at least 0.8, so
                // the random replacement below applies.
                if (_fillamount <= 0.8f)
                {
                    _fillamount += 0.022f;
                }
                else
                {
                    _fillamount += 0.014f;
                }
            }
            ChrBall[] playerChrBall = PlayerChrBall;
            foreach (ChrBall chrBall in playerChrBall)
            {
                if (!chrBall.chrStatus.IsConsideredDead)
                {
                    // Uses the fill from before this frame's increment: 0.2 gives 0.5, and
                    // anything below 0.12 is clamped up to 0.3.
                    chrBall.G_KKDFireParticle.startLifetime = KKDGaugeSprite.fillAmount * 2.5f;
                    if (chrBall.G_KKDFireParticle.startLifetime <= 0.3f)
                    {
                        chrBall.G_KKDFireParticle.startLifetime = 0.3f;
                    }
                }
            }
            if (_fillamount >= 0.8f)
            {
                _fillamount = (float)NikuMath.GetRandF(0.95f, 0.8f);
                ChrBall[] playerChrBall2 = PlayerChrBall;
                foreach (ChrBall chrBall2 in playerChrBall2)
                {
                    if (!chrBall2.chrStatus.IsConsideredDead)
                    {
                        chrBall2.G_KKDFireParticle.startLifetime = 0.75f;
                    }
                }
            }
            KKDGaugeSprite.fillAmount = _fillamount;
            KKDGaugeWhiteSprite.fillAmount = KKDGaugeSprite.fillAmount;
            // Bands use the value just written. The 0.3–0.5 band only raises the shake and leaves
            // GaugeMode as it was. The 0.8 band also shortens the shake wait. A fill of 1 or more
            // gives MAX.
            if (KKDGaugeSprite.fillAmount < 0.3f)
            {
                GaugeMode = GAUGEGROW_MODE.NONE;
            }
            else if (KKDGaugeSprite.fillAmount >= 0.3f && KKDGaugeSprite.fillAmount < 0.5f)
            {
                SeqBattle.SetBoundEffectValue(0.5f);
                BoundValue = 0.4f;
            }
            else if (KKDGaugeSprite.fillAmount >= 0.5f && KKDGaugeSprite.fillAmount < 0.8f)
            {
                SeqBattle.SetBoundEffectValue(2.5f);
                BoundValue = 1.5f;
                GaugeMode = GAUGEGROW_MODE.FIRST;
            }
            else if (KKDGaugeSprite.fillAmount >= 0.8f && KKDGaugeSprite.fillAmount < 1f)
            {
                SeqBattle.SetBoundEffectValue(4.5f);
                SeqBattle.SetBoundEffectGulWait(true);
                BoundValue = 3.5f;
                BoundGulWait = 0.022222223f;
                GaugeMode = GAUGEGROW_MODE.SECOND;
            }
            else
            {
                GaugeMode = GAUGEGROW_MODE.MAX;
            }
            if (GaugeMode != OldGaugeMode)
            {
                StartCoroutine(KKDGaugeFireFlameOn(GaugeMode));
            }
            OldGaugeMode = GaugeMode;
            // The stored position updates only after movement, so each later call compares against
            // the last position that counted.
            OldTouchPos = NowTouchPos;
        }
    }

    /// <summary>
    /// Stops the looping sound whatever the outcome. Success needs a fill above 0, a true result
    /// flag, and a fill above 0.5, so a fill of exactly 0.5 fails and 0.51 with the flag set
    /// succeeds.
    /// </summary>
    private bool CheckKKD(bool check_kkd_successflg)
    {
        Singleton<SoundManagerUI>.Instance.StopLoopSE();
        if (KKDGaugeSprite.fillAmount <= 0f)
        {
            return false;
        }
        if (!check_kkd_successflg)
        {
            return false;
        }
        if (KKDGaugeSprite.fillAmount <= 0.5f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Names for the AuthModel.PlayData.over_kkdsts values that Update compares as raw integers.
    /// </summary>
    public static class AuthModelOverKKDStatus
    {
        public const int INIT = 0;
        public const int END = 1;
        public const int SUCCESS = 2;
        public const int FINISHING = 3;
        public const int COOP_INIT = 4;
        public const int COOP_SUCCESS = 6;
        public const int COOP_FAIL = 7;
        public const int COOP_CONTINUE = 8;
    }

    /// <summary>
    /// Direction of pointer movement on one axis, relative to the previous position.
    /// </summary>
    private enum FLICKCHECK
    {
        NONE = 0,
        PLUS = 1,
        MINUS = 2,
        CNT = 3
    }

    /// <summary>
    /// Fill bands from empty to full, plus END, which coroutines and co-op paths set to release
    /// EXIT.
    /// </summary>
    private enum GAUGEGROW_MODE
    {
        NONE = 0,
        FIRST = 1,
        SECOND = 2,
        MAX = 3,
        END = 4,
        CNT = 5
    }

    /// <summary>
    /// States of Update's state machine; CNT is a count and not a state the code enters.
    /// </summary>
    private enum OVERKKD_CONF_STS
    {
        INIT = 0,
        WAIT = 1,
        GAUGE_START = 2,
        KKD_SUCCESS = 3,
        EXIT = 4,
        WAIT_COOP = 5,
        CNT = 6
    }
}
