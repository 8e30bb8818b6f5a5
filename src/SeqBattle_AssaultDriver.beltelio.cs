/*
 * Runs the Assault Driver special attack as one coroutine chain. The public entry starts the
 * master coroutine. It waits on each stage in a fixed order: setup, a camera zoom, the attacker's
 * approach, effect animation, jump, cut-in, fall, landing, damage display and exit. One
 * AssaultDriverInfo built from the current skill user and hit IDs is passed to every stage as
 * shared state. The stages write into it (hit weakness, damage, effect object and script) and read
 * from it later. The phase is set to TURNEND only after the exit stage finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle
{

    // フェーズ開始//////////////////////////////
    public void PhaseSP_AssaultDriver()
    {
        this.StartCoroutine(this._PhaseSP_AssaultDriver());
    }

    /// <summary>
    /// Each stage is awaited with yield return StartCoroutine, so a stage never starts before the
    /// previous one has finished.
    /// </summary>
    private IEnumerator _PhaseSP_AssaultDriver()
    {
        yield return WaitForFixedSeconds(0.5f);

        var sklInfo = new AssaultDriverInfo(G_SklUseID, G_SklHitID);

        // SP発動時の状態をセットアップする
        AssaultDriverSetUp(sklInfo);
        // カメラ寄せ
        RingCamera.ZoomINCHR(sklInfo.rcvId, sklInfo.atkId);

        // 攻撃準備の移動
        yield return StartCoroutine(AssaultDrivarAtkReadyMove(sklInfo));

        // 演出系始動
        yield return StartCoroutine(AssaultDriverEffectAnimation(sklInfo));

        // ジャンプ
        yield return StartCoroutine(AssaultDriverJump(sklInfo));

        yield return StartCoroutine(StartToEndCutinCo());

        // 攻撃者の落下演出
        yield return StartCoroutine(AssaultDriverFallDown(sklInfo));

        // The landing stage reports its total damage through this callback; the damage display
        // below uses whatever value it wrote, and it stays 0 if the callback is never called.
        int alldamage = 0;
        // 攻撃直後演出
        yield return StartCoroutine(AssaultDriverLanding(sklInfo, (t) => {
            alldamage = t;
        }));

        // ダメージ誘導
        yield return StartCoroutine(spMobAnaStart(alldamage));

        // 戻りの挙動
        yield return StartCoroutine(AssaultDriverExit(sklInfo));

        // フェーズ終了
        this.SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// アサルトドライバーSP開始時のセットアップ
    /// </summary>
    /// <param name="_sklInfo"></param>
    private void AssaultDriverSetUp(AssaultDriverInfo _sklInfo)
    {
        // Weakness and damage are computed once, up front, and stored on the info object so that
        // later stages reuse the same figures.
        _sklInfo.hitWeak   = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = this.GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // 演出的に一対一でも画面が黒くなって攻撃者のみ自由に動かしたいため
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // Only one gauge is hidden: the attacker's when it is the local client's enemy, otherwise
        // the receiver's when the receiver is. The exit stage restores only the attacker's gauge.
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            _sklInfo.atkLife.SetGuageDispOFF();
        }
        else if (ChkMyClientEnemy(_sklInfo.rcvId))
        {
            _sklInfo.rcvLife.SetGuageDispOFF();
        }

        // 攻撃者以外のキャラを飛ばす
        this._DispSpChrEffectJump(false, new int[]{ _sklInfo.atkId, _sklInfo.rcvId });

        // Both characters' idle motion is switched off so that the scripted moves are not
        // overridden; the exit stage switches it back on.
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// アサルトドライバーの停止処理と退場処理
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    private IEnumerator AssaultDriverExit(AssaultDriverInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The script reference is cleared before the object is destroyed, and the null check lets
        // this run even if no effect was ever created.
        _sklInfo.RifleEffectScript = null;
        if (_sklInfo.RifleEffectObj != null)
        {
            GameObject.Destroy(_sklInfo.RifleEffectObj);
            _sklInfo.RifleEffectObj = null;
        }
        // 飛ばしたキャラを戻す
        this._DispSpChrEffectJump(true, new int[] {_sklInfo.atkId});

        // 攻撃者のライフバーを戻す
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            _sklInfo.atkLife.SetGuageDispON();
        }

        // つかんでた奴の生存チェック
        if(isChrAlive(_sklInfo.rcvId)){
            SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            _sklInfo.rcvBall.SetCommonJumpTurn(
                _sklInfo.rcvStatus.nowpos2,
                _sklInfo.rcvStatus.nowpos2,
                80f,
                5f,
                90f,
                0f,
                0
            );
            // Waits until the receiver's jump reports it is ready, so that the hidden characters
            // are brought back only after it lands.
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());

            // 飛ばした皆を戻す
            this._DispSpChrEffectJump(true, new int[] {_sklInfo.rcvId});
        }
        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        // カメラ退避
        RingCamera.ZoomOUT();

        yield return WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// 攻撃者の攻撃準備用の移動
    /// </summary>
    /// <returns></returns>
    private IEnumerator AssaultDrivarAtkReadyMove(AssaultDriverInfo _sklInfo)
    {
        // The attacker swings around the receiver, from its current angle and distance to angle 90
        // at standWidth, while the angle and distance are interpolated linearly.
        yield return WaitForFixedSeconds(0.3f);       // SPカットイン後に動く

        // 生成前変数
        Vector2 atkPos = _sklInfo.atkPos;
        Vector2 rcvPos = _sklInfo.rcvPos;
        // 相手と攻撃者の座標から相手の向きに攻撃者が移動する必要な距離
        float rotLen = (rcvPos - atkPos).magnitude;
        // 相手と攻撃者の座標から相手の向きの角度
        float startAng = (float)NikuMath.GetPoint2Ang(rcvPos, atkPos);
        // 回転量に応じた移動時間
        float moveTime = Mathf.Max(0.1f * Mathf.Abs(90f - startAng) / 180f, 0.02f);
        // Angles below KMO_TURN_ROT are shifted by SD_ROT_RETURNJUMP before the interpolation
        // toward 90 starts.
        if (startAng < KMO_TURN_ROT)
        {
            // 360度を加算
            startAng += SD_ROT_RETURNJUMP;
        }

        _sklInfo.atkStatus.setStatusFlag(0x10000000ul);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            _TargetAction: (_t) =>
            {
                // 現在地点から相手への角度
                var angle = NORVIRIX.Fade.Lerp(startAng, 90f, _t, NORVIRIX.Easing.Linear);
                // 現在地点から相手への距離
                var length = NORVIRIX.Fade.Lerp(rotLen, _sklInfo.standWidth, _t, NORVIRIX.Easing.Linear);
                // 距離と角度から変位を求める
                var distance = NikuMath.GetAng2Vect(length, angle);
                // 相手の位置 + 変位 = 攻撃者の現在位置
                _sklInfo.atkStatus.setNowPos((Vector3)rcvPos + (Vector3)distance);
            },
            duration: moveTime
        ));
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// アサルトドライバーの演出で出すエフェクトを生成
    /// </summary>
    /// <param name="_sklInfo"></param>
    private void AssaultDriverCreateEffect(AssaultDriverInfo _sklInfo)
    {
        // The effect starts inactive; it is parented and scaled here, and another stage is left to
        // show it.
        _sklInfo.RifleEffectObj = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        _sklInfo.RifleEffectObj.SetActive(false);

        // Parenting to the receiver's character base makes the effect follow the receiver.
        // Identify is then called on the transform.
        _sklInfo.RifleEffectObj.transform.parent = _sklInfo.rcvBall.G_TransChrBase;
        _sklInfo.RifleEffectObj.transform.Identify();

        // サイズの調整をしている。
        float size = (1f / RingCashManager.GetCharaSize(_sklInfo.rcvId)) * _sklInfo.atkStatus.chrScale;
        _sklInfo.RifleEffectObj.transform.localScale = new Vector3(size, size, 1f);

        // The layer is copied from the receiver's base so that the effect renders with the
        // receiver.
        NGUITools.SetLayer(_sklInfo.RifleEffectObj, _sklInfo.rcvBall.G_TransChrBase.gameObject.layer);

        if (_sklInfo.RifleEffectObj != null)
        {
            _sklInfo.RifleEffectScript = _sklInfo.RifleEffectObj.GetComponent<AssaultDriverEffect>();
        }
    }
}
