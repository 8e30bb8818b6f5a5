/*
 * Runs the salmon-type special move as one chain of coroutines. A SalmonSplashInfo is built from
 * the current skill user and target, filled in by SalmonSplashSetup, and passed to every later
 * step. Those steps read both characters' statuses and balls from it and write the computed damage
 * back into it. The attacker hops above the target, a cut-in plays, both characters orbit a shared
 * midpoint, the hit lands, and the target tips over while the crowd reaction runs.
 * SalmonSplashExit undoes what Setup changed, and only after it does the phase move to turn end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サケ型（スプラッシュ）追加処理
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// 必殺技・サケ型メイン処理
    /// </summary>
    public void PhaseSP_SalmonSplash()
    {
        StartCoroutine(SalmonSplashMain());
    }

    /// <summary>
    /// サケ型メイン
    /// </summary>
    /// <returns></returns>
    IEnumerator SalmonSplashMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var sklInfo = new SalmonSplashInfo(G_SklUseID, G_SklHitID);
        // Setup runs before the zoom and any motion because it fills in hitWeak and hitDamage,
        // which SalmonSplashDamage reads later.
        SalmonSplashSetup(sklInfo);
        yield return RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId);
        yield return this.WaitForFixedSeconds(0.2f);   // スプラッシュした時のタイミングが早すぎるので遅らせる

        // Each step is awaited in turn, so the nowpos a step reads as its start is where the
        // previous step left the character.
        yield return StartCoroutine(SalmonSplashMoveBack(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(SalmonSplashRollAttack(sklInfo));
        yield return StartCoroutine(SalmonSplashDamage(sklInfo));

        yield return this.WaitForFixedSeconds(1f);

        // SalmonSplashDown is started but not awaited, so the target's fall overlaps the crowd
        // reaction. Yielding the stored Coroutine below then waits for it if it is still running.
        var retStatus = StartCoroutine(SalmonSplashDown(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        yield return retStatus;

        yield return RingCamera.Instance.zoomOutCoroutine();
        yield return StartCoroutine(SalmonSplashExit(sklInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="_sklInfo"></param>
    void SalmonSplashSetup(SalmonSplashInfo _sklInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        // ダメージの計算
        _sklInfo.hitWeak    = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        // The damage depends on hitWeak from the line above, so these two calls keep this order.
        _sklInfo.hitDamage  = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // The flag is set here and cleared in SalmonSplashExit, so it brackets the whole move.
        _sklInfo.atkStatus.setStatusFlag(0x10000000UL);
        _sklInfo.atkStatus.chrLife.HideDamageAnime();
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();

        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        // Hides the gauge, idle motion and back-fire on both characters. Exit turns them back on
        // for the attacker always, and for the target only while it is alive.
        SalmonSplashEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);
    }

    /// <summary>
    /// 終了
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    IEnumerator SalmonSplashExit(SalmonSplashInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ダメージ表示を元に戻す
        _sklInfo.atkStatus.clrStatusFlag(0x10000000UL);

        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        SalmonSplashEffectChange(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId) == true)
        {
            // Rotation and idle pose are reset only for a living target; a defeated one keeps the
            // tilt from SalmonSplashDown.
            _sklInfo.rcvBall.SetOffsetRotZ(0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            SalmonSplashEffectChange(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// 表示切り替え
    /// </summary>
    /// <param name="_b"></param>
    /// <param name="_ids"></param>
    void SalmonSplashEffectChange(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var status = G_Ring.ChrList[id];
            var ball = G_ChrBall[id];
            if (_b == true)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
            ball.SetWeakStatus(_b);     // ボス用の表示をチェック
            ball._DispBossFire(_b);
        }
    }

    /// <summary>
    /// 後ろに戻る処理
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    IEnumerator SalmonSplashMoveBack(SalmonSplashInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker moves in a straight line over 0.25 s to a point standLength above the
        // target, while the ball offset adds a vertical wave bounded by jumpHeight. For example, a
        // standLength of 40 gives an end point 40 above the target and a jumpHeight of 80.
        var atkStartPos = _sklInfo.atkStatus.nowpos;
        var atkEndPos = _sklInfo.rcvStatus.nowpos + Vector3.up * _sklInfo.standLength;
        var jumpHeight = _sklInfo.standLength * 2f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, jumpHeight, _t, NikuMath.EASINGWAVE.QuadWave));
        }, 0.25f));
    }

    /// <summary>
    /// ローリング攻撃
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    IEnumerator SalmonSplashRollAttack(SalmonSplashInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 横移動が終了するまで
        var atkStartPos = _sklInfo.atkStatus.nowpos;
        // The approach ends standLength to the right of the target when isLeftStand is set,
        // otherwise to the left. On the way the ball turns from 0 to -180 or +180.
        var atkEndPos = _sklInfo.rcvStatus.nowpos + (_sklInfo.isLeftStand ? Vector3.right : Vector3.left) * _sklInfo.standLength;
        var atkStartHeight = _sklInfo.atkStatus.sizeH;
        var atkStartAngle = _sklInfo.isLeftStand ? -180f : 180f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, atkStartHeight, _t, NikuMath.EASINGWAVE.QuadWave));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, atkStartAngle, _t, NikuEase.EASING.Linear));
        }, 0.25f));

        // The target switches to its damage pose once the attacker is beside it and before the
        // spin.
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // 回転
        var medPos = NikuMath.GetMedPoint(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2);
        var rollLength = _sklInfo.standLength * 0.5f;
        var jumpStart = 0f;
        var jumpEnd = _sklInfo.standLength * 2.5f;
        var rollAngle = _sklInfo.isLeftStand ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
        var atkMoveAngel = _sklInfo.isLeftStand ? 0f : 180f;
        var atkRollAngel = 180f;
        var rcvMoveAngel = _sklInfo.isLeftStand ? 180f : 0f;
        var rcvRollAngel = 0f;
        // There are three quarter-second phases. First the pair rises from 0 to 2.5×standLength.
        // Next it spins at that height through 1.5 times the first angle. Last it comes down to 0
        // with the attacker and target base angles swapped by 180.
        yield return StartCoroutine(_SalmonSplashRollAttackAnimation(_sklInfo, medPos, rollLength, rollAngle, jumpStart, jumpEnd,
                                                                    atkMoveAngel, atkRollAngel, rcvMoveAngel, rcvRollAngel, 0.25f));
        jumpStart = jumpEnd;
        rollAngle = _sklInfo.isLeftStand ? KUMO_ROT_DOWNPC * 1.5f : SD_ROT_RETURNJUMP * 1.5f;    // 360 * 1.5f
        yield return StartCoroutine(_SalmonSplashRollAttackAnimation(_sklInfo, medPos, rollLength, rollAngle, jumpStart, jumpEnd,
                                                                    atkMoveAngel, atkRollAngel, rcvMoveAngel, rcvRollAngel, 0.25f));

        jumpEnd = 0f;
        rollAngle = _sklInfo.isLeftStand ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
        atkMoveAngel = _sklInfo.isLeftStand ? 180f : 0f;
        atkRollAngel = 0f;
        rcvMoveAngel = _sklInfo.isLeftStand ? 0f : 180f;
        rcvRollAngel = 180f;
        yield return StartCoroutine(_SalmonSplashRollAttackAnimation(_sklInfo, medPos, rollLength, rollAngle, jumpStart, jumpEnd,
                                                                    atkMoveAngel, atkRollAngel, rcvMoveAngel, rcvRollAngel, 0.25f));
    }

    /// <summary>
    /// Each frame both characters sit on a circle of radius _rollLength around a centre that rises
    /// linearly from _startHeight to _endHeight. Their move angles differ by 180 in each call
    /// above, so they stay opposite each other. Only the vertical part goes into the ball offset,
    /// so the status position stays at _medPos.y. For example, if atkPos.y is 30 above _medPos.y,
    /// the ball offset is 30 up.
    /// </summary>
    IEnumerator _SalmonSplashRollAttackAnimation(SalmonSplashInfo _sklInfo, Vector2 _medPos, double _rollLength, float _rollAngle,
                                                float _startHeight, float _endHeight,
                                                float _atkMoveAngle, float _atkRollAngle, float _rcvMoveAngle, float _rcvRollAngel, float _time)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_145, 1f);

        // 回転する
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var angle = NikuEase.Lerp(0f, _rollAngle, _t, NikuEase.EASING.Linear);
            var centerPos = _medPos + Vector2.up * NikuEase.Lerp(_startHeight, _endHeight, _t, NikuEase.EASING.Linear);
            var atkPos = centerPos + NikuMath.GetAng2Vect(_rollLength, _atkMoveAngle + angle);
            var pos = new Vector3(atkPos.x, _medPos.y);
            _sklInfo.atkStatus.setNowPos(pos);
            _sklInfo.atkBall.SetPos(pos);
            _sklInfo.atkBall.SetOffsetPos(Vector2.up * (atkPos.y - _medPos.y));
            _sklInfo.atkBall.SetOffsetRotZ(_atkRollAngle + angle);
            var rcvPos = centerPos + NikuMath.GetAng2Vect(_rollLength, _rcvMoveAngle + angle);
            pos = new Vector3(rcvPos.x, _medPos.y);
            _sklInfo.rcvStatus.setNowPos(pos);
            _sklInfo.rcvBall.SetPos(pos);
            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * (rcvPos.y - _medPos.y));
            _sklInfo.rcvBall.SetOffsetRotZ(_rcvRollAngel + angle);
        }, _time));
    }

    /// <summary>
    /// ダウン処理を先にしておく
    /// </summary>
    /// <param name="_sklInfo"></param>
    /// <returns></returns>
    IEnumerator SalmonSplashDown(SalmonSplashInfo _sklInfo)
    {
        // Tilts the target ball from 180 to 90 when isLeftStand is set, otherwise to 270, over
        // 0.15 s while the crowd reaction plays.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 最後に傾ける
        var endAngle = (_sklInfo.isLeftStand ? 90f : 270f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(180f, endAngle, _t, NikuEase.EASING.Linear));
        }, 0.15f));
    }

    IEnumerator SalmonSplashDamage(SalmonSplashInfo _sklInfo)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        // The hit effect, sound text, crack and shake all fire at the target's position before the
        // 0.3 s pause that precedes the damage numbers.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30f, 50f, false);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK);
        G_BoundEffect.SetBoundEx(40f, 0.5f, false, 15);

        yield return this.WaitForFixedSeconds(0.3f);

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.chrLife.ShowDamageAnime();
        _sklInfo.atkStatus.chrLife.ShowDamageAnime();
        // The damage is read before the update so the number shown is the increase from this hit.
        // For example, 120 before and a total of 500 shows 380.
        var tmpDamage = _sklInfo.rcvStatus.getSklDmage();
        // totalDamage is stored on the info for spMobAnaStart in the main coroutine.
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage);
    }
}
