/*
 * Runs the staged animations and damage for grappling special skills. One set of steps pulls,
 * binds, tightens, releases and drop-kicks a single receiver with a rope. Another collects touched
 * characters, lifts them around the attacker, flips and slams them down. A third skill is started
 * here and its steps are run in a fixed order. Most steps are coroutines that first wait one fixed
 * update and then drive positions through FloatFade lambdas. Each lambda writes both the status
 * nowpos and the ball's displayed position, so the two stay in step. Each skill passes one info
 * object through all its steps, and the skill is bracketed by SKLEXECWAIT and TURNEND phase
 * states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase {
    #region ケンカ殺法
    /// <summary>
    /// Pulls the attacker, in 0.2 of fade time, to a point short of the receiver on the side
    /// opposite DirectionToEnemy. Rope one's end follows the attacker every tick. Afterwards it
    /// restores the wait pose and rotation, then blocks until the ball reports ready after
    /// SetWaitJump. Example: atkSize 40 and rcvSize 60 give a stop 75 units from rcvPos.
    /// </summary>
    IEnumerator _KenkaSappou_PullRope(KenkaSappouInfo execInfo) {
        // wait for ball to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 pullTarget = (Vector2)execInfo.rcvPos - (execInfo.DirectionToEnemy * (execInfo.atkSize + execInfo.rcvSize) * 0.75f);
        // Adding 90 to the direction's Z angle turns the ball to face along the pull;
        // ClearOffsetRotZ below undoes this once the move ends.
        float moveAngle = execInfo.DirectionToEnemy.GetAngleZ() + 90f;

        execInfo.atkBall.SetOffsetRotZ(moveAngle, false);
        RingCamera.ZoomOUT(0.25f);

        // The start point is captured once so every fade tick lerps from the same origin, not from
        // the position it just wrote.
        Vector3 curPos = execInfo.atkPos;

        yield return NORVIRIX.Fade.FloatFade((t) => {
            Vector3 lerpPos = NikuEase.Lerp(curPos, (Vector3)pullTarget, t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = lerpPos;

            execInfo.atkBall.SetPos(lerpPos);
            execInfo.mainEff.script.PullRopeOne(lerpPos);
        }, 0.2f, false);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        execInfo.atkBall.ClearOffsetRotZ();
        execInfo.atkBall.SetWaitJump();
        // ChgChrIdleOFF only runs after the jump settles, so idling is turned off on the landed
        // ball.
        yield return execInfo.atkBall.WaitForConfReady();

        execInfo.atkBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Swings the attacker around the receiver on a circle for 1.5 of fade time, winding the rope
    /// before damage is shown. The sort flag is cleared for the orbit and restored afterwards, with
    /// an end-of-frame wait around each change.
    /// </summary>
    IEnumerator _KenkaSappou_Bind(KenkaSappouInfo execInfo) {
        // wait for ball to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SortFlag = false;

        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Radius is 0.75 of the combined sizes: for sizes 40 and 60 the orbit radius is 75.
        float radius = (execInfo.atkSize + execInfo.rcvSize) * (0.5f + 0.25f);
        Vector2 startDir = -execInfo.DirectionToEnemy;
        // 3.5 turns is 1260 degrees; HorizontalMultiplier scales it and may flip its sign, which
        // is why the 180 check below uses Mathf.Abs. With QuadIn easing, the orbit starts slow and
        // speeds up.
        float totalRot = 360f * 3.5f * execInfo.HorizontalMultiplier;

        execInfo.bindEff.SetActive(true);

        // use these to make the smoke effect play once only
        bool isSmokePlayed = false;
        // Rope one follows the attacker until the first half turn. After that, both rope ends are
        // pinned to the receiver and rope two follows the attacker for the rest of the orbit.
        bool isPullingRopeOne = true;

        // counter marks the next t at which the loop sound plays. It fires when t first passes 0,
        // 0.4 and 0.8, so three plays if t ends at 1.
        float counter = 0f;
        const float interval = 0.4f;

        yield return NORVIRIX.Fade.FloatFade((t) => {
            float currentRot = NikuEase.Lerp(0f, totalRot, t, NikuEase.EASING.QuadIn);
            Vector3 pos = execInfo.rcvPos + (Vector3)startDir.GetRotated(currentRot) * radius;

            execInfo.atkStatus.nowpos = pos;

            execInfo.atkBall.SetPos(pos);
            if (isPullingRopeOne) {
                execInfo.mainEff.script.PullRopeOne(pos); 
            } else {
                execInfo.mainEff.script.PullRopeTwo(pos);
            }

            // play smoke effect after rotating 180 deg
            if (!isSmokePlayed && Mathf.Abs(currentRot) > 180) {
                isSmokePlayed = true;
                execInfo.bindEff.script.PlaySmoke();

                execInfo.mainEff.script.PullRopeOne(execInfo.rcvPos);
                execInfo.mainEff.script.PullRopeTwo(execInfo.rcvPos);

                isPullingRopeOne = false;
            }

            if (t > counter) {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
                counter += interval;
            }
        }, 1.5f, false);

        // The rope is shown and the receiver is set to its damage pose only after the orbit, once
        // the smoke has covered the switch.
        execInfo.bindEff.script.ShowRope();

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        execInfo.bindEff.script.StopSmoke();

        SortFlag = true;

        yield return YieldInstructionCache.WaitForEndOfFrame;
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Moves the attacker through the receiver to a point past it along DirectionToEnemy, half the
    /// maximum rope length away, dragging rope two's end. Example: MaxPullLength 300 puts the
    /// target 150 units beyond rcvPos.
    /// </summary>
    IEnumerator _KenkaSappou_PullRope_Again(KenkaSappouInfo execInfo) {
        // wait for rope end to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float pullLength = execInfo.MaxPullLength * 0.5f; // pull at 50% of max rope length
        Vector2 pullTarget = (Vector2)execInfo.rcvPos + (execInfo.DirectionToEnemy * pullLength);
        // Captured before the fade so every tick lerps from the same starting point.
        Vector3 curPos = execInfo.atkPos;

        yield return NORVIRIX.Fade.FloatFade((t) => {
            Vector3 lerpPos = NikuEase.Lerp(curPos, (Vector3)pullTarget, t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = lerpPos;

            execInfo.atkBall.SetPos(lerpPos);
            execInfo.mainEff.script.PullRopeTwo(lerpPos);
        }, 0.2f, false);
    }

    /// <summary>
    /// Pulls the rope tighter in three 0.4-long steps, each moving the attacker one third of the
    /// half rope length further out. Each step also squeezes the rope and the receiver's body on X
    /// by 0.1. It then shows the hit, applies and totals the damage, and shakes the receiver
    /// sideways.
    /// </summary>
    IEnumerator _KenkaSappou_PullRope_Tighten(KenkaSappouInfo execInfo) {
        // wait for rope end to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float pullDistance = execInfo.MaxPullLength * 0.5f; // pull at 50% of max rope length
        // Example: MaxPullLength 300 gives a start at 150 and steps of 50, so the third step ends
        // at 300, the full length.
        float pullDistanceInterval = pullDistance / 3f; // distance pulled per tightening step

        Vector2 pullStartTarget = (Vector2)execInfo.rcvPos + (execInfo.DirectionToEnemy * pullDistance);
        Vector2 pullEndTarget = pullStartTarget + (execInfo.DirectionToEnemy * pullDistanceInterval);

        const float tightenInterval = 0.1f;
        Vector3 tightenStart = Vector3.one;
        Vector3 tightenEnd = tightenStart;
        // Scale X runs 1 to 0.9, then 0.8, then 0.7 over the three steps; Vector3 is a value type,
        // so tightenEnd is an independent copy of tightenStart.
        tightenEnd.x -= tightenInterval;

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_109);

        // The lambda captures the loop's local targets by reference. Reassigning them after each
        // yield return sets up the next step, and because each fade finishes before the
        // reassignment, a running fade never sees them change.
        for (int i = 0; i < 3; i++) {
            yield return NORVIRIX.Fade.FloatFade((t) => {
                Vector3 lerpPos = NikuEase.Lerp((Vector3)pullStartTarget, (Vector3)pullEndTarget, t, NikuEase.EASING.Linear);
                Vector3 lerpTighten = NikuEase.Lerp(tightenStart, tightenEnd, t, NikuEase.EASING.Linear);
                execInfo.atkStatus.nowpos = lerpPos;

                execInfo.atkBall.SetPos(lerpPos);
                execInfo.mainEff.script.PullRopeTwo(lerpPos);
                execInfo.bindEff.script.TightenRope(lerpTighten);
                execInfo.rcvBall.SetBodyScale(lerpTighten);
            }, 0.4f, false);

            pullStartTarget = pullEndTarget;
            pullEndTarget = pullStartTarget + (execInfo.DirectionToEnemy * pullDistanceInterval);
            tightenStart = tightenEnd;
            tightenEnd.x -= tightenInterval;
        }

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)execInfo.rcvPos, 0.25f, false, false, execInfo.atkStatus, 0.5f, 0.5f, false);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31);
        // The returned damage is cast to int for display and added to totalDamage, so later steps
        // and the summary see the accumulated sum.
        int dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true, false, true);
        execInfo.totalDamage += dispDamage;

        // The shake is an offset of up to 5 units left and right, cleared back to zero after the
        // fade so the receiver's base position is untouched.
        var amplitude = SimpleTuple.Create(Vector3.left * 5f, Vector3.right * 5f);
        yield return NORVIRIX.Fade.FloatFade((t) => {
            Vector3 lerpPos = NikuEase.LerpWave(amplitude.Item1, amplitude.Item2, t, NikuEase.EASINGWAVE.SinOutInWave, 4f, 0);
            execInfo.rcvBall.SetOffsetPos(lerpPos);
        }, 0.4f, false);

        execInfo.rcvBall.SetOffsetPos(Vector2.zero);
    }

    /// <summary>
    /// Lets go of the rope in two stages. Rope two is released, which hides the bind effect and
    /// restores the receiver's scale from the tighten step. The receiver is shown head only with
    /// the spin effect on. Rope one is then released after 0.1 and followed by a 0.3 pause; each
    /// release plays the same sound.
    /// </summary>
    IEnumerator _KenkaSappou_ReleaseRope(KenkaSappouInfo execInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_132);

        yield return execInfo.mainEff.script.ReleaseRopeTwo(0.15f);
        execInfo.bindEff.SetActive(false);

        execInfo.rcvBall.SetBodyScale(Vector3.one);
        execInfo.rcvBall.SetCharaDispHeadOnly();

        execInfo.spinEff.SetActive(true);

        yield return this.WaitForFixedSeconds(0.1f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_132);
        yield return execInfo.mainEff.script.ReleaseRopeOne(0.15f);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Drop kick: after a preliminary hop, the attacker flies back toward the receiver from the far
    /// side. It stops 0.75 of the combined sizes past it along DirectionToEnemy, then the hit,
    /// sound, onomatopoeia, bound effect and damage are applied.
    /// </summary>
    IEnumerator _KenkaSappou_DropKick(KenkaSappouInfo execInfo) {
        // wait for ball to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 kickTarget = (Vector2)execInfo.rcvPos + (execInfo.DirectionToEnemy * (execInfo.atkSize + execInfo.rcvSize) * 0.75f);

        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

        // The angle uses the negated direction because this move travels opposite to
        // DirectionToEnemy, the reverse of the first pull.
        float moveAngle = (-execInfo.DirectionToEnemy).GetAngleZ() + 90f;
        execInfo.atkBall.SetOffsetRotZ(moveAngle, false);

        Vector3 curPos = execInfo.atkPos;

        yield return NORVIRIX.Fade.FloatFade((t) => {
            Vector3 lerpPos = NikuEase.Lerp(curPos, (Vector3)kickTarget, t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = lerpPos;

            execInfo.atkBall.SetPos(lerpPos);
        }, 0.3f, false);

        execInfo.atkBall.ClearOffsetRotZ();
        execInfo.atkBall.SetWaitJump();

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, (Vector2)execInfo.rcvPos, 0.25f, false, false, execInfo.atkStatus, 0.5f, 0.5f, false);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false);

        G_BoundEffect.SetBoundEx(50f, 0.5f, false, 15);

        int dispDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, 15, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dispDamage, true, false, true);
        execInfo.totalDamage += dispDamage;

        // The ring's normal rope nearest the receiver is shown again and the rope effect is
        // hidden, ending the rope's visual state.
        CommonRope.DispOriginalRope(true, execInfo.nearestRopeToEnemy);
        execInfo.ringRopeEff.SetActive(false);

        yield return execInfo.atkBall.WaitForConfReady();
        // StartSP is called only after the attacker's jump settles.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Knocks the receiver away along the reverse of DirectionToEnemy at the attacker's base speed,
    /// with the attacker stopped. The movement runs through _SPMovement with every side interaction
    /// turned off. Afterwards the spin effect ends and the receiver jumps in place to a randomly
    /// chosen rotation.
    /// </summary>
    IEnumerator _KenkaSappou_EnemyBound(KenkaSappouInfo execInfo) {
        // wait for rope end to activate first
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.atkStatus.setMoveSpd(0);

        execInfo.rcvStatus.setMoveDir((-execInfo.DirectionToEnemy).GetAngleZ());
        // The speed comes from the attacker's id and break state, not the receiver's, so the
        // knockback scales with the attacker.
        execInfo.rcvStatus.setMoveSpd(RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn));

        SPMovementInfo movement = new SPMovementInfo();

        movement.ExecInfo = execInfo;

        movement.MovingChrStatus = execInfo.rcvStatus;

        movement.IsAffectedByExObject = false;
        movement.IsApplyStatusWithDamage = false;
        movement.IsDamagedByRope = false;
        movement.CanGetItem = false;
        movement.CanGetSpBall = false;
        // With all these flags false, the knockback only moves the receiver: no objects, items,
        // balls, rope damage or facing changes are triggered.
        movement.IsImageDirectionChanged = false;

        yield return _SPMovement(movement);

        yield return this.WaitForFixedSeconds(0.5f);

        execInfo.spinEff.SetActive(false);
        execInfo.rcvBall.SetBodyDispON();

        float targetRot = NikuMath.GetRandBool() ? 90f : KMO_TURN_ROT;

        execInfo.rcvBall.SetCommonJumpTurnTo((Vector2)execInfo.rcvPos, 70f, 4f, targetRot, 0);
        yield return execInfo.rcvBall.WaitForConfReady();
    }

    /// <summary>
    /// Resets both fighters after the rope skill. The receiver's pose, rotation and effects are
    /// restored only if it is still alive; the attacker is always restored.
    /// </summary>
    void _KenkaSappou_CleanUp(KenkaSappouInfo execInfo) {
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive) {
            execInfo.rcvBall.SetOffsetRotZ(0f, false);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            execInfo.rcvStatus.ToggleAllEffects(true, execInfo.simpleParam);
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.simpleParam);
    }
    #endregion

    #region 大竜巻
    public void PhaseSP_DangerousDragonSuplexStart() {
        StartCoroutine(DangerousDragonSuplexMain());
    }

    /// <summary>
    /// Runs the lift skill from start to end. If the first charge touches nobody, it exits at once,
    /// and Exit then has no targets to restore because targetParam is only filled in the jump step.
    /// Landing is started without waiting so it plays alongside the damage summary, and it is
    /// awaited before Exit.
    /// </summary>
    IEnumerator DangerousDragonSuplexMain() {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        DangerousDragonSuplexInfo sklInfo = new DangerousDragonSuplexInfo(G_SklUseID);

        DangerousDragonSuplexSetup(sklInfo);
        yield return StartCoroutine(DangerousDragonSuplexTargetMove(sklInfo));

        if(sklInfo.touchCharaCount == 0) {
            DangerousDragonSuplexExit(sklInfo);
            yield break;
        }

        yield return StartCoroutine(DangerousDragonSuplexCollectMove(sklInfo));//もう一度近くのターゲットへ移動

        // CUTIN
        yield return StartCoroutine(StartToEndCutinCo());

        //上空へジャンプ

        yield return StartCoroutine(DangerousDragonSuplexJumpAttack(sklInfo));

        yield return this.WaitForFixedSeconds(1);
        // Damage is applied after a 1 second hold, before landing starts, so the summary reads the
        // finished totalDamage.
        DangerousDragonSuplexDamage(sklInfo);
        Coroutine landingStatus = StartCoroutine(DangerousDragonSuplexLanding(sklInfo));

        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        yield return landingStatus;

        DangerousDragonSuplexExit(sklInfo);
    }

    /// <summary>
    /// Enters the special phase, hides the attacker's jump and idle effects, and aims it from
    /// G_VectED toward G_VectST at base speed with the attack pose. The ball is rotated 90 degrees
    /// past the move angle to face its heading.
    /// </summary>
    void DangerousDragonSuplexSetup(DangerousDragonSuplexInfo _sklInfo) {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        _DispSpChrEffectJump(false, _sklInfo.atkId);
        DangerousDragonSuplexEffectChange(false, _sklInfo.atkId);

        _sklInfo.atkStatus.setMoveDir((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST));
        _sklInfo.atkStatus.setMoveSpd(RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, false));

        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _sklInfo.atkBall.SetOffsetRotZ((float)_sklInfo.atkStatus.getMoveDir() + 90f, false);
    }

    /// <summary>
    /// Undoes Setup and the lift for every collected target. Jump effects are restored for all of
    /// them, while pose, rotation and the remaining effects are reset only for targets still alive.
    /// The turn then ends.
    /// </summary>
    void DangerousDragonSuplexExit(DangerousDragonSuplexInfo _sklInfo) {
        _sklInfo.ringEFF.Destroy();
        _DispSpChrEffectJump(true, _sklInfo.atkId);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetOffsetRotZ(0f, false);
        DangerousDragonSuplexEffectChange(true, _sklInfo.atkId);

        foreach(SimpleTuple<ChrStatus, float, float> item in _sklInfo.targetParam) {
            ChrStatus targetStatus = item.Item1;
            _DispSpChrEffectJump(true, targetStatus.chrid);

            if (isChrAlive(targetStatus.chrid)) {
                targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                targetStatus.chrBall.SetOffsetRotZ(0f, false);
                DangerousDragonSuplexEffectChange(true, targetStatus.chrid);
            }
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Turns the life gauge, idling, back fire and boss fire on or off together for one character;
    /// passing false hides them during the skill and true brings them back.
    /// </summary>
    void DangerousDragonSuplexEffectChange(bool _b, int _id) {
        ChrStatus myChr = G_Ring.ChrList[_id];
        ChrBall screenChr = G_ChrBall[_id];

        myChr.ControlLifeGaugeIfMyClientEnemy(_b);

        screenChr.ControlCharacterIdling(_b);
        screenChr.DispBackFire(_b);
        screenChr._DispBossFire(_b);
    }

    /// <summary>
    /// Configures the shared movement parameters for the first charge as a target-locked normal
    /// attack and runs _SPMovement. The ids it touches and their count are what the later steps
    /// read.
    /// </summary>
    IEnumerator DangerousDragonSuplexTargetMove(DangerousDragonSuplexInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.moveParam.ExecInfo = _sklInfo;
        _sklInfo.moveParam.MovingChrStatus = _sklInfo.atkStatus;
        _sklInfo.moveParam.IsReturnFirstHitTarget = false;
        _sklInfo.moveParam.isAffectedByKizunaExObject = false;
        _sklInfo.moveParam.IsTargetLockON = true;
        _sklInfo.moveParam.IsTreatAsNormalAttack = true;
        _sklInfo.moveParam.touchStopCount = 2;

        _StartSkillOnomatopoeia(_sklInfo.atkId, 130, 150, false);
        yield return StartCoroutine(_SPMovement(_sklInfo.moveParam));

    }

    /// <summary>
    /// Builds each touched target's carry offset as a polar pair, length and angle, around the
    /// attacker. A single target is placed straight ahead. Two targets go diagonally up-left for
    /// index 1 and up-right otherwise. The loop counts down, so targetParam holds the ids in
    /// reverse order.
    /// </summary>
    void DangerousDragonSuplexMakeRiftParam(DangerousDragonSuplexInfo _sklInfo) {
        //リフトのパラメータ作成（移動できる距離と移動できる角度）
        int[] touchTemp = new int[_sklInfo.touchCharaCount];
        _sklInfo.moveParam.touchChrIdSet.CopyTo(touchTemp);

        for (int i = _sklInfo.touchCharaCount - 1; i >= 0; i--) {
            ChrStatus charaInfo = SeqBattle.Instance.RingStatus.ChrList[touchTemp[i]];

            // Example: atkSize 60 and sizeH 40 give distance 50, so one target sits at (0, 50) and
            // two sit at (-50, 50) and (50, 50), each about 70.7 away.
            float distance = (_sklInfo.atkSize + charaInfo.sizeH) / 2f;
            Vector2 fromPos;

            if (_sklInfo.touchCharaCount == 1) {
                //一人の時は正面に引き寄せる
                fromPos = Vector2.up * distance;
            } else {

                //二人の時は両手にひっかけられた状態で運ぶ
                fromPos = new Vector2(i == 1 ? -distance : distance, distance);
            } 

            float ang = NikuMath.GetPoint2AngF(Vector2.zero, fromPos);

            _sklInfo.targetParam.Add(new SimpleTuple<ChrStatus, float, float>(charaInfo, fromPos.magnitude, ang));
        }
    }

    /// <summary>
    /// Records the carry count and the attacker's current move, hides every other cursor, and asks
    /// the ring for a main and a secondary target. It aims a cursor at the main one. With a
    /// secondary target, it first hops next to the main target and then aims at the secondary. The
    /// cursor aims run without being awaited.
    /// </summary>
    IEnumerator DangerousDragonSuplexCollectMove(DangerousDragonSuplexInfo _sklInfo) {
        // SKILL特殊用  移動方向から対象の場所を探索,赤矢印の色を変更
        G_Ring.dragonSuplexcarryCount = _sklInfo.touchCharaCount;

        foreach(ChrStatus item in G_Ring.ChrList) {
            if (item.chrid == _sklInfo.atkId) {
                continue;
            }

            item.chrBall.StopCursor();
        }

        G_Ring.hitCharaMoveDir = _sklInfo.atkStatus.getMoveDir();
        G_Ring.hitCharaMoveSpd = _sklInfo.atkStatus.getMoveSpd();
        int rcvId, subId;
        
        G_Ring.GetTargetChr(_sklInfo.atkStatus.chrid, _sklInfo.atkStatus.team, _sklInfo.atkStatus.rankGrp, _sklInfo.atkStatus.nowpos, out rcvId, out subId);

        StartCoroutine(G_Ring.ChrList[rcvId].chrBall.CommonCursorAim(_sklInfo.atkId, G_Ring.ChrList[rcvId], true));

        if (subId == RingStatus.NONE) {
            yield break;
        } 

        yield return StartCoroutine(CommonDragonSuplexTwinCollectPreliminaryMove(_sklInfo.atkStatus, G_Ring.ChrList[rcvId].chrBall));
        StartCoroutine(G_Ring.ChrList[subId].chrBall.CommonCursorAim(_sklInfo.atkId, G_Ring.ChrList[subId], true));
    }

    /// <summary>
    /// Lifts the targets and performs the jump. The first lift starts at the same time as the rise.
    /// The attacker climbs to 120, flips up to 250, then snaps back to a holding height of 50 once
    /// the first lift has finished. Any remaining targets are lifted one at a time, then the
    /// attacker holds for 15 frames and descends in the same time it took to rise.
    /// </summary>
    IEnumerator DangerousDragonSuplexJumpAttack(DangerousDragonSuplexInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        DangerousDragonSuplexMakeRiftParam(_sklInfo);
        Coroutine riftStatus = StartCoroutine(DangerousDragonSuplexRiftUp(_sklInfo));
        // With one target this is 0 and with two it is 1, used below as the number of fixed frames
        // to stay before rising.
        int maxRiftCounts = _sklInfo.targetParam.Count - 1;
        Vector3 startPos = _sklInfo.atkStatus.nowpos;
        Vector3 stayPos = _sklInfo.atkPos + (Vector3.up * 50f);
        Vector3 upPos = _sklInfo.atkPos + (Vector3.up * 120f);
        Vector3 filpPos = _sklInfo.atkPos + Vector3.up * 250f;
        // The returned value is used as a duration, not a speed; it is measured over the 50-unit
        // gap to stayPos.
        float upMoveSpd = DangerousDragonSuplexMoveTime(_sklInfo.atkPos, stayPos);

        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.JUMP);

        _sklInfo.ringEFF.SetActive(true);

        yield return StartCoroutine(spJustStayInMyArea(_sklInfo.atkStatus, maxRiftCounts));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_67);

        yield return StartCoroutine(DangerousDragonSuplexMovePos(_sklInfo, startPos, upPos, upMoveSpd));

        yield return StartCoroutine(dTP_flipMove(_sklInfo.atkBall, upPos, filpPos, true, 0.1f, 1f));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_48);
        _sklInfo.atkBall.SetPos(stayPos);
        _sklInfo.atkStatus.nowpos = stayPos;

        yield return riftStatus;
        // 二人目以降もここで一人ずつ持ち上げる
        while (_sklInfo.riftCharaCount < _sklInfo.targetParam.Count) {
            yield return StartCoroutine(DangerousDragonSuplexRiftUp(_sklInfo));
        }

        DangerousDragonSuplexTargetPosUpdate(_sklInfo);

        
        yield return StartCoroutine(spJustStayInMyArea(_sklInfo.atkStatus, 15f));
        // Comes down from the holding height to the start position in the same time it took to go
        // up.
        yield return StartCoroutine(DangerousDragonSuplexMovePos(_sklInfo, stayPos, startPos, upMoveSpd));
    }

    /// <summary>
    /// Lifts the target at index riftCharaCount from where it stands to its carry offset around the
    /// attacker in 0.15, and marks it with a status flag that the damage step clears. The attacker
    /// and every target lifted so far, this one included, then vibrate together. The count is
    /// raised only at the end, so it must be below targetParam.Count on entry.
    /// </summary>
    IEnumerator DangerousDragonSuplexRiftUp(DangerousDragonSuplexInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus targetCharaStatus = _sklInfo.targetParam[_sklInfo.riftCharaCount].Item1;
        float targetRiftLenght = _sklInfo.targetParam[_sklInfo.riftCharaCount].Item2;
        float targetRiftAngle = _sklInfo.targetParam[_sklInfo.riftCharaCount].Item3;
        Vector3 startPosition = targetCharaStatus.nowpos;
        Vector3 endPosition = _sklInfo.atkPos + (Vector3)NikuMath.GetAng2Vect(targetRiftLenght, targetRiftAngle);

        targetCharaStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        targetCharaStatus.setStatusFlag(134217728ul);
        targetCharaStatus.chrBall.SetShadowOFF();
        targetCharaStatus.chrBall.StopCursor();

        _DispSpChrEffectJump(false, targetCharaStatus.chrid);
        DangerousDragonSuplexEffectChange(false, targetCharaStatus.chrid);
        targetCharaStatus.chrLife.DispDamageAnime(false);

        yield return StartCoroutine(
        NORVIRIX.Fade.FloatFade((t) => {
            targetCharaStatus.setNowPos(NikuEase.Lerp(startPosition, endPosition, t, NikuEase.EASING.Linear));
        }, 0.15f, false));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27, 1f);

        //vibe time
        List<Coroutine> vibeList = new List<Coroutine>();
        vibeList.Add(StartCoroutine(_sklInfo.atkBall.SetCharaVibeTime(KUMO_SPD_WAIT, 0.2f)));

        for (int ix = 0; ix <= _sklInfo.riftCharaCount; ix++) {
            ChrStatus targetWork = _sklInfo.targetParam[ix].Item1;
            vibeList.Add(StartCoroutine(targetWork.chrBall.SetCharaVibeTime(KUMO_SPD_WAIT, 0.2f)));
        }

        yield return this.WaitForCoroutineGroup(vibeList);
        //vibe time end

        _sklInfo.riftCharaCount++;
    }

    /// <summary>
    /// Moves the attacker from start to end over the given time. Lifted targets are re-placed every
    /// tick, so they travel with it.
    /// </summary>
    IEnumerator DangerousDragonSuplexMovePos(DangerousDragonSuplexInfo _sklInfo, Vector3 _startPos, Vector3 _endPos, float _moveTime) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(
        NORVIRIX.Fade.FloatFade((t) => {
            Vector3 nowPos = NikuEase.Lerp(_startPos, _endPos, t, NikuEase.EASING.Linear);
            _sklInfo.atkStatus.setNowPos(nowPos);
            _sklInfo.atkBall.SetPos(nowPos);
            DangerousDragonSuplexTargetPosUpdate(_sklInfo);
        }, _moveTime, false));

    }

    // 二人目を拾う前に、一人目の手前まで跳んで寄る
    IEnumerator CommonDragonSuplexTwinCollectPreliminaryMove(ChrStatus _atkStatus, ChrBall _rcvBall) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 rcvPos = _rcvBall.GetPos();
        Vector2 backDir = ((Vector2)_atkStatus.nowpos - rcvPos).normalized;
        _atkStatus.chrBall.SetCommonJumpTo(rcvPos + backDir * _atkStatus.sizeH, 100f, 3f);
        yield return StartCoroutine(_atkStatus.chrBall.WaitForConfReady());
    }

    // その場に _frames 回の固定更新のあいだ留まる
    IEnumerator spJustStayInMyArea(ChrStatus _chrStatus, float _frames) {
        Vector3 stayPos = _chrStatus.nowpos;
        for (int ii = 0; ii < _frames; ii++) {
            _chrStatus.setNowPos(stayPos);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    // _st から _ed へ表示位置を動かしながら宙返りする (_turnRight で回転の向き、_time 秒で _turns 回転)
    IEnumerator dTP_flipMove(ChrBall _ball, Vector3 _st, Vector3 _ed, bool _turnRight, float _time, float _turns) {
        float turnAngle = SD_ROT_RETURNJUMP * _turns * (_turnRight ? -1f : 1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
            _ball.SetPos(NikuEase.Lerp(_st, _ed, t, NikuEase.EASING.QuadOut));
            _ball.SetOffsetRotZ(NikuEase.Lerp(0f, turnAngle, t, NikuEase.EASING.Linear), false);
        }, _time, false));
    }

    /// <summary>
    /// Places each lifted target at the attacker's position plus its ball offset plus the polar
    /// carry offset rotated by the attacker's current spin. Each target's ball is given the same
    /// rotation, so targets orbit and tilt with the attacker. Example: length 50 with a spin of 180
    /// puts a target on the opposite side.
    /// </summary>
    void DangerousDragonSuplexTargetPosUpdate(DangerousDragonSuplexInfo _sklInfo) {
        //ジャンプのポジション移動
        Vector3 nowPos = _sklInfo.atkPos;
        Vector2 nowOffsetPos = _sklInfo.atkStatus.chrBall.GetOffsetPos();
        float spinRot = _sklInfo.atkStatus.chrBall.GetOffsetRotZ();

        for (int ix = 0; ix < _sklInfo.riftCharaCount; ix++) {
            ChrStatus targetChr = _sklInfo.targetParam[ix].Item1;
            float targetLenght = _sklInfo.targetParam[ix].Item2;
            float targetAngle = _sklInfo.targetParam[ix].Item3;
            Vector2 fromPos = NikuMath.GetAng2Vect(targetLenght, targetAngle + spinRot);
            Vector3 targetPos = nowPos + ((Vector3)nowOffsetPos + (Vector3)fromPos);

            targetChr.setNowPos(targetPos);
            targetChr.chrBall.SetPos(targetPos);

            targetChr.chrBall.SetOffsetRotZ(spinRot, false);
        }
    }

    float DangerousDragonSuplexMoveTime(Vector3 _startPos, Vector3 _endPos) {
        float distance = Vector2.Distance(_startPos, _endPos);
        float moveSpd = NikuMath.ModTimeLength(200f, 0.125f, distance, 0.025f);
        return moveSpd;
    }

    /// <summary>
    /// Drops alive targets sideways and spins the attacker at the same time. The first entry slides
    /// right and any other slides left, by the sum of both sizes, scaled by KUMO_SPD_WAIT when
    /// there are two. The attacker hops up to 200 on a wave while unwinding from 540 degrees to 0.
    /// All of these run together and are awaited as a group.
    /// </summary>
    IEnumerator DangerousDragonSuplexLanding(DangerousDragonSuplexInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> coList = new List<Coroutine>();

        for (int ii = 0; ii < _sklInfo.touchCharaCount; ii++) {
            ChrStatus target = _sklInfo.targetParam[ii].Item1;

            if(!isChrAlive(target.chrid)) {
                continue;
            }

            float moveLen = target.sizeH + _sklInfo.atkSize;

            if(_sklInfo.touchCharaCount == 2) {
                moveLen *= KUMO_SPD_WAIT;
            }

            float moveDir = (ii == 0 ? 1f : -1f);

            coList.Add(StartCoroutine(DangerousDragonSuplexSideDown(target, moveDir, moveLen)));
        }

        Vector2 atkJumpHeight = Vector2.up * 200f;

        #region 吹っ飛ばしrotate
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector3.zero, (Vector3)atkJumpHeight, t, NikuEase.EASINGWAVE.QuadOutInWave));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(540f, 0f, t, NikuEase.EASING.Linear), false);
        }, 0.2f, false)));
        #endregion

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// Slides the target by the length in the given direction while tipping it from 180 to 90
    /// degrees. The sign follows direction, so -1 turns from -180 to -90.
    /// </summary>
    IEnumerator DangerousDragonSuplexSideDown(ChrStatus _targetChara, float _direction, float _moveLength) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 startPos = _targetChara.nowpos;
        Vector3 endPos = startPos + (Vector3.right * _moveLength * _direction);
        float startAngle = 180 * _direction;
        float endAngle = 90 * _direction;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
            _targetChara.setNowPos(NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.Linear));
            _targetChara.chrBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.Linear), false);
        }, 0.15f, false));
    }

    /// <summary>
    /// Applies damage to each target separately. It clears the flag set when the target was lifted
    /// and restores the life gauge. The value from getSklDmage is subtracted from both the shown
    /// hit and totalDamage. Example: dispDamage 900 and sklIdx 100 show and add 800.
    /// </summary>
    void DangerousDragonSuplexDamage(DangerousDragonSuplexInfo _sklInfo) {
        _sklInfo.atkLife.DispDamageAnime(true);

        foreach (SimpleTuple<ChrStatus, float, float> charaInfo in _sklInfo.targetParam) {
            ChrStatus rcvChr = charaInfo.Item1;
            rcvChr.chrLife.DispDamageAnime(true);
            rcvChr.ControlLifeGaugeIfMyClientEnemy(true);
            rcvChr.clrStatusFlag(134217728ul);

            // ダメージ計算は個別に行う
            int sklIdx = rcvChr.getSklDmage();

            int dispDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(rcvChr.chrid, _sklInfo.atkId, (int)GetSkillDmage(rcvChr.chrid),
                                                                      _sklInfo.GetSkillHitNum, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            SetHitDmagePos(rcvChr.chrid, _sklInfo.atkId, dispDamage - sklIdx, false, false, true);
            _sklInfo.totalDamage += (dispDamage - sklIdx);
        }
    }
    #endregion

    #region あり殺法
    public void PhaseAridangoStart() {
        AridangoStart();
    }

    /// <summary>
    /// The arrow is limited to a 111.2 radius around the single target.
    /// </summary>
    public void AridangoSkillArrow(bool _firstFlag) {
        const float radius = 111.2f;
        _UpdateSingleTargetArrowWithArea(_firstFlag, radius);
    }

    /// <summary>
    /// The coroutine's first yield is a fixed update wait, so the phase is set to SKLEXECWAIT
    /// before setup runs.
    /// </summary>
    void AridangoStart() {
        AridangoInfo _sklInfo = new AridangoInfo(G_SklUseID, G_SklHitID);

        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetOffsetRotZ(0f, false);

        StartCoroutine(AridangoMain(_sklInfo));
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }

    /// <summary>
    /// If setup fails, assets are destroyed and the turn ends without any animation. Otherwise each
    /// step runs only after the previous one finishes, with the cut-in placed between the lifting
    /// and the later steps. The damage summary then shows the accumulated total before exit.
    /// </summary>
    IEnumerator AridangoMain(AridangoInfo _spInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if(!AridangoSetup(_spInfo)) {
            AridangoAssetDestroy(_spInfo);
            SetPhaseSts(PHASE_STS.TURNEND);

            yield break;
        }

        yield return StartCoroutine(AridangoHold(_spInfo));
        yield return StartCoroutine(AridangoCircularOrbitRoll(_spInfo));
        yield return StartCoroutine(AridangoLiftingPosMove(_spInfo));
        yield return StartCoroutine(AridangoDangoLifting(_spInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(AridangoBenkiNagashi(_spInfo));
        yield return StartCoroutine(AridangoEnemiesRingFall(_spInfo));

        yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));
        AridangoExit(_spInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    #endregion
}
