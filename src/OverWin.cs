/*
 * Plays the victory sequence: a win animation with confetti and win jumps by the local team's four
 * characters, then a character window where the last-hit character's win picture slides in beside
 * a win line. Once OnOpenUI has set the ready flag, FixedUpdate's INIT prepares the win animation,
 * picture, line and confetti clone. YOUWIN_START starts YouWinMain, which waits for the animation
 * and requests CHARA_IN. CHARA_IN hides battle line effects, sets serifCutInFlag and starts
 * CharaWindowMain, which requests EXIT. EXIT writes 1 to over_winsts on every fixed step; the
 * class does not destroy itself.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using NORVIRIX;
using System;
using Beltelio;

public class OverWin : UIBase {

    //======================================================================
    //定数
    //======================================================================

    private const  float CHARA_WINDOW_VIBRATE_RATE = 10.0f; // 振動の強さ

    //======================================================================
    //メンバ変数
    //======================================================================
    private bool _OverWinInit; // 初期化

    private Transform _Transform;   // Transform

    private OVERWIN_CONF_STS _OverWinConf;

    private enum OVERWIN_CONF_STS
    {
        INIT = 0,
        WAIT,      // 待機状態
        YOUWIN_START,
        CHARA_IN,
        EXIT,      // 終了
        CNT,
    }

    [SerializeField] UIPanel OverWinPanel;
    [SerializeField] WinAnimation OverWinAnimation;
    [SerializeField] GameObject OverWinAnimationObj;
    [SerializeField] GameObject CharaWindowObj;
    [SerializeField] UITexture CharaTexture;
    [SerializeField] GameObject CharaTextureBase;
    [SerializeField] MotionObject SignatureSayingObj;
    [SerializeField] UILabel SignatureSayingLabel;
    [SerializeField] Transform CharaBaseTrans;
    [SerializeField] Transform SayingFrameTrans;
    [SerializeField] UISprite SayingFrameSprite;
    [SerializeField] Transform SayingLabelTrans;
    [SerializeField] GameObject KamifubukiObj;
    /// <summary>
    /// Looked up from the confetti clone in YouWinMain, not from the template.
    /// </summary>
    ParticleSystem KamifubukiParticle;

    private readonly Vector3 CHARA_BASE_START_POS = new Vector3(-1000.0f, 0.0f, 0.0f);
    /// <summary>
    /// The character base slides from x -1000 to -85 in CharacterBaseFadeIn.
    /// </summary>
    private readonly Vector3 CHARA_BASE_FINISH_POS = new Vector3(-85.0f, 0.0f, 0.0f);

    /// <summary>
    /// The speech frame starts at 2.5 times its size and shrinks to 1 while fading in.
    /// </summary>
    private readonly Vector3 SIGNATURE_SAYING_START_SCALE = new Vector3(2.5f, 2.5f, 1.0f);
    private readonly Vector3 SIGNATURE_SAYING_FINISH_SCALE = new Vector3(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Target position for the picture base, recomputed from the face position in
    /// SignatureSayingInit and applied again when the slide-in ends.
    /// </summary>
    private Vector3 _CharaTexturePos = new Vector3(-60.0f, -240.0f, 0.0f);

    private ChrBall[] PlayerChrBall;

    /// <summary>
    /// Confetti clone made by SetKamifubuki and parented to this object; the serialized
    /// KamifubukiObj is only the template it is copied from.
    /// </summary>
    private GameObject _KamifubukiObj;

    /*
     * =============================================================================
     * MONODEVILOP FUNCTION
     * =============================================================================
     */
	
    protected override void Awake()
    {
        base.Awake();

        _Transform = transform;
        _OverWinInit = false;
        _OverWinConf = OVERWIN_CONF_STS.INIT;
    }

    protected override void Start()
    {

    }


    protected override void FixedUpdate()
    {

        if (_OverWinInit == false)
        {
            return;
        }

        switch (_OverWinConf)
        {
            case OVERWIN_CONF_STS.INIT:
                YouWinInit();
                SignatureSayingInit();

                // Four slots, indexed like the local team's slots; every ball gets SetWinJump
                // later, with no dead check.
                PlayerChrBall = new ChrBall[4];

                for (int i = 0; i < 4; i++)
                {
                    int MyChrID = 0;

                    MyChrID = SeqBattle.GetINFO2CHR(i, SeqBattle.GetMyClientTeam());


                    PlayerChrBall[i] = SeqBattle.GetChrBall(MyChrID);
                }

                OverWinPanel.enabled = true;

                SetKamifubuki();

                // The clone stays hidden until YouWinMain turns it on, 1.5 seconds after the win
                // animation appears.
                if (_KamifubukiObj != null)
                {
                    _KamifubukiObj.SetActive(false);
                }

                _OverWinConf = OVERWIN_CONF_STS.YOUWIN_START;

                break;
            case OVERWIN_CONF_STS.WAIT:
                
                break;
            case OVERWIN_CONF_STS.YOUWIN_START:

                // Switching to WAIT in the same step keeps the coroutine from starting twice;
                // YouWinMain later sets CHARA_IN.
                StartCoroutine(YouWinMain());

                _OverWinConf = OVERWIN_CONF_STS.WAIT;
                break;
            case OVERWIN_CONF_STS.CHARA_IN:

                BattleSerifEffectManager.HideAll();
                AuthModel.PlayData.serifCutInFlag = true;

                StartCoroutine(CharaWindowMain());

                _OverWinConf = OVERWIN_CONF_STS.WAIT;

                break;
            case OVERWIN_CONF_STS.EXIT:

                // EXIT has no further transition, so this is written again on each fixed step.
                AuthModel.PlayData.over_winsts = 1;

                break;
        }
    }

    public override IEnumerator OnOpenUI()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Show();

        int frame = 0;
        while (frame < 216000)
        {
            // Initialize always returns true, so this exits on the first pass and logs frame 0.
            _OverWinInit = Initialize();
            if (_OverWinInit == true)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            ++frame;
        }

        if (_OverWinInit == false)
        {
            Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
        }
        else
        {
            Debug.LogWarning("(" + frame + ")フレームで初期化成功");
        }
        yield break;
    }

    /*
     * =============================================================================
     * PRIVATE FUNCION
     * =============================================================================
     */
    /**
     * 初期化
     */
    bool Initialize()
    {
        _Transform.localPosition = new Vector3( 0.0f , _Transform.localPosition.y , _Transform.localPosition.z );
        OverWinPanel.enabled = false;
        OverWinAnimationObj.SetActive(false);

        return true;
    }

    void YouWinInit()
    {
        OverWinAnimationObj.SetActive(false);
    }

    void SignatureSayingInit()
    {
        int lastHitID = 0;


        // A valid index runs from 0 to ChrList.Count - 1; anything else is logged as an error and
        // replaced by a leader ID.
        if (RingStatus.Instance.G_LastHitID <= -1
            || RingStatus.Instance.ChrList.Count <= RingStatus.Instance.G_LastHitID)
        {
            Debug.LogError(
                "ラストHITIDがおかしかったのでリーダーのIDにした" +
                " G_LastHitID:" + RingStatus.Instance.G_LastHitID +
                " ChrList.Count:" + RingStatus.Instance.ChrList.Count);

            // The fallback reads ChrList[4] only outside PvP for TEAM_B, and every other case, PvP
            // included, uses ChrList[0]. The list must hold at least five entries for that first
            // branch.
            if (SeqBattle.isNotPvpMode && SeqBattle.GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_B)
            {
                lastHitID = RingStatus.Instance.ChrList[4].chrid;
            }
            else
            {
                lastHitID = RingStatus.Instance.ChrList[0].chrid;
            }

        }
        else
        {
            lastHitID = RingStatus.Instance.ChrList[RingStatus.Instance.G_LastHitID].chrid;

            // An in-range slot holding chrid -1 takes the same team-based fallback as an
            // out-of-range index.
            if (lastHitID == -1)
            {
                lastHitID = RingStatus.Instance.ChrList[0].chrid;
                if (SeqBattle.isNotPvpMode && SeqBattle.GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_B)
                {
                    lastHitID = RingStatus.Instance.ChrList[4].chrid;
                }
                else
                {
                    lastHitID = RingStatus.Instance.ChrList[0].chrid;
                }
            }
        }
        Texture _texture = StageDataManager.Instance.GetWinTexture(lastHitID);

        if (_texture != null)
        {
            CharaTexture.mainTexture = _texture;
        }

        // Sizing runs even when no picture was found, using whatever texture is already set.
        CharaTexture.MakePixelPerfect();
        CharaTexture.transform.localScale = Config.heroFullScale;

        SignatureSayingLabel.text = StageDataManager.Instance.GetWinSerif(lastHitID);

        CharaBaseTrans.localPosition = CHARA_BASE_START_POS;

        Vector2 _position = StageDataManager.Instance.GetFacePosition(lastHitID , false);

        // Offsets the picture by the face position p: x = -60 - p.x and y = 100 - p.y. For p =
        // (20, 50) the base moves to (-80, 50).
        CharaTextureBase.transform.localPosition = new Vector3((-60.0f - _position.x),
                                                                (-1.0f * _position.y + 100.0f),
                                                                CharaTextureBase.transform.localPosition.z);
        // The same value is saved so CharacterBaseFadeIn can put the picture back there once the
        // slide finishes.
        _CharaTexturePos = new Vector3((-60.0f- _position.x),
                                    (-1.0f * _position.y + 100.0f),
                                    _CharaTexturePos.z);

        if (_texture != null)
        {
            // Enlarged to 1.2 only when a picture was found; z is set to 0.
            CharaTextureBase.transform.localScale = new Vector3(1.2f, 1.2f, 0.0f);
        }

        // The frame and label start hidden so SignatureSayingFadeIn can grow and fade them in.
        SayingFrameTrans.localScale = SIGNATURE_SAYING_START_SCALE;
        SayingFrameSprite.alpha = 0.0f;
        SayingFrameSprite.enabled = false;
        SignatureSayingLabel.gameObject.SetActive(false);
    }

    private IEnumerator YouWinMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        OverWinAnimationObj.SetActive(true);

        // Confetti and the win jumps begin 1.5 seconds after the win animation is shown, while the
        // animation keeps playing.
        yield return this.WaitForFixedSeconds( 1.5f);

        _KamifubukiObj.SetActive(true);
        KamifubukiParticle = _KamifubukiObj.GetComponentInChildren<ParticleSystem>();
        // Calling Clear before Play starts the particle system from an empty state.
        KamifubukiParticle.Clear();
        KamifubukiParticle.Play();

        foreach(var chr_ball in PlayerChrBall)
        {
            chr_ball.SetWinJump();
        }

        // CHARA_IN is requested only once AnimationFlg reads false.
        while(OverWinAnimation.AnimationFlg)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        _OverWinConf = OVERWIN_CONF_STS.CHARA_IN;
    }

    private IEnumerator CharaWindowMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        CharaWindowObj.SetActive(true);

        // The base slide (one fixed step plus 0.3) runs alone for 0.4 seconds before the line
        // starts; both are awaited before the final 1.0 second pause and EXIT.
        Coroutine cr = StartCoroutine(CharacterBaseFadeIn());
        yield return this.WaitForFixedSeconds(0.4f);
        Coroutine cr2 = StartCoroutine(SignatureSayingFadeIn());
        yield return cr;
        // SignatureSayingFadeIn ends with its own 1.0 second wait, so about two seconds pass after
        // the line appears before EXIT.
        yield return cr2;

        yield return this.WaitForFixedSeconds(1.0f);
        _OverWinConf = OVERWIN_CONF_STS.EXIT;
    }

    private IEnumerator CharacterBaseFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                CharaBaseTrans.localPosition = Fade.Lerp(
                CHARA_BASE_START_POS,
                CHARA_BASE_FINISH_POS,
                _t,
                Easing.QuadOut);
            },
            0.3f,
            false));

        // Snaps to the exact end values once the fade is done, including the picture offset saved
        // in SignatureSayingInit.
        CharaBaseTrans.localPosition = CHARA_BASE_FINISH_POS;
        CharaTextureBase.transform.localPosition = _CharaTexturePos;
    }


    private IEnumerator SignatureSayingFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Enables the label component, but its game object stays inactive until the frame has
        // finished growing.
        SignatureSayingLabel.enabled = true;

        SayingFrameSprite.enabled = true;

        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                // The frame shrinks from 2.5 to 1 and fades from 0 to 1 together, eased with
                // QuadOut over 0.2.
                SayingFrameTrans.localScale = Fade.Lerp(
                                              SIGNATURE_SAYING_START_SCALE,
                                              SIGNATURE_SAYING_FINISH_SCALE,
                                              _t,
                                              Easing.QuadOut);
                SayingFrameSprite.alpha = Fade.Lerp(
                                          0.0f,
                                          1.0f,
                                          _t,
                                          Easing.QuadOut);
            },
            0.2f,
            false));

        // The label object is turned on only after the frame fade finishes, and then
        // SignatureSayingObj shakes.
        SignatureSayingLabel.gameObject.SetActive(true);

        SignatureSayingObj.Shake(20.0f, null, 0.1f);

        var concurrent = StartCoroutine(
            Fade.FloatFade(
                (float _t) =>
                {
                    // Label scale and alpha rise linearly from 0 to 1 over 0.2, so both are 0.5
                    // when _t is 0.5.
                    SayingLabelTrans.localScale = Fade.Lerp(
                                                  Vector3.zero,
                                                  Vector3.one,
                                                  _t,
                                                  Easing.Linear);
                    SignatureSayingLabel.alpha = Fade.Lerp(
                                                  0.0f,
                                                  1.0f,
                                                  _t,
                                                  Easing.Linear);
                },
                0.2f,
                false));
        yield return concurrent;

        // Puts the frame back at the local origin once the label is fully shown.
        SayingFrameTrans.localPosition = new Vector3(0, 0, 0);


        yield return this.WaitForFixedSeconds(1.0f);
    }

    /**
    * 花吹雪処理
    */
    private void SetKamifubuki()
    {
        //花吹雪のオブジェクトの複製
        _KamifubukiObj = (GameObject)GameObject.Instantiate(KamifubukiObj);
        //花吹雪オブジェクトの名前をKamifubukiに変更
        _KamifubukiObj.name = "Kamifubuki";
        //花吹雪オブジェクトの親を自身のTransformとする
        _KamifubukiObj.transform.parent = _Transform;
        //位置の初期化
        _KamifubukiObj.transform.localPosition = Vector3.zero;
        //拡大率をデフォルトにする
        _KamifubukiObj.transform.localScale = Vector3.one;
    }
}
