/*
 * Special-skill battle sequences run as coroutines on the battle UI. A ConstellationMicroscope
 * turn-back and clean-up pair, the DanmatsuGuillotine sequence and the MuscleSparkChi sequence
 * each work on their own info object, which carries the attacker and receiver ids, statuses, balls
 * and damage values from step to step. Each sequence yields its steps one after another, so a step
 * starts only when the one before it has finished, and it sets the phase status to TURNEND at its
 * end. DanmatsuGuillotine reports the result of its setup through a callback; when setup fails,
 * the main routine still runs the exit step before ending the turn. MuscleSparkChi sets the phase
 * to SKLEXECWAIT before its coroutine starts and keeps it there until its final step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase {
        /// <summary>
        /// Starts the effect's FinishScan and, 0.5 s later, shrinks the attacker's shadow, then
        /// waits for the scan to end before any movement. The receiver then drops while the
        /// attacker jumps away, and only after both have finished does the receiver vibrate in
        /// three pulses, each 0.2 s long with a 0.5 s pause between them.
        /// </summary>
        private IEnumerator _ConstellationMicroscope_TurnBack(ConstellationMicroscopeInfo execInfo) {
        yield return new WaitForFixedUpdate();
        var co = StartCoroutine(execInfo.skillEfc.script.FinishScan());
        yield return this.WaitForFixedSeconds(0.5f);
        StartCoroutine(execInfo.atkBall.ShadowScale(0.3f, 1f, NikuEase.EASING.QuadOut));
        yield return co;

        // The landing point is 150 units from the attacker, on the side that points toward x = 0.
        // For example, AtkPos.x = 200 gives a target at x = 50, and AtkPos.x = -200 gives x = -50.
        var jumpTarget = execInfo.AtkPos + (execInfo.AtkPos.x > 0 ? Vector3.left : Vector3.right) * 150f;

        // The attacker's status position is set to the receiver's position, and the ball offset is
        // cleared on the next line, before the body is shown again.
        execInfo.atkStatus.nowpos = execInfo.RcvPos;
        execInfo.atkBall.SetOffsetPos(Vector2.zero);
        yield return new WaitForFixedUpdate();
        execInfo.atkBall.SetBodyDispON();
        execInfo.skillEfc.SetActive(false);

        var coList = new List<Coroutine>();

        // The start point is captured once, so every frame of the fade works from the same origin
        // instead of adding to the position it wrote on the frame before.
        var curRcvPos = execInfo.RcvPos;
        var lowerDist = 70f;
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.1f));
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // Moves the receiver straight down by 0 to 70 units with a BounceOut ease over 0.3 s,
            // ending 70 units below the captured start.
            var rot = Vector3.down * NikuEase.Lerp(0, lowerDist, _t, NikuEase.EASING.BounceOut);
            var nextPos = curRcvPos + rot;
            execInfo.rcvStatus.nowpos = nextPos;
            execInfo.rcvBall.SetPos(nextPos);
        }, .3f)));

        execInfo.atkBall.SetCommonJumpTurnTo(jumpTarget, 150f, 3, 0, 1);
        coList.Add(StartCoroutine(execInfo.atkBall.WaitForConfReady()));
        // Waits for both the receiver's drop and the attacker's jump, which is tracked through
        // WaitForConfReady, before the vibration starts.
        yield return this.WaitForCoroutineGroup(coList);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.rcvBall.SetCharaVibe(1.5f);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.rcvBall.ClrCharaVibe();
        execInfo.rcvBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.rcvBall.SetCharaVibe(1.5f);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.rcvBall.ClrCharaVibe();
        execInfo.rcvBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.rcvBall.SetCharaVibe(1.5f);
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.rcvBall.ClrCharaVibe();
        execInfo.rcvBall.ChgChrIdleOFF();
    }
        /// <summary>
        /// Clears the execution info first. The receiver's rotation, pose, idle, effects and life
        /// gauge are restored only while the enemy is alive. The attacker is restored in every
        /// case, including its back fire, boss fire and idle, and both of its bottom smoke objects
        /// are hidden.
        /// </summary>
        private void _ConstellationMicroscope_CleanUp(ConstellationMicroscopeInfo execInfo) {
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetOffsetRotZ(0, false);
            execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();

            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0, false);
        _DispSpChrEffectJump(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        execInfo.atkBall.BackFireReStart();
        execInfo.atkBall._DispBossFire(true);
        execInfo.atkBall.G_BossBottomSmoke.SetActive(false);
        execInfo.atkBall.G_BottomSmoke.SetActive(false);
        execInfo.atkBall.ChgChrIdleON();
    }
    
    
    /// <summary>
    /// Public entry point; the whole sequence runs as a coroutine, so this call returns at once.
    /// </summary>
    public void PhaseSP_DanmatsuGuillotine() {
        StartCoroutine(DanmatsuGuillotineMain());
    }

    /// <summary>
    /// Runs setup, move, rise, the cut-in, the drop, the mob animation with the total damage, and
    /// exit, in that order. When setup reports false, it skips straight to exit and ends the turn.
    /// </summary>
    private IEnumerator DanmatsuGuillotineMain() {
        yield return new WaitForFixedUpdate();
        DanmatsuGuillotineInfo sklInfo = new DanmatsuGuillotineInfo(G_SklUseID, G_SklHitID);
        bool result = false;

        // Coroutines cannot return values, so setup hands its success back through this callback
        // into the local result.
        yield return StartCoroutine(DanmatsuGuillotineSetup(sklInfo, rr => {
            result = rr;
        }));

        if (!result) {
            yield return StartCoroutine(DanmatsuGuillotineExit(sklInfo));
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        yield return StartCoroutine(DanmatsuGuillotineMove(sklInfo));
        yield return StartCoroutine(DanmatsuGuillotineRiftUP(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(DanmatsuGuillotineDrop(sklInfo));

        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));

        yield return StartCoroutine(DanmatsuGuillotineExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Works out the weak-hit flag and the damage before any visuals start, and hides both damage
    /// animations; the drop step shows them again. Setup fails and yields false if either the
    /// guillotine effect or the blood effect has no script component.
    /// </summary>
    private IEnumerator DanmatsuGuillotineSetup(DanmatsuGuillotineInfo _sklInfo, Action<bool> _callBack) {
        yield return new WaitForFixedUpdate();
        StartSP(SP_STARTMODE.MODE1VS1, false);
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        _sklInfo.atkStatus.setStatusFlag(0x10000000);
        _sklInfo.atkStatus.chrLife.HideDamageAnime();
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();

        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        DanmatsuGuillotineEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);
        // The guillotine effect is created under the attacker's transform, so it follows the
        // attacker's position.
        _sklInfo.guillotineObject = new SpSkillEffect<DanmatsuGuillotineEffect>(_sklInfo.atkBall.G_TransChara.gameObject);

        if (_sklInfo.guillotineObject.script == null) {
            _callBack(false);
            yield break;
        }

        // Scales the guillotine up only when the receiver is larger than the attacker. For
        // example, a receiver scale of 1.5 against an attacker scale of 1.0 gives a scale of 1.5
        // on x and y, while z stays at 1. A smaller receiver leaves the default scale.
        if (_sklInfo.rcvStatus.chrScale > _sklInfo.atkStatus.chrScale) {
            var tmpScale = _sklInfo.rcvStatus.chrScale / _sklInfo.atkStatus.chrScale;
            _sklInfo.guillotineObject.localScale = new Vector3(tmpScale, tmpScale, 1f);
        }

        // The blood effect goes on the top layer rather than under a character, so it is not moved
        // along with either ball.
        var topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R4300");
        _sklInfo.bloodObject = new SpSkillEffect<DanmatsuGuillotineBloodEffect>(topLayer.gameObject, SpSkillEffectPrefabType.Other, "Blood");

        if (_sklInfo.bloodObject.script == null) {
            _callBack(false);
            yield break;
        }

        _callBack(true);
    }

    /// <summary>
    /// Destroys both effect objects and restores the attacker's effects. The receiver's rotation,
    /// pose and effects are reset only if it is still alive, so a defeated receiver keeps the pose
    /// it was left in by the drop.
    /// </summary>
    private IEnumerator DanmatsuGuillotineExit(DanmatsuGuillotineInfo _sklInfo) {
        yield return new WaitForFixedUpdate();

        _sklInfo.guillotineObject.SafeDestroy();
        _sklInfo.bloodObject.SafeDestroy();
        _sklInfo.atkStatus.setStatusFlag(0x10000000);
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        DanmatsuGuillotineEffectChange(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId)) {
            _sklInfo.rcvBall.SetOffsetRotZ(0, false);
            _sklInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            DanmatsuGuillotineEffectChange(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// Switches the effects of each given id on or off together. True shows the life gauge, turns
    /// idle on and restarts the back fire; false does the reverse. The weak status and the boss
    /// fire always follow the flag. Because the ids are passed as params, one call can cover one or
    /// both characters.
    /// </summary>
    private void DanmatsuGuillotineEffectChange(bool _b, params int[] _ids) {
        foreach (var i in _ids) {
            var chrSts = G_Ring.ChrList[i];
            var chrBall = G_ChrBall[i];

            if (_b) {
                chrSts.ShowLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            } else {
                chrSts.HideLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }

            chrBall.SetWeakStatus(_b);
            chrBall._DispBossFire(_b);
        }
    }

    /// <summary>
    /// Waits for the receiver's knockback to finish so the slide starts from where it stops. Both
    /// characters then move linearly to the ring centre over 0.2 s, with the receiver one unit
    /// higher, and both share the same vertical wave offset between 0 and 100, so they hop
    /// together.
    /// </summary>
    private IEnumerator DanmatsuGuillotineMove(DanmatsuGuillotineInfo _sklInfo) {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(_sklInfo.rcvBall.WaitKnockBack());
        var rcvStartPos = _sklInfo.rcvStatus.nowpos;
        var atkStartPos = _sklInfo.atkStatus.nowpos;
        var atkEndPos = NIKU.RING_CENTER_POS3;
        var rcvEndPos = atkEndPos + Vector3.up;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
            var tmpOffset = Vector2.up * NikuMath.LerpWave(0, 100, _t, NikuMath.EASINGWAVE.QuadWave);
            _sklInfo.atkBall.SetOffsetPos(tmpOffset);
            _sklInfo.rcvBall.SetOffsetPos(tmpOffset);
        }, 0.2f));
    }

    /// <summary>
    /// Hides the attacker's body and shows the guillotine in its place. After 0.1 s of the ready
    /// animation, the receiver is placed one unit below the attacker, switched to the damage pose
    /// and drawn head only, and the step then waits for the animation to finish.
    /// </summary>
    private IEnumerator DanmatsuGuillotineRiftUP(DanmatsuGuillotineInfo _sklInfo) {
        yield return new WaitForFixedUpdate();

        _sklInfo.atkBall.SetBodyDispOFF();
        _sklInfo.guillotineObject.SetActive(true);
        _sklInfo.rcvBall.SetShadowOFF();

        yield return this.WaitForFixedSeconds(0.2f);
        var guillotineStatus = StartCoroutine(_sklInfo.guillotineObject.script.AnimationReady());
        yield return this.WaitForFixedSeconds(0.1f);
        _sklInfo.rcvStatus.setNowPos(_sklInfo.atkStatus.nowpos + Vector3.down);
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        _sklInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        _sklInfo.rcvBall.SetCharaDispHeadOnly();

        yield return guillotineStatus;
    }

    /// <summary>
    /// Plays the blade drop and then the blood animation one after the other. After a 0.3 s pause,
    /// the guillotine is hidden, both bodies are shown again, and the receiver is turned 90 degrees
    /// and placed one unit above the attacker, before the hit effect and the screen bound play.
    /// </summary>
    private IEnumerator DanmatsuGuillotineDrop(DanmatsuGuillotineInfo _sklInfo) {
        yield return new WaitForFixedUpdate();
        yield return StartCoroutine(_sklInfo.guillotineObject.script.AnimationDrop());
        _sklInfo.bloodObject.SetActive(true);
        yield return StartCoroutine(_sklInfo.bloodObject.script.BloodAnimation());

        yield return this.WaitForFixedSeconds(0.3f);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 60f, 120f, true);
        _sklInfo.guillotineObject.SetActive(false);
        _sklInfo.atkBall.SetBodyDispON();
        _sklInfo.rcvBall.SetBodyDispON();
        _sklInfo.rcvBall.SetOffsetRotZ(90, false);
        _sklInfo.rcvStatus.setNowPos(_sklInfo.atkStatus.nowpos + Vector3.up);
        _sklInfo.bloodObject.SetActive(false);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);

        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);
        _sklInfo.rcvBall.SetShadowON();

        var startPos = _sklInfo.rcvStatus.nowpos;
        // Slides the receiver to the right by standLength over 0.25 s while its rotation eases
        // linearly from 90 to KMO_TURN_ROT.
        var endPos = startPos + Vector3.right * _sklInfo.standLength;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(90, KMO_TURN_ROT, _t, NikuEase.EASING.Linear));
        }, 0.25f));

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        _sklInfo.atkStatus.chrLife.ShowDamageAnime();
        _sklInfo.rcvStatus.chrLife.ShowDamageAnime();

        // Reads the damage already recorded on the receiver before the final update, so only the
        // new part is shown. For example, 200 already recorded and a new total of 900 gives 700 as
        // the displayed hit.
        var tmpDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)_GetSkillHitNum(), HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage);
    }
    
    
    /// <summary>
    /// Public entry point that sets up MuscleSparkChi and starts its coroutine.
    /// </summary>
    public void PhaseMuscleSparkChiStart() {
        _PhaseSP_MuscleSparkChi_Start();
    }

    /// <summary>
    /// Preparation runs at once, before the phase is set to SKLEXECWAIT, and the coroutine then
    /// carries the sequence on to TURNEND.
    /// </summary>
    private void _PhaseSP_MuscleSparkChi_Start() {
        var execInfo = new MuscleSparkChiInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(SP_STARTMODE.MODE1VSALL, false);
        _MuscleSparkChi_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_MuscleSparkChi(execInfo));
    }

    private IEnumerator _PhaseSP_MuscleSparkChi(MuscleSparkChiInfo execInfo) {
        yield return new WaitForFixedUpdate();

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f, null);
        yield return this.WaitForFixedSeconds(0.5f);

        //  掴む
        yield return _MuscleSparkChi_Hold(execInfo);

        //  引く
        yield return _MuscleSparkChi_Pull(execInfo);

        //  連結開始。
        yield return _MuscleSparkChi_Bridges(execInfo);

        //  背景変更を開始。
        yield return _MuscleSparkChi_ChangeBG(execInfo);

        //  BG変更待ちタイム
        yield return this.WaitForFixedSeconds(0.2f);

        //  BG侵入。
        yield return _MuscleSparkChi_EnterBG(execInfo);

        yield return this.WaitForFixedSeconds(0.3f);

        //  カットインアニメ終了。
        yield return StartToEndCutinCo(null, null, null);

        //  演出終了待ち。
        yield return this.WaitForFixedSeconds(0.2f);

        //  背景戻し開始。
        yield return _MuscleSparkChi_FallOffBG(execInfo);

        //  前後関係ひっくり返し。
        yield return _MuscleSparkChi_RevertBG(execInfo);

        //  GO 圧殺
        yield return _MuscleSparkChi_ExecuteEarth(execInfo);
        // The last damage update passes 0 as the base damage and 0 as the hit count, and its
        // result is added to the total that is later passed to the mob animation. The hit position
        // is then set with 0.
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);

        yield return new WaitForEndOfFrame();

        // A defeated receiver has its head and body angles reset to 0 before the mob animation
        // plays.
        if (!execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetHeadOnlyAngle(0f);
            execInfo.rcvBall.SetBodyOnlyAngle(0f);
        }
        
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        // Sends the attacker back to its starting position. Finish runs while the jump is still
        // under way, and the turn ends only after WaitForConfReady completes.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300f, 2.5f, 0f, 0);

        execInfo.atkBall.SetHeadOnlyAngle(0f);
        execInfo.atkBall.SetBodyOnlyAngle(0f);
        _MuscleSparkChi_Finish(execInfo);

        yield return execInfo.atkBall.WaitForConfReady();

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Works out the weak-hit flag and the damage up front, turns off the effects and back fire of
    /// both characters, and moves every other character behind the filter.
    /// </summary>
    private void _MuscleSparkChi_Preparation(MuscleSparkChiInfo execInfo) {
        execInfo.isHitWeak = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1);
        execInfo.skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeak);

        execInfo.atkStatus.ToggleAllEffects(false, execInfo.atkEffectsParam);
        execInfo.atkBall.BackFireOFF();

        execInfo.rcvStatus.ToggleAllEffects(false, null);

        CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>{ execInfo.atkStatus, execInfo.rcvStatus });
    }

    /// <summary>
    /// Sorting is enabled only for the frames between setting and clearing SortFlag, and the
    /// 856/848 priorities are applied after it is cleared, so the order of these yields matters.
    /// With isOtherInFront, each character that is a target gets flag 0x02000000 instead of being
    /// pushed back, and afterwards every such character except the receiver is given priority 500.
    /// </summary>
    private IEnumerator _MuscleSparkChi_ChangePriority(bool _isAtkInFront, MuscleSparkChiInfo execInfo, bool isOtherInFront = false) {
        SortFlag = true;
        yield return new WaitForEndOfFrame();
        if (isOtherInFront) {
            G_Ring.ChrList.ForEach(chr => {
                if (chr.isTargetChr())
                    chr.setStatusFlag(0x02000000);
            });
            yield return new WaitForFixedUpdate();
        } else {
            var targetChr = new List<ChrStatus>();
            targetChr.Add(execInfo.atkStatus);
            targetChr.Add(execInfo.rcvStatus);
            CommonDropOtherToFilterBack(execInfo, targetChr);
        }
        yield return new WaitForEndOfFrame();
        SortFlag = false;
        yield return new WaitForEndOfFrame();

        // The character in front gets 856 and the other gets 848.
        if (_isAtkInFront) {
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(848);
        } else {
            execInfo.atkBall.SetPriority(848);
            execInfo.rcvBall.SetPriority(856);
        }
        
        if (isOtherInFront) {
            G_Ring.ChrList.ForEach(chr => {
                if (!chr.isTargetChr())
                    return;

                if (chr.chrid == execInfo.rcvId)
                    return;

                // 足元エフェクトの計算で相手のオーラより後ろになるので調整
                chr.chrBall.SetPriority(500);
            });
        }
        
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Moves the attacker over 0.1 s to a point beside the receiver, on the attacker's side, at 1.5
    /// times the attacker's height. For example, a height of 40 with the enemy on the right gives a
    /// point 60 units to the left of the receiver.
    /// </summary>
    private IEnumerator _MuscleSparkChi_Hold(MuscleSparkChiInfo execInfo) {
        yield return new WaitForFixedUpdate();

        var startPos = execInfo.atkStatus.nowpos;
        var endPos = execInfo.rcvStatus.nowpos + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * (execInfo.atkStatus.sizeH * 1.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            var pos = NORVIRIX.Fade.Lerp(startPos, endPos, _t);
            execInfo.atkStatus.setNowPos(pos);
        }, 0.1f));

        execInfo.atkBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Puts the receiver behind the attacker. Over 0.1 s, the attacker sinks by 0.75 of its height
    /// while the receiver slides linearly from its own position to the attacker's position and
    /// rises by half the sum of both heights. For example, heights of 40 and 60 give a rise of 50.
    /// </summary>
    private IEnumerator _MuscleSparkChi_Pull(MuscleSparkChiInfo execInfo) {
        execInfo.rcvLife.HideDamageAnime();
        execInfo.rcvBall.ChgChrIdleOFF();
        yield return new WaitForFixedUpdate();
        yield return _MuscleSparkChi_ChangePriority(false, execInfo);

        var atkDownOffset = Vector3.down * execInfo.atkStatus.sizeH * 0.75f;

        // Both balls rotate together from 0 to 90 degrees, or to KMO_TURN_ROT when the enemy is on
        // the left.
        var finalRotation = execInfo.IsEnemyOnRight ? 90f : KMO_TURN_ROT;

        var rcvStartPos = execInfo.RcvPos;
        var rcvFinalPos = execInfo.AtkPos;
        var rcvFinalOffsetPos = Vector3.up * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.5f;
        execInfo.rcvBall.SetShadowOFF();

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            var atkOffsetPos = NikuEase.Lerp(Vector3.zero, atkDownOffset, _t, NikuEase.EASING.QuadOut);

            var rcvNowPos = NikuEase.Lerp(rcvStartPos, rcvFinalPos, _t, NikuEase.EASING.Linear);
            var rcvOffsetPos = NikuEase.Lerp(Vector3.zero, rcvFinalOffsetPos, _t, NikuEase.EASING.CubicOut);

            var rcvRotaion = NikuEase.Lerp(0, finalRotation, _t, NikuEase.EASING.Linear);

            execInfo.atkBall.SetOffsetPos(atkOffsetPos);
            execInfo.atkBall.SetOffsetRotZ(rcvRotaion, false);
            execInfo.rcvStatus.nowpos = rcvNowPos;
            execInfo.rcvBall.SetPos(rcvNowPos);

            execInfo.rcvBall.SetOffsetPos(rcvOffsetPos);
            execInfo.rcvBall.SetOffsetRotZ(rcvRotaion, false);
        }, 0.1f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Squashes the attacker first: its body's y scale goes from 1 to 0.75 while it sinks 17 units,
    /// and both return over the next 0.1 s. The receiver is then thrown up to a point above its
    /// start, at a height equal to the sum of both sizes, and the three hits follow.
    /// </summary>
    private IEnumerator _MuscleSparkChi_Bridges(MuscleSparkChiInfo execInfo) {
        var atkStartPos = execInfo.atkStatus.nowpos2;
        var rcvStartPos = execInfo.rcvStatus.nowpos2;

        var connectSize = execInfo.atkSize + execInfo.rcvSize;
        var connectPos = rcvStartPos + Vector2.up * connectSize;

        var crList = new List<Coroutine>();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            var atkOffsetSize = NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, atkOffsetSize));

            var atkOffsetPos = NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkStatus.setNowPos(
                (Vector3)atkStartPos + Vector3.down * atkOffsetPos);
        }, 0.1f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            var atkOffsetSize = NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1f, atkOffsetSize));

            var atkOffsetPos = NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn);
            execInfo.atkStatus.setNowPos(
                (Vector3)atkStartPos + Vector3.down * atkOffsetPos);
        }, 0.1f));

        if (ChkMyClientEnemy(G_SklUseID))
            G_ChrLife[G_SklUseID].SetGuageDispOFF();

        if (ChkMyClientEnemy(G_SklHitID))
            G_ChrLife[G_SklHitID].SetGuageDispOFF();

        execInfo.atkBall.SetCommonJump(atkStartPos, atkStartPos, 20f, 4f);
        execInfo.rcvBall.SetCommonJump(rcvStartPos, connectPos, 140f, 2.4f);
        execInfo.rcvBall.SetShadowOFF();

        // The hits do not start until the receiver has landed at the connect point.
        while (execInfo.rcvBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            yield return new WaitForFixedUpdate();

        // ゴクリン地獄
        for (var bridge = 0; bridge < 3; bridge++) {
            execInfo.atkBall.SetCommonJump(atkStartPos, atkStartPos, 80f, 3.4f);
            if (bridge < 2) {
                execInfo.rcvBall.SetCommonJump(connectPos, connectPos, 300f, GOUKARIN_BOMB_WAIT_TIME);
            } else {
                execInfo.rcvBall.SetCommonJump(connectPos, connectPos + Vector2.up * 1000f, 0f, 2.8f); // さらば!
            }
            SoundManagerUI.Instance.PlaySE(SeId.SE_25);
            // The hit effect is placed one receiver size away from the receiver, in the direction
            // set by DirectionModifier.
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.rcvSize * execInfo.DirectionModifier, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, true);
            if (bridge < 2) {
                while (execInfo.rcvBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
                    yield return new WaitForFixedUpdate();
            } else {
                while (execInfo.atkBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
                    yield return new WaitForFixedUpdate();
            }
        }

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.1f));

        execInfo.atkBall.SetOffsetRotZ(0, false);
        // Hides the attacker's shadow and clears its rotation before it jumps off screen.
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
    }

    /// <summary>
    /// Records the receiver's starting position as the drop point for the later steps, then shows
    /// the skill effect and runs the background change.
    /// </summary>
    private IEnumerator _MuscleSparkChi_ChangeBG(MuscleSparkChiInfo execInfo) {
        execInfo.rcvLife.HideDamageAnime();
        yield return new WaitForFixedUpdate();
        execInfo.DropPos = execInfo.rcvInitialPos;
        execInfo.skillEfc.obj.SetActive(true);

        // The callback zooms the camera out and starts the reordering that puts the attacker in
        // front. That reordering is not awaited, so it runs alongside the rest of the background
        // change.
        yield return execInfo.skillEfc.script.ChangeBG(() => {
            //  今のタイミングならギリギリ戻りポジ補正可能
            RingCamera.ZoomOUT(0.01f);
            StartCoroutine(_MuscleSparkChi_ChangePriority(true, execInfo));
        });
    }
}
