/*
 * Three special-skill sequences for a ring battle run here as Unity coroutines that move, rotate
 * and damage characters over timed eases. Each sequence keeps its state in one info object
 * (attacker and receiver status, ball, position, size, effects, damage) that every step reads and
 * writes. The main coroutines chain their steps with `yield return`, so each move starts only
 * after the previous one has finished. In the swing sequence the attacker spins at the ring center
 * and drags the receiver around a circle, damaging others it touches. The setup and exit steps
 * hide and restore aura, idle and gauge visuals, and the two main coroutines end the turn by
 * setting the phase to TURNEND.
 */
using Beltelio;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class SeqBattle : UIBase
{
    private IEnumerator _PigtailGiantSwing_PigtailAttack(PigtailGiantSwingInfo execInfo)
    {
        // Effects are switched off before the jump, and `_PigtailGiantSwing_Cleanup` turns them
        // back on afterwards.
        execInfo.atkBall.BackFireOFF();
        execInfo.rcvStatus.ToggleAllEffects(false);
        execInfo.atkBall.SetCommonJumpTo(NIKU.RING_CENTER_POS2, 200f, 2.5f);
        // The jump has to settle first, because the receiver distance below is measured from the
        // ring center where the attacker lands.
        yield return execInfo.atkBall.WaitForConfReady();
        // This distance is fixed for the whole move and serves as the radius of every orbit
        // position computed later, so the receiver keeps its starting distance from the center.
        float rcvDistance = Vector2.Distance(NIKU.RING_CENTER_POS2, execInfo.rcvStatus.nowpos2);
        // The hair reaches past the receiver's center by its size. For example, distance 300 and
        // rcvSize 50 give a length of 350, and chrScale 1 gives a scale factor of 0.392.
        float distance = rcvDistance + execInfo.rcvSize;
        float scaleFactor = 0.392f * execInfo.atkStatus.chrScale;
        execInfo.SkillEfc.script.SetHairLength(distance, scaleFactor);
        // A receiver right of center or exactly on it (x >= 0) gives +1, and one left of it gives
        // -1. This sign mirrors every angle that follows.
        int direction = (execInfo.rcvStatus.nowpos2.x >= 0f) ? 1 : (-1);
        execInfo.SkillEfc.script.SetHairAngle(0f);
        // The angle is shifted by -90 and wrapped once. A raw angle of 45 gives -45, and a raw
        // angle of -135 gives -225, which becomes 135.
        float angleToRcv = Vector2Extensions.GetAngleZ(execInfo.rcvStatus.nowpos2 - NIKU.RING_CENTER_POS2) - 90f;
        if (angleToRcv < -180f)
        {
            angleToRcv += 360f;
        }
        // This is the wind-up pose, 150 degrees past the receiver on the swing side. With
        // angleToRcv -45 and direction 1 it is 105.
        float startSwingAngle = angleToRcv + 150f * (float)direction;
        execInfo.atkBall.SetOffsetRotZ(startSwingAngle);
        yield return _PigtailGiantSwing_ShowEffect(execInfo, true);
        // Over 0.2s the attacker swings back from the wind-up to face the receiver with QuadIn
        // easing, while the hair angle follows a 0 to 30 degree wave mirrored by direction.
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float offsetZ2 = NikuEase.Lerp(startSwingAngle, angleToRcv, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetRotZ(offsetZ2);
            float ratio = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuadIn);
            float hairAngle = NikuEase.LerpWave(0f, 30f, ratio, NikuEase.EASINGWAVE.LinearWave) * (float)direction;
            execInfo.SkillEfc.script.SetHairAngle(hairAngle);
        }, 0.2f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        int damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int)GetSkillDmage(execInfo.rcvId), 3);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage);
        execInfo.rcvStatus.ToggleAllEffects(false);
        // The receiver turns to this angle before the spin, and it equals the +90*direction offset
        // the spin loops apply, so its rotation does not jump when the spin begins.
        float targetRcvAngle = angleToRcv + 90f * (float)direction;
        // The shadow shrinks out while the receiver is held, and it scales back in during the
        // final giant swing.
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float offsetZ = NikuEase.Lerp(0f, targetRcvAngle, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetRotZ(offsetZ);
        }, 0.1f);
        execInfo.HairBind.SetActive(true);
        yield return this.WaitForFixedSeconds(0.1f);
        // The spin covers one accelerating turn and two linear turns: 360 degrees in 0.6s, then
        // 720 more in 0.6s.
        float durationPerSpin = 0.3f;
        float startSpinAngle = angleToRcv;
        float accelSpinAngle = angleToRcv + 360f * (float)direction;
        float endSpinAngle = angleToRcv + 1080f * (float)direction;
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float spinAngle2 = NikuEase.Lerp(startSpinAngle, accelSpinAngle, _t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetRotZ(spinAngle2);
            execInfo.rcvBall.SetOffsetRotZ(spinAngle2 + 90f * (float)direction);
            // The position is the ring center plus "up" rotated by the spin angle and scaled by
            // the fixed radius, so the receiver orbits the attacker.
            Vector2 pos2 = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, spinAngle2) * rcvDistance;
            execInfo.rcvBall.SetPos(pos2);
            execInfo.rcvStatus.setNowPos(pos2);
            // Hits during the accelerating turn only cause the small knockback.
            _PigtailGiantSwing_SwingHitCheck(execInfo, isKnockback: false);
        }, durationPerSpin * 2f);
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float spinAngle = NikuEase.Lerp(accelSpinAngle, endSpinAngle, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(spinAngle);
            execInfo.rcvBall.SetOffsetRotZ(spinAngle + 90f * (float)direction);
            Vector2 pos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, spinAngle) * rcvDistance;
            execInfo.rcvBall.SetPos(pos);
            execInfo.rcvStatus.setNowPos(pos);
            // Only the second half of the last two turns causes the full knockback.
            _PigtailGiantSwing_SwingHitCheck(execInfo, _t > 0.5f);
        }, durationPerSpin * 2f);
        // This is the arc from the receiver's start angle to 180*direction. For direction 1 and
        // angleToRcv -45 it is 225 degrees, so the duration is 225/360*0.3 = 0.1875s.
        float spinToDownDirection = 180f * (float)direction - angleToRcv;
        float downSpinDuration = Mathf.Abs(spinToDownDirection) / 360f * durationPerSpin;
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // The arc starts from startSpinAngle rather than endSpinAngle, because the two differ
            // by exactly 1080 degrees (three full turns) and so point the same way.
            float spinAngle = NikuEase.Lerp(startSpinAngle, startSpinAngle + spinToDownDirection, _t, NikuEase.EASING.Linear);
            execInfo.atkBall.SetOffsetRotZ(spinAngle);
            execInfo.rcvBall.SetOffsetRotZ(spinAngle + 90f * (float)direction);
            Vector2 pos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, spinAngle) * rcvDistance;
            execInfo.rcvBall.SetPos(pos);
            execInfo.rcvStatus.setNowPos(pos);
        }, downSpinDuration);
        float giantSwingDuration = durationPerSpin * 1.5f;
        // -180*direction is the same orientation where the previous arc ended, so the swing
        // continues without a visible jump and then eases to 90*direction.
        float giantSwingStartAngle = -180f * (float)direction;
        float giantSwingEndAngle = 90f * (float)direction;
        execInfo.rcvStatus.chrLife.HideDamageAnime();
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(giantSwingDuration, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float spinAngle = NikuEase.Lerp(giantSwingStartAngle, giantSwingEndAngle, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetRotZ(spinAngle);
            execInfo.rcvBall.SetOffsetRotZ(spinAngle + 90f * (float)direction);
            Vector2 pos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, spinAngle) * rcvDistance;
            execInfo.rcvBall.SetPos(pos);
            execInfo.rcvStatus.setNowPos(pos);
            // Both characters rise and fall together along a height wave of up to 500 units.
            float height = NikuEase.LerpWave(0f, 500f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            execInfo.atkBall.SetOffsetPos(Vector2.up * height);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
        }, giantSwingDuration);
        // The slam lands where the orbit left the receiver: a bound effect, a crack gimmick at
        // that spot, a hit effect and a second damage application.
        SetBoundEffect(150f, 0.5f, _sideF: false);
        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos2.x, execInfo.rcvStatus.nowpos2.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        int slamDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int)GetSkillDmage(execInfo.rcvId), LINK_LINE_SIZEH);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, slamDamage);
    }

    /// <summary>
    /// Pushes a hit bystander 1200 units outward from the ring center, clamped to the ring edge,
    /// over 0.4s. A bystander standing exactly on the center gets a zero direction from
    /// `normalized` and does not move.
    /// </summary>
    private IEnumerator _PigtailGiantSwing_Knockback(PigtailGiantSwingInfo execInfo, int targetId)
    {
        ChrStatus targetSts = G_Ring.ChrList[targetId];
        Vector2 targetStartPos = targetSts.nowpos2;
        Vector2 knockbackDirection = (targetStartPos - NIKU.RING_CENTER_POS2).normalized;
        Vector2 targetEndPos = NikuMath.ClampPositionAroundRing(targetStartPos + knockbackDirection * 1200f, Vector2Extensions.GetAngleZ(knockbackDirection), 0f, 85f, 0f - targetSts.sizeH);
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector2 pos = NikuEase.Lerp((Vector3)targetStartPos, (Vector3)targetEndPos, _t, NikuEase.EASING.QuadOut);
            targetSts.setNowPos(pos);
        }, 0.4f);
    }

    /// <summary>
    /// Only the ball's visual offset moves here, out to half the target's size and back along a
    /// wave over 0.2s. The stored position is not changed.
    /// </summary>
    private IEnumerator _PigtailGiantSwing_SmallKnockback(PigtailGiantSwingInfo HellExecutionKaiInfo, int targetId)
    {
        ChrStatus targetSts = G_Ring.ChrList[targetId];
        Vector2 knockbackDirection = (targetSts.nowpos2 - NIKU.RING_CENTER_POS2).normalized;
        float targetKnockbackSize = targetSts.sizeH / 2f;
        yield return global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float distance2 = NikuEase.LerpWave(0f, targetKnockbackSize, _t, NikuEase.EASINGWAVE.QuadInOutWave);
            targetSts.chrBall.SetOffsetPos(knockbackDirection * distance2);
        }, 0.2f);
    }

    /// <summary>
    /// Runs every frame of the spin and tests each listed character except the receiver against the
    /// receiver's current orbit position.
    /// </summary>
    private void _PigtailGiantSwing_SwingHitCheck(PigtailGiantSwingInfo execInfo, bool isKnockback)
    {
        execInfo.skillHitIdList.ForEach((int checkId) => {
            if (checkId == execInfo.rcvId) {
                return;
            }
            ChrStatus chrStatus = G_Ring.ChrList[checkId];
            if (!chrStatus.isEnemyAlive) {
                return;
            }
            float distance = Vector2.Distance(execInfo.rcvStatus.nowpos2, chrStatus.nowpos2);
            // Out of range, the attacker-target hit record is cleared so the target can be hit
            // again when it next overlaps. While the record stays set, a target that remains in
            // contact is not damaged again each frame.
            if (distance > execInfo.rcvSize + chrStatus.sizeH) {
                HitManager.clrHit(execInfo.atkId, checkId);
                return;
            }
            if (!HitManager.chkHit(execInfo.atkId, checkId)) {
                _SetSkillHitEffect(execInfo.atkId, checkId, chrStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
                int damage = (int)BKUP_SP_UpdateDmage(checkId, execInfo.atkId, (int)GetSkillDmage(checkId), 1);
                chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                SetHitDmagePos(checkId, execInfo.atkId, damage);
                // The hit is recorded right after damage so the next frame's `chkHit` skips this
                // target.
                HitManager.setHit(execInfo.atkId, checkId, chrStatus.nowpos2);
                if (isKnockback) {
                    StartCoroutine(_PigtailGiantSwing_Knockback(execInfo, checkId));
                }
                else {
                    StartCoroutine(_PigtailGiantSwing_SmallKnockback(execInfo, checkId));
                }
            }
        });
    }

    /// <summary>
    /// Restores the attacker unconditionally. The receiver's effects and rotation are reset only if
    /// it is still alive.
    /// </summary>
    private void _PigtailGiantSwing_Cleanup(PigtailGiantSwingInfo execInfo)
    {
        execInfo.CleanUp();
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispChrEffectJump(execInfo.atkId, _b: true);
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvStatus.ToggleAllEffects(true);
            execInfo.rcvBall.SetOffsetRotZ(0f);
        }
    }

    public void PhaseMuscleImpact()
    {
        StartCoroutine(MuscleImpactMain());
    }

    /// <summary>
    /// Each step is awaited in turn. The camera zoom and the receiver's pending knockback finish
    /// before any setup, and the cut-in plays between the jump and the fall.
    /// </summary>
    private IEnumerator MuscleImpactMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        MuscleImpact2Info spInfo = new MuscleImpact2Info(G_SklUseID, G_SklHitID);
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvId, spInfo.atkId, 0.25f));
        yield return StartCoroutine(spInfo.rcvBall.WaitKnockBack());
        MuscleImpactSetup(spInfo);
        yield return StartCoroutine(MuscleImpactFirstMove(spInfo));
        // The status flags set here must be cleared by the false call near the end. Both calls
        // wait a fixed update before changing them and an end of frame after.
        yield return StartCoroutine(MuscleImpactControlPriority(spInfo, _mode: true));
        yield return StartCoroutine(MuscleImpactJumpAction(spInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(MuscleImpactFallAction(spInfo));
        yield return StartCoroutine(MuscleImpactDamageAction(spInfo));
        yield return StartCoroutine(MuscleImpactFinishMove(spInfo));
        yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));
        yield return StartCoroutine(MuscleImpactControlPriority(spInfo, _mode: false));
        MuscleImpactExitAction(spInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void MuscleImpactSetup(MuscleImpact2Info _spInfo)
    {
        // The weak-hit result is stored once and reused by the damage step for its hit effect.
        _spInfo.IsHitWeak = ChkHitWeak(_spInfo.rcvId, _spInfo.atkId);
        _spInfo.SkillDamage = Instance.GetSkillDamageWeakCheck(_spInfo.rcvId, _spInfo.IsHitWeak);
        _DispSpChrEffectJump(false, _spInfo.atkId, _spInfo.rcvId);
        MuscleImpactAuraEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
        // Takes the receiver's position and the shockwave radius.
        CommonDropToFilterBackOutsideOfCircle(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius);
        _spInfo.RotationEffect = new SpSkillEffect<MuscleStrongImpactEffect>(_spInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
        // The script component may be absent, and character statuses are bound only when it
        // exists.
        if ((bool)_spInfo.RotationEffect.script) {
            _spInfo.RotationEffect.script.SetChrStatus(_spInfo.atkStatus, _spInfo.rcvStatus);
        }
        string shockwaveAssetPath = _circlea_sub_effect_name;
        _spInfo.ShockwaveEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, shockwaveAssetPath);
        // Damage animations stay hidden on both sides until the damage step shows the receiver's
        // again.
        _spInfo.atkStatus.chrLife.DispDamageAnime(_dispFlag: false);
        _spInfo.rcvStatus.chrLife.DispDamageAnime(_dispFlag: false);
    }

    /// <summary>
    /// Toggles idling, boss fire, back fire and the life gauge together for every id passed, so one
    /// call can cover both characters or just one.
    /// </summary>
    private void MuscleImpactAuraEffectsOnOff(bool _b, params int[] _ids)
    {
        int[] array = _ids;
        foreach (int index in array) {
            ChrStatus chrStatus = G_Ring.ChrList[index];
            ChrBall ball = G_ChrBall[index];
            ball.ControlCharacterIdling(_b);
            ball._DispBossFire(_b);
            chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
            ball.DispBackFire(_b);
        }
    }

    private IEnumerator MuscleImpactFirstMove(MuscleImpact2Info _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 firstHitStartPos = _spInfo.atkPos;
        // The first rush stops 0.8 receiver sizes below the receiver's center, taking 0.15s.
        Vector3 firstHitEndPos = _spInfo.rcvPos - Vector3.up * (_spInfo.rcvSize * 0.8f);
        yield return StartCoroutine(global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(firstHitStartPos, firstHitEndPos, _t));
        }, 0.15f));
    }

    private IEnumerator MuscleImpactControlPriority(MuscleImpact2Info _spInfo, bool _mode)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        if (_mode) {
            _spInfo.atkStatus.setStatusFlag(134217728uL);
            _spInfo.rcvStatus.setStatusFlag(268435456uL);
        }
        else {
            _spInfo.atkStatus.clrStatusFlag(134217728uL);
            _spInfo.rcvStatus.clrStatusFlag(268435456uL);
        }
        yield return YieldInstructionCache.WaitForEndOfFrame;
    }

    private IEnumerator MuscleImpactJumpAction(MuscleImpact2Info _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkStatus));
        // Both out-of-screen jumps and the receiver's 0.1s flip to 180 degrees run at the same
        // time, and the group wait holds until all three end.
        List<Coroutine> coJump = new List<Coroutine>();
        coJump.Add(CommonOffsetJumpOutOfScreenNoPrelim(_spInfo.atkStatus, NIKU_ENUMS.DISPPAT.WAIT));
        coJump.Add(CommonOffsetJumpOutOfScreenNoPrelim(_spInfo.rcvStatus, NIKU_ENUMS.DISPPAT.WAIT));
        coJump.Add(StartCoroutine(global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, _t));
        }, 0.1f)));
        yield return this.WaitForCoroutineGroup(coJump);
        // While off screen the attacker is repositioned 1.5 receiver sizes above its start, and
        // both the ball and the stored position are set.
        Vector3 movePos = _spInfo.atkPos + Vector3.up * (_spInfo.rcvSize * 1.5f);
        _spInfo.atkBall.SetPos(movePos);
        SetCharaPosi(_spInfo.atkId, movePos);
    }

    private IEnumerator MuscleImpactFallAction(MuscleImpact2Info _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Both characters are hidden and only the rotation effect is shown while they fall. They
        // reappear 0.1s after landing.
        _spInfo.atkBall.SetCharaDispOFF();
        _spInfo.rcvBall.SetCharaDispOFF();
        _spInfo.RotationEffect.SetActive(value: true);
        List<Coroutine> coFall = new List<Coroutine>();
        coFall.Add(CommonOffsetJumpFallToRing(_spInfo.atkStatus, 2.5f));
        coFall.Add(CommonOffsetJumpFallToRing(_spInfo.rcvStatus, 2.5f));
        yield return this.WaitForCoroutineGroup(coFall);
        _spInfo.atkBall.SetShadowOFF();
        yield return this.WaitForFixedSeconds(0.1f);
        _spInfo.RotationEffect.SetActive(value: false);
        _spInfo.atkBall.SetCharaDispON();
        _spInfo.rcvBall.SetCharaDispON();
    }

    private IEnumerator MuscleImpactDamageAction(MuscleImpact2Info _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        G_BoundEffect.SetBoundEx(40, 0.5f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(_spInfo.atkId, 30f, 50f);
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.IsHitWeak, _spInfo.rcvStatus, 1f, 1f);
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _spInfo.rcvStatus.chrLife.DispDamageAnime(_dispFlag: true);
        MuscleImpactShowShockWaveEffect(_spInfo);
        // The shockwave checks the area around the receiver before the receiver's own damage is
        // applied.
        ShockWaveHitCheckAndDamageWithAddStatusVs1(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius, 3);
        // The value is read before the update so the popup shows only the increase. If the read
        // gives 200 and the update returns 500, 300 is displayed and the total grows by 500.
        int bkupDamage = _spInfo.rcvStatus.getSklDmage();
        int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.SkillDamage);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage - bkupDamage);
        _spInfo.totalDamage += damage;
        yield return this.WaitForFixedSeconds(0.5f);
    }

    private void MuscleImpactShowShockWaveEffect(MuscleImpact2Info _spInfo)
    {
        // The effect is scaled and placed at the receiver before activation, so it appears there
        // at full size on its first frame.
        _spInfo.ShockwaveEffect.localScale = _spInfo.shockWaveScale;
        _spInfo.ShockwaveEffect.localPosition = _spInfo.rcvPos;
        _spInfo.ShockwaveEffect.SetActive(true);
    }

    private IEnumerator MuscleImpactFinishMove(MuscleImpact2Info _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // A downed receiver skips its turn-jump and keeps its pose.
        if (isChrAlive(_spInfo.rcvId)) {
            _spInfo.rcvBall.SetCommonJumpTurn(_spInfo.rcvPos, _spInfo.rcvPos, 125f, 3.5f, 0f, 90f);
            yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
            _spInfo.rcvBall.ChgChrIdleOFF();
        }
        // The camera zoom-out runs alongside the attacker's landing jump and is awaited last, so
        // the step ends only when both have finished.
        Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
        Vector2 startPos = _spInfo.atkPos;
        // The attacker lands 1.5 receiver sizes below its stored position.
        Vector2 endPos = _spInfo.atkPos - Vector3.up * (_spInfo.rcvSize * 1.5f);
        _spInfo.atkBall.SetCommonJump(startPos, endPos, 100f, 4f);
        _spInfo.atkBall.SetShadowON();
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());
        yield return cameraCo;
    }

    /// <summary>
    /// Effect objects are destroyed first. The attacker's visuals are always restored, but the
    /// receiver's are restored only if it survived.
    /// </summary>
    private void MuscleImpactExitAction(MuscleImpact2Info _spInfo)
    {
        MuscleImpactAssetDestroy(_spInfo);
        DispSpChrEffectJump(true, _spInfo.atkId, _spInfo.rcvId);
        MuscleImpactAuraEffectsOnOff(true, _spInfo.atkId);
        _spInfo.atkLife.DispDamageAnime(_dispFlag: true);
        if (isChrAlive(_spInfo.rcvId)) {
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.ClearOffsetRotZ();
            MuscleImpactAuraEffectsOnOff(true, _spInfo.rcvId);
        }
    }

    private void MuscleImpactAssetDestroy(MuscleImpact2Info _spInfo)
    {
        _spInfo.RotationEffect.SafeDestroy();
        _spInfo.ShockwaveEffect.SafeDestroy();
    }

    public void ReverseRobinSpecialSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// The phase becomes SKLEXECWAIT right away. The coroutine begins after the next fixed update
    /// and sets TURNEND when it exits.
    /// </summary>
    public void PhaseReverseRobinSpecialStart()
    {
        ReverseRobinSpecialInfo spInfo = new ReverseRobinSpecialInfo(G_SklUseID, G_SklHitID);
        spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        spInfo.atkBall.ClearOffsetRotZ();
        StartCoroutine(ReverseRobinSpecialMain(spInfo));
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }

    private IEnumerator ReverseRobinSpecialMain(ReverseRobinSpecialInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // When setup fails, the exit still runs so the visuals are restored and the turn ends.
        if (!ReverseRobinSpecialSetup(_spInfo)) {
            ReverseRobinSpecialExit(_spInfo);
            yield break;
        }
        yield return StartCoroutine(ReverseRobinSpecialMoveCenter(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialPullBackMove(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialEnemyRopeBlow(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialCounterRopeBlow(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialPushMove(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialWhipSky(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialPassingFall(_spInfo));
        yield return StartCoroutine(ReverseRobinSpecialFallRing(_spInfo));
        ReverseRobinSpecialLastHit(_spInfo);
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
        // The down motion plays only for a surviving receiver.
        if (isChrAlive(_spInfo.rcvId)) {
            yield return StartCoroutine(ReverseRobinSpecialDown(_spInfo));
        }
        ReverseRobinSpecialExit(_spInfo);
    }

    /// <summary>
    /// Returns false before starting the SP mode when the background-change object has no script,
    /// and nothing else is changed in that case.
    /// </summary>
    private bool ReverseRobinSpecialSetup(ReverseRobinSpecialInfo _spInfo)
    {
        _spInfo.bgChangeEffect = GommonBgChangeObject();
        if (_spInfo.bgChangeEffect.script == null) {
            return false;
        }
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        _DispSpChrEffectJump(false, _spInfo.atkId, _spInfo.rcvId);
        ReverseRobinSpecialEffectsOnOff(false, _spInfo.atkId, _spInfo.rcvId);
        _spInfo.skillDamage = GetSkillDamageWeakCheck(_spInfo.rcvId, ChkHitWeak(_spInfo.rcvId, _spInfo.atkId));
        // This is the same flag value that `MuscleImpactControlPriority` sets on the attacker.
        _spInfo.rcvStatus.setStatusFlag(134217728uL);
        return true;
    }

    private void ReverseRobinSpecialEffectsOnOff(bool _b, params int[] _ids)
    {
        int[] array = _ids;
        foreach (int index in array) {
            ChrStatus chrStatus = G_Ring.ChrList[index];
            ChrBall chrBall = G_ChrBall[index];
            chrStatus.ControlLifeGaugeIfMyClientEnemy(_b);
            chrBall.ControlCharacterIdling(_b);
            chrBall.DispBackFire(_b);
            chrBall._DispBossFire(_b);
            chrBall.SetWeakStatus(_b);
        }
    }

    /// <summary>
    /// Runs on both the normal and the failed-setup paths and always ends the turn.
    /// </summary>
    private void ReverseRobinSpecialExit(ReverseRobinSpecialInfo _spInfo)
    {
        _spInfo.bgChangeEffect.SafeDestroy();
        _DispSpChrEffectJump(true, _spInfo.atkId, _spInfo.rcvId);
        ReverseRobinSpecialEffectsOnOff(true, _spInfo.atkId);
        _spInfo.atkBall.ClearOffsetRotZ();
        _spInfo.atkBall.ClrOffsetPos();
        if (isChrAlive(_spInfo.rcvId)) {
            ReverseRobinSpecialEffectsOnOff(true, _spInfo.rcvId);
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.ClearOffsetRotZ();
            _spInfo.rcvBall.ClrOffsetPos();
        }
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private IEnumerator ReverseRobinSpecialMoveCenter(ReverseRobinSpecialInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 atkStartPos = _spInfo.atkPos;
        // Both characters move to stand either side of the ring center, the attacker to the left
        // by its stand width and the receiver to the right by its own, over 0.25s.
        Vector3 atkEndPos = NIKU.RING_CENTER_POS3 + Vector3.left * _spInfo.atkStandWidth;
        Vector3 rcvStartPos = _spInfo.rcvPos;
        Vector3 rcvEndPos = NIKU.RING_CENTER_POS3 + Vector3.right * _spInfo.rcvStandWidth;
        yield return StartCoroutine(global::NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            _spInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t));
            _spInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t));
        }, 0.25f));
    }
}
