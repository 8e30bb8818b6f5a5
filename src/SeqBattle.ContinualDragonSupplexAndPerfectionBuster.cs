/*
 * Coroutines that animate two special moves in a battle and apply their damage: a chop series and
 * a throw-and-drop series (the ContinualDragonSupplex steps), and the opening steps of
 * PerfectionBuster. Each step gets one info object whose positions, effects, flags and running
 * totalDamage are shared by every coroutine working on that move. Each step waits for a fixed
 * update, drives positions, offsets and tilts through Fade.FloatFade tweens, and yields on
 * sub-steps that must finish before the next begins. PerfectionBusterMain runs its steps one after
 * another, runs Setup alongside the cut-in, and ends by setting the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NORVIRIX;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region ContinualDragonSupplex

    //=====================================================
    // コンティニュアル ドラゴン スープレックス ボム
    //=====================================================
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexChopAttack(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Waits until the attacker has reached the chop stand-off point before showing the effect.
        yield return StartCoroutine(this.ContinualDragonSupplexChopMove(_spInfo));

        // The effect stays on for all three chops and is hidden after the last one; Exit later
        // destroys this object.
        _spInfo.ChopEffectObj.SetActive(true);

        // Three chops; isFirst is true only when i is 0.
        for (int i = 0; i < 3; i++)
        {
            bool isFirst = (0 == i);
            yield return StartCoroutine(this.ContinualDragonSupplexChopMotion(_spInfo, isFirst));
        }

        // Leaves a 0.1 s pause after the third chop before the effect is hidden.
        yield return this.WaitForFixedSeconds(0.1f);
        _spInfo.ChopEffectObj.SetActive(false);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexChopMove(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The factor is -1 × 70 × 2 = -140 times chrScale along frontVector. For example, chrScale
        // 0.5 puts the attacker 70 units behind the receiver's position, against frontVector.
        var offsetPos = _spInfo.frontVector * -1f * 70f * _spInfo.atkStatus.chrScale * 2f;
        _spInfo.atkBall.SetCommonMoveTo(_spInfo.rcvPos + (Vector3)offsetPos, IRG_1STJUMP_TIME);
        // SetCommonMoveTo only starts the move; this yield holds the chop until the ball reports
        // that the move is done.
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.1f);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexChopMotion(ContinualDragonSupplexInfo _spInfo, bool isFirst)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Snapshot taken once, so the wind-up and the strike both offset from the same base point.
        var atkPos = _spInfo.atkPos;
        // The wind-up goes to -32 along frontVector and the strike to +20, a 52-unit lunge in all.
        var firstBack = -32f;
        var secondBack = 20f;

        // Awaited wind-up: the attacker tilts to frontValue × 12 and slides back.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, _spInfo.frontValue * 12f, _t, NikuEase.EASING.QuadOut));
            _spInfo.atkStatus.setNowPos(atkPos + _spInfo.frontVector * NikuEase.Lerp(0f, firstBack, _t, NikuEase.EASING.QuadOut));
            // On the first chop the lerp runs from JRS_TRNS_INIT_TY to itself, so the effect holds
            // still. On later chops it ramps up from 0.
            var startValueTlCoil = isFirst ? JRS_TRNS_INIT_TY : 0f;
            _spInfo.ChopEffectObj.localPosition = _spInfo.frontVector * NikuEase.Lerp(startValueTlCoil, JRS_TRNS_INIT_TY, _t, NikuEase.EASING.QuadOut);
        }, TESLACOIL_STRETCH_MOVE));

        // The strike tween is not awaited. The damage below lands 0.03 s into it, while the
        // attacker is still moving forward.
        StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(_spInfo.frontValue * 12f, 0f, _t, NikuEase.EASING.QuadOut));
            _spInfo.atkStatus.setNowPos(atkPos + _spInfo.frontVector * NikuEase.Lerp(firstBack, secondBack, _t, NikuEase.EASING.QuadOut));
            // BounceOut returns the chop effect from JRS_TRNS_INIT_TY to the attacker's origin.
            _spInfo.ChopEffectObj.localPosition = _spInfo.frontVector * NikuEase.Lerp(JRS_TRNS_INIT_TY, 0f, _t, NikuEase.EASING.BounceOut);
        }, TESLACOIL_STRETCH_MOVE));

        // タメ待ち
        yield return this.WaitForFixedSeconds(0.03f);

        SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

        var isHitWeak = _spInfo.isHitWeakPoint;

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.1f, false, isHitWeak, _spInfo.atkStatus);

        // Counts as one hit of type LAST. The result is truncated to int, and each of the three
        // chops adds its own result to totalDamage.
        var hitDamage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, hitDamage);

        _spInfo.totalDamage += hitDamage;

        var rcvPos = _spInfo.rcvStatus.nowpos;

        // Receiver recoil: the tilt goes out to frontValue × KUMO_POS_MOVERT2X with CubicOut, and
        // the next tween snaps it back in 0.02 s.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, _spInfo.frontValue * KUMO_POS_MOVERT2X, _t, NikuEase.EASING.CubicOut));
        }, TESLACOIL_STRETCH_MOVE));

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(_spInfo.frontValue * KUMO_POS_MOVERT2X, 0f, _t, NikuEase.EASING.QuadIn));
        }, 0.02f));
    }

    //=====================================================
    // コンティニュアル ドラゴン スープレックス ドロップ
    //=====================================================
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexDropAttack(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Order: grip slide, first throw of 2 hits, then two jump-and-throw rounds.
        yield return StartCoroutine(this.ContinualDragonSupplexDropMove(_spInfo));

        yield return StartCoroutine(this.ContinualDragonSupplexThrow(_spInfo));

        // Round i=0 deals 5 hits and round i=1 deals 10, so the drop makes three damage calls in
        // all.
        for (int i = 0; i < 2; i++)
        {
            int hitNum = (1 == i) ? 10 : 5;
            yield return StartCoroutine(this.ContinualDragonSupplexRingJump(_spInfo));

            yield return StartCoroutine(this.ContinualDragonSupplexOrLaterThrow(_spInfo, hitNum));
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexDropMove(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 一撃目の方向
        _spInfo.isFirstDirLeft = _spInfo.isNowEnemyPosRingRignt ? false : true;

        var startPos = _spInfo.atkPos;

        // 幅
        var sizeWidth = _spInfo.rcvStatus.sizeH * 0.35f + _spInfo.atkStatus.sizeH * 0.35f;

        // The attacker stops beside the receiver on the side chosen for the first throw.
        var endPos = _spInfo.isFirstDirLeft ? (_spInfo.rcvPos + Vector3.left * sizeWidth) : (_spInfo.rcvPos + Vector3.right * sizeWidth);

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkStatus.setNowPos(Fade.Lerp(startPos, endPos, _t, Easing.QuadOut));
        }, 0.2f));

        var startAtkPos = _spInfo.atkPos;
        var startRcvPos = _spInfo.rcvPos;

        // Sets up the grip so the receiver already sits where ThrowMove's arc starts.
        var throwLen = _spInfo.standOffset;

        // When isFirstDirLeft is true, Throw passes dirRight = false and ThrowMove starts at angle
        // 0, the same as this end angle. The other direction uses 180 in both places, so the arc
        // begins without a jump.
        var endThrowAngle = _spInfo.isFirstDirLeft ? 0f : 180f;

        var rcvCenterPos = _spInfo.rcvStatus.nowpos2 + (_spInfo.isFirstDirLeft ? Vector2.right : Vector2.left) * throwLen;

        var rcvCircleOffset = NikuMath.GetAng2Vect(throwLen, endThrowAngle);

        // Only the x part of the circle offset is used here; the height comes later from
        // ThrowMove's offsets.
        var endRcvPos = rcvCenterPos + Vector2.right * rcvCircleOffset.x;

        var endAtkPos = _spInfo.isFirstDirLeft ? ((Vector3)endRcvPos + Vector3.left * sizeWidth) : ((Vector3)endRcvPos + Vector3.right * sizeWidth);

        // Attacker and receiver slide together over 0.15 s, keeping the sizeWidth gap.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkStatus.setNowPos(Fade.Lerp(startAtkPos, endAtkPos, _t, Easing.QuadOut));
            _spInfo.rcvStatus.setNowPos(Fade.Lerp(startRcvPos, (Vector3)endRcvPos, _t, Easing.QuadOut));
        }, 0.15f));
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexThrow(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The first throw swings the opposite way from isFirstDirLeft.
        var dirRight = _spInfo.isFirstDirLeft ? false : true;

        // This lift is not awaited. Its 60-unit height matches the _throwHeight passed to
        // ThrowMove, which continues from that offset.
        StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 60f, _t, NikuEase.EASING.QuadOut));

            _spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 60f, _t, NikuEase.EASING.QuadOut));
        }, 0.2f));

        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

        yield return StartCoroutine(this.ContinualDragonSupplexThrowMove(_spInfo, dirRight, 60f, 2));

        yield return this.WaitForFixedSeconds(0.2f);

        // ThrowMove leaves the attacker at ±120 and the receiver at ±180, so both tilts are
        // cleared here.
        _spInfo.atkBall.SetOffsetRotZ(0f);
        _spInfo.rcvBall.SetOffsetRotZ(0f);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexThrowMove(ContinualDragonSupplexInfo _spInfo, bool _dirRight, float _throwHeight, int _hitNum)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The sign follows the swing direction. The receiver ends fully upside down at ±180 while
        // the attacker leans to ±120.
        var atkEndOffsetAngle = _dirRight ? -120f : 120f;
        var rcvEndOffsetAngle = _dirRight ? -180f : 180f;

        var startThrowAngle = _dirRight ? 180f : 0f;
        // The throw angle sweeps 180→0 when swinging right and 0→180 when swinging left.
        var endThrowAngle = _dirRight ? 0f : 180f;

        // startPos is not read again in this coroutine.
        var startPos = (Vector2)_spInfo.rcvPos;

        var rcvThrowLen = _spInfo.standOffset;

        var startOffset = Vector2.up * _throwHeight;

        // 円形で地面を旋回するために、地面移動時点では補正は加えない
        var rcvCenterPos = _spInfo.rcvStatus.nowpos2 + (_dirRight ? Vector2.right : Vector2.left) * rcvThrowLen;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var atkAngle = Fade.Lerp(0f, atkEndOffsetAngle, _t, Easing.Linear);
            var rcvAngle = Fade.Lerp(0f, rcvEndOffsetAngle, _t, Easing.Linear);

            _spInfo.atkBall.SetOffsetRotZ(atkAngle);
            _spInfo.rcvBall.SetOffsetRotZ(rcvAngle);

            // 回り込み初動
            var throwAngle = Fade.Lerp(startThrowAngle, endThrowAngle, _t, Easing.Linear);
            // The y part of the angle vector sets the receiver's height, and the x part sets its
            // ground position, so the receiver traces an arc around rcvCenterPos.
            var rcvPos = NikuMath.GetAng2Vect(rcvThrowLen, throwAngle);

            // Adds a SinWave bump scaled by half of the attacker's sizeH on top of the arc height.
            var wave = NikuMath.LerpWave(0f, (_spInfo.atkStatus.sizeH * 0.5f), _t, NikuMath.EASINGWAVE.SinWave);
            // startOffset keeps the receiver at the lift height the caller set up before this
            // step.
            _spInfo.rcvBall.SetOffsetPos(startOffset + Vector2.up * (rcvPos.y + wave));

            // 自分が旋回するからといって攻撃側の攻撃範囲が狭くなるのはなー☆ってことで補正すんね
            _spInfo.rcvStatus.setNowPos(rcvCenterPos + Vector2.right * rcvPos.x);
        }, 0.15f));

        // Both fall from _throwHeight to the ground over 0.125 s with QuadIn. The caller's lift
        // must equal _throwHeight or the fall starts from a different height.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * _throwHeight, Vector2.zero, _t, NikuEase.EASING.QuadIn));

            _spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * _throwHeight, Vector2.zero, _t, NikuEase.EASING.QuadIn));
        }, 0.125f));

        // Damage and impact effects fire only after the landing tween has finished.
        this.ContinualDragonSupplexDamageHitEffect(_spInfo, _hitNum);

        // 落下後のせめて
        yield return this.WaitForFixedSeconds(0.5f);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexRingJump(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The receiver jumps to the centre of a random block that differs from its current block
        // in both column and row.
        var startRcvPos = _spInfo.rcvPos;
        var endRcvPos = (Vector3)this.GetContinualDragonSupplexRingJumpBlock(_spInfo);

        var startRcvAngle = _spInfo.rcvBall.GetOffsetRotZ();

        // dirFlag is true when the attacker is left of, or level with, the receiver. The attacker
        // then lands on the left side of the new block, keeping the same side.
        var dirFlag = (_spInfo.atkPos.x > _spInfo.rcvPos.x) ? false : true;

        // 幅
        var sizeWidth = _spInfo.rcvStatus.sizeH * 0.35f + _spInfo.atkStatus.sizeH * 0.35f;

        var endAtkPos = dirFlag ? (endRcvPos + Vector3.left * sizeWidth) : (endRcvPos + Vector3.right * sizeWidth);

        var startAtkPos = _spInfo.atkPos;
        var startAtkAngle = _spInfo.rcvBall.GetOffsetRotZ();

        // Tilts are cleared before the jump so both characters fly upright.
        _spInfo.atkBall.SetOffsetRotZ(0f);
        _spInfo.rcvBall.SetOffsetRotZ(0f);

        // Both rise to a 240 offset and stay there. OrLaterThrow passes 240 as _throwHeight, so
        // ThrowMove starts from this height.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            _spInfo.rcvStatus.setNowPos(NikuEase.Lerp(startRcvPos, endRcvPos, _t, NikuEase.EASING.Linear));
            _spInfo.rcvBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, 240f, _t, NikuEase.EASING.Linear));

            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startAtkPos, endAtkPos, _t, NikuEase.EASING.Linear));
            _spInfo.atkBall.SetOffsetPos(Vector2.up * NikuEase.Lerp(0f, 240f, _t, NikuEase.EASING.Linear));
        }, 0.2f));

        // 攻撃カメラの中心に移動
        RingCamera.ZoomInFree(endRcvPos.x, endRcvPos.y, 0.15f, true);
    }

    private Vector2 GetContinualDragonSupplexRingJumpBlock(ContinualDragonSupplexInfo _spInfo)
    {
        // Only a default: the loop exits only after ret has been assigned, so this value is never
        // returned.
        var ret = NIKU.RING_CENTER_POS2;

        var idxX = NikuMath.PostoAreaNumX(_spInfo.rcvPos.x);
        var idxY = NikuMath.PostoAreaNumY(_spInfo.rcvPos.y);

        while (true) // 自分と同じブロック以外のブロックが取れるまで
        {
            var nowX = (int)NikuMath.GetRandLogic(3, 0, true);
            var nowY = (int)NikuMath.GetRandLogic(3, 0, true);

            // Both indices must differ, so any cell sharing the receiver's row or column is
            // rejected and redrawn.
            if (nowX != idxX && nowY != idxY)
            {
                ret = NikuMath.AreaNumtoPos(nowX, nowY);
                break;
            }
        }

        return ret;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator ContinualDragonSupplexOrLaterThrow(ContinualDragonSupplexInfo _spInfo, int _hitNum)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The swing goes right when the attacker is to the right of the receiver.
        var dirRight = (_spInfo.atkPos.x > _spInfo.rcvPos.x) ? true : false;

        yield return StartCoroutine(this.ContinualDragonSupplexThrowMove(_spInfo, dirRight, 240f, _hitNum));
    }

    private void ContinualDragonSupplexDamageHitEffect(ContinualDragonSupplexInfo _spInfo, int _hitNum)
    {
        // サイズが大きいから振動をつけるよ☆
        G_BoundEffect.SetBoundEx(30d, 0.5f, false, 15, false);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

        _StartSkillOnomatopoeia(_spInfo.rcvId, 60f, 90f, false, 1f, 1f);

        this.ShowCommonShockWaveEffect(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius);

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.isHitWeakPoint, _spInfo.atkStatus);

        GimicManager.Instance.SetGimicPrefab(_spInfo.rcvPos.x, _spInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK);

        // 追加効果付きダメージ
        this.ShockWaveHitCheckAndDamageWithAddStatusVs1(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius, 3);

        // _hitNum is 2 for the first throw, then 5 and 10. Each result is added to totalDamage.
        var hitDamage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage, _hitNum, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, hitDamage);

        _spInfo.totalDamage += hitDamage;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private void ContinualDragonSupplexFinalDamage(ContinualDragonSupplexInfo _spInfo)
    {
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // Passes 0 for damage and hit count, and shows a hit value of 0.
        ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, 0);
    }

    private IEnumerator ContinualDragonSupplexExit(ContinualDragonSupplexInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The zoom-out starts now and is awaited only at the end, so it overlaps the recovery.
        var zoomOutCoroutine = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

        // ChopEffectObj is destroyed here, so Exit has to run after the chop attack.
        _spInfo.ChopEffectObj.Destroy();

        this.ContinualDragonSupplexAllEffectsOnOff(true, _spInfo.atkId);

        _spInfo.atkBall.SetOffsetRotZ(0f);

        // The recovery jump and the receiver's effect restore happen only when the receiver is
        // alive.
        if (this.isChrAlive(_spInfo.rcvId))
        {
            SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);

            var stAngle = _spInfo.rcvBall.GetOffsetRotZ();
            // The receiver jumps in place from its current tilt back to 0°.
            _spInfo.rcvBall.SetCommonJumpTurn(_spInfo.rcvPos, _spInfo.rcvPos, 80f, 5f, stAngle, 0f, 0);
            yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());

            this.ContinualDragonSupplexAllEffectsOnOff(true, _spInfo.rcvId);

        }

        yield return zoomOutCoroutine;
    }

    #endregion

    #region PerfectionBuster
    //=====================================================
    // パーフェクト バスター
    //=====================================================

    public void PhaseSP_PerfectionBuster()
    {
        // Fire-and-forget: PerfectionBusterMain sets TURNEND itself when it finishes.
        StartCoroutine(this.PerfectionBusterMain());
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator PerfectionBusterMain()
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Built from the current skill user and target IDs.
        var spInfo = new PerfectionBusterInfo(G_SklUseID, G_SklHitID);

        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f));

        // Setup runs alongside the cut-in. Both must finish before the movement starts.
        var setUp = StartCoroutine(this.PerfectionBusterSetup(spInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return setUp;

        yield return StartCoroutine(this.PerfectionBusterHoldMove(spInfo));
        yield return StartCoroutine(this.PerfectionBusterJump(spInfo));
        yield return StartCoroutine(this.PerfectionBusterJumpIn(spInfo));
        yield return StartCoroutine(this.PerfectionBusterFallOut(spInfo));
        yield return StartCoroutine(this.PerfectionBusterDameged(spInfo));

        // Receives the damage total gathered through the earlier steps.
        yield return StartCoroutine(this.spMobAnaStart(spInfo.totalDamage));

        yield return StartCoroutine(this.PerfectionBusterExit(spInfo));

        // エンドフェーズ
        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator PerfectionBusterSetup(PerfectionBusterInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The weak-point check must come first, because the damage is computed from its result.
        _spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId, -1, true, false, false);
        _spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.isHitWeakPoint);
        _DispSpChrEffectJump(false, _spInfo.atkId, _spInfo.rcvId);

        // Hides boss fire and life gauges and stops idle and back fire for both characters until
        // they are restored.
        this.PerfectionBusterAllEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);

        _spInfo.atkStatus.chrLife.HideDamageAnime();
        _spInfo.rcvStatus.chrLife.HideDamageAnime();

        this.PerfectionBusterFilterBackOutsideOfCircle(_spInfo, _spInfo.rcvPos);

        _spInfo.kanAnimeEffect = new SpSkillEffect<PerfectionBusterAnime>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Kan");

        _spInfo.flashEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main, null);

        _spInfo.shineImage = new SpSkillEffect<ShineImageChara>(_spInfo.atkBall.G_TransChara.gameObject, SpSkillEffectPrefabType.Other, "ShineImage");

        // The effect and its script are both checked, because either may be null.
        if ((null != _spInfo.shineImage) && (null != _spInfo.shineImage.script))
        {
            _spInfo.shineImage.script.ChrImageSet(_spInfo.atkBall, _spInfo.characterAtlasName);
        }

        _spInfo.bombEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "EndBomb");

        //=====================================================
        // 3500エフェクトを変更する
        //=====================================================
        Transform trans = null;

        // Polls for R3500 over at most KIZUNA_DROPITEM_ROTVAL + 2 fixed updates. For example, a
        // value of 0 gives two failed waits before the break. After the break trans stays null, so
        // bgChangeEffect is left null; JumpIn checks for that.
        int wait = KIZUNA_DROPITEM_ROTVAL;
        while ((trans = G_Transform.FindChild("LayerMove/LayerTOP/R3500")) == null) // nullだった場合
        {
            //==================================================
            // 3500のインスタンスが生成されたかどうかをチェック
            //==================================================
            yield return YieldInstructionCache.WaitForFixedUpdate;

            if (wait-- < 0)
            {
                break;
            }
        }

        if (trans != null)
        {
            _spInfo.bgChangeEffect = new SpSkillEffect<PerfectionBusterBGChange>(trans.gameObject, SpSkillEffectPrefabType.Other, "Background");
        }
    }

    private void PerfectionBusterFilterBackOutsideOfCircle(PerfectionBusterInfo _spInfo, Vector3 center)
    {
        var enemies = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());

        // The receiver is always kept. Any other target is kept when its distance is under
        // shockWaveRadius plus its sizeH; for example, radius 200 and sizeH 50 keep targets closer
        // than 250.
        var withInCircle = enemies.FindAll(aChrStatus =>
        {
            var sizeH = _spInfo.shockWaveRadius + aChrStatus.sizeH;
            if (aChrStatus.getChrid() == _spInfo.rcvId)
            {
                return true;
            }
            return (NikuMath.GetPoint2Dist(center, aChrStatus.nowpos) < sizeH);
        });

        // Starts the 1-vs-all mode, then passes the in-circle list to CommonDropOtherToFilterBack.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        this.CommonDropOtherToFilterBack(_spInfo, withInCircle);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private void PerfectionBusterAllEffectsOnOff(bool _b, params int[] _ids)
    {
        // Each id indexes G_Ring.ChrList and G_ChrBall directly, so every id must be a valid index
        // in both.
        foreach (var id in _ids)
        {
            var chrStatus = G_Ring.ChrList[id];
            var chrBall = G_ChrBall[id];

            // Boss fire follows _b. The true branch shows the gauge and restarts idle and back
            // fire, and the false branch reverses each of these.
            chrBall._DispBossFire(_b);
            if (_b)
            {
                chrStatus.ShowLifeGaugeIfMyClientEnemy();

                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            }
            else
            {
                chrStatus.HideLifeGaugeIfMyClientEnemy();

                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator PerfectionBusterHoldMove(PerfectionBusterInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var mypos = _spInfo.atkPos;
        // The attacker stops 1.5 × its own sizeH from the receiver, on the receiver's side nearer
        // the attacker. For example, sizeH 100 with the enemy on the right stops 150 units to the
        // receiver's left.
        var enpos = _spInfo.rcvPos + ((_spInfo.isEnemyOnRight ? Vector3.left : Vector3.right) * (_spInfo.atkStatus.sizeH * 1.5f));

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var nowPos = Fade.Lerp(mypos, enpos, _t, Easing.Linear);
            _spInfo.atkStatus.setNowPos(nowPos);
        }, 0.1f));

        // Idle stays off until ChgChrIdleReset in JumpIn.
        _spInfo.atkBall.ChgChrIdleOFF();
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator PerfectionBusterJump(PerfectionBusterInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(this.CommonOffsetJumpPreliminaryMove(_spInfo.atkStatus));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

        // Both characters are sent 1000 units up in offset while their shadows shrink over 0.15 s.
        _spInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 4f);
        StartCoroutine(_spInfo.atkBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));

        _spInfo.rcvBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 4f);
        StartCoroutine(_spInfo.rcvBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));

        // Waits for both balls in turn; the next step needs both off-screen.
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());
        yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore.")]
    private IEnumerator PerfectionBusterJumpIn(PerfectionBusterInfo _spInfo)
    {
        // 必ずフレーム終わり待ち
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.atkBall.ChgChrIdleReset();

        // 画面効果と影制御
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);

        // The background change happens only if Setup found R3500.
        if (null != _spInfo.bgChangeEffect)
        {
            _spInfo.bgChangeEffect.SetActive(true);
            // Placed at the camera's scroll x and y, keeping its own z.
            _spInfo.bgChangeEffect.localPosition = new Vector3(RingCamera.Instance.G_ScrValue.x, RingCamera.Instance.G_ScrValue.y, _spInfo.bgChangeEffect.localPosition.z);

            yield return _spInfo.bgChangeEffect.script.ChangeBG();
        }

        // The receiver's current spot is saved, and the attacker's saved spot is standWidth below
        // it.
        _spInfo.rcvSavePos = _spInfo.rcvPos;
        _spInfo.atkSavePos = _spInfo.rcvPos + (Vector3.down * _spInfo.standWidth);

        //=====================================================
        // もう見えないどっか遠くから光臨させよう
        //=====================================================
        var outPos = PerfectionBusterInfo.centerOffset + RingCamera.Instance.G_ScrValue;

        _spInfo.atkStatus.setNowPos(outPos); _spInfo.atkBall.SetPos(outPos); _spInfo.atkBall.SetOffsetPos(Vector2.up * -700f);
        // The receiver is placed standWidth above the attacker.
        outPos += Vector3.up * _spInfo.standWidth;
        _spInfo.rcvStatus.setNowPos(outPos); _spInfo.rcvBall.SetPos(outPos); _spInfo.rcvBall.SetOffsetPos(Vector2.up * -700f);

        // One fixed update passes between the placement and the descent tween.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both offsets move from -700 up to 0 over 0.4 s with QuadOut.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            var now = Vector3.up * Fade.Lerp(-700f, 0f, _t, NORVIRIX.Easing.QuadOut);
            _spInfo.atkBall.SetOffsetPos(now); _spInfo.rcvBall.SetOffsetPos(now);
        }, 0.4f));
    }

    #endregion
}
