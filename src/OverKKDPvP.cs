/*
 * Runs the PvP success effect for the local team's four characters and then removes itself. Once
 * OnOpenUI has set the ready flag, Update steps through INIT, KKD_SUCCESS and EXIT on every
 * rendered frame. INIT gathers the team's ChrBall objects, lights and enlarges the fire of those
 * not considered dead, plays the success animation and switches the round BGM. KKD_SUCCESS fires
 * one burst when the second shock wave is reported and leaves when the animation flag is set. EXIT
 * publishes END to over_kkdsts, turns fire off on every ball and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class OverKKDPvP : UIBase {
    /******************************************************
    
      定数
    
    ******************************************************/
    public static class AuthModelOverKKDStatus
    {
        public const int INIT = 0;
        public const int END = 1;

    }

    /******************************************************
      メンバ変数
    ******************************************************/
    private bool _OverKKDInit; // 初期化

    private Transform _Transform;   // Transform

    private OVERKKDPVP_CONF_STS _OverKKDConf;

    private enum OVERKKDPVP_CONF_STS
    {
        INIT = 0,
        KKD_SUCCESS,      // 待機状態
        EXIT,      // 終了
        CNT,
    }



    [SerializeField] UIPanel OverKKDPanel;
    [SerializeField] KKDSuccessAnimationPvP KKDSuccessAnimPvP;

    /// <summary>
    /// The four ChrBall objects of the local team, filled in INIT by slot index 0 to 3 and used in
    /// every later state.
    /// </summary>
    private ChrBall[] PlayerChrBall;

    /// <summary>
    /// Makes the second-shock-wave burst happen once per run.
    /// </summary>
    private bool BallFireFlg;

    /*
     * =============================================================================
     * MONODEVILOP FUNCTION
     * =============================================================================
     */
   
    protected override void Awake()
    {
        base.Awake();

        _Transform = transform;
        _OverKKDInit = false;
        _OverKKDConf = OVERKKDPVP_CONF_STS.INIT;
    }

    protected override void Start()
    {

    }

    private void Update()
    {
        //初期化状態
        if (_OverKKDInit == false)
        {
            return;
        }

        switch (_OverKKDConf)
        {
            case OVERKKDPVP_CONF_STS.INIT:
                //キャラ装備中のヒーローオーブを取得
                PlayerChrBall = new ChrBall[4];

                for (int i = 0; i < 4; i++)
                {
                    int MyChrID = 0;

                    // Slot i of the local client's team is mapped to a character ID, which selects
                    // that character's ball.
                    MyChrID = SeqBattle.GetINFO2CHR(i, SeqBattle.GetMyClientTeam());

                    //ヒーローオーブを取得
                    PlayerChrBall[i] = SeqBattle.GetChrBall(MyChrID);

                    //動かせる状態の場合
                    if (!PlayerChrBall[i].chrStatus.IsConsideredDead)
                    {
                        //炎状態を実行状態にする
                        PlayerChrBall[i].KKDFireSOn();
                    }
                }

                OverKKDPanel.enabled = true;

                BallFireFlg = false;

                KKDSuccessAnimPvP.PlayKKD();
                //全員の炎を大きくする
                foreach (var chr_ball in PlayerChrBall)
                {
                    if (chr_ball.chrStatus.IsConsideredDead)
                    {
                        continue;
                    }

                    // The 0.2 lifetime applies only to living balls, matching the filter used for
                    // KKDFireSOn above.
                    chr_ball.G_KKDFireParticle.startLifetime = 0.2f;
                }

                //KKDBGM再生
                SeqBattle.Instance._PlayRoundBGMPvP(true);

                _OverKKDConf = OVERKKDPVP_CONF_STS.KKD_SUCCESS;
                break;
            case OVERKKDPVP_CONF_STS.KKD_SUCCESS:

                // The animation flag is tested first, so if it and the second shock wave arrive on
                // the same frame the run exits without the burst.
                if (KKDSuccessAnimPvP.KKDPvPAnimFlg)
                {
                    _OverKKDConf = OVERKKDPVP_CONF_STS.EXIT;
                }
                else if (KKDSuccessAnimPvP.GetSecondShockWaveFlg() && (!BallFireFlg))
                {
                    BallFireFlg = true;
                    foreach (var chr_ball in PlayerChrBall)
                    {
                        if (chr_ball.chrStatus.IsConsideredDead)
                        {
                            continue;
                        }

                        chr_ball.KKDFireOn();
                        chr_ball.KKDFireOff(0);
                    }
                }
                break;
            case OVERKKDPVP_CONF_STS.EXIT:
                AuthModel.PlayData.over_kkdsts = AuthModelOverKKDStatus.END;

                foreach (var chr_ball in PlayerChrBall)
                {
                    // Unlike INIT, there is no dead check here: all four balls receive
                    // KKDFireOff(1).
                    chr_ball.KKDFireOff(1);
                }

                Destroy(gameObject);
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
            // Initialize always returns true, so the retry loop ends on its first pass and logs
            // frame 0.
            _OverKKDInit = Initialize();
            if (_OverKKDInit == true)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            ++frame;
        }

        if (_OverKKDInit == false)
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
        OverKKDPanel.enabled = false;

        return true;
    }
}
