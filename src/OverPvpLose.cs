/*
 * Shows the PvP defeat cut-in: a chain animation, the face of the character tied to the last hit
 * sliding in, and a lose line in a speech frame. After that it raises over_pvplosests. Awake and
 * the INIT state both call PvpWindowInit to pick the character and prepare the texture, label and
 * frame. Once OnOpenUI has set the ready flag, FixedUpdate moves from INIT to EXEC, which hides
 * battle line effects, sets serifCutInFlag, starts PvpLoseMain and parks in WAIT. PvpLoseMain runs
 * the chain, slide and line steps in order and then sets EXIT, which writes 1 to over_pvplosests
 * on every fixed step; this class does not destroy itself.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;
using Beltelio;

public class OverPvpLose : UIBase {

    private const float CHARA_WINDOW_VIBRATE_RATE = 10.0f; // 振動の強さ

    /*
     * =============================================================================
     * MEMBER
     * ============================================================================
     */

    private bool _PvpLoseInit;        // 初期化
    private Transform _Transform;   // Transform
    /// <summary>
    /// Index of the last-hit character, kept within 0 to 7 by PvpWindowInit; it selects both the
    /// face texture and the lose line.
    /// </summary>
    private int _PvpLastHitID;      // ラストヒットID

    private PVPLOSE_CONF_STS _PvpLoseConf;

    private enum PVPLOSE_CONF_STS
    {
        INIT = 0,
        WAIT,      // 待機状態
        EXEC,      // 実行
        EXIT,      // 終了
        CNT,
    }

    [SerializeField] UIPanel OverPvpLosePanel;
    [SerializeField] UITexture PvpTexture;
    [SerializeField] GameObject PvpTextureBase;
    [SerializeField] GameObject PvpChain;
    [SerializeField] MotionObject SayingFrameAnim;
    [SerializeField] UILabel SayingLabel;
    [SerializeField] Transform SayingLabelTrans;

    /// <summary>
    /// The face base slides from x 1000 to 0 at a fixed y of -165 in PvpFadeIn.
    /// </summary>
    private readonly Vector3 PVP_CHARA_START_POS = new Vector3( 1000.0f , -165.0f , 0.0f);
    private readonly Vector3 PVP_CHARA_END_POS   = new Vector3( 0.0f , -165.0f , 0.0f );

    /*
     * =============================================================================
     * MONODEVILOP FUNCTION
     * =============================================================================
     */
	
    protected override void Awake()
    {
        base.Awake();

        _Transform = transform;
        _PvpLoseInit = false;
        _PvpLoseConf = PVPLOSE_CONF_STS.INIT;

        PvpWindowInit();
    }

    protected override void Start()
    {

    }


    protected override void FixedUpdate()
    {

        // Waits for OnOpenUI to store Initialize's result.
        if (_PvpLoseInit == false)
        {
            return;
        }

        switch (_PvpLoseConf)
        {
            case PVPLOSE_CONF_STS.INIT:
                PvpWindowInit();
                OverPvpLosePanel.enabled = true;
                _PvpLoseConf = PVPLOSE_CONF_STS.EXEC;
                break;
            case PVPLOSE_CONF_STS.WAIT:
                
                break;
            case PVPLOSE_CONF_STS.EXEC:
                
                BattleSerifEffectManager.HideAll();
                AuthModel.PlayData.serifCutInFlag = true;

                StartCoroutine(PvpLoseMain());

                // Moving to WAIT in the same step stops the coroutine from being launched again;
                // PvpLoseMain itself later sets EXIT.
                _PvpLoseConf = PVPLOSE_CONF_STS.WAIT;
                
                break;
            case PVPLOSE_CONF_STS.EXIT:

                // EXIT has no further transition, so this value is written again on every fixed
                // step.
                AuthModel.PlayData.over_pvplosests = 1;

                break;
        }
    }

    public override IEnumerator OnOpenUI()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Show();

        int frame = 0;
        // Initialize always returns true, so this exits on the first pass and logs frame 0.
        while (frame < 216000)
        {
            _PvpLoseInit = Initialize();
            if (_PvpLoseInit == true)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            ++frame;
        }

        if (_PvpLoseInit == false)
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
        OverPvpLosePanel.enabled = false;

        return true;
    }

    void PvpWindowInit()
    {
        SayingFrameAnim.gameObject.SetActive(false);
        // The frame starts hidden at six times its size; SignatureSayingFadeIn later shows it and
        // shrinks it to 1.
        SayingFrameAnim.gameObject.transform.localScale = Vector3.one * 6.0f;

        _PvpLastHitID = RingStatus.Instance.G_LastHitID;

        // Any ID outside 0 to 7 falls back by team: TEAM_A uses 4 and any other team uses 0. For
        // example, -1 with TEAM_A becomes 4, and 9 with TEAM_B becomes 0.
        if ((_PvpLastHitID >= 8)
            || (-1 >= _PvpLastHitID))
        {
            if (SeqBattle.GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
            {
                _PvpLastHitID = 4;
            }
            else
            {
                _PvpLastHitID = 0;
            }
        }



        Texture _texture = StageDataManager.Instance.GetCutInFaceTexturePvP(_PvpLastHitID);

        // When no face texture is found the current texture is kept, but the sizing below still
        // runs.
        if (_texture != null)
        {
            PvpTexture.mainTexture = _texture;
        }

        PvpTexture.MakePixelPerfect();
        PvpTexture.transform.localScale = Config.heroFullScale;

        PvpTextureBase.transform.localScale = Vector3.one;

        // Halves the displayed height after pixel-perfect sizing, so 512 by 1024 becomes 512 by
        // 512.
        PvpTexture.SetDimensions(PvpTexture.width, PvpTexture.height / 2);

        SayingLabel.text = StageDataManager.Instance.GetLoseSerifPvP(_PvpLastHitID);
    }

    private IEnumerator PvpLoseMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // ChainFadeIn returns right after starting the chain clip, so the 0.6 second wait is what
        // spaces the chain from the face slide.
        yield return StartCoroutine(ChainFadeIn());
        yield return this.WaitForFixedSeconds(0.6f);
        yield return StartCoroutine(PvpFadeIn());
        // The face slide is awaited before the line appears, and EXIT follows 1.2 seconds after
        // the line finishes.
        yield return StartCoroutine(SignatureSayingFadeIn());
        yield return this.WaitForFixedSeconds(1.2f);
        _PvpLoseConf = PVPLOSE_CONF_STS.EXIT;
    }

    private IEnumerator ChainFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SoundManagerUI.Instance.PlaySE(SeId.SE_71);
        // Only the clip is started here; its length is not waited for.
        PvpChain.GetComponent<Animation>().Play();

        yield break;
    }

    private IEnumerator PvpFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Eases the face base with SinOut over the 0.35 fade, ending at PVP_CHARA_END_POS.
        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                PvpTextureBase.transform.localPosition = Fade.Lerp(
                                                        PVP_CHARA_START_POS,
                                                        PVP_CHARA_END_POS,
                                                        _t,
                                                        Easing.SinOut);
            },
            0.35f,
            false));
    }

    private IEnumerator SignatureSayingFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(0.5f);
        SayingLabel.enabled = true;
        SayingFrameAnim.gameObject.SetActive(true);

        // The hidden frame, set to scale 6 in PvpWindowInit, is shown and tweened to unit scale
        // over 0.1 with HOTween while it shakes.
        Holoville.HOTween.HOTween.To(SayingFrameAnim.gameObject.transform,
                           0.1f,
                           new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.Linear));

        SayingFrameAnim.Shake(20.0f, null, 0.1f);

        // The label grows from zero scale and fades in at the same time over 0.25; the method
        // returns once that fade ends.
        var concurrent = StartCoroutine(
            Fade.FloatFade(
                (float _t) =>
                {
                    SayingLabelTrans.localScale = Fade.Lerp(
                                                  Vector3.zero,
                                                  Vector3.one,
                                                  _t,
                                                  Easing.Linear);
                    SayingLabel.alpha = Fade.Lerp(
                                        0.0f,
                                        1.0f,
                                        _t,
                                        Easing.Linear);
                },
                0.25f,
                false));
        yield return concurrent;
        yield break;
    }
}
