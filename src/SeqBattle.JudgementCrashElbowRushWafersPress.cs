/*
 * Runs three special-skill sequences in the battle UI as Unity coroutines: the drop, damage and
 * recovery steps of Judgement Crash, the whole Elbow Rush phase and the whole Wafers Press phase.
 * Each sequence keeps its characters, balls, life gauges and running damage in one execution
 * object, and every step reads and updates that object. Steps run in a fixed order of motion,
 * cut-in, hits, the damage summary from spMobAnaStart, then cleanup. The Elbow Rush and Wafers
 * Press phases end by setting the phase status to TURNEND.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// The attacker and the held receiver spin together, rise 80 units and fall back onto their
    /// resting offset. Both balls get the same offset every frame, so they move as one.
    /// </summary>
    private IEnumerator JudgementCrashDropMotion(JudgementCrashInfo _execInfo) {
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
        Vector3 atkJumpTop1Pos = _execInfo.atkBall.GetOffsetPos();
        Vector3 atkJumpTop2Pos = atkJumpTop1Pos + Vector3.up * 80f;
        Vector3 atkJumpDropPos = Vector3.zero;
        // This 0.16s spin is not awaited, so it overlaps the 0.08s rise and the start of the fall.
        // With rightOrLeft = -1 at _t = 0.5, the attacker is at -75° and the receiver at -90°.
        StartCoroutine(Fade.FloatFade(delegate (float _t) {
            float angle = Fade.Lerp(0f, (float)(_execInfo.rightOrLeft * 150f), _t, Easing.Linear);
            float angle2 = Fade.Lerp(0f, (float)(_execInfo.rightOrLeft * 180f), _t, Easing.Linear);
            _execInfo.atkBall.SetOffsetRotZ(angle, false);
            _execInfo.rcvBall.SetOffsetRotZ(angle2, false);
            // The receiver's real position is rebuilt each frame from the attacker's position plus
            // the hold offset rotated by the receiver's angle, so the receiver swings around the
            // attacker.
            _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + _execInfo.holdedEnemyOffset.GetZRotated(angle2), true);
        }, 0.16f, false));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector3 position = Fade.Lerp(atkJumpTop1Pos, atkJumpTop2Pos, _t, Easing.QuadOut);
            _execInfo.atkBall.SetOffsetPos(position);
            _execInfo.rcvBall.SetOffsetPos(position);
        }, 0.08f, false));
        StartCoroutine(_execInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector3 position = Fade.Lerp(atkJumpTop2Pos, atkJumpDropPos, _t, Easing.QuadIn);
            _execInfo.atkBall.SetOffsetPos(position);
            _execInfo.rcvBall.SetOffsetPos(position);
        }, 0.3f, false));
        _execInfo.rcvBall.SetShadowON();
    }

    /// <summary>
    /// Applies the single Judgement Crash hit. It shows gauges for client enemies, plays the
    /// impact, crack and hit effects, stores the total damage, then freezes every character's
    /// movement.
    /// </summary>
    private void JudgementCrashDamage(JudgementCrashInfo _execInfo) {
        if (_execInfo.atkStatus.isMyClientEnemy) {
            _execInfo.atkLife.SetGuageDispON();
        }
        if (_execInfo.rcvStatus.isMyClientEnemy) {
            _execInfo.rcvLife.SetGuageDispON();
        }
        G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
        _StartSkillOnomatopoeia(G_SklUseID, 30f, 50f, false, 1f, 1f);
        Vector2 crackPos = _execInfo.rcvStatus.nowpos;
        GimicManager.Instance.SetGimicPrefab(crackPos.x, crackPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
        // This 100° tilt is the angle that JudgementCrashRecoverMotion starts from when it rotates
        // the attacker back upright.
        _execInfo.atkBall.SetOffsetRotZ((float)_execInfo.rightOrLeft * 100f, false);
        _execInfo.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _execInfo.skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, _execInfo.rcvStatus.nowpos, 0.25f, false, _execInfo.isHitWeakPoint, _execInfo.atkStatus, 1f, 1f, false);
        // The popup shows totalDamage minus the receiver's getSklDmage() value, not the raw total.
        SetHitDmagePos(G_SklHitID, G_SklUseID, _execInfo.totalDamage - _execInfo.rcvStatus.getSklDmage(), false, false, true);
        _execInfo.rcvStatus.clrStatusFlag(134217728uL);
        G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus) {
            aChrStatus.setMoveSpd(0d);
        });
    }

    /// <summary>
    /// The receiver bounces away only if its dead effect is not playing. The attacker then rolls
    /// back upright about its foot, and both characters' effects come back before the camera zooms
    /// out.
    /// </summary>
    private IEnumerator JudgementCrashRecoverMotion(JudgementCrashInfo _execInfo) {
        if (!_execInfo.rcvBall.G_DeadEffectFlg) {
            Instance._SetPowerDownStatus(_execInfo.rcvId, 2, 0.5f);
            _execInfo.rcvBall.SetCommonJumpTurnTo(_execInfo.rcvStatus.nowpos2, 64f * RingCashManager.GetCharaSize(_execInfo.rcvStatus.chrid), 5f, 0f, 0);
            yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        }
        // The receiver goes back to its wait pose only while it is still alive, not dead and not
        // gone.
        if (_execInfo.rcvStatus.chkAliveChara(false) && !_execInfo.rcvStatus.chkDeadChara(false) && !_execInfo.rcvStatus.chkLeaveChara()) {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            _execInfo.rcvBall.ChgChrIdleON();
        }
        // footPos is the pivot half the attacker's height below its centre, along the tilted axis.
        // Each frame the centre is placed footOffset away from it at the current angle. With sizeH
        // 60 the pivot is 30 units away, and at angle 0 nowpos = footPos + (0, 30).
        float footOffset = _execInfo.atkStatus.sizeH * 0.5f;
        var footPos = _execInfo.atkStatus.nowpos - Vector3.up.GetZRotated((float)_execInfo.rightOrLeft * 100f) * footOffset;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            float angle = _execInfo.rightOrLeft * Fade.Lerp(100f, 0f, _t, Easing.Linear); 
            _execInfo.atkBall.SetOffsetRotZ(angle, false);
            _execInfo.atkStatus.nowpos = footPos + Vector3.up.GetZRotated(angle) * footOffset;
        }, 0.5f, false));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        _execInfo.atkBall.ChgChrIdleON();
        _DispSpChrEffectJump(true, new int[] { _execInfo.atkId, _execInfo.rcvId });
        RingCamera.ZoomOUT(0.25f);
    }

    public void PhaseSP_ElbowRush_Start() {
        _PhaseSP_ElbowRush_Start();
    }

    /// <summary>
    /// The phase is marked SKLEXECWAIT before the coroutine starts. _PhaseSP_ElbowRush sets it to
    /// TURNEND when it finishes.
    /// </summary>
    private void _PhaseSP_ElbowRush_Start() {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ElbowRush());
    }

    /// <summary>
    /// Order: prepare, zoom, climb onto the receiver, cut-in, play the rush animation HitNumber
    /// times, jump down, zoom out, show the damage summary, clean up.
    /// </summary>
    private IEnumerator _PhaseSP_ElbowRush() {
        // Waits one fixed update before any setup runs.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ElbowRushExecutionData execData = new ElbowRushExecutionData();
        _ElbowRush_Preparation(execData);
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f, null);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
        yield return StartCoroutine(_ElbowRush_ClimbUp(execData));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        execData.rcvBall.ClrCounterEffect();
        execData.atkSkillObj.SetActive(true);
        // The bound effect runs without end during the rush. _ElbowRush_HitEffect calls
        // SetBoundFinish on the last hit.
        G_BoundEffect.SetBoundEndless(5d);
        G_BoundEffect.SetBoungGulWait(true);
        // Each pass plays the skill animation forward once and waits for it to finish. Damage is
        // added by _ElbowRush_HitEffect, the callback given to the ElbowRush component.
        for (int i = 0; i < execData.HitNumber; i++) {
            execData.atkSkillAnim.AnimateForward();
            yield return execData.atkSkillAnim.WaitForAnimation();
        }
        G_BoundEffect.SetBoungGulWait(false);
        execData.atkSkillObj.SetActive(false);
        yield return StartCoroutine(_ElbowRush_JumpDown(execData));
        RingCamera.ZoomOUT(0.25f);
        // totalDamage here is the sum built up hit by hit in _ElbowRush_HitEffect.
        yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
        _ElbowRush_CleanUp(execData);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Initialize must run first, because _ElbowRush_PrepareAnimation reads the balls, statuses and
    /// scales that it fills in.
    /// </summary>
    private void _ElbowRush_Preparation(ElbowRushExecutionData execData) {
        execData.Initialize(G_SklUseID, G_SklHitID);
        _ElbowRush_PrepareAnimation(execData);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execData.atkBall.SetOffsetRotZ(0f, false);
        if (execData.atkStatus.isMyClientEnemy) {
            execData.atkLife.SetGuageDispOFF();
        }
        execData.atkBall.BackFireStop();
        execData.rcvBall.ClrCounterEffect();
        // The receiver gets this status flag for the whole rush. _ElbowRush_CleanUp clears the
        // same value.
        execData.rcvStatus.setStatusFlag(134217728uL);
        _DispSpChrEffectJump(false, new int[] { G_SklUseID });
    }

    /// <summary>
    /// Builds the rush effect under the receiver's G_TransChrBase. It sits at the receiver's
    /// height, is scaled by the product of both normalized scales and stays inactive until the
    /// cut-in ends. It returns early, with no effect, if there is no prefab or the instance is not
    /// a GameObject.
    /// </summary>
    private void _ElbowRush_PrepareAnimation(ElbowRushExecutionData execData) {
        var skillEffect = GetSkillEffect();
        if (skillEffect == null) return;
        // The instance is stored and tested in one expression. If the cast gives null, the method
        // stops here.
        if (!(execData.atkSkillObj = UnityEngine.Object.Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject)) return;
        NGUITools.SetLayer(execData.atkSkillObj, execData.rcvBall.gameObject.layer);
        execData.atkSkillObj.transform.parent = execData.rcvBall.G_TransChrBase;
        execData.atkSkillObj.transform.Identify();
        execData.atkSkillObj.transform.localPosition = Vector3.up * execData.rcvStatus.sizeH;
        float scale = execData.RcvNormalizedScale * execData.AtkNormalizedScale;
        execData.atkSkillObj.transform.localScale = Vector3.one * scale;
        var script = execData.atkSkillObj.GetComponent<ElbowRush>();
        script.SetChrStatus(execData.atkStatus);
        // The closure holds this execData, so every hit reported by the component adds to the same
        // counters and damage.
        script.SetHitAction(delegate (bool isLeftHand) {
            _ElbowRush_HitEffect(execData, isLeftHand);
        });
        execData.atkSkillAnim = execData.atkSkillObj.GetComponent<AbstractAnimatedObject>();
        execData.atkSkillObj.SetActive(false);
    }

    private IEnumerator _ElbowRush_ClimbUp(ElbowRushExecutionData execData) {
        // The climb target is above the receiver by the receiver's height plus 0.7 of the
        // attacker's height. With heights 50 and 40, that is 78 units up.
        Vector3 climbPosition = execData.rcvStatus.nowpos + Vector3.up * (execData.rcvStatus.sizeH + execData.atkStatus.sizeH * 0.7f);
        // Turn direction is +1 when the enemy is on the left and -1 otherwise.
        float angle = execData.IsEnemyOnLeft ? 1f : -1f;
        execData.atkBall.SetCommonJumpTurnTo(climbPosition, 150f, 2f, angle, 2);
        StartCoroutine(execData.atkBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(execData.atkBall.WaitForConfReady());
        execData.atkBall.SetOffsetRotZ(0f, false);
        // The receiver leaves its idle animation while the attacker is on top of it.
        execData.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Handles one rush hit. Damage for this hit comes from BKUP_SP_UpdateDmage, and only the last
    /// hit calls ACTUAL_SP_UpdateDmage, with 0 damage. The last hit also adds a full-size effect, a
    /// stun icon, the bound finish and a hit stop. Earlier hits use half-scale effects.
    /// </summary>
    private void _ElbowRush_HitEffect(ElbowRushExecutionData execData, bool isLeftHand) {
        // The counter goes up before IsLastHit is checked, so the check counts the current hit.
        execData.IncreaseHit();
        execData.rcvBall.ClrCounterEffect();
        // A left-hand hit shifts the effect 20 units left, and a right-hand hit shifts it 20 units
        // right.
        Vector2 posOffset = (isLeftHand ? -1f : 1f) * 20f * Vector2.right;
        // Subtracting 0.7 of the attacker's height undoes the climb offset. While the attacker
        // stays at the climb position, the hit point lands on the receiver's top, sizeH above its
        // position.
        Vector2 atkHitPos = execData.atkStatus.nowpos2 - Vector2.up * execData.atkStatus.sizeH * 0.7f + posOffset;
        int hitDamage = (int)BKUP_SP_UpdateDmage(execData.rcvId, execData.atkId, execData.skillDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        if (execData.IsLastHit) {
            _SetSkillHitEffect(execData.atkId, execData.rcvId, atkHitPos, 0.2f, false, execData.isHitWeak, execData.atkStatus, 1f, 1f, false);
            ACTUAL_SP_UpdateDmage(execData.rcvId, execData.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            execData.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false, -1, -1);
            G_BoundEffect.SetBoundFinish();
            HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
        }
        else {
            _SetSkillHitEffect(execData.atkId, execData.rcvId, atkHitPos, 0.2f, false, execData.isHitWeak, execData.atkStatus, 0.5f, 0.5f, false);
        }
        SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
        execData.totalDamage += hitDamage;
        SetHitDmagePos(execData.rcvId, execData.atkId, hitDamage, true, false, true);
        execData.rcvBall.SetKnockBack();
    }

    private IEnumerator _ElbowRush_JumpDown(ElbowRushExecutionData execData) {
        // The attacker jumps back to atkStartPos, and its shadow grows back in during the jump.
        execData.atkBall.SetCommonJumpTurnTo(execData.atkStartPos, 150f, 2f, 0f, 2);
        StartCoroutine(execData.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(execData.atkBall.WaitForConfReady());
    }

    private void _ElbowRush_CleanUp(ElbowRushExecutionData execData) {
        execData.CleanExecutionData();
        // Receiver pose and rotation are reset only if it is alive, not dead and not gone. The
        // attacker is always reset.
        if (!execData.rcvStatus.chkDeadChara(false) && execData.rcvStatus.chkAliveChara(false) && !execData.rcvStatus.chkLeaveChara()) {
            execData.rcvBall.SetOffsetRotZ(0f, false);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        }
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execData.atkBall.SetOffsetRotZ(0f, false);
        _DispSpChrEffectJump(true, new int[] { G_SklUseID });
        if (execData.atkStatus.isMyClientEnemy) {
            execData.atkLife.SetGuageDispON();
        }
        execData.atkBall.ChgChrIdleON();
        execData.rcvBall.ChgChrIdleON();
        // Clears the status flag set on the receiver in _ElbowRush_Preparation.
        execData.rcvStatus.clrStatusFlag(134217728uL);
    }

    public void PhaseSP_WafersPress() {
        StartCoroutine(_PhaseSP_WafersPress());
    }

    /// <summary>
    /// Order: hold, throw, jump, cut-in, drop, then the crush and the shockwave together, the
    /// damage summary, and cleanup. The attacker's normal display comes back only after its cleanup
    /// coroutine ends.
    /// </summary>
    private IEnumerator _PhaseSP_WafersPress() {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // G_SklUseID is taken from the current phase character before the execution data is
        // initialized from it.
        G_SklUseID = G_Ring.G_PhaseID;
        WafersPressInfo execInfo = new WafersPressInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.CheckWeakPointHit();
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        _DispSpChrEffectJump(false, new int[] { G_SklUseID, G_SklHitID });
        execInfo.atkLife.SetGuageDispOFF();
        execInfo.rcvLife.SetGuageDispOFF();
        Vector3 myPos = execInfo.atkStatus.nowpos;
        RingCamera.ZoomInFree(myPos.x, myPos.y, 0.25f, false, null);
        yield return StartCoroutine(WafersPressHoldMotion(execInfo));
        yield return StartCoroutine(WafersPressThrowMotion(execInfo));
        yield return StartCoroutine(WafersPressJumpMotion(execInfo));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(WafersPressDropMotion(execInfo));
        execInfo.wafersPressBottomEffect.AnimationPlay();
        // The total starts at zero because only the shockwave check adds to it.
        execInfo.totalDamage = 0;
        // Both coroutines are started before either is awaited, so they run in parallel. Yielding
        // each Coroutine handle waits until both have finished.
        var crushCo = StartCoroutine(WafersPressCrushMotion(execInfo));
        var fireCo = StartCoroutine(WafersPressWafersShockwaveHitCheck(execInfo));
        yield return crushCo;
        yield return fireCo;
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        WafersPressCleanup(execInfo);
        WafersPressHideBottom(execInfo);
        yield return StartCoroutine(WafersPressAttackerCleanup(execInfo));
        WafersPressHideTop(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Shows the top and bottom effects, then slides the attacker toward the receiver along the
    /// line between them. Over 0.1s the gap shrinks from the sum of their heights to 0.7 of it, for
    /// example from 90 to 63.
    /// </summary>
    private IEnumerator WafersPressHoldMotion(WafersPressInfo _execInfo) {
        WafersPressShowTop(_execInfo);
        WafersPressShowBottom(_execInfo);
        double tmpDir = NikuMath.GetPoint2Ang(_execInfo.rcvStatus.nowpos2, _execInfo.atkStatus.nowpos2);
        Vector3 enPos = _execInfo.rcvStatus.nowpos;
        RingCamera.ZoomInFree(enPos.x, enPos.y, 0.25f, false, null);
        float holdDist = _execInfo.atkStatus.sizeH + _execInfo.rcvStatus.sizeH;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            float dist = Fade.Lerp(holdDist, holdDist * 0.7f, _t, Easing.Linear);
            var offset = NikuMath.GetAng2Vect(dist, tmpDir);
            _execInfo.atkStatus.setNowPos(enPos + offset.ToVector3(), false);
        }, 0.1f, false));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
    }

    /// <summary>
    /// Both characters squash to 75% height while sinking 17 units, then spring back. The receiver
    /// keeps its starting offset from the attacker, so the pair moves as one.
    /// </summary>
    private IEnumerator WafersPressThrowMotion(WafersPressInfo _execInfo) {
        Vector3 enPos = _execInfo.rcvStatus.nowpos;
        Vector3 myPos = _execInfo.atkStatus.nowpos;
        Vector3 offset = enPos - myPos;
        yield return StartCoroutine(Fade.FloatFade(delegate(float _t) {
            var scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
            var pos = Fade.Lerp(myPos, myPos + Vector3.down * 17f, _t, Easing.QuadOut);
            _execInfo.atkBall.SetBodyScale(scale);
            _execInfo.rcvBall.SetBodyScale(scale);
            _execInfo.atkStatus.setNowPos(pos, false);
            _execInfo.rcvStatus.setNowPos(pos + offset, false);
        }, 0.1f, false));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            var scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
            var pos = Fade.Lerp(myPos + Vector3.down * 17f, myPos, _t, Easing.QuadOut);
            _execInfo.atkBall.SetBodyScale(scale);
            _execInfo.rcvBall.SetBodyScale(scale);
            _execInfo.atkStatus.setNowPos(pos, false);
            _execInfo.rcvStatus.setNowPos(pos + offset, false);
        }, 0.1f, false));
        _execInfo.rcvBall.ChgChrIdleOFF();
        // The receiver is thrown 1000 units up while spinning to 90°, and its shadow fades. The
        // attacker makes a small hop in place.
        _execInfo.rcvBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3f);
        StartCoroutine(_execInfo.rcvBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));
        StartCoroutine(Fade.FloatFade(delegate (float _t) {
            _execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0f, 90f, _t, Easing.Linear), false);
        }, 0.1f, false));
        _execInfo.atkBall.SetCommonJumpTo(_execInfo.atkStatus.nowpos2, 28f, 6f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }

    /// <summary>
    /// The attacker repeats the same squash and spring-back alone, then launches 1000 units up. The
    /// method waits until the ball reports ready.
    /// </summary>
    private IEnumerator WafersPressJumpMotion(WafersPressInfo _execInfo) {
        Vector2 mypos = _execInfo.atkStatus.nowpos2;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            var scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
            var pos = Fade.Lerp(mypos, mypos - Vector2.up * 17f, _t, Easing.QuadOut);
            _execInfo.atkBall.SetBodyScale(scale);
            _execInfo.atkStatus.setNowPos(pos, false);
        }, 0.1f, false));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            var scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
            var pos = Fade.Lerp(mypos - Vector2.up * 17f, mypos, _t, Easing.QuadOut);
            _execInfo.atkBall.SetBodyScale(scale);
            _execInfo.atkStatus.setNowPos(pos, false);
        }, 0.1f, false));
        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);
        _execInfo.atkBall.ChgChrIdleOFF();
        _execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3f);
        StartCoroutine(_execInfo.atkBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());
    }

    private IEnumerator WafersPressDropMotion(WafersPressInfo _execInfo) {
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The receiver is placed below the attacker by PB_1ST_JUMP_HEIGHT, plus the amount a
        // receiver is shorter than 70. A receiver of height 50 gets 20 extra units, and one of
        // height 90 gets none.
        float offsetY = PB_1ST_JUMP_HEIGHT + Mathf.Max(0f, 70f - _execInfo.rcvStatus.sizeH);
        _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + Vector3.down * offsetY, false);
        _execInfo.atkBall.SetOffsetRotZ(0f, true);
        // Both balls fall from a 1000-unit offset back to zero. The receiver stays turned 90°.
        _execInfo.atkBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(_execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        _execInfo.rcvBall.SetOffsetRotZ(90f, true);
        _execInfo.rcvBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(_execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        // Waits for the attacker's landing first, then the receiver's.
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());
        yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
    }

    /// <summary>
    /// Hits every target character except the pressed receiver if it lies within the rank's radius
    /// plus its own height of the attacker. Each hit gets its damage, a damage pose, an effect and
    /// a popup. After one second, hit characters go back to the wait pose.
    /// </summary>
    private IEnumerator WafersPressWafersShockwaveHitCheck(WafersPressInfo _execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int rank = StageDataManager.Instance.GetCharaSkillRank1(_execInfo.atkStatus.chrid);
        // The rank is clamped to 1–4 before it is used as a key into RankHitAreaDict.
        rank = Mathf.Clamp(rank, 1, 4);
        float hitAreaRadius = WafersPressInfo.RankHitAreaDict[rank];
        List<ChrStatus> targetChrList = G_Ring.ChrList.FindAll((ChrStatus aChrStatus) => aChrStatus.isTargetChr());
        targetChrList = targetChrList.FindAll((ChrStatus aChrStatus) => aChrStatus.chrid != _execInfo.rcvStatus.chrid);
        var hitChrList = targetChrList.FindAll(delegate (ChrStatus aChrStatus) {
            float range = hitAreaRadius + aChrStatus.sizeH;
            float sqrRange = range * range;
            float sqrDist = (_execInfo.atkStatus.nowpos2 - aChrStatus.nowpos2).sqrMagnitude;
            // Squared values are compared, so no square root is needed. With a radius of 100 and a
            // target height of 30, the target is hit when it is less than 130 units away.
            return sqrDist < sqrRange;
        });
        hitChrList.ForEach(delegate (ChrStatus aChrStatus) {
            bool isWeak = ChkHitWeak(aChrStatus.getChrid(), G_Ring.G_PhaseID, -1, true, false, false);
            int damage = GetSkillDamageWeakCheck(aChrStatus.getChrid(), isWeak);
            int guardedDamage = (int)ACTUAL_SP_UpdateDmage(aChrStatus.getChrid(), G_SklUseID, damage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetCharaPat(aChrStatus.getChrid(), NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(G_SklUseID, aChrStatus.getChrid(), aChrStatus.nowpos, 0.25f, false, isWeak, _execInfo.atkStatus, 1f, 1f, false);
            SetHitDmagePos(aChrStatus.getChrid(), -1, guardedDamage, false, false, true);
            // The total adds the damage computed before ACTUAL_SP_UpdateDmage, while the popup
            // shows that call's returned value.
            _execInfo.totalDamage += damage;
        });
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1f);
        hitChrList.ForEach(delegate (ChrStatus aChrStatus) {
            aChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        });
    }

    /// <summary>
    /// Attaches the bottom effect to the attacker's ball, scaled by chrScale. It stores the object
    /// for WafersPressHideBottom and its component for the AnimationPlay call. If the prefab is
    /// missing, nothing is stored.
    /// </summary>
    private void WafersPressShowBottom(WafersPressInfo _execInfo) {
        var effectObj = _GetSpOtherEffectPrefab("Bottom", "1");
        if (effectObj) {
            var obj = ParticleEffect.Instance.SetOhertEffect(effectObj, 0f);
            NGUITools.SetLayer(obj, _execInfo.atkBall.gameObject.layer);
            obj.transform.parent = _execInfo.atkBall.transform;
            obj.transform.Identify();
            obj.transform.localScale = Vector3.one * _execInfo.atkStatus.chrScale;
            obj.SetActive(true);
            _execInfo.bottomObj = obj;
            _execInfo.wafersPressBottomEffect = obj.SafeGetComponent<WafersPressBottomEffect>();
        }
    }

    /// <summary>
    /// Spawns the skill effect at the attacker's position under the parent of its head transform
    /// and hides the attacker's own display. WafersPressHideTop brings that display back.
    /// </summary>
    private void WafersPressShowTop(WafersPressInfo _execInfo) {
        Vector3 pos = _execInfo.atkStatus.nowpos;
        var skillEffect = GetSkillEffect();
        if (skillEffect != null) {
            var obj = UnityEngine.Object.Instantiate(skillEffect, pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            NGUITools.SetLayer(obj, _execInfo.atkBall.gameObject.layer);
            obj.transform.parent = _execInfo.atkBall.G_BallHeadTrn.parent;
            obj.transform.Identify();
            obj.SetActive(true);
            _execInfo.atkBall.SetCharaDispOFF();
            _execInfo.transformObj = obj;
        }
    }

    private void WafersPressHideBottom(WafersPressInfo _execInfo) {
        // The object is deactivated before Destroy, so it disappears this frame rather than at the
        // end of it.
        if (_execInfo.bottomObj) {
            _execInfo.bottomObj.SetActive(false);
            UnityEngine.Object.Destroy(_execInfo.bottomObj);
        }
    }

    private void WafersPressHideTop(WafersPressInfo _execInfo) {
        // The attacker's display comes back whether or not a top object was created.
        _execInfo.atkBall.SetCharaDispON();
        if (_execInfo.transformObj) {
            _execInfo.transformObj.SetActive(false);
            UnityEngine.Object.Destroy(_execInfo.transformObj);
        }
    }
}
