/*
 * Two special-skill sequences run as coroutines on the battle sequence. The big wave attack steps
 * share one BigWaveAttackInfo: InitMotion and TransformMotion place the pair, BeforeShotMotion
 * launches the main attacker, and MoveMain is a per-step update that moves it, checks collisions
 * and adds damage to totalDamage. AfterShotMotion and the Hide helpers undo the flag, gauge, idle
 * and display changes made earlier. The drop kick starts from a public entry that builds a
 * TwoPlatoonDropKickInfo, sets the phase to SKLEXECWAIT and runs one coroutine chain that ends by
 * setting TURNEND. Several animation steps start two coroutines but wait on only one, so the
 * timing depends on their matching durations.
 */
using Niku.Models.Data;
using UnityEngine;

using NORVIRIX;

public partial class SeqBattle : UIBase {
    private System.Collections.IEnumerator BigWaveAttackHideBridge(SeqBattle.BigWaveAttackInfo _execInfo) {
        _execInfo.bridgeEffect1.transform.Identify();
        // Only bridgeEffect1's end animation is awaited; both bridge objects are then destroyed
        // together.
        yield return StartCoroutine(_execInfo.bridgeEffect1.EndDivisionAnimationCo());

        Destroy(_execInfo.bridgeEffect1.gameObject);
        Destroy(_execInfo.bridgeEffect2.gameObject);

        // Undoes the SetCharaDispOFF in TransformMotion and clears any offset, so the sub
        // character reappears at its real position.
        _execInfo.atkSubBall.SetOffsetPos(Vector2.zero);
        _execInfo.atkSubBall.SetCharaDispON();
    }

    private void BigWaveAttackHideRolling(SeqBattle.BigWaveAttackInfo _execInfo) {
        Destroy(_execInfo.rollingEffect.gameObject);

        _execInfo.atkMainBall.SetCharaDispON();
        // Resets the rotation that TransformMotion gave the main ball to face the shot direction.
        _execInfo.atkMainBall.SetOffsetRotZ(0.0f);
    }

    /// <summary>
    /// Loads the named prefab in its "1" variant and instantiates it at the origin;
    /// LookRotation(Vector3.forward) with the default up vector is the identity rotation. The
    /// caller owns the new object.
    /// </summary>
    private GameObject BigWaveAttackGetEffectObj(SeqBattle.BigWaveAttackInfo _execInfo, string name) {
        var atkerStatus = _execInfo.atkMainStatus;

        GameObject rollingEffect = _GetSpOtherEffectPrefab(name, "1");
        GameObject effect = (GameObject)Instantiate(rollingEffect, Vector3.zero, Quaternion.LookRotation(Vector3.forward));
        return effect;
    }

    private System.Collections.IEnumerator BigWaveAttackInitMotion(SeqBattle.BigWaveAttackInfo _execInfo) {
        _execInfo.atkMainBall.ChgChrIdleOFF();
        _execInfo.atkSubBall.ChgChrIdleOFF();

        // The default special-character effects stay hidden and the status flag stays set until
        // AfterShotMotion reverses both.
        _DispSpChrEffectDefault(false);
        _execInfo.atkMainStatus.setStatusFlag(134217728ul);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

        // Points away from the arrow, with a length equal to both sizeH values added together. For
        // example, with sizeH values of 40 and 30, the main attacker lands 70 units behind the
        // skill user's position.
        var offsetMain = (-ArrowVector.normalized) * (_execInfo.atkMainStatus.sizeH + _execInfo.atkSubStatus.sizeH);

        var mainJumpEndPos = _execInfo.skillUseStatus.nowpos2 + offsetMain;
        _execInfo.atkMainBall.SetCommonJumpTo(mainJumpEndPos, 160.0f, 4.0f);

        // The sub ball jumps onto the skill user's position only when G_SkillType2.IsMain() is
        // true; otherwise it keeps its place.
        if (G_SkillType2.IsMain()) {
            var subJumpEndPos = _execInfo.skillUseStatus.nowpos2;
            _execInfo.atkSubBall.SetCommonJumpTo(subJumpEndPos, 160.0f, 4.0f);
        }

        // Both jumps are already running, so waiting on sub and then main ends once the slower of
        // the two is ready, plus the fixed 0.2 s below.
        yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());
        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());

        yield return this.WaitForFixedSeconds(0.2f);

        // Gauges are hidden only after both have landed; AfterShotMotion shows them again.
        _execInfo.atkMainStatus.HideLifeGaugeIfMyClientEnemy();
        _execInfo.atkSubStatus.HideLifeGaugeIfMyClientEnemy();
    }

    private System.Collections.IEnumerator BigWaveAttackTransformMotion(SeqBattle.BigWaveAttackInfo _execInfo) {
        // The sub finishes its super jump before it is hidden and the bridge is shown in its
        // place.
        yield return StartCoroutine(SkillSuperJumpMotion(_execInfo.atkSubStatus));

        _execInfo.atkSubBall.SetCharaDispOFF();

        yield return StartCoroutine(BigWaveAttackShowBridge(_execInfo));

        // Runs from G_VectED toward G_VectST, the same direction BeforeShotMotion later sets as
        // the main attacker's move angle.
        var shotVector = (Vector3)(G_VectST - G_VectED).normalized;
        var offsetMain = (Vector2)shotVector * _execInfo.atkSubStatus.sizeH;

        // The ball is rotated to the vector's Z angle minus 90 degrees so its sprite lines up with
        // the shot.
        _execInfo.atkMainBall.SetOffsetRotZ(shotVector.GetAngleZ() - 90.0f, true);
        // Lands 70 units past the sub along the shot direction, with a higher arc (250) than the
        // 160 used in InitMotion.
        _execInfo.atkMainBall.SetCommonJumpTo(_execInfo.atkSubStatus.nowpos2 + (Vector2)shotVector * 70.0f, 250.0f, 3.0f);

        // The rolling effect is shown while the jump is still running; HideRolling removes it
        // later.
        BigWaveAttackShowRolling(_execInfo);

        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
    }

    private System.Collections.IEnumerator BigWaveAttackBeforeShotMotion(SeqBattle.BigWaveAttackInfo _execInfo) {
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        _StartSkillOnomatopoeia(_execInfo.atkMainStatus.getChrid(), 130.0f, 150.0f);

        yield return this.WaitForFixedSeconds(0.3f);

        // The angle from G_VectED to G_VectST matches shotVector, so the launch follows the line
        // set up in TransformMotion.
        var targetAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        _execInfo.atkMainStatus.setMoveDir(targetAngle);
        // Only direction and speed are set here; the position moves when MoveMain calls the smash
        // move update on each step.
        _execInfo.atkMainStatus.setMoveSpd(1500.0);
    }

    /// <summary>
    /// Runs one step of the shot and returns whether it should continue. It moves the main
    /// attacker, then checks every character that is not excluded against its bound-check list. The
    /// result is true while the attacker is more than 50 units from targetPos; at 49 units it
    /// returns false.
    /// </summary>
    private bool BigWaveAttackMoveMain(SeqBattle.BigWaveAttackInfo _execInfo) {
        BigWaveAttackSmashMoveUpdate(_execInfo.atkMainId);

        foreach (var checkStatus in G_Ring.ChrList) {
            bool skip = _ChkNonTargetChara(checkStatus);
            if (skip) {
                continue;
            }

            // Called right before StartBoundCheck for each character, because StartBoundCheck
            // walks G_SortIdWork.
            _MakeBoundChkCharList(checkStatus);
            BigWaveAttackStartBoundCheck(_execInfo, checkStatus);
        }

        float target_dist = Vector2.Distance(_execInfo.targetPos, _execInfo.atkMainStatus.nowpos2);

        bool moving = (target_dist > 50.0f);
        return moving;
    }

    /// <summary>
    /// Tests checkStatus against each id in G_SortIdWork. It handles only pairs where one side is
    /// the main attacker, which is always cast as the attacker and the other as the receiver.
    /// Contact is found by distance, and damage is dealt through BigWaveAttackChkHitAtkToEnemy.
    /// </summary>
    private void BigWaveAttackStartBoundCheck(SeqBattle.BigWaveAttackInfo _execInfo, ChrStatus checkStatus) {
        int calcer = checkStatus.getChrid();

        for (int j = 0; j < G_SortIdWork.Count; j++) {
            int chk_ball_id = G_SortIdWork[j].BallID;

            ChrStatus cdata = G_Ring.ChrList[chk_ball_id];

            if (_ChkNonTargetChara(cdata, false) || _ChkCounterPass(calcer, chk_ball_id)) {
                continue;
            }

            // Must set for either active or subactive as the source
            if (!(calcer == _execInfo.atkMainId || chk_ball_id == _execInfo.atkMainId)) {
                continue;
            }

            // Saved so checkStatus's direction can be written back after the hit handling below.
            double beforeMainMoveDir = checkStatus.getMoveDir();

            double other_move_spd = cdata.getMoveSpd();
            double other_move_dir = cdata.getMoveDir();
            double other_move_dir_old = other_move_dir;

            // If calcer is the main attacker, atkId is calcer and recvId is chk_ball_id; if
            // chk_ball_id is the main attacker, the roles swap.
            bool are_we_mainid = chk_ball_id == _execInfo.atkMainId;
            int atkId = are_we_mainid ? chk_ball_id : calcer;
            int recvId  = are_we_mainid ? calcer : chk_ball_id;

            ChrStatus atker = G_instance.G_Ring.ChrList[atkId];
            ChrStatus recver = G_instance.G_Ring.ChrList[recvId];

            var hitDistance = (G_instance.G_Ring.ChrList[atkId].nowpos2 - G_instance.G_Ring.ChrList[recvId].nowpos2).magnitude;

            // The threshold uses cdata's sizeH, which may belong to either side of the pair. With
            // hitAreaRadius 100 and sizeH 40, a pair 150 apart is out of range.
            if (hitDistance > _execInfo.hitAreaRadius + cdata.sizeH) {
                // 当たってない
                HitManager.clrHit(calcer, chk_ball_id);
                HitManager.clrHit(chk_ball_id, calcer);
                continue;
            }

            // A receiver already in knockback takes no further damage; each new hit calls
            // SetKnockBack on it.
            if (!recver.isInKnockback) {
                // ENEMY->ENEMY
                if (ChkTeamEnemy(calcer, chk_ball_id)) {
                    // Damage is only dealt between enemy teams. It is added to totalDamage, which
                    // AfterShotMotion passes to spMobAnaStart.
                    _execInfo.totalDamage += BigWaveAttackChkHitAtkToEnemy(_execInfo, atkId, recvId, other_move_dir_old, ref other_move_dir, ref other_move_spd);
                }
            }

            // Marks the pair in both directions for every step they stay in contact; only the
            // out-of-range branch above clears the marks.
            HitManager.setHit(calcer, chk_ball_id, G_Ring.ChrList[calcer].nowpos2);
            HitManager.setHit(chk_ball_id, calcer, G_Ring.ChrList[chk_ball_id].nowpos2);

            // setMoveDir writes back the saved direction. The sprite is turned to that direction
            // plus 90 degrees only when the call returns true, the character is in the attack
            // pattern, it is not in a combo and it has no death effect.
            if (
                checkStatus.setMoveDir(beforeMainMoveDir) &&
                checkStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK &&
                !checkStatus.isInCombo &&
                !G_ChrBall[calcer].G_DeadEffectFlg
            ) {
                G_ChrBall[calcer].SetOffsetRotZ((float)(G_Ring.ChrList[calcer].getMoveDir() + 90.0), true);
            }
        }
    }

    /// <summary>
    /// Returns 0 when the pair already has a recorded hit. Otherwise it plays the hit sound and
    /// effect, knocks the receiver back, applies the skill damage and records the hit both ways,
    /// then returns the damage that was applied.
    /// </summary>
    private int BigWaveAttackChkHitAtkToEnemy(SeqBattle.BigWaveAttackInfo _execInfo, int _atkId, int _rcvId, double _atkDirOld, ref double _atkDir, ref double _atkSpd) {
        ChrStatus atkStatus = G_Ring.ChrList[_atkId];
        ChrStatus recvStatus = G_Ring.ChrList[_rcvId];

        int dmage = 0;
        if (!HitManager.chkHit(_atkId, _rcvId)) {
            int hitPow = (int)GetSkillDmage(_rcvId);

            // The effect is placed at the midpoint of the two characters' positions.
            var midCriPoint = NikuMath.GetMedPoint((Vector2)atkStatus.nowpos, recvStatus.nowpos2);

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

            BigWaveAttackHitEffect(_atkId, _rcvId, midCriPoint);

            recvStatus.chrBall.SetKnockBack();
            dmage = (int)ACTUAL_SP_UpdateDmage(_rcvId, _execInfo.skillUseId, hitPow, -1);

            SetHitDmagePos(_rcvId, _atkId, dmage, true, false, true);

            HitManager.setHit(_atkId, _rcvId, atkStatus.nowpos2);
            // Both hit records store the attacker's position, not each character's own.
            HitManager.setHit(_rcvId, _atkId, atkStatus.nowpos2);

            // Called with 0.8 on every new hit, so each enemy struck in a pass applies it again.
            atkStatus.updateMoveSpd(0.8f);
        }

        return dmage;
    }

    private void BigWaveAttackHitEffect(int _atkId, int _recId, Vector2 _hitPos) {
        ChrStatus atkStatus = G_Ring.ChrList[_atkId];
        ChrStatus recvStatus = G_Ring.ChrList[_recId];

        // Chooses between the killer hit effect and the normal one; the reduction effect is shown
        // separately, whenever its own check calls for it.
        bool awakeFlg = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, recvStatus.chrid, atkStatus.isBreakOn, recvStatus.isBreakOn);
        HitEffectHelper.ShowReductionHitEffectIfNeeded(_atkId, _recId, 0.5f);

        // hit effect
        if (awakeFlg) {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _hitPos.x, _hitPos.y, 0.0f, 0.0f, 0.0f);
        } else {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, _hitPos.x, _hitPos.y, 0.0f, 0.0f, 0.0f);
        }
    }

    private void BigWaveAttackSmashMoveUpdate(int chrId) {
        // Nothing moves while the boss KO animation flag is set.
        if (G_BossKoAnimeFlag) return;

        _UpdateMovePosition(chrId);

        if (!GimicManager.Instance.GimicActive) {
            // The cap applies to the G_PhaseID character, not necessarily chrId. When no gimmick
            // is active, its speed is held to the first Range value in the speed table.
            ChrStatus myStatus = G_Ring.ChrList[G_Ring.G_PhaseID];
            if (myStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range) {
                myStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
            }
        }
    }

    private System.Collections.IEnumerator BigWaveAttackAfterShotMotion(SeqBattle.BigWaveAttackInfo _execInfo) {
        yield return StartCoroutine(TagSpecialReturnJumpMotion(_execInfo));

        // Clears the same flag value set in InitMotion.
        _execInfo.atkMainStatus.clrStatusFlag(134217728ul);

        _execInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
        _execInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectDefault(true);

        // Every character in the ring is stopped, not only the two attackers.
        G_Ring.ChrList.ForEach(aStatus => aStatus.setMoveSpd(0.0));

        // Idle animation comes back only after the mob animation for the total damage has
        // finished.
        yield return StartCoroutine(spMobAnaStart(_execInfo.totalDamage));

        _execInfo.atkMainBall.ChgChrIdleON();
        _execInfo.atkSubBall.ChgChrIdleON();
    }

    /// <summary>
    /// Both public methods only forward to their private counterparts.
    /// </summary>
    public void PhaseTwoPlatoonDropKickStart() {
        _PhaseTwoPlatoonDropKickStart();
    }

    public void TwoPlatoonDropKickSkillArrow(bool _firstFlag) {
        _UpdateTagergetArrow(_firstFlag);
    }

    private void _PhaseTwoPlatoonDropKickStart() {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);

        var execInfo = new SeqBattle.TwoPlatoonDropKickInfo();
        // The info is built from the current skill user, tag runner, hit target and skill type
        // globals, and its status and ball references are used throughout the drop kick chain.
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);

        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        execInfo.atkMainBall.SetOffsetRotZ(0.0f, false);
        execInfo.atkSubBall.SetOffsetRotZ(0.0f, false);

        // The phase stays SKLEXECWAIT until PhaseSPTwoPlatoonDropKick sets TURNEND at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseSPTwoPlatoonDropKick(execInfo));
    }

    private System.Collections.IEnumerator PhaseSPTwoPlatoonDropKick(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // Waits one fixed update before any positioning starts.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(TwoPlatoonDropKick_SetupPosition(execInfo));
        yield return StartCoroutine(TwoPlatoonDropKick_Throw(execInfo));

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return StartCoroutine(TwoPlatoonDropKick_DropKick(execInfo));

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvMainStatus.nowpos2, 0.25f, false, false, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);

        _StartSkillOnomatopoeia(G_SklHitID, 0, 0, false);
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Damage is computed once here with the skill's hit count and LAST. The result is shown at
        // once and later passed to spMobAnaStart.
        var totalDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, (int)GetSkillDmage(G_SklHitID), (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, execInfo.atkMainId, totalDamage, false, false, true);

        G_BoundEffect.SetBoundEx(150, 0.005f, false, 1, false);

        yield return StartCoroutine(TwoPlatoonDropKick_ResolveDropKick(execInfo));

        // Called again after the resolve step with zero power and zero hits.
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        yield return StartCoroutine(spMobAnaStart(totalDamage));

        TwoPlatoonDropKick_Cleanup(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_SetupPosition(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // The camera zooms toward the receiver's start height, and the receiver is placed there
        // before the attackers jump.
        RingCamera.ZoomInFree(0.0f, execInfo.rcvMainStartPos.y, 0.25f);
        execInfo.rcvMainStatus.setNowPos(execInfo.rcvMainStartPos, false);

        // The sub's jump is not awaited; the step ends when the main attacker is ready, even if
        // the sub, with a different distance, is still moving.
        StartCoroutine(TwoPlatoonDropKick_Jump(execInfo.atkSubStatus, execInfo.atkSubStartPos, 300.0f));
        yield return StartCoroutine(TwoPlatoonDropKick_Jump(execInfo.atkMainStatus, execInfo.atkMainStartPos, 300.0f));
    }

    /// <summary>
    /// Plays a squash of 0.1 s, where scale Y goes from 1 to 0.75 and the character sinks by up to
    /// 0.75 times sizeH. A 0.1 s stretch back follows, then a common jump that is polled once per
    /// fixed update until the ball is ready. With sizeH 40, the lowest point is 30 units below the
    /// start.
    /// </summary>
    private System.Collections.IEnumerator TwoPlatoonDropKick_Jump(ChrStatus jumperStatus, Vector3 to, float jumpHeight) {
        var jumperBall = jumperStatus.chrBall;
        var jumperPos  = jumperStatus.nowpos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            jumperBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)));

            float decrementValue = Fade.Lerp(0.0f, jumperStatus.sizeH * 0.75f, _t, Easing.QuadOut);
            // Offsets are always applied to jumperPos captured before the fades, so the two phases
            // end back at the starting height without drift.
            jumperStatus.setNowPos(new Vector3(jumperPos.x, jumperPos.y-decrementValue, jumperPos.z), false);
        }, 0.1f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            jumperBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)));

            float incrementValue = Fade.Lerp(jumperStatus.sizeH * 0.75f, 0.0f, _t, Easing.QuadIn);
            jumperStatus.setNowPos(new Vector3(jumperPos.x, jumperPos.y-incrementValue, jumperPos.z), false);
            }, 0.1f));

        jumperBall.SetCommonJumpTo(new Vector2(to.x, to.y), jumpHeight, 4.0f);
        while (!jumperBall.IsConfReady()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_Throw(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // Disable Life Bars
        execInfo.atkMainLife.SetGuageDispOFF();
        execInfo.atkSubLife.SetGuageDispOFF();
        execInfo.rcvMainLife.SetGuageDispOFF();

        // Stop animating
        execInfo.atkMainBall.ChgChrIdleOFF();
        execInfo.atkSubBall.ChgChrIdleOFF();
        execInfo.rcvMainBall.ChgChrIdleOFF();

        // Hands the three involved ids to the jump effect display before the wind-up starts.
        _DispSpChrEffectJump(false, G_SklHitID, G_SklUseID, G_TagRunID);

        yield return StartCoroutine(TwoPlatoonDropKick_Throw_WindUp(execInfo));
        yield return StartCoroutine(TwoPlatoonDropKick_ThrowToRopeBound(execInfo));
    }

    /// <summary>
    /// Over 0.4 s, both attackers tilt from 0 to -15 times HorizontalModifier degrees and the
    /// receiver slides 50 times HorizontalModifier units along x from its start. With a modifier of
    /// 1, the receiver ends 50 units to the right at -15 degrees.
    /// </summary>
    private System.Collections.IEnumerator TwoPlatoonDropKick_Throw_WindUp(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        var mainBall = execInfo.atkMainBall;
        var subBall = execInfo.atkSubBall;
        var rcvStatus = execInfo.rcvMainStatus;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            mainBall.SetOffsetRotZ(Fade.Lerp(0.0f, -15.0f * execInfo.HorizontalModifier, _t, Easing.QuadOut));
            subBall.SetOffsetRotZ(Fade.Lerp(0.0f, -15.0f * execInfo.HorizontalModifier, _t, Easing.QuadOut));
            
            float xDestVector = 50.0f * execInfo.HorizontalModifier;
            rcvStatus.setNowPos(new Vector3(Fade.Lerp(execInfo.rcvMainStartPos.x, execInfo.rcvMainStartPos.x + xDestVector, _t, Easing.QuadOut), execInfo.rcvMainStartPos.y), false);
        }, 0.4f));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_ThrowToRopeBound(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // The receiver's flight is not awaited; this step ends with the attacker side.
        StartCoroutine(TwoPlatoonDropKick_ThrowToRopeBound_RcvSide(execInfo));
        yield return StartCoroutine(TwoPlatoonDropKick_ThrowToRopeBound_AtkSide(execInfo));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_ThrowToRopeBound_AtkSide(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        var mainBall = execInfo.atkMainBall;
        var subBall = execInfo.atkSubBall;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // Swings both attackers from -15 to +15 times HorizontalModifier degrees, taking
            // DEVIL_WAIT_TIME.
            mainBall.SetOffsetRotZ(Fade.Lerp(-15.0f * execInfo.HorizontalModifier, 15.0f * execInfo.HorizontalModifier, _t, Easing.QuadIn));
            subBall.SetOffsetRotZ(Fade.Lerp(-15.0f * execInfo.HorizontalModifier, 15.0f * execInfo.HorizontalModifier, _t, Easing.QuadIn));
        }, DEVIL_WAIT_TIME));

        // Both targets are based on atkSubStartPos.y: the sub goes 50 above it and the main 50
        // below it. Only the main's dash is awaited.
        StartCoroutine(TwoPlatoonDropKick_JumpWindUp(new Vector2(0.0f, execInfo.atkSubStartPos.y)+ Vector2.up * 50.0f, execInfo.atkSubStatus, execInfo.HorizontalModifier));
        yield return StartCoroutine(TwoPlatoonDropKick_JumpWindUp(new Vector2(0.0f, execInfo.atkSubStartPos.y)- Vector2.up * 50.0f, execInfo.atkMainStatus, execInfo.HorizontalModifier));
    }

    /// <summary>
    /// Dashes the character in a straight line to the rope at x = ±300 in 0.2 s, plays that rope's
    /// animation, then moves it another 5 times horizontalModifier units along x over 0.2 s. With
    /// modifier 1 and an offset of (0, 100), it reaches (300, 100) and then (305, 100).
    /// </summary>
    private System.Collections.IEnumerator TwoPlatoonDropKick_JumpWindUp(Vector2 verticalOffset, ChrStatus chrStatus, int horizontalModifier) {
        SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.ATACK);
        chrStatus.chrBall.SetOffsetRotZ(90.0f * horizontalModifier);

        // A modifier of 0 counts as the right side, and the rope direction follows the same rule.
        float ropeVectorModifier    = (horizontalModifier >= 0) ? 300.0f : -300.0f;
        var ropePos                 = verticalOffset + Vector2.right * ropeVectorModifier;   
        var ropeDir                 = (horizontalModifier < 0) ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT;

        var currentAtkPos           = chrStatus.nowpos2;
        // The travel vector is fixed when the dash starts, so later position changes made
        // elsewhere are overwritten on each fade step.
        var travelVector            = ropePos - currentAtkPos;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            float inverse = Fade.Lerp(0.0f, 1.0f, _t, Easing.Linear);
            chrStatus.setNowPos(currentAtkPos + inverse * travelVector, false);
        }, 0.2f));

        // Hit Rope
        SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
        chrStatus.chrBall.ChgChrIdleOFF();
        chrStatus.chrBall.SetOffsetRotZ(0.0f, false);
        RingRope.Instance.ExtraRopeAnime(ropeDir);

        currentAtkPos = chrStatus.nowpos2;
        Vector2 ropeBoundVector = Vector2.right * 5.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            float inverse = Fade.Lerp(0.0f, 1.0f, _t, Easing.Linear);

            chrStatus.setNowPos(currentAtkPos + (horizontalModifier * inverse) * ropeBoundVector, false);
        }, 0.2f));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_ThrowToRopeBound_RcvSide(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // The receiver flies to the rope opposite the attackers: -300 and LT for a positive
        // modifier.
        var ropeVector = (execInfo.HorizontalModifier > 0) ? -Vector2.right * 300.0f : Vector2.right * 300.0f;
        
        var ropePos    = new Vector2(0.0f, execInfo.rcvMainStatus.nowpos2.y) + ropeVector;
        var ropeDir    = execInfo.HorizontalModifier > 0 ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT;

        var currentRcvPos = execInfo.rcvMainStatus.nowpos2;
        var travelVector  = ropePos - currentRcvPos;
        // Rotation starts at 90 times the modifier and adds KMO_TURN_ROT times the modifier
        // linearly over the 0.25 s flight.
        float currentRcvRot = 90.0f * execInfo.HorizontalModifier;
        float rcvRotToZero = KMO_TURN_ROT * execInfo.HorizontalModifier;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            float inverse = Fade.Lerp(0.0f, 1.0f, _t, Easing.Linear);

            execInfo.rcvMainStatus.setNowPos(currentRcvPos + inverse * travelVector, false);
            execInfo.rcvMainBall.SetOffsetRotZ(currentRcvRot+(inverse*rcvRotToZero));
        }, 0.25f));

        RingRope.Instance.ExtraRopeAnime(ropeDir);

        currentRcvPos = execInfo.rcvMainStatus.nowpos2;
        Vector2 ropeBoundVector = Vector2.right * 5.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            float inverse = Fade.Lerp(0.0f, 1.0f, _t, Easing.Linear);

            // Moves the receiver another 5 times HorizontalModifier units toward negative x; with
            // modifier 1, -300 becomes -305.
            execInfo.rcvMainStatus.setNowPos(currentRcvPos - (execInfo.HorizontalModifier * inverse) * ropeBoundVector, false);
        }, 0.2f));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_DropKick(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        var verticalMod = execInfo.rcvMainStartPos.y;

        // Both attackers converge on x = 0. The sub ends at the receiver's start y plus sizeH
        // minus PB_1ST_JUMP_HEIGHT, and the main at the mirror offset below it. Only the receiver
        // bounce is awaited; all three fades last 0.15 s.
        StartCoroutine(TwoPlatoonDropKick_DropKickInternal(execInfo.atkSubStatus, verticalMod + execInfo.rcvMainStatus.sizeH - PB_1ST_JUMP_HEIGHT));
        StartCoroutine(TwoPlatoonDropKick_DropKickInternal(execInfo.atkMainStatus, verticalMod - execInfo.rcvMainStatus.sizeH + PB_1ST_JUMP_HEIGHT));
        yield return StartCoroutine(TwoPlatoonDropKick_RcvBounce(execInfo));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_DropKickInternal(ChrStatus atkStatus, float verticalMod) {
        SetCharaPat(atkStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
        
        // The end point is (0, verticalMod, 0), so x and z always end at zero.
        var atkEndPos   = Vector3.up * verticalMod;
        var atkStartPos = atkStatus.nowpos;
        var direction = (atkStartPos - atkEndPos);
        // Faces the ball along the start-minus-end vector minus 90 degrees. A start directly above
        // the end gives atan2 = 90, which is a rotation of 0.
        var angle = (Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg) - 90.0f;
        atkStatus.chrBall.SetOffsetRotZ(angle, false);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            Vector3 lerp = Fade.Lerp(atkStartPos, atkEndPos, _t, Easing.Linear);
            atkStatus.setNowPos(lerp, false);

            // The body scale grows in Y from 0.3 to 1 during the 0.15 s dive.
            float bodyScaleLerp = Fade.Lerp(0.3f, 1.0f, _t, Easing.Linear);
            atkStatus.chrBall.SetBodyOnlyScale(new Vector2(1.0f, bodyScaleLerp));
        }, 0.15f));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_RcvBounce(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvMainBall.ChgChrIdleOFF();
        // The receiver moves to x = -HorizontalModifier * sizeH * 0.7 at its start height; with
        // modifier 1 and sizeH 40 that is x = -28.
        Vector3 rcvEndPos   = new Vector2(0.0f, execInfo.rcvMainStartPos.y) - execInfo.HorizontalModifier * Vector2.right * execInfo.rcvMainStatus.sizeH * 0.7f;
        var     rcvStartPos = execInfo.rcvMainStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            Vector3 lerp = Fade.Lerp(rcvStartPos, rcvEndPos, _t, Easing.Linear);
            execInfo.rcvMainStatus.setNowPos(lerp, false);
        }, 0.15f));
    }

    private System.Collections.IEnumerator TwoPlatoonDropKick_ResolveDropKick(SeqBattle.TwoPlatoonDropKickInfo execInfo) {
        // Main lands 20 below its start y and sub 20 above its own, both at x = 100 times the
        // modifier. They spin clockwise for a modifier of 0 or more.
        var mainLandingPos = new Vector2(100.0f * execInfo.HorizontalModifier, execInfo.atkMainStartPos.y - 20.0f);
        var subLandingPos = new Vector2(100.0f * execInfo.HorizontalModifier, execInfo.atkSubStartPos.y + 20.0f);
        var mainBall = execInfo.atkMainBall;
        var subBall = execInfo.atkSubBall;

        bool isClockwise = (execInfo.HorizontalModifier >= 0);
        StartCoroutine(TwoPlatoonDropKick_SpinningJumpTo(execInfo.atkMainStatus, mainLandingPos, 300.0f, 0.7f, isClockWise: isClockwise, rotationCount: 2));
        StartCoroutine(TwoPlatoonDropKick_SpinningJumpTo(execInfo.atkSubStatus, subLandingPos, 300.0f, 0.7f, isClockWise: isClockwise, rotationCount: 2));
        // Knockback distance is -300 times the modifier over 1.5, e.g. -200 for a modifier of 1, over the
        // 0.7 s of the attackers' jumps.
        yield return StartCoroutine(TwoPlatoonDropKick_PowerfulKnockback(execInfo.rcvMainStatus, (execInfo.HorizontalModifier * -300.0f) / 1.5f, 0.7f));
    }

    /// <summary>
    /// Moves the character linearly to landingPos over duration. A visual height offset rises to
    /// height at t = 0.5 and falls back to 0 at t = 1, while the rotation goes linearly to an
    /// absolute end angle.
    /// </summary>
    private System.Collections.IEnumerator TwoPlatoonDropKick_SpinningJumpTo(
        ChrStatus jumperStatus, Vector3 landingPos,
        float height, float duration,
        bool isClockWise = true,
        int rotationCount = 1
    ) {
        const float ONE_RESOLVED_ROT = 360.0f;
        
        var jumperBall   = jumperStatus.chrBall;
        // nowpos2 becomes a Vector3 with z of 0, so the lerp also drives z toward landingPos.z.
        Vector3 startPos = jumperStatus.nowpos2;
        var startAngle   = jumperBall.GetOffsetRotZ();
        
        int cwMod        = (isClockWise ? -1 : 1);
        // The end angle ignores startAngle. Clockwise with 2 turns ends at -720, so a nonzero
        // start angle changes the total spin.
        float endAngle   = ONE_RESOLVED_ROT * rotationCount * cwMod;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t => {
            Vector3 posLerp = Fade.Lerp(startPos, landingPos, t, Easing.Linear);
            // default(bool) is false, the same flag passed by the other setNowPos calls here.
            jumperStatus.setNowPos(posLerp, default(bool));

            float heightLerp = 0.0f;
            if (t <= 0.5f) {
                heightLerp = Fade.Lerp(0.0f, height, t / 0.5f, Easing.QuadOut);
            } else {
                heightLerp = Fade.Lerp(0.0f, height, (1.0f - t) / 0.5f, Easing.QuadOut);
            }
            // Height is applied only as a ball offset, so the status position follows the flat
            // ground line.
            jumperBall.SetOffsetPos(new Vector2(0.0f, heightLerp));

            float angleLerp = Fade.Lerp(startAngle, endAngle, t, Easing.Linear);
            jumperBall.SetOffsetRotZ(angleLerp);
        }, duration));
    }
}
