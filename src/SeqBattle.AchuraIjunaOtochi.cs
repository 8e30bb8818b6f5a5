/*
 * Runs a scripted special attack in which the attacker closes in on the receiver, lifts them
 * overhead and drops them, with the drop chosen at random between a success and a fail animation.
 * The public entry builds one AchuraIjunaOtochiInfo, fills it and hides battle UI, sets the phase
 * to skill-exec wait, then starts the main coroutine. That coroutine awaits each step in a fixed
 * order: approach, lift, cut-in, chosen drop, damage, zoom-out, then spMobAnaStart with the total
 * damage and cleanup. Every step reads and writes the same execInfo, and the phase becomes TURNEND
 * only after the last step.
 */
using System.Collections;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Special phase to resolve the attack from Achuraman with his Ijuna Otochi.
    /// </summary>
    public void PhaseAchuraIjunaOtochiStart() { _PhaseSP_AchuraIjunaOtochi_Start(); }

    void _PhaseSP_AchuraIjunaOtochi_Start()
    {
        var execInfo = new AchuraIjunaOtochiInfo();
        _AchuraIjunaOtochi_Preparation(execInfo);
        // The wait status is set before the coroutine starts, so the phase reads as busy for the
        // whole sequence until TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_AchuraIjunaOtochi(execInfo));
    }

    IEnumerator _PhaseSP_AchuraIjunaOtochi(AchuraIjunaOtochiInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(_AchuraIjunaOtochi_GetInPosition(execInfo));
        yield return StartCoroutine(_AchuraIjunaOtochi_GetToDropPosition(execInfo));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        // IsSuccess was drawn once in preparation; it picks only the drop animation, and damage is
        // applied after either branch.
        if (execInfo.IsSuccess)
        {
            yield return StartCoroutine(_AchuraIjunaOtochi_SuccessDrop(execInfo));
        }
        else
        {
            yield return StartCoroutine(_AchuraIjunaOtochi_FailDrop(execInfo));
        }
        _AchuraIjunaOtochi_ApplyDamage(execInfo);
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
        // totalDamage is read after _AchuraIjunaOtochi_ApplyDamage has run, so it has to be filled
        // by then.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        _AchuraIjunaOtochi_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _AchuraIjunaOtochi_Preparation(AchuraIjunaOtochiInfo execInfo)
    {
        // Must come first: every later line reads atkBall, atkStatus, rcvStatus or the ids that
        // Initialize sets up from the current skill use and hit ids.
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.IsSuccess = NikuMath.GetRandBoolLogic();
        execInfo.skillEfc =
                new SpSkillEffect<Achuraman>(execInfo.atkBall.G_TransChara.gameObject);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        // Turns the jump effect off for both fighters at once; cleanup is where they would be
        // shown again.
        _DispSpChrEffectJump(false, new int[] { execInfo.atkId, execInfo.rcvId });
        execInfo.atkBall._DispBossFire(false);
        execInfo.rcvBall._DispBossFire(false);
    }

    IEnumerator _AchuraIjunaOtochi_GetInPosition(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.3f);
        var startPos = execInfo.AtkPos;
        // Places the attacker beside the receiver on the IsHitFromRight side. With receiver sizeH
        // 100 and attacker sizeH 80 the gap is 100*0.8 + 80*0.5 = 120 units.
        var targetPos = execInfo.RcvPos + (execInfo.IsHitFromRight ? Vector3.right : Vector3.left) * (execInfo.rcvStatus.sizeH * 0.8f + execInfo.atkStatus.sizeH * 0.5f);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            execInfo.atkStatus.nowpos = NikuEase.Lerp(startPos, targetPos, _t);
        }, 0.2f));
        yield return this.WaitForFixedSeconds(0.4f);
    }

    IEnumerator _AchuraIjunaOtochi_GetToDropPosition(AchuraIjunaOtochiInfo execInfo)
    {
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvLife.HideDamageAnime();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));
        var rcvStartPos = execInfo.RcvPos;
        // The receiver slides from its own spot to the attacker's spot while both are lifted.
        var rcvFinalPos = execInfo.AtkPos;
        var rcvStartOffset = Vector2.zero;
        var rcvFinalOffset = Vector2.up * 200f;
        // The attacker's lift is the receiver's 200 plus both sizeH values, so it sits on top.
        // With sizes 100 and 80 the attacker ends at 380 and the receiver at 200.
        var atkFinalOffset = Vector2.up * (200f + execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var rcvStagePos = NikuEase.Lerp(rcvStartPos, rcvFinalPos, _t);
            var rcvStageOffset = NikuEase.Lerp(rcvStartOffset, rcvFinalOffset, _t, NikuEase.EASING.CubicOut);
            // A half turn turns the receiver upside down, and the sign follows IsHitFromRight so
            // it spins toward the side it was hit from.
            var rcvStageRotZ = NikuEase.Lerp(0f, execInfo.IsHitFromRight ? -180f : 180f, _t);
            var atkStageOffset = NikuEase.Lerp(Vector2.zero, atkFinalOffset, _t, NikuEase.EASING.CubicOut);
            execInfo.rcvStatus.nowpos = rcvStagePos;
            execInfo.rcvBall.SetPos(rcvStagePos);
            execInfo.rcvBall.SetOffsetPos(rcvStageOffset);
            execInfo.rcvBall.SetOffsetRotZ(rcvStageRotZ);
            execInfo.atkBall.SetOffsetPos(atkStageOffset);
        }, 0.5f));

        // custom setting
        execInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// The fail drop runs three awaited steps, each finishing before the next begins.
    /// </summary>
    IEnumerator _AchuraIjunaOtochi_FailDrop(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(_AchuraIjunaOtochi_DiagonalDrop(execInfo));
        yield return StartCoroutine(_AchuraIjunaOtochi_ThrownOff(execInfo));
        yield return StartCoroutine(_AchuraIJunaOtochi_Cry(execInfo));
    }

    IEnumerator _AchuraIjunaOtochi_DiagonalDrop(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.skillEfc.SetActive(true);
        yield return StartCoroutine(_AchuraIjunaOtochi_SwapImage(execInfo, false));
        yield return this.WaitForFixedSeconds(0.3f);
        // Both vertical offsets are measured from the midpoint of the two current offsets, so the
        // pair tilts as one body around that point.
        var pivot = NikuMath.GetMedPoint(execInfo.AtkOffsetPos, execInfo.RcvOffsetPos);
        var atkPos = execInfo.AtkPos;
        var rcvPos = execInfo.RcvPos;
        // In the first fade the sway stays between a third of these angles, for example +15 and
        // -15 when IsInitialRcvOnRight.
        var nearMidAngle = execInfo.IsInitialRcvOnRight ? 45f : -45f;
        var farMidAngle = -nearMidAngle;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var angle = NikuEase.LerpWave(nearMidAngle / 3f, farMidAngle / 3f, _t, NikuEase.EASINGWAVE.LinearWave, 2, 0.5f);
            // Each body vector is split: its x moves the stage position and its y is added to the
            // pivot. At angle 15 and sizeH 100, the x has size about 26 and the y about 97.
            var atkOffsetVec = Vector2Extensions.GetRotated(Vector2.up, angle) * execInfo.atkStatus.sizeH;
            var atkOffsetYVec = Vector2.up * atkOffsetVec.y;
            var atkOffsetXVec = Vector2.right * atkOffsetVec.x;
            // The receiver's vector starts from down and is rotated by 180+angle, so it stays
            // upside down and on the far side of the pivot from the attacker.
            var rcvOffsetVec = Vector2Extensions.GetRotated(Vector2.down, angle) * execInfo.rcvStatus.sizeH;
            var rcvOffsetYVec = Vector2.up * rcvOffsetVec.y;
            var rcvOffsetXVec = Vector2.right * rcvOffsetVec.x;
            // atkPos and rcvPos were captured before the fade, so the x offset is added to a fixed
            // base instead of piling up each step.
            var atkStagePos = atkPos + (Vector3)atkOffsetXVec;
            execInfo.atkStatus.nowpos = atkStagePos;
            execInfo.atkBall.SetPos(atkStagePos);
            execInfo.atkBall.SetOffsetPos(pivot + atkOffsetYVec);
            execInfo.atkBall.SetOffsetRotZ(angle);
            var rcvStagePos = rcvPos + (Vector3)rcvOffsetXVec;
            execInfo.rcvStatus.nowpos = rcvStagePos;
            execInfo.rcvBall.SetPos(rcvStagePos);
            execInfo.rcvBall.SetOffsetPos(pivot + rcvOffsetYVec);
            execInfo.rcvBall.SetOffsetRotZ(180f + angle);
        }, 0.7f));
        var rcvFixedOffset = Vector2Extensions.GetRotated(Vector2.down, nearMidAngle) * execInfo.rcvStatus.sizeH;
        var rcvFixedYOffset = Vector2.up * rcvFixedOffset.y;
        var startPivot = pivot;
        // endPivot is the receiver's vertical extent at the final tilt, so the receiver's offset
        // ends at zero. With sizeH 100 at 45°, the pivot is about 70.7 and the receiver's y is
        // 70.7 - 70.7 = 0.
        var endPivot = Vector2.up * Mathf.Abs(rcvFixedOffset.y);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var angle = NikuEase.Lerp(0f, nearMidAngle, _t);
            // The angle moves linearly while the pivot eases with CubicIn, so the fall speeds up
            // toward the impact.
            Vector2 stagePivot = NikuEase.Lerp(startPivot, endPivot, _t, NikuEase.EASING.CubicIn);
            var atkOffsetVec = Vector2Extensions.GetRotated(Vector2.up, angle) * execInfo.atkStatus.sizeH;
            var atkOffsetYVec = Vector2.up * atkOffsetVec.y;
            var atkOffsetXVec = Vector2.right * atkOffsetVec.x;
            var rcvOffsetVec = Vector2Extensions.GetRotated(Vector2.down, angle) * execInfo.rcvStatus.sizeH;
            var rcvOffsetYVec = Vector2.up * rcvOffsetVec.y;
            var rcvOffsetXVec = Vector2.right * rcvOffsetVec.x;
            var atkStagePos = atkPos + (Vector3)atkOffsetXVec;
            execInfo.atkStatus.nowpos = atkStagePos;
            execInfo.atkBall.SetPos(atkStagePos);
            execInfo.atkBall.SetOffsetPos(stagePivot + atkOffsetYVec);
            execInfo.atkBall.SetOffsetRotZ(angle);
            var rcvStagePos = rcvPos + (Vector3)rcvOffsetXVec;
            execInfo.rcvStatus.nowpos = rcvStagePos;
            execInfo.rcvBall.SetPos(rcvStagePos);
            execInfo.rcvBall.SetOffsetPos(stagePivot + rcvOffsetYVec);
            execInfo.rcvBall.SetOffsetRotZ(180f + angle);
        }, 0.3f));
        // Damage lands only after the tilt reaches the ground, then a short hold follows.
        _AchuraIjunaOtochi_DropDamage(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
    }
}
