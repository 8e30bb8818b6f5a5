/*
 * Drives the boss HP bar's title, attribute icon and entrance animation. Start hides every
 * entrance ball before the base initialisation. BossAppearAnimCr starts BossAppearBallAnimCr,
 * which sends one ball per HP gauge (G_HPGaugeMaxNum) from the boss character's current position
 * to the gauge position, each on its own HpAppearBallCurve coroutine. Meanwhile the gauge object
 * is shown and scaled up, and the outer coroutine ends only after every ball has arrived and been
 * hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using NORVIRIX;

public class BossHpBar : LayerHpBar {

    const float BOSSGAUGE_POS_Y = 460f;    //ボスゲージ表示位置Y

    const float APPEARBALL_WAITTIME = 0.05f; //登場アニメ待ち時間
    const float APPEARBALL_WAITBASE = 0.1f; //登場アニメ基本待ち時間

    [SerializeField]
    private UISprite             TitleSprite;        //タイトルスプライト
    [SerializeField]
    private UISprite             AttributeSprite;    //属性表示

    [SerializeField]
    private GameObject[]         HpAppearBallObj;     //登場演出用ボールオブジェクト
    [SerializeField]
    private Transform[]          HpAppearBallTrans;   //登場演出用ボールオブジェクトトランスフォーム

    private void Start()
    {
        // A failed Initialize is only logged; the component keeps running.
        if (!Initialize())
        {
            Debug.LogError("Initialize error:"+GetType().FullName);
        }
    }

    protected override bool Initialize()
    {
        foreach (GameObject iv in HpAppearBallObj)
        {
            iv.SetActive(false);
        }
        return base.Initialize();
    }

    //ボス or 降臨敵切り替え
    public void ChgBossTitle(bool _mode) {
        if (_mode) {
            TitleSprite.spriteName = "txt_hpBoss";
        }
        else {
            TitleSprite.spriteName = "txt_hpEnemy";
        }

        TitleSprite.MakePixelPerfect();//スプライトを画像データに合うサイズにリサイズ
    }

    //属性切り替え
    public void ChgAttributeIcon(HeroAttribute _mode) {
        // Values outside 1–5 are clamped and D2 pads to two digits: 3 gives "icn_bossType03", 0
        // gives "icn_bossType01", 7 gives "icn_bossType05".
        int type = Mathf.Clamp((int)_mode, 1, 5);

        string tmpStr = string.Format("icn_bossType{0:D2}", type);
        AttributeSprite.spriteName = tmpStr;
    }

    //============================================================================================================
    //登場アニメ関係
    //============================================================================================================
    public IEnumerator BossAppearAnimCr()
    {
        // After this base delay the balls start, and the gauge appears 0.1 + 0.05 × gauge count
        // seconds later, e.g. 0.3 s for 4 gauges.
        yield return this.WaitForFixedSeconds(APPEARBALL_WAITBASE);

        //登場球アニメ開始（ここで非同期処理確定す）
        Coroutine cr = StartCoroutine(BossAppearBallAnimCr());

        //待つ
        yield return this.WaitForFixedSeconds(APPEARBALL_WAITBASE + APPEARBALL_WAITTIME * G_HPGaugeMaxNum);

        //登場アニメ
        HpAppearObj.SetActive(true);
        HpAppearAnim.Setup();

        // The gauge scales from (0,0,1) to one over 0.2 s linearly; yielding the nested coroutine
        // waits for it to finish.
        yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
        {
            HpGaugeObjTrans.localScale = Fade.Lerp(new Vector3(0f, 0f, 1f), Vector3.one, _t, Easing.Linear);
        },0.2f));

        //球アニメの待機
        yield return cr;
    }

    //登場用ボールアニメーション
    private IEnumerator BossAppearBallAnimCr()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // One ball per gauge, so HpAppearBallObj and HpAppearBallTrans need at least
        // G_HPGaugeMaxNum entries.
        int _ball_num = G_HPGaugeMaxNum;

        //ボスのスロットを取得
        int _bossslot=RingCashManager.GetBossSlot();
        // The start point is the boss slot's current position; the end point is fixed at y 460.
        ChrStatus _chrsts=SeqBattle.GetChrStatus(_bossslot);
        Vector3 _st_pos = _chrsts.nowpos;        //開始位置
        Vector3 _ed_pos = new Vector3(0f, BOSSGAUGE_POS_Y, 0f);//終了位置

        Coroutine[] cr=new Coroutine[_ball_num];
        for (int i = 0; i < _ball_num; i++)
        {
            HpAppearBallTrans[i].localPosition = _st_pos;  //開始位置
            HpAppearBallObj[i].SetActive(true);
            // Each ball runs its own curve; the following 0.1 s wait staggers the launches.
            cr[i]=StartCoroutine(HpAppearBallCurve(HpAppearBallTrans[i], _st_pos, _ed_pos));

            //移動開始
            yield return this.WaitForFixedSeconds(APPEARBALL_WAITBASE);
        }

        //終了まち
        foreach (Coroutine _cr in cr)
        {
            // Yielding each stored Coroutine in turn returns only once all of them have finished.
            yield return _cr;
        }

        for (int i = 0; i < _ball_num; i++)
        {
            HpAppearBallObj[i].SetActive(false);
        }
    }

    private IEnumerator HpAppearBallCurve(Transform _ball_trans,Vector3 _st_pos,Vector3 _ed_pos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float MoveFrame = 0.0f; 

        float Speed = 3.0f;     //移動スピード
        float MoveVal = 50.0f;  //曲がりぐあい

        bool MoveEndFlg = false;    //移動完了フラグ
        while (MoveEndFlg == false)
        {
            // MoveFrame rises by deltaTime × 3, so a flight takes about a third of a second; at 1
            // or more the ball snaps to the end point.
            if ((MoveFrame += (Time.deltaTime * Speed)) >= 1.0f)
            {
                _ball_trans.localPosition = _ed_pos;
                MoveEndFlg = true;
            }
            else
            {
                float _zang = 180.0f * MoveFrame;
                float _sin_curv = (float)System.Math.Sin(_zang / 180 * System.Math.PI);
                // Sideways bulge of 50 × sin(π × t): 0 at start and end, the full 50 at t = 0.5; y
                // moves linearly.
                float _tmpx = MoveVal * _sin_curv;
                Vector3 _tmppos = _ball_trans.localPosition;
                _tmppos.x = _st_pos.x + ((_ed_pos.x - _st_pos.x) * MoveFrame) + _tmpx;
                _tmppos.y = _st_pos.y + ((_ed_pos.y - _st_pos.y) * MoveFrame);
                _ball_trans.localPosition = _tmppos;
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
    }
}
