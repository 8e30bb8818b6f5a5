/*
 * Runs the scripted sequences of three special skills in SeqBattle as Unity coroutines, each
 * reading its participants from an info object. Texas Twister 2 launches the receiver up and slams
 * it down for damage, and each movement step checks the attacker's contacts with other characters,
 * adding to totalDamage. Tsumujikaze Keri runs a bullet-spreading coroutine and a bullet-checking
 * coroutine alongside the shared SP movement; they share bulletProcessingLock and bulletIds and
 * stop once speed falls to last10PercentSpeed. Greenwich Time Crash chains its stages in a fixed
 * order, passes results between them through callbacks, and ends with TURNEND.
 */
using NORVIRIX;
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Launches the receiver off-screen and brings it back down. The hide-effect and upper-motion
    /// coroutines are started without being awaited, so the attacker's return plays while the
    /// receiver flies. The life gauges and jump effects hidden at the start come back only after
    /// the receiver lands. Damage is applied once, after the squash.
    /// </summary>
    private IEnumerator TexasTwister2BlowOffMotion(TexasTwister2Info _execInfo)
    {
        // Jump effects for both characters stay off while they leave their normal positions; the
        // matching call with true follows the landing.
        this._DispSpChrEffectJump(false, new int[]
        {
            _execInfo.atkId,
            _execInfo.rcvId
        });
        _execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15, false);
        this._SetSkillHitEffect(this.G_SklUseID, this.G_SklHitID, _execInfo.rcvStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus, 1f, 1f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
        // Fire-and-forget: the blow-off keeps its own timing instead of waiting for the hide
        // effect.
        StartCoroutine(TexasTwister2HideEffect(_execInfo));
        yield return this.WaitForFixedSeconds(0.7f);
        // Started 0.7 s into the blow-off so the attacker's return overlaps the receiver's rise;
        // it is not awaited.
        StartCoroutine(TexasTwister2UpperMotion(_execInfo));
        yield return this.WaitForFixedSeconds(0.25f);
        _execInfo.rcvLife.HideDamageAnime();
        // Idle is switched off before the offset move so the idle animation does not act on the
        // ball while it slides 1000 units up.
        _execInfo.rcvBall.ChgChrIdleOFF();
        _execInfo.rcvBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 6f);
        StartCoroutine(_execInfo.rcvBall.ShadowScaleOut(0.5f, 0f, 0f, 0f, Easing.Linear));
        yield return this.WaitForFixedSeconds(0.25f);
        // Spins the receiver's Z offset from -10 to -1980 degrees, 1970 degrees or about five and
        // a half turns, during the rise.
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            _execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(-10f, -1980f, _t, Easing.Linear), false);
        }, 0.1f, false));
        // Waits until the ball's queued move reports done, so the one-second hold and the fall
        // never start mid-rise.
        yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(1f);
        // Flips the receiver to 180 degrees so it comes down upside down, then reverses the offset
        // move from 1000 up back to zero.
        _execInfo.rcvBall.SetOffsetRotZ(180f, true);
        _execInfo.rcvBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(_execInfo.rcvBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
        yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
        // Landing: a bound of 40 instead of the launch's 30, a CRACK gimmick at the receiver's
        // position, and the hidden gauges and jump effects are restored.
        G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
        GimicManager.Instance.SetGimicPrefab(_execInfo.rcvStatus.nowpos.x, _execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
        _execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        this._DispSpChrEffectJump(true, new int[]
        {
            _execInfo.atkId,
            _execInfo.rcvId
        });
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        this._StartSkillOnomatopoeia(this.G_SklHitID, 30f, 50f, false, 1f, 1f);
        SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        this._SetSkillHitEffect(this.G_SklUseID, this.G_SklHitID, _execInfo.rcvStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus, 1f, 1f, false);
        // The landing position is captured once, so each fade step offsets from the same base and
        // the 17-unit sink does not compound.
        Vector3 tmpPos = (Vector3)_execInfo.rcvStatus.nowpos;
        // Squashes the body height from 1 to 0.75 and sinks it from 0 to 17 units down, both eased
        // with QuadOut.
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            _execInfo.rcvBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
            float tmp = Fade.Lerp(0f, 17f, _t, Easing.QuadOut);
            _execInfo.rcvStatus.setNowPos(tmpPos + Vector3.down * tmp, false);
        }, 0.1f, false));
        yield return this.WaitForFixedSeconds(0.1f);
        // Damage is computed from the receiver's skill damage after the squash, so the number
        // appears on the landed receiver.
        int damage = (int)ACTUAL_SP_UpdateDmage(this.G_SklHitID, this.G_SklUseID, (int)GetSkillDmage(_execInfo.rcvStatus.chrid), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        int _bkupDamage = _execInfo.rcvStatus.getSklDmage();
        this.SetHitDmagePos(this.G_SklHitID, this.G_SklUseID, damage, false, false, true);
        yield return this.WaitForFixedSeconds(1f);
        // Body scale is restored whether or not the receiver survived; only a living receiver then
        // hops back onto the spot it landed on.
        _execInfo.rcvBall.SetBodyScale(Vector3.one);
        if (_execInfo.rcvStatus.isEnemyAlive)
        {
            Vector3 pos = _execInfo.rcvStatus.nowpos;
            _execInfo.rcvBall.SetCommonJumpTurnTo(pos, 80f, 4f, 90f, 0);
            yield return StartCoroutine(_execInfo.rcvBall.WaitForConfReady());
        }
        yield break;
    }

    /// <summary>
    /// Swings the attacker's Z offset by pullAngle from its facing, then jumps it back to
    /// atkInitialPos and plays a second hit 0.1 s into the jump. The sign of moveVector.x picks
    /// both the swing constant and the rotation count: positive x uses KUMO_ROT_MOVERT2Z and 3,
    /// otherwise AS_ANGLE_2ND and -3.
    /// </summary>
    private IEnumerator TexasTwister2UpperMotion(TexasTwister2Info _execInfo)
    {
        // The move direction plus 90 is the same offset TexasTwister2StartBoundCheck uses when
        // setting the ball's Z rotation, so the swing starts from the attacker's current facing.
        float moveDir = (float)_execInfo.atkStatus.getMoveDir() + 90f;
        float currentPos = (float)_execInfo.atkStatus.getMoveDir();
        Vector3 topPos = Vector3.up * PHANTOM_JUMP_MOVE;
        bool isMoveToRight = _execInfo.moveVector.x > 0f;
        float pullAngle = isMoveToRight ? KUMO_ROT_MOVERT2Z : AS_ANGLE_2ND; 
        int rotateCount = isMoveToRight ? 3 : -3;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            _execInfo.atkBall.SetOffsetRotZ(Fade.Lerp(moveDir, moveDir + pullAngle, _t, Easing.QuadOut), false);
        }, 0.2f, false));
        _execInfo.atkBall.SetCommonJumpTurnTo((Vector2)_execInfo.atkInitialPos, PHANTOM_JUMP_MOVE, 1.5f, 0f, rotateCount);
        yield return this.WaitForFixedSeconds(0.1f);
        G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15, false);
        this._SetSkillHitEffect(this.G_SklUseID, this.G_SklHitID, _execInfo.rcvStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus, 1f, 1f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
        yield return this.WaitForFixedSeconds(0.1f);
        // WAIT is set while the jump is still running; idle is turned back on only after
        // WaitForConfReady, once the jump has completed.
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        yield return StartCoroutine(_execInfo.atkBall.WaitForConfReady());
        _execInfo.atkBall.ChgChrIdleON();
        yield break;
    }

    /// <summary>
    /// Returns the attacker to zero rotation and the WAIT pattern, then yields one fixed update so
    /// the change is applied before the caller resumes.
    /// </summary>
    private IEnumerator TexasTwister2ResetJump(TexasTwister2Info _execInfo)
    {
        _execInfo.atkBall.SetOffsetRotZ(0f, false);
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield break;
    }

    /// <summary>
    /// Only a living receiver is reset; a defeated one keeps its pose. One fixed update is yielded
    /// either way.
    /// </summary>
    private IEnumerator TexasTwister2EnemyReset(TexasTwister2Info _execInfo)
    {
        if (_execInfo.rcvStatus.isEnemyAlive)
        {
            _execInfo.rcvBall.SetOffsetRotZ(0f, false);
            _execInfo.rcvBall.ChgChrIdleON();
            _execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield break;
    }

    /// <summary>
    /// Restores the attacker's default jump effect, zeroes every character's move speed so nobody
    /// keeps sliding after the skill, and turns the attacker's idle back on.
    /// </summary>
    private void TexasTwister2Cleanup(TexasTwister2Info _execInfo)
    {
        this._DispSpChrEffectDefaultChrId(true, new int[]
        {
            _execInfo.atkId
        });
        G_Ring.ChrList.ForEach(delegate (ChrStatus aStatus)
        {
            aStatus.setMoveSpd(0.0);
        }
        );
        _execInfo.atkBall.ChgChrIdleON();
    }
    #region Texas Twister 2 Movement
    /// <summary>
    /// Runs one movement step: advances the attacker, runs contact checks for every character that
    /// _ChkNonTargetChara does not exclude, then reports whether the phase may end. It returns true
    /// only when attacker and main receiver are farther apart than their summed sizeH and a gimmick
    /// is active; with sizeH 40 and 35 the distance must exceed 75.
    /// </summary>
    private bool TexasTwister2MoveMain(TexasTwister2Info _execInfo)
    {
        this.TexasTwister2SmashMoveUpdate(_execInfo.atkId);
        foreach (ChrStatus aStatus in this.G_Ring.ChrList)
        {
            if (this._ChkNonTargetChara(aStatus, true))
            {
                continue;
            }
            // Called for the same character just before its bound check, which reads its
            // candidates from G_SortIdWork.
            this._MakeBoundChkCharList(aStatus);
            this.TexasTwister2StartBoundCheck(_execInfo, aStatus);
        }
        float p2chDist = (_execInfo.atkStatus.nowpos2 - _execInfo.rcvStatus.nowpos2).magnitude;
        float conbDist = _execInfo.atkStatus.sizeH + _execInfo.rcvStatus.sizeH;
        bool phaseEndChk = p2chDist > conbDist;
        return phaseEndChk && GimicManager.Instance.GimicActive;
    }

    /// <summary>
    /// Does nothing during the boss KO animation. Otherwise it advances the given character, and
    /// while no gimmick is active it caps the phase character's speed at the Range of the first
    /// G_NomalSpeed2MovTbl entry; lower speeds are left alone.
    /// </summary>
    private void TexasTwister2SmashMoveUpdate(int chrId)
    {
        if (this.G_BossKoAnimeFlag)
        {
            return;
        }
        this._UpdateMovePosition(chrId, 0);
        if (!GimicManager.Instance.GimicActive)
        {
            ChrStatus chrStatus = this.G_Ring.ChrList[this.G_Ring.G_PhaseID];
            if (chrStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
            {
                chrStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
            }
        }
    }

    /// <summary>
    /// Pairs checkStatus with each candidate in G_SortIdWork, skipping excluded targets,
    /// counter-pass pairs and any pair without the phase character. The phase character of the pair
    /// becomes the attacker. Out of range, both hit records are cleared so the pair can score again
    /// later; in range, an enemy hit may be scored and both directions are recorded.
    /// </summary>
    private void TexasTwister2StartBoundCheck(TexasTwister2Info _execInfo, ChrStatus checkStatus)
    {
        int checkCharId = checkStatus.getChrid();
        for (int i = 0; i < G_SortIdWork.Count; i++)
        {
            int targetCharId = G_SortIdWork[i].BallID;
            ChrStatus targetStatus = this.G_Ring.ChrList[targetCharId];
            if (_ChkNonTargetChara(targetStatus, false) || _ChkCounterPass(checkCharId, targetCharId))
            {
                continue;
            }
            if (checkCharId != this.G_Ring.G_PhaseID && targetCharId != this.G_Ring.G_PhaseID)
            {
                continue;
            }
            // The check character's direction is saved here and written back through setMoveDir
            // after a contact.
            double copyChkMoveDir0 = checkStatus.getMoveDir();
            double copyChkMoveSpd0 = targetStatus.getMoveSpd();
            double atkDir_old = targetStatus.getMoveDir();
            double atkDir_Base = atkDir_old;
            // tmpflag is true when the target is the phase character; with check 2, target 0 and
            // phase 0, the attacker is 0 and the receiver is 2.
            bool tmpflag = targetCharId == G_Ring.G_PhaseID;
            int attackerId = (!tmpflag) ? checkCharId : targetCharId;
            int receiverId = (!tmpflag) ? targetCharId : checkCharId;
            ChrStatus attackerStatus = G_instance.G_Ring.ChrList[attackerId];
            ChrStatus receiverStatus = G_instance.G_Ring.ChrList[receiverId];
            double tmpposdis = (attackerStatus.nowpos2 - receiverStatus.nowpos2).magnitude;
            // The distance is measured between attacker and receiver, but the threshold adds the
            // target's sizeH, which belongs to either one depending on tmpflag.
            if (tmpposdis > _execInfo.hitRadius + targetStatus.sizeH)
            {
                HitManager.clrHit(checkCharId, targetCharId);
                HitManager.clrHit(targetCharId, checkCharId);
            }
            else
            {
                // Damage is scored only for opposing teams and never while the receiver is in
                // knockback; hit records below are set for every in-range pair.
                if (!receiverStatus.isInKnockback && ChkTeamEnemy(checkCharId, targetCharId))
                {
                    _execInfo.totalDamage += TexasTwister2ChkHitAtkToEnemy(_execInfo,  attackerId, receiverId, atkDir_Base, ref atkDir_old, ref copyChkMoveSpd0);
                }
                HitManager.setHit(checkCharId, targetCharId, G_Ring.ChrList[checkCharId].nowpos2);
                HitManager.setHit(targetCharId, checkCharId, G_Ring.ChrList[targetCharId].nowpos2);
                // The ball is re-rotated to the direction plus 90 only when setMoveDir returns
                // true, the pattern is ATACK, no combo is running and the dead effect is off.
                if (checkStatus.setMoveDir(copyChkMoveDir0) && checkStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK && !checkStatus.isInCombo && !this.G_ChrBall[checkCharId].G_DeadEffectFlg)
                {
                    this.G_ChrBall[checkCharId].SetOffsetRotZ((float)(G_Ring.ChrList[checkCharId].getMoveDir() + 90.0), true);
                }
            }
        }
    }

    /// <summary>
    /// Scores one contact and returns its damage, or 0. The skill's main receiver (rcvId) always
    /// gets 0 here, and a pair already recorded in HitManager scores nothing, so a pass through
    /// another character counts once until the distance check clears the record.
    /// </summary>
    private int TexasTwister2ChkHitAtkToEnemy(TexasTwister2Info _execInfo, int attackerId, int receiverId, double _atkdirold, ref double _atkdir, ref double _atkspd)
    {
        if (_execInfo.rcvId == receiverId)
        {
            return 0;
        }
        ChrStatus attackerStatus = this.G_Ring.ChrList[attackerId];
        ChrStatus receiverStatus = this.G_Ring.ChrList[receiverId];
        int actualDamage = 0;
        if (!HitManager.chkHit(attackerId, receiverId))
        {
            Vector3 myPos = attackerStatus.nowpos;
            int skillDamage = (int)GetSkillDmage(receiverId);
            // The effect is placed at the midpoint between the two characters.
            Vector2 hitPos = NikuMath.GetMedPoint(myPos.ToVector2(), receiverStatus.nowpos2);
            
            StartCoroutine(TexasTwister2SetSkillHitEffect(attackerId, receiverId, hitPos, 0.1f, true, false, _execInfo.atkStatus));
            this.G_ChrBall[receiverId].SetKnockBack();
            actualDamage = (int)ACTUAL_SP_UpdateDmage(receiverId, attackerId, skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            this.SetHitDmagePos(receiverId, attackerId, actualDamage, true, false, true);
            // Both characters get a 0.3 hit stop, and after the hit the attacker's speed is
            // updated with 0.8.
            HitStop.Instance.SetHitStopRaw(attackerId, 0.3f);
            HitStop.Instance.SetHitStopRaw(receiverId, 0.3f);
            // Both directions are recorded at the attacker's position, so the chkHit test above
            // blocks repeats while the two still overlap.
            HitManager.setHit(attackerId, receiverId, attackerStatus.nowpos2);
            HitManager.setHit(receiverId, attackerId, attackerStatus.nowpos2);
            attackerStatus.updateMoveSpd(0.800000011920929);
        }
        return actualDamage;
    }

    /// <summary>
    /// After one fixed update, plays three hit effects and sounds 0.1 s apart, raising the bound
    /// value to 5 for the burst and setting it back to 1 afterwards.
    /// </summary>
    private IEnumerator TexasTwister2SetSkillHitEffect(int _atkid, int _recid, Vector2 _pos, float _wait, bool _peneFlag = false, bool _weakFlag = false, ChrStatus _chrSts = null)
    {
        ChrStatus attackerStatus = this.G_Ring.ChrList[_atkid];
        ChrStatus receiverStatus = this.G_Ring.ChrList[_recid];
        yield return YieldInstructionCache.WaitForFixedUpdate;
        this.G_BoundEffect.SetBoundValue(5.0);
        for (int i = 0; i < 3; i++)
        {
            TexasTwister2HitEffect(attackerStatus, receiverStatus, _pos, _weakFlag, _wait);
            SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
            yield return this.WaitForFixedSeconds(0.1f);
        }
        this.G_BoundEffect.SetBoundValue(1.0);
        yield break;
    }
    /// <summary>
    /// Picks the visual for one contact. The killer effect shows when RingCashManager reports an
    /// active killer, and the weak-point effect when isHitWeak; both can show together. Plain
    /// HITEFFECT_01 appears only when neither applies. The reduction helper is called every time
    /// and decides for itself.
    /// </summary>
    private void TexasTwister2HitEffect(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos, bool isHitWeak, float wait)
    {
        bool isCashKiller = RingCashManager.IsActiveAnyKiller(atkStatus.chrid, rcvStatus.chrid, atkStatus.isBreakOn, rcvStatus.isBreakOn);
        HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid, 0.5f);
        if (isCashKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, hitPos.x, hitPos.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        }
        if (isHitWeak)
        {
            // The weak-point effect is rotated to the attacker's move direction minus 90.
            float rot = (float)(atkStatus.getMoveDir() - 90.0);
            this.CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, hitPos.x, hitPos.y, wait, rot, 0f, 1f, 1f);
        }
        else if (!isCashKiller)
        {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hitPos.x, hitPos.y, wait, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        }
    }
    #endregion

	/// <summary>
	/// Public entry point for starting Tsumujikaze Keri; TsumujikazeKeriSkillArrow below forwards
	/// to the shared arrow update.
	/// </summary>
	public void PhaseTsumujikazeKeriStart()
	{
        this._PhaseSP_TsumujikazeKeri_Start();
	}

	public void TsumujikazeKeriSkillArrow(bool _firstFlag)
	{
        this._UpdateArrow(_firstFlag);
	}

    #region Tsumujikaze Keri
    /// <summary>
    /// Preparation must run before the coroutine starts, because it fills the info that every later
    /// stage reads.
    /// </summary>
    private void _PhaseSP_TsumujikazeKeri_Start()
    {
        TsumujikazeKeriExecutionInfo execInfo = new TsumujikazeKeriExecutionInfo();
        this._TsumujikazeKeri_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(this._PhaseSP_TsumujikazeKeri(execInfo));
    }

    /// <summary>
    /// Runs the skill in order: wind-up, cut-in, SP movement with the spread and check coroutines
    /// running alongside, finish, damage summary from totalDamage, cleanup and TURNEND. The bullet
    /// coroutines are not awaited: spreading stops when speed drops, and checking continues until
    /// bulletIds is empty.
    /// </summary>
    private IEnumerator _PhaseSP_TsumujikazeKeri(TsumujikazeKeriExecutionInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(this._TsumujikazeKeri_PreliminaryMovement(execInfo));
        yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
        // The movement runs as a normal attack with SP ball pickup, ex-object effects, rope
        // damage, stop abilities and image direction changes all turned off.
        SPMovementInfo movementInfo = new SPMovementInfo();
        movementInfo.ExecInfo = execInfo;
        movementInfo.MovingChrStatus = execInfo.atkStatus;
        movementInfo.UsedAttackType = AttackType.Normal;
        movementInfo.CanGetSpBall = false;
        movementInfo.IsAffectedByExObject = false;
        movementInfo.IsDamagedByRope = false;
        movementInfo.IsAffectedByStopAbility = false;
        movementInfo.IsImageDirectionChanged = false;
        StartCoroutine(this._TsumujikazeKeri_SpreadBullet(execInfo));
        StartCoroutine(this._TsumujikazeKeri_CheckBullet(execInfo));
        yield return StartCoroutine(_SPMovement(movementInfo));
        yield return StartCoroutine(this._TsumujikazeKeri_FinishingMovement(execInfo));
        yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));
        this._TsumujikazeKeri_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Sets the attacker's direction from the angle between G_VectED and G_VectST, starts it at its
    /// base speed, and stores 10% of that speed as the threshold that ends bullet spreading; a base
    /// speed of 20 gives 2.
    /// </summary>
    private void _TsumujikazeKeri_Preparation(TsumujikazeKeriExecutionInfo execInfo)
    {
        execInfo.Initialize(this.G_SklUseID);
        double atkDir = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
        execInfo.atkStatus.setMoveDir(atkDir);
        double normalSpd = RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn);
        execInfo.last10PercentSpeed = 0.1 * normalSpd;
        execInfo.atkStatus.setMoveSpd(normalSpd);
        this._TsumujikazeKeri_PrepareAnimation(execInfo);
        execInfo.atkBulletPrefab = _GetSpOtherEffectPrefabByNameOnly("Bullet");
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        // The gauge is hidden only when the attacker is the local client's enemy; cleanup shows it
        // again under the same test.
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            execInfo.atkLife.SetGuageDispOFF();
        }
        _DispSpChrEffectDefaultChrId(false, new int[]
        {
            execInfo.atkId
        });
    }

    /// <summary>
    /// Attaches the CNT particle effect to the ball, lifts its Base child to half the character's
    /// height, and keeps it inactive until the wind-up.
    /// </summary>
    private void _TsumujikazeKeri_PrepareAnimation(TsumujikazeKeriExecutionInfo execInfo)
    {
        execInfo.atkSkillObj = ParticleEffect.Instance.SetEffect(0f, 0f, execInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, execInfo.atkBall.gameObject, 1);
        execInfo.atkSkillObj.transform.Find("Base").transform.localPosition = Vector3.up * (execInfo.atkStatus.sizeH * 0.5f);
        execInfo.atkSkillObj.SetActive(false);
    }

    /// <summary>
    /// Jumps to the attacker's own position, then after 0.3 s turns on the effect, the vibration
    /// and a looping sound; the finishing movement turns all of them off.
    /// </summary>
    private IEnumerator _TsumujikazeKeri_PreliminaryMovement(TsumujikazeKeriExecutionInfo execInfo)
    {
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.AtkPos, 150f, 3f, 180f, 0);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.3f);
        execInfo.atkSkillObj.SetActive(true);
        execInfo.atkBall.SetCharaVibe(0.5f);
        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_122);
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Every 0.1 s while speed is above last10PercentSpeed, takes the shared lock, reserves
    /// NumberOfBullet bullets and fires each from the attacker's current position 1000 units along
    /// its bulletPosition direction. If the checker holds the lock, it waits one fixed update and
    /// tries again on the next pass.
    /// </summary>
    private IEnumerator _TsumujikazeKeri_SpreadBullet(TsumujikazeKeriExecutionInfo execInfo)
    {
        while (execInfo.atkStatus.getMoveSpd() > execInfo.last10PercentSpeed)
        {
            yield return this.WaitForFixedSeconds(0.1f);
            if (execInfo.bulletProcessingLock)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else
            {
                execInfo.bulletProcessingLock = true;
                yield return StartCoroutine(this._TsumujikazeKeri_CreateBullet(execInfo));
                Vector3 curPos = execInfo.AtkPos;
                for (int i = 0; i < execInfo.currentlyCreatedBullet.Count; i++)
                {
                    int bulletId = execInfo.currentlyCreatedBullet[i];
                    // currentlyCreatedBullet holds exactly NumberOfBullet ids, so with 8 bullets
                    // entries 0 to 7 take directions 0 to 7; the modulo only keeps the index in
                    // range.
                    Vector3 dir = execInfo.bulletPosition[i % execInfo.NumberOfBullet];
                    BulletManager.SetBulletPos(bulletId, curPos);
                    BulletManager.SetAnimeMovePos(bulletId, curPos, curPos + dir * 1000f, 10.0, Bullet.DIRTYPE.NONE);
                    BulletManager.SetBulletRot(bulletId, dir.GetAngleZ(), Bullet.DIRTYPE.NONE, 0f);
                }
                execInfo.bulletProcessingLock = false;
            }
        }
    }
    /// <summary>
    /// Clears this round's list, then asks BulletManager for free COMBOSHARE bullets until
    /// NumberOfBullet are reserved. When none is free it creates one and waits a fixed update
    /// before searching again. Each id goes to currentlyCreatedBullet for firing and to bulletIds
    /// for hit checks. The prefab is attached only to bullet objects with no child yet, so reused
    /// bullets keep their visuals.
    /// </summary>
    private IEnumerator _TsumujikazeKeri_CreateBullet(TsumujikazeKeriExecutionInfo execInfo)
    {
        int curCreatedBullet = 0;
        execInfo.currentlyCreatedBullet.Clear();
        while (execInfo.NumberOfBullet > curCreatedBullet)
        {
            int id;
            if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, this.G_SklUseID)) != -1)
            {
                execInfo.bulletIds.Add(id);
                execInfo.currentlyCreatedBullet.Add(id);
                if (BulletManager.GetBulletObj(id).transform.childCount == 0)
                {
                    BulletManager.SetComboGameObject(id, execInfo.atkBulletPrefab);
                }
                curCreatedBullet++;
            }
            else
            {
                BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
        yield break;
    }

    /// <summary>
    /// Each fixed update, while the attacker is still fast or any bullet is still tracked, it takes
    /// the shared lock, recycles bullets, drops ids whose animation has ended and hit-checks the
    /// rest. It can keep running after the movement ends, until every fired bullet is done.
    /// </summary>
    private IEnumerator _TsumujikazeKeri_CheckBullet(TsumujikazeKeriExecutionInfo execInfo)
    {
        while (execInfo.atkStatus.getMoveSpd() > execInfo.last10PercentSpeed || !execInfo.bulletIds.IsNullOrEmpty())
        {
            if (execInfo.bulletProcessingLock)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            else
            {
                execInfo.bulletProcessingLock = true;
                BulletManager.Recycle(false);
                execInfo.bulletIds.RemoveAll(id => BulletManager.ChkAnmEnd(id));
                execInfo.bulletIds.ForEach(id => this._TsumujikazeKeri_HitCheck(execInfo, id));
                execInfo.bulletProcessingLock = false;
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
    }

    /// <summary>
    /// Tests one bullet against every target character. A hit needs the bullet within AS_ANGLE_2ND
    /// plus the character's sizeH. Each hit applies weak-point-checked damage, the DMAGE pattern,
    /// the effect, the damage number and a sound, adds to totalDamage and stops the bullet. The
    /// loop does not break after a hit, so one bullet can hit several characters in the same pass.
    /// </summary>
    private void _TsumujikazeKeri_HitCheck(TsumujikazeKeriExecutionInfo execInfo, int bulletId)
    {
        Vector2 aspos = BulletManager.GetBulletPos(bulletId);
        this.G_Ring.ChrList.ForEach(chkStatus =>
        {
            if (!isTargetChr(chkStatus.chrid)) { return; }
            Vector2 cs_nowpos = chkStatus.nowpos2;
            float size = chkStatus.sizeH;
            float distx = chkStatus.nowpos.x - aspos.x;
            float disty = chkStatus.nowpos.y - aspos.y;
            double dis = System.Math.Sqrt(distx * distx + disty * disty);
            if (dis > AS_ANGLE_2ND + size)
            {
                return;
            }
            bool tmpweak = ChkHitWeakBullet(chkStatus.chrid, execInfo.atkId, aspos, AS_ANGLE_2ND, true);
            int skilldamage = GetSkillDamageWeakCheck(chkStatus.chrid, tmpweak);
            skilldamage = (int)ACTUAL_SP_UpdateDmage(chkStatus.chrid, execInfo.atkId, skilldamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetCharaPat(chkStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
            this._SetSkillHitEffect(execInfo.atkId, chkStatus.chrid, cs_nowpos, 0.25f, false, tmpweak, execInfo.atkStatus, 0.3f, 0.3f, false);
            this.SetHitDmagePos(chkStatus.chrid, execInfo.atkId, skilldamage, true, false, true);
            execInfo.totalDamage += skilldamage;
            BulletManager.StopBullet(bulletId);
            SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);
        });
    }

    /// <summary>
    /// After 0.5 s, undoes what the wind-up turned on: the effect, vibration, rotation and looping
    /// sound. It then waits for the closing jump to finish.
    /// </summary>
    private IEnumerator _TsumujikazeKeri_FinishingMovement(TsumujikazeKeriExecutionInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(0.5f);
        execInfo.atkSkillObj.SetActive(false);
        execInfo.atkBall.ClrCharaVibe();
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        SoundManagerUI.Instance.StopLoopSE();
        execInfo.atkBall.SetWaitJump();
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield break;
    }

    /// <summary>
    /// Clears the info, stops every bullet including any still flying, and restores the pattern,
    /// rotation, default jump effect, gauge and idle changed during preparation.
    /// </summary>
    private void _TsumujikazeKeri_CleanUp(TsumujikazeKeriExecutionInfo execInfo)
    {
        execInfo.CleanExecutionInfo();
        BulletManager.StopAll();
        execInfo.bulletIds.Clear();
        SetCharaPat(this.G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        _DispSpChrEffectDefaultChrId(true, new int[]
        {
            execInfo.atkId
        });
        if (execInfo.atkStatus.isMyClientEnemy)
        {
            execInfo.atkLife.SetGuageDispON();
        }
        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion

    public void PhaseSP_GreenwichTimeCrash()
	{
        StartCoroutine(this._PhaseSP_GreenwichTimeCrash());
	}

	/// <summary>
	/// The weak-point check and skill damage are computed once, before any motion, and passed to
	/// the fall-down stage. Only one gauge is hidden: the attacker's if it is the local client's
	/// enemy, otherwise the receiver's under the same test.
	/// </summary>
	private IEnumerator _PhaseSP_GreenwichTimeCrash()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SeqBattle.GreenwichTimeCrashInfo parames = new GreenwichTimeCrashInfo(this.G_SklUseID, this.G_SklHitID);
		bool tmpweak = ChkHitWeak(parames.rcvId, parames.atkId, -1, true, false, false);
		int skilldamage = GetSkillDamageWeakCheck(parames.rcvId, tmpweak);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		if (ChkMyClientEnemy(parames.atkId))
		{
			parames.atkLife.SetGuageDispOFF();
		}
		else if (ChkMyClientEnemy(parames.rcvId))
		{
			parames.rcvLife.SetGuageDispOFF();
		}
		_DispSpChrEffectJump(false, new int[]
		{
			parames.atkId,
			parames.rcvId
		});
		yield return StartCoroutine(GreenwichTimeClashMoveReady(parames));
		yield return StartCoroutine(GreenwichTimeClashJumpReady(parames));
		// sideFlg and alldamage are filled through callbacks because a coroutine cannot return a
		// value; the rolling fall reads sideFlg and the summary reads alldamage.
		bool sideFlg = false;
		yield return StartCoroutine(GreenwichTimeClashRollingJump(parames, delegate (bool _t)
		{
			sideFlg = _t;
		}));
		yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
		// The camera zooms on the receiver's starting position for the fall and zooms back out
		// only after the exit stage.
		RingCamera.ZoomInFree(parames.rcvInitialPos.x, parames.rcvInitialPos.y, 0.25f, false, null);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return StartCoroutine(GreenwichTimeClashRollingFall(parames, sideFlg));
		yield return this.WaitForFixedSeconds(0.25f);
		int alldamage = 0;
		yield return StartCoroutine(GreenwichTimeClashFallDownDamage(parames, tmpweak, skilldamage, delegate (int _t)
		{
			alldamage = _t;
		}));
		yield return StartCoroutine(this.spMobAnaStart(alldamage));
		yield return StartCoroutine(GreenwichTimeCrashLanding(parames));
		yield return StartCoroutine(GreenwichTimeCrashExit(parames));
		RingCamera.ZoomOUT(0.25f);
		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

    /// <summary>
    /// Turns off both idles, then slides the attacker to charaSetDistance beside the receiver on
    /// the side toward x = 0. A receiver at x = 100 with a distance of 60 puts the attacker at x =
    /// 40, and a receiver at x ≤ 0 gets the attacker on its right.
    /// </summary>
    private IEnumerator GreenwichTimeClashMoveReady(GreenwichTimeCrashInfo _parames)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _parames.atkBall.ChgChrIdleOFF();
        _parames.rcvBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.3f);
        Vector3 stPos = _parames.atkPos;
        Vector3 movePos = (_parames.rcvPos.x > 0f) ? (Vector3.left * _parames.charaSetDistance) : (Vector3.right * _parames.charaSetDistance);
        Vector3 edPos = _parames.rcvPos + movePos;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // The position is interpolated linearly from atkPos to edPos over the FloatFade
            // duration of 0.1.
            _parames.atkStatus.setNowPos(Fade.Lerp(stPos, edPos, _t, Easing.Linear), false);
        }, 0.1f, false));
        yield break;
    }
}
