/*
 * Plays two special-skill animations inside the battle sequence and tallies their shown damage.
 * The Blade Sensation steps all share one BladeSensationInfo: the kick, capture, pound and area
 * steps move the characters and effects, add each shown hit to totalDamage, and fill
 * shockwaveHitList. _BladeSensation_ApplyDamage later commits damage for the receiver and for
 * every character in that list, and _BladeSensation_CleanUp restores both sides. Muscle Inferno
 * Phoenix is started by a public entry point. That entry builds a MuscleInfernoPhoenixInfo,
 * prepares both characters, sets the phase to SKLEXECWAIT and runs one coroutine that awaits each
 * animation step in a fixed order. Only after those steps does it apply the actual damage and set
 * the phase to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using NORVIRIX;
using Beltelio;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using static NIKU_ENUMS;
using UnityEngine;
using Random = UnityEngine.Random;
using Stopwatch = System.Diagnostics.Stopwatch;

public partial class SeqBattle : UIBase {

    /// <summary>
    /// Flags the receiver as kicked, jumps the attacker above it, tilts and thrusts, then shows the
    /// hit. The attacker then lands at x = 0 while the receiver is blown toward its rope side, and
    /// the method returns once both motions have finished.
    /// </summary>
    private IEnumerator _BladeSensation_Kick(BladeSensationInfo execInfo) {
        // Set rcv as being kicked
        execInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_KICK);
        yield return YieldInstructionCache.WaitForEndOfFrame;
        
        // !!!!!!!!!!
        // Jump up for the first time
        // !!!!!!!!!!
        var jumpTarget = execInfo.RcvPos + Vector3.up * execInfo.atkStatus.sizeH * 1.5f;
        // The last argument is -1 when the receiver started right of centre (x > 0) and 1
        // otherwise, so the jump turns toward the receiver's side.
        execInfo.atkBall.SetCommonJumpTurnTo(jumpTarget,
            150f, //Height
            3f, // TimeMod
            0f, // RotFinal
            execInfo.rcvInitialPos.x > 0f ? -1 : 1
        );
        // This coroutine is not awaited, so the shadow shrinks while the jump plays.
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(.2f, 0, 0, 0f, Easing.Linear));
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.2f);
        
        // !!!!!!!!!!
        // Ready kick, turn to side
        // !!!!!!!!!!
        var footPivot = execInfo.AtkPos + Vector3.down * execInfo.atkStatus.sizeH;
        // Tilts 30 degrees when the receiver is right of centre and KUMO_ROT_MOVERT2Z otherwise.
        var targetAngle = execInfo.RcvPos.x > 0f ? 30f : KUMO_ROT_MOVERT2Z;
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                float angle = NikuEase.Lerp(0f, targetAngle, _t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetRotZ(angle);
                execInfo.atkStatus.nowpos = footPivot + Vector3.up.GetZRotated(angle)*execInfo.atkStatus.sizeH;
            },
            0.3f
        ));
        
        // !!!!!!!!!!
        // Kick!
        // !!!!!!!!!!
        var curAtkPos = execInfo.AtkPos;
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                // The squash (height down to 75%) and the displacement (up to 17 units against the
                // tilted up vector) both use tWave, so they peak together.
                float tWave = NikuMath.LerpWave(0f, 1f, _t);
                var wScale = Fade.Lerp(1f, 0.75f, tWave, Easing.QuadOut);
                var moveDir = Fade.Lerp(0f, 17f, tWave, Easing.QuadOut);
                execInfo.atkStatus.chrBall.SetBodyScale(new Vector2(1f, wScale));
                execInfo.atkStatus.nowpos = curAtkPos - Vector3.up.GetZRotated(targetAngle) * moveDir;
                
            },
            0.2f
        ));
        // Without this reset the attacker would keep whatever offset the last fade frame left.
        execInfo.atkStatus.nowpos = curAtkPos;
        
        // !!!!!!!!!!
        // Show hit effect + Dmg
        // !!!!!!!!!!
        var coList = new List<UnityEngine.Coroutine>();
        // The hit effect appears halfway between the receiver and the attacker.
        var hitEffPos = NikuMath.GetMedPoint(execInfo.RcvPos, execInfo.AtkPos);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitEffPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        // Registers a display hit with hit count 4. The returned value is shown and added to the
        // running total, while the actual commit happens in _BladeSensation_ApplyDamage.
        var dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 4, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg);
        execInfo.totalDamage += (int)dmg;

        var atkLandPos = execInfo.RcvPos;
        // The attacker lands at x = 0 at the receiver's height.
        atkLandPos.x = 0;
        execInfo.atkBall.SetCommonJumpTurnTo(atkLandPos,
            200f, //Height
            2f, // TimeMod
            0f, // RotFinal
            execInfo.rcvInitialPos.x > 0f ? 2 : -2
        );
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(.3f, 0, 0, 0f, Easing.Linear));
        // The landing wait and the blow-back below go into coList so they run in parallel and are
        // awaited together at 109.
        coList.Add(StartCoroutine(execInfo.atkBall.WaitForConfReady()));
        
        var blowAngle = execInfo.rcvInitialPos.x > 0f ? -20f : 20f;
        var curRcvPos = execInfo.RcvPos;
        var rcvRopePos = execInfo.RcvPos;
        // The rope x is inset by 30% of sizeH on the receiver's starting side, e.g. sizeH 100
        // gives 270 on the right or -270 on the left.
        if (execInfo.rcvInitialPos.x > 0f) {
            rcvRopePos.x = 300f - (execInfo.rcvStatus.sizeH * .3f);
        } else {
            rcvRopePos.x = -300f + (execInfo.rcvStatus.sizeH * .3f);
        }
        // The duration grows with distance at 1/600 s per unit, so 300 units take 0.5 s.
        float blowBackTime = 0.0016666667f * (float)NikuMath.GetPoint2Dist(execInfo.RcvPos, rcvRopePos);
        coList.Add(StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                var newRcvPos = NikuEase.Lerp(curRcvPos, rcvRopePos, _t, NikuEase.EASING.BounceOut);
                var angle = NikuEase.Lerp(0f, blowAngle, _t);
                execInfo.rcvStatus.nowpos = newRcvPos;
                execInfo.rcvBall.SetOffsetRotZ(angle);
            },
            blowBackTime
        )));
        
        yield return this.WaitForCoroutineGroup(coList);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Hides the attacker and spins skillEfc while it elongates and then snaps back. The bind
    /// effect then pulses its width over 0.1 s, and _BladeSensation_PullBackHair undoes these
    /// changes.
    /// </summary>
    private IEnumerator _BladeSensation_Capture(BladeSensationInfo execInfo) {
        RingCamera.ShiftInToChr(execInfo.atkId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(.3f);
        
        // Start performing Capture
        execInfo.atkBall.SetCharaDispOFF();
        float startAngle = 0f;
        float finalAngle = -180f;
        // When the receiver is right of centre the spin goes from 180 to SD_ROT_RETURNJUMP;
        // otherwise it goes from 0 to -180.
        if (execInfo.RcvPos.x > 0f) {
            startAngle = 180f;
            finalAngle = SD_ROT_RETURNJUMP;
        }
        execInfo.skillEfc.localRotation = Quaternion.AngleAxis(startAngle, Vector3.forward);
        execInfo.skillEfc.SetActive(true);
        var coList = new List<UnityEngine.Coroutine>();
        var spinTime = 0.4f;
        execInfo.skillEfc.script.Elongate(execInfo.RcvPos.x <= 0f, spinTime * .3f);
        coList.Add(StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                float angle = NikuEase.Lerp(startAngle, finalAngle, _t, NikuEase.EASING.QuadIn);
                execInfo.skillEfc.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            },
            spinTime
        )));
        
        // The snap-back (10% of spinTime, 0.04 s) starts at 80% of the spin, 0.32 s in, so it
        // overlaps the end of the rotation. The group wait covers both.
        yield return this.WaitForFixedSeconds(spinTime*0.8f);
        
        // !!!!!!!!!!
        // End Skill (Capture Loop)
        // !!!!!!!!!!
        coList.Add(execInfo.skillEfc.script.SnapBack(execInfo.RcvPos.x <= 0f, spinTime * .1f));
        yield return this.WaitForCoroutineGroup(coList);
        
        // !!!!!!!!!!
        // Perform hair bind-up animation
        // !!!!!!!!!!
        execInfo.bindEfc.SetActive(true);
        // The end scale is the start scale widened by 10% on x only, and LerpWave moves between
        // the two.
        var startScale = execInfo.bindEfc.localScale;
        var endScale = startScale;
        endScale.x *= 1.1f;
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                var scale = NikuEase.LerpWave(startScale, endScale, _t, NikuEase.EASINGWAVE.LinearWave);
                execInfo.bindEfc.localScale = scale;
            },
            0.1f
        ));
    }

    /// <summary>
    /// Swings the receiver over the attacker to the mirrored x, slams it, shows effects, registers
    /// damage and then runs the area hit. isNotFirst flips the body rotation for repeated swings.
    /// </summary>
    private IEnumerator _BladeSensation_PoundToRing(BladeSensationInfo execInfo, bool isNotFirst = false) {
        // Hide rope effect
        _DispSpChrEffectJump(false, new []{execInfo.rcvId});
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvLife.HideDamageAnime();
        
        // !!!!!!!!!!
        // Slam on the floor first
        // !!!!!!!!!!
        SoundManagerUI.Instance.PlaySE(SeId.SE_122);
        var curRcvPos = execInfo.RcvPos;
        var targetRcvPos = execInfo.RcvPos;
        // The target mirrors the receiver across x = 0.
        targetRcvPos.x = -targetRcvPos.x;
        // The radius is fixed at the start. Each frame the ground point drifts along the line, and
        // dy = sqrt(r^2 - dx^2) lifts the receiver onto the circle, e.g. r 200 and dx 120 give dy
        // 160.
        var radius = (float)NikuMath.GetPoint2Dist(execInfo.AtkPos, curRcvPos);
        float radSq = Mathf.Pow(radius, 2);
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                // lerp the drift, then rcv x is lerp for calculation
                var drifftPos = NikuEase.Lerp(curRcvPos, targetRcvPos, _t);
                float dx = (float)NikuMath.GetPoint2Dist(execInfo.AtkPos, drifftPos);
                float dy = Mathf.Sqrt(radSq - Mathf.Pow(dx, 2));
                var rcvNewPos = drifftPos + Vector3.up*dy;
                float angle = (float)NikuMath.GetPoint2Ang(execInfo.AtkPos, rcvNewPos);
            
                // update pos
                execInfo.rcvStatus.nowpos = drifftPos;
                // The base position stays on the drift line while the height goes into the ball's
                // offset.
                execInfo.rcvBall.SetPos(drifftPos);
                execInfo.rcvBall.SetOffsetPos(Vector2.up*dy);
                // Relational > binds tighter than !=, so 180 is added when isNotFirst equals
                // (start x > 0): a first call from the left side, or a later call from the right
                // side.
                execInfo.rcvBall.SetOffsetRotZ(angle + (isNotFirst != execInfo.rcvInitialPos.x > 0f ? 0f : 180f));
                execInfo.skillEfc.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            },
            0.2f
        ));
        G_BoundEffect.SetBoundEx( 100d, 0.5f, false, 15, false );
        
        // !!!!!!!!!!
        // Hit effect + Dmg
        // !!!!!!!!!!
        var crackPos = execInfo.RcvPos + Vector3.down * execInfo.rcvStatus.sizeH/2f;
        GimicManager.Instance.SetGimicPrefab( crackPos.x, crackPos.y, 
                                 GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f );
        var hitEffPos = execInfo.RcvPos + Vector3.down * execInfo.rcvStatus.sizeH;
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, hitEffPos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        ShowCommonShockWaveEffect(execInfo, execInfo.RcvPos, execInfo.ShockwaveRadius);
        HitStop.Instance.SetHitStop( execInfo.atkId, HITTYPE.SKILL, true, 0f );
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f);
        // The position is re-read because the arc moved the receiver. The squash below is not
        // awaited and resets on its own as a wave.
        curRcvPos = execInfo.RcvPos;
        StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                var newS = NikuEase.LerpWave(1f, 0.75f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                var newP = NikuEase.LerpWave(0f, 17f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                execInfo.rcvStatus.chrBall.SetBodyScale(new Vector2(1f, newS));
                execInfo.rcvStatus.setNowPos(curRcvPos - Vector3.up*newP);
            },
            0.1f
        ));
        
        // Registers a display hit with hit count 8, then damages bystanders through
        // _BladeSensation_DamageArea.
        var dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 8, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int)dmg);
        execInfo.totalDamage += (int)dmg;
        _BladeSensation_DamageArea(execInfo);
    }

    /// <summary>
    /// Finds characters within ShockwaveRadius of the receiver, excluding the attacker and
    /// receiver. Each one is appended to shockwaveHitList for the later commit, then gets a shown
    /// hit, a hit effect and a knockback, and its damage is added to the total. Every call appends
    /// again.
    /// </summary>
    private void _BladeSensation_DamageArea(BladeSensationInfo execInfo) {
        var hitList = SPCircleAreaHitCheck(
            execInfo,
            execInfo.RcvPos,
            execInfo.ShockwaveRadius,
            new List<int>{execInfo.atkId, execInfo.rcvId}
        );
        hitList.ForEach( delegate(ChrStatus _cs) {
            execInfo.shockwaveHitList.Add(_cs);
            // Bystander damage comes from GetSkillDmage per character, without the weak-point
            // check used for the receiver.
            var dmg = (int)Instance.GetSkillDmage(_cs.chrid);
            var shockwaveHitDamage = BKUP_SP_UpdateDmage(_cs.chrid, 
                                  execInfo.atkId, 
                                  dmg,
                                  execInfo.ShockwaveHitCount,
                                  HIT_COUNT_TYPE.LAST);
            _SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus);
            SetHitDmagePos(_cs.chrid, execInfo.atkId, (int)shockwaveHitDamage);
            _cs.chrBall.SetKnockBack();
            execInfo.totalDamage += (int)shockwaveHitDamage;
        });
    }

    /// <summary>
    /// Commits damage for the receiver and then for every entry in shockwaveHitList. It must run
    /// after the area steps have filled that list.
    /// </summary>
    private void _BladeSensation_ApplyDamage(BladeSensationInfo execInfo) {
        // Deal the actual damage, but don't show
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
        
        // Deal pre-registered shockwave damages
        execInfo.shockwaveHitList.ForEach(delegate(ChrStatus _cs) {
            ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0);
            SetHitDmagePos(_cs.chrid, execInfo.atkId, 0);
        });
    }
    
    /// <summary>
    /// Zooms out, removes the bind effect and awaits the pull-back. It then hides skillEfc and
    /// shows the attacker upright again, reversing what _BladeSensation_Capture changed.
    /// </summary>
    private IEnumerator _BladeSensation_PullBackHair(BladeSensationInfo execInfo) {
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.bindEfc.SetActive(false);
        yield return execInfo.skillEfc.script.PullBack(0.3f);
        yield return this.WaitForFixedSeconds(0.2f);
        
        execInfo.skillEfc.SetActive(false);
        execInfo.atkBall.SetCharaDispON();
        execInfo.atkBall.SetOffsetRotZ(0f);
    }
    
    /// <summary>
    /// Restores the receiver only while it is alive, which includes clearing the KICK flag set in
    /// _BladeSensation_Kick. The attacker is restored in every case.
    /// </summary>
    private void _BladeSensation_CleanUp(BladeSensationInfo execInfo) {
        execInfo.CleanExecutionInfo();
        
        // Ressurect Victim
        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.BackFireReStart();
            if (execInfo.rcvStatus.isLBoss) {execInfo.rcvBall._DispBossFire(true);}
            _DispSpChrEffectJump(true, new []{execInfo.rcvId});
            execInfo.rcvStatus.clrStatusFlag(ChrStatus.CHR_USESTS_KICK);
        }
        
        // Restore User
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        _DispSpChrEffectDefaultChrId(true, new []{execInfo.atkId});
        if (execInfo.atkStatus.isLBoss) {execInfo.atkBall._DispBossFire(true);}
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
            
        execInfo.atkBall.ChgChrIdleON();
    }
    
    /// <summary>
    /// Starts "Muscle Inferno Phoenix"
    /// </summary>
    public void PhaseSPMuscleInfernoPhoenix()
    {
        PhaseSPMuscleInfernoPhoenixStart();
    }
    
    /// <summary>
    /// Sets up the "Muscle Inferno Phoenix" data
    /// </summary>
    private void PhaseSPMuscleInfernoPhoenixStart()
    {
        // The info is built from the current skill user and hit target IDs.
        var execInfo = new MuscleInfernoPhoenixInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        
        MuscleInfernoPhoenixPreparation(execInfo);
        
        // The phase becomes SKLEXECWAIT before the coroutine starts. The coroutine's last line
        // sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(PhaseSPMuscleInfernoPhoenixCo(execInfo));
    }
    
    /// <summary>
    /// Handles the "Muscle Inferno Phoenix" step by step
    /// </summary>
    private IEnumerator PhaseSPMuscleInfernoPhoenixCo(MuscleInfernoPhoenixInfo execInfo)
    {
        // Every step below is awaited in turn, so each one starts from the positions the previous
        // step left.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        yield return StartCoroutine(MuscleInfernoPhoenixChangeDrawOrder(execInfo));
        yield return StartCoroutine(MuscleInfernoPhoenixGetInPosition(execInfo));
        yield return StartCoroutine(MuscleInfernoPhoenixEvilGodPossession(execInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(MuscleInfernoPhoenixJumpToEnemy(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(MuscleInfernoPhoenixThrowEnemyUp(execInfo));
        yield return StartCoroutine(MuscleInfernoPhoenixMountEnemy(execInfo));
        yield return StartCoroutine(MuscleInfernoPhoenixAttack(execInfo));
        yield return StartCoroutine(MuscleInfernoPhoenixResolve(execInfo));
        // The actual damage is applied only after all animations. Its returned value, cast to int,
        // drives spMobAnaStart.
        var totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, 
                                                          execInfo.atkId,
                                                          0,0);
        
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
        yield return StartCoroutine(spMobAnaStart(totalDamage));
        yield return StartCoroutine(MuscleInfernoPhoenixCleanup(execInfo));
        
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    
    /// <summary>
    /// All necessary steps before starting this skill.
    /// </summary>
    private void MuscleInfernoPhoenixPreparation(MuscleInfernoPhoenixInfo execInfo)
    {
        StartSP(SP_STARTMODE.MODE1VS1);
        // The weak-point result must exist before oneHitDamage, because the damage calculation
        // takes it as input.
        execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        execInfo.oneHitDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
        
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.BackFireOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        
        _DispSpChrEffectJump(false, new []{execInfo.rcvId, execInfo.atkId});
    }
    
    /// <summary>
    /// Turns off SortFlag and waits a frame before fixing priorities, attacker 520 above receiver
    /// 510. MountEnemy swaps them later.
    /// </summary>
    private IEnumerator MuscleInfernoPhoenixChangeDrawOrder(MuscleInfernoPhoenixInfo execInfo) {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        
        execInfo.atkBall.SetPriority(520);
        execInfo.rcvBall.SetPriority(510);
    }
    
    private IEnumerator MuscleInfernoPhoenixGetInPosition(MuscleInfernoPhoenixInfo execInfo) {
        // The stand point is AtkRcvDistance from the receiver in the evilGodLRDirection direction,
        // e.g. -1 places the attacker on the receiver's left.
        var atkPos = execInfo.rcvStatus.nowpos + Vector3.right*execInfo.AtkRcvDistance*execInfo.evilGodLRDirection;
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                // The lerp starts from atkInitialPos rather than the current position.
                var y = NikuEase.Lerp(execInfo.atkInitialPos, atkPos, _t, NikuEase.EASING.QuadOut);
                execInfo.atkStatus.setNowPos(y);
                execInfo.atkBall.SetPos(y);
            },
            0.1f
        ));
    }
    
    private IEnumerator MuscleInfernoPhoenixEvilGodPossession(MuscleInfernoPhoenixInfo execInfo) {
        // Appear evil god
        execInfo.EvilGod.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return execInfo.EvilGod.script.PlayEvilGodFaceAnimation();

        yield return this.WaitForFixedSeconds(0.2f);
        // co is yielded only at 420, after the receiver's blow-back has played.
        var co = execInfo.EvilGod.script.PlayPowerUpAnimation();
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        
        // Registers a display hit with hit count 5.
        var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 5, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId , G_SklUseID, damage);
        execInfo.totalDamage += damage;
        
        Vector3 curRcvPos = execInfo.rcvStatus.nowpos;
        Vector3 rcvRopePos = execInfo.rcvStatus.nowpos;
        if (execInfo.rcvInitialPos.x > 0f) {
            rcvRopePos.x = 300f - (execInfo.rcvStatus.sizeH * .3f);
        } else {
            rcvRopePos.x = -300f + (execInfo.rcvStatus.sizeH * .3f);
        }
        // At 1/750 s per unit, 300 units take 0.4 s, slower than the kick's rate of 1/600.
        var blowBackTime = 0.0013333333f * (float)NikuMath.GetPoint2Dist(execInfo.rcvStatus.nowpos, rcvRopePos);
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                var newRcvPos = NikuEase.Lerp(curRcvPos, rcvRopePos, _t, NikuEase.EASING.BounceOut);
            
                // update pos
                execInfo.rcvStatus.nowpos = newRcvPos;
            },
            blowBackTime
        ));
        yield return co;
        execInfo.EvilGod.SetActive(false);
    }
    
    private IEnumerator MuscleInfernoPhoenixJumpToEnemy(MuscleInfernoPhoenixInfo execInfo) {
        // The landing point is offset from the receiver by the two body heights combined.
        var jumpTarget = execInfo.rcvStatus.nowpos
                 + Vector3.right*execInfo.evilGodLRDirection*(execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH);
        execInfo.atkBall.SetCommonJumpTurnTo(jumpTarget,
            200f, //Height
            3f, // TimeMod
            0f, // RotFinal
            1
        );
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }
    
    private IEnumerator MuscleInfernoPhoenixThrowEnemyUp(MuscleInfernoPhoenixInfo execInfo) {
        execInfo.rcvLife.HideDamageAnime();
        yield return StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));
        // The receiver jumps in place and ends rotated 180 degrees.
        execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos,
            200f, //Height
            3f, // TimeMod
            180f, // RotFinal
            0
        );
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
    }
    
    /// <summary>
    /// Swaps draw order so the receiver is on top. The receiver orbits the captured attacker
    /// position from 90 to 135 degrees (times the direction) while its distance shrinks, e.g. sizes
    /// 100 and 80 go from 180 to 130. Meanwhile the attacker slides from nowpos2 to atkEndPos with
    /// a hop.
    /// </summary>
    private IEnumerator MuscleInfernoPhoenixMountEnemy(MuscleInfernoPhoenixInfo execInfo) {
        execInfo.atkBall.SetPriority(510);
        execInfo.rcvBall.SetPriority(520);
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;
        var startingDistance = atkSize + rcvSize;
        var heightMod = atkSize / 2f + rcvSize;
            
        var atkPos = execInfo.atkStatus.nowpos;
        var rcvPos = execInfo.rcvStatus.nowpos;
        var atkStartPos = execInfo.atkStatus.nowpos2;
        // atkEndPos lies heightMod beyond the receiver's final orbit point, along up rotated -45
        // degrees times the direction.
        var calculatedRcvEndPos = atkPos + Vector3.up.GetZRotated(135f*execInfo.evilGodLRDirection) * heightMod;
        Vector2 atkEndPos = calculatedRcvEndPos + Vector3.up.GetZRotated(-45f*execInfo.evilGodLRDirection) * heightMod;

        // Mount!
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(.1f, 0, 0, 0f, Easing.Linear));
        yield return StartCoroutine(Fade.FloatFade(
            delegate(float _t) {
                float rintAng = NikuEase.Lerp(90f, 135f, _t) * execInfo.evilGodLRDirection;
                var rintDist = NikuEase.Lerp(startingDistance, heightMod, _t);
                var newrpos = atkPos + (Vector3.up * rintDist).GetZRotated(rintAng);
                execInfo.rcvStatus.setNowPos(newrpos);
                execInfo.rcvBall.SetPos(newrpos);
                execInfo.rcvBall.SetOffsetRotZ(rintAng + 90f * execInfo.evilGodLRDirection);
                
                Vector2 dint = NikuEase.Lerp((Vector3)atkStartPos, (Vector3)atkEndPos, _t);
                float jump = NikuEase.LerpWave(0, SD_ROT_ATACKJUMP4, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                execInfo.atkStatus.setNowPos(dint);
                execInfo.atkBall.SetPos(dint);
                execInfo.atkBall.SetOffsetPos(Vector2.up*jump);
            },
            DEVIL_WAIT_TIME
        ));
        
        // Lower Head (top mount)
        if (execInfo.evilGodUDDirection == -1) {
            yield return StartCoroutine(Fade.FloatFade(
                delegate(float _t) {
                    // Linear lerp
                    float rotInt = NikuEase.Lerp(135f, 180f, _t) * execInfo.evilGodLRDirection;
                    var newRotVec = Vector3.up.GetZRotated(rotInt);
                    var newrpos = atkPos + newRotVec * heightMod;
                
                    // update pos
                    execInfo.rcvStatus.setNowPos(newrpos);
                    execInfo.rcvBall.SetPos(newrpos);
                    execInfo.rcvBall.SetOffsetRotZ(rotInt + 90f * execInfo.evilGodLRDirection);
                    execInfo.atkStatus.setNowPos(newrpos-newRotVec*heightMod);
                    execInfo.atkBall.SetPos(newrpos-newRotVec*heightMod);
                },
                DEVIL_WAIT_TIME
            ));
        }
    }
    
    /// <summary>
    /// Shows the trail and runs the top or bottom attack depending on evilGodUDDirection. It then
    /// shows the crack 550 units above EndPos, scales the receiver up and registers a display hit
    /// with hit count 15.
    /// </summary>
    private IEnumerator MuscleInfernoPhoenixAttack(MuscleInfernoPhoenixInfo execInfo) {
        // Start Effect
        execInfo.Trail.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_122);
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(.2f, 0, 0, 0f, Easing.Linear));
        if (execInfo.evilGodUDDirection == 1) {
            yield return StartCoroutine(MuscleInfernoPhoenixAttackFromTop(execInfo));
        } else {
            yield return StartCoroutine(MuscleInfernoPhoenixAttackFromBottom(execInfo));
        }
        // Hit!
        var crackPos = execInfo.EndPos + Vector2.up*550f;
        StartCoroutine(MuscleInfernoPhoenixShowCrack(execInfo, crackPos, 0.8f));
        
        G_BoundEffect.SetBoundEx( 100d, 0.3f, true, 15, false );
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        execInfo.rcvBall.SetBodyScale(Vector2.one*execInfo.ScaleUp);
        _StartSkillOnomatopoeia(execInfo.rcvId, 100f, 120f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, crackPos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);
        
        // Hit! Sound
        SoundManagerUI.Instance.PlaySE(SeId.SE_20);
        SoundManagerUI.Instance.PlaySE(SeId.SE_72);

        // For the hit, the ball's offset is folded into the base position and zeroed. After the 1
        // s wait, the saved position and offset are restored exactly, e.g. base (0,100) with
        // offset (0,50) shows at (0,150) and then returns to (0,100) with offset (0,50).
        var svdRcvPos = execInfo.rcvStatus.nowpos;
        var svdRcvOffsetPos = execInfo.rcvBall.GetOffsetPos();
        var calcPos = svdRcvPos + (Vector3)svdRcvOffsetPos;
        
        execInfo.rcvStatus.nowpos = calcPos;
        execInfo.rcvBall.SetPos(calcPos);
        execInfo.rcvBall.SetOffsetPos(Vector2.zero);
        
        // !!!!!!!!!!
        // Hit numbers
        // !!!!!!!!!!
        var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 15, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos( execInfo.rcvId, G_SklUseID, damage );
        execInfo.totalDamage += damage;
        
        yield return this.WaitForFixedSeconds(1f);
        execInfo.rcvStatus.nowpos = svdRcvPos;
        execInfo.rcvBall.SetPos(svdRcvPos);
        execInfo.rcvBall.SetOffsetPos(svdRcvOffsetPos);
        execInfo.rcvLife.HideDamageAnime();
        
        // Quit
        execInfo.Trail.SetActive(false);
    }
}
