/*
 * Runs several special-skill sequences of the battle screen, mostly as Unity coroutines that
 * advance one fixed update per yield. They share the partial class's battle state: the skill user
 * slot G_SklUseID, the target slot G_SklHitID, the phase slot G_Ring.G_PhaseID, the 20-slot
 * character list, and the per-slot balls and life gauges. Start methods fill in the user slot and,
 * where needed, the skill direction, then set the phase status to SKLEXECWAIT before launching a
 * coroutine. Each coroutine defined here applies its damage, plays its mob animation with the
 * total, and finishes by setting the phase status to TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;
using UnityEngine.UI;

///<summary>
///シーケンス「戦闘画面」
///</summary>
public partial class SeqBattle : UIBase
{
    #region ブラックホール
    /// <summary>
    /// Black-hole sequence. It reserves eight bullets and hides the user, spreads the bullets to
    /// split positions and plays the cut-in. It then sends each bullet at the target on its
    /// scheduled time and applies a hit as each one arrives. Finally it fades the bullets out and
    /// fades the user back in.
    /// </summary>
    public IEnumerator _PhaseSP_BlackHole()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Ball, life gauge and status all belong to the user slot; they are hidden during the
        // volley and restored at the end.
        ChrBall BhBall = G_ChrBall[G_SklUseID];
        ChrLife BhLife = G_ChrLife[G_SklUseID];
        ChrStatus BhSts = G_Ring.ChrList[G_SklUseID];

        // Sum of the damage from every bullet hit; it is passed to spMobAnaStart once the volley
        // ends.
        int _dmage_sum = 0;
        // Spread origin for all eight bullets, captured before the user's sprite is hidden.
        Vector2 startpos = BhSts.nowpos2;

        // Every BlkBulletID entry is reset to -1 before the search loop below fills it.
        for (int _i = 0; _i < 8; _i++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.BLACKHOLE);
            BlkBulletID[_i] = -1;
        }

        int _shotcnt = 0;
        // SerchFreeBullet returning -1 makes the loop wait one frame and retry; it exits only
        // after eight ids are stored, in the order found, at indexes 0 to 7.
        while (_shotcnt < 8)
        {
            int _id;
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.BLACKHOLE, G_SklUseID)) != -1)
            {
                BlkBulletID[_shotcnt] = _id;
                _shotcnt++;
            }
            else
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);

        BhBall.BackFireOFF();
        BhBall.SetCharaDispOFF();

        // The gauge is hidden only when ChkMyClientEnemy is true for the user slot.
        if (ChkMyClientEnemy(G_SklUseID))
        {
            BhLife.SetGuageDispOFF();
        }

        BhBall.SetStatusEffectBaseDisp(false);
        BhBall.SetBatStatusEffectBaseDisp(false, true);
        BhBall.SetStatusIconEffectBaseDisp(false);
        for(int _i = 0; _i < 8; _i++)
        {
            // Bullet i travels from startpos to BlkSplitPosTbl[i] at BLK_MOVE_SPEED with no facing
            // direction.
            BulletManager.SetAnimeMovePos(BlkBulletID[_i], startpos, BlkSplitPosTbl[_i], BLK_MOVE_SPEED, Bullet.DIRTYPE.NONE);
        }

        // Blocks until all eight spread animations report an ended animation.
        while(!_BlackAnmChk8())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds(0.3f);

        // _StartCutin is retried each frame until it returns true, and only then is _WaitCutinEnd
        // polled.
        while(!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while(!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds(0.3f);

        // Per-bullet state: NONE until launched, MOVE while flying to the target, ATACK once its
        // hit is applied. _BlackBulletKick does NONE to MOVE and _BlackHitChk does MOVE to ATACK.
        BHATKSTS[] _bhatkwk = new BHATKSTS[8];
        for (int _i = 0; _i < 8; _i++)
        {
            _bhatkwk[_i] = BHATKSTS.NONE;
        }
        bool endchk_f = false;
        _shotcnt = 0;
        // Seconds elapsed since the volley began, compared against BlkShotTmTbl to decide
        // launches.
        float anmframe = 0.0f;
        while (!endchk_f)
        {
            anmframe += Time.deltaTime;
            // _shotcnt counts launched bullets; each call adds how many bullets were launched in
            // that pass.
            _shotcnt += (int)_BlackBulletKick(anmframe, _shotcnt, ref _bhatkwk);

            // Hits for this pass are checked before the end test below.
            _BlackHitChk(_shotcnt, ref _bhatkwk, ref _dmage_sum);

            // The volley ends only after all eight bullets have been launched and every animation
            // has ended.
            if (_shotcnt >= 8)
            {
                endchk_f = _BlackAnmChk8();
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // After the volley, a zero-damage LAST update and a damage-position call are issued for
        // the target.
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(G_SklHitID, G_SklUseID, 0, false, false, false);
        yield return StartCoroutine(spMobAnaStart(_dmage_sum));

        // Alpha drops by 4 per second and is clamped at 0, so the fade lasts about 0.25 s. At a
        // deltaTime of about 0.0167 that is 0.0667 per frame, which takes roughly 15 frames.
        float _tmpalp = 1.0f;
        anmframe = 0.0f;
        while (0 < _tmpalp)
        {
            _tmpalp -= Time.deltaTime * 4.0f;
            if (_tmpalp < 0.0f)
                _tmpalp = 0.0f;

            for (int _i = 0; _i < 8; _i++)
            {
                BulletManager.SetBulletAlpha(BlkBulletID[_i], _tmpalp);
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Black-hole bullets are stopped only after they are fully transparent.
        BulletManager.StopTypeBullet(BulletManager.BULLETTYPE.BLACKHOLE);
        yield return this.WaitForFixedSeconds(0.3f);

        BhBall.SetCharaDispON();
        BhBall.SetFadeDisp(1.0f, 2.0f);
        // Waits for the user's fade-in to finish, which the ball signals with CONF_READY.
        while (BhBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The gauge restore condition checks the phase slot, while the hide condition checked the
        // user slot.
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            BhLife.SetGuageDispON();
        }

        BhBall.SetStatusEffectBaseDisp(true);
        BhBall.SetBatStatusEffectBaseDisp(true, true);
        BhBall.SetStatusIconEffectBaseDisp(true);
        // Zeroes the move speed of all 20 ring slots before the turn ends.
        for (int _i = 0; _i < 20; _i++)
        {
            G_Ring.ChrList[_i].setMoveSpd(0.0);
        }
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f);
        yield return this.WaitForFixedSeconds(0.5f);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Launches every bullet still in NONE whose BlkShotTmTbl time has passed, so several can
    /// launch in one pass. Each aim point lies 48 units (4 * 12) from the target at 45 * id
    /// degrees; bullet 0 aims at 0°, bullet 2 at 90° and bullet 3 at 135°, ringing the target.
    /// Returns the number launched in this call.
    /// </summary>
    private shielded_int _BlackBulletKick(float _anmframe, int _bulletid, ref BHATKSTS[] _bhatkwk)
    {
        int _kick = 0;
        Vector2 movepos1 = new Vector2(0.0f, 0.0f);
        Vector2 movepos2 = new Vector2(0.0f, 0.0f);
        double _angwk = 0.0;
        // The target position is read once per call, so bullets launched in the same pass share
        // it.
        Vector2 atkpos = G_Ring.ChrList[G_SklHitID].nowpos2;

        for (int _id = 0; _id < 8; _id++)
        {
            if ((_bhatkwk[_id] == BHATKSTS.NONE) && (BlkShotTmTbl[_id] <= _anmframe))
            {
                movepos1 = BulletManager.GetBulletPos(BlkBulletID[_id]);
                _angwk = 45.0 * _id;
                Vector2 ForeFootPos1 = NikuMath.GetAng2Vect(4 * 12.0, _angwk);
                movepos2 = new Vector2(atkpos.x + ForeFootPos1.x, atkpos.y + ForeFootPos1.y);
                _bhatkwk[_id] = BHATKSTS.MOVE;
                // Each bullet moves from its current position, with the FOOT direction type.
                BulletManager.SetAnimeMovePos(BlkBulletID[_id], movepos1, movepos2, BLK_MOVE_SPEED, Bullet.DIRTYPE.FOOT);

                _kick++;
            }
        }

        return (shielded_int)_kick;
    }

    /// <summary>
    /// Applies one hit for each bullet in MOVE whose animation has ended while the target is still
    /// present, alive and not dead. If the target fails any of these checks, the bullet stays in
    /// MOVE and is checked again on the next pass.
    /// </summary>
    private void _BlackHitChk(int _shotcnt, ref BHATKSTS[] _bhatkwk, ref int _dmage_sum)
    {
        Vector2 hit_point;

        ChrStatus userdata = G_Ring.ChrList[G_SklHitID];
        // This flag stays true only if no bullet was already in ATACK when the pass began. A
        // bullet can only switch to ATACK in its own iteration, after its check has run.
        bool _nokick_f = true;
        bool _kickback_f = false;

        for (int _id = 0; _id < 8; _id++)
        {
            // Bullets already in ATACK clear _nokick_f.
            if (_bhatkwk[_id] == BHATKSTS.ATACK)
            {
                _nokick_f = false;
            }
            if (_bhatkwk[_id] != BHATKSTS.MOVE)
            {
                continue;
            }

            if (!BulletManager.ChkAnmEnd(BlkBulletID[_id]))
            {
                continue;
            }

            if (G_Ring.ChrList[G_SklHitID].chkLeaveChara())
            {
                continue;
            }
            if (!G_Ring.ChrList[G_SklHitID].chkAliveChara())
            {
                continue;
            }
            if (G_Ring.ChrList[G_SklHitID].chkDeadChara())
            {
                continue;
            }

            // Marking ATACK before the damage calls ensures a bullet is never counted twice.
            _bhatkwk[_id] = BHATKSTS.ATACK;

            Vector2 tmpheadle = BulletManager.GetBulletPos(BlkBulletID[_id]);

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1.0f);

            bool _isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
            // Damage includes the weak-hit adjustment when ChkHitWeak reports a weak hit.
            int _d2 = GetSkillDamageWeakCheck(G_SklHitID, _isWeakHit);

            // The hit effect appears at the midpoint between the target and the arriving bullet.
            hit_point = NikuMath.GetMedPoint(userdata.nowpos2, tmpheadle);

            _SetSkillHitEffect(G_SklUseID, G_SklHitID, hit_point, 0.2f, false, _isWeakHit, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f, false);
            // Damage goes through BKUP_SP_UpdateDmage, credited to the phase slot with the skill's
            // hit count, and is added to the running sum.
            int _alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, _d2, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            _dmage_sum += _alldmg;

            SetHitDmagePos(G_SklHitID, G_SklUseID, _alldmg, true, false, true);
            G_ChrBall[G_SklHitID].SetKnockBack();
            _kickback_f = true;
        }

        // True only in the first pass that lands any hit. For example, if bullets 0 and 1 arrive
        // together, both hit, but the onomatopoeia and bounce fire once; a later pass sees them in
        // ATACK and skips this.
        if (_nokick_f && _kickback_f)
        {
            _StartSkillOnomatopoeia(G_SklHitID, 130.0f, 150.0f, false, 1.0f, 1.0f);
            // ボス撃破でないなら跳ねる
            if (G_SklHitID != RingCashManager.GetBossSlot() &&
                    G_Ring.ChrList[G_SklHitID].chkAliveChara() && !G_Ring.ChrList[G_SklHitID].chkDeadChara() &&
                    !G_Ring.ChrList[G_SklHitID].chkLeaveChara())
            {
                // The bounce is skipped when the target is the boss slot, is no longer alive, is
                // dead or has left.
                G_BoundEffect.SetBound(32.0d, 0.5f, true);
            }
        }
    }

    /// <summary>
    /// True only when all eight bullets report an ended animation; any one still moving makes it
    /// false.
    /// </summary>
    private bool _BlackAnmChk8()
    {
        bool _anmret = true;
        for (int _id = 0; _id < 8; _id++)
        {
            if (!BulletManager.ChkAnmEnd(BlkBulletID[_id])) _anmret = false;
        }
        return _anmret;
    }
    #endregion ブラックホール

    public void PhaseSkill04Start()
    {
        _PhaseSkill04Start();
    }

    /// <summary>
    /// When G_SklUseID is -1, the phase slot is used as the skill user. This method sets up the
    /// direction and speed, then launches the devil tom coroutine.
    /// </summary>
    private void _PhaseSkill04Start()
    {
        if (G_SklUseID == -1)
        {
            G_SklUseID = G_Ring.G_PhaseID;
        }

        G_ChrBall[G_SklUseID].SetOffsetRotZ(0.0f);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].BottomFireON();
        G_ChrBall[G_SklUseID].SetStatusEffectBaseDisp(false);
        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[G_SklUseID].SetStatusIconEffectBaseDisp(false);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);

        // 向きずらす
        if ((G_VectED.x - G_VectST.x == 0) && (G_VectED.y - G_VectST.y == 0))
        {
            // A zero-length input vector would give no angle, so G_VectED is moved down by 1 in y.
            // For example, ST=(10,10) and ED=(10,10) become ED=(10,9).
            G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1);
        }
        // The angle is taken with G_VectED first and G_VectST second; the same value sets both the
        // skill direction and the move direction.
        double _dang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        G_Ring.ChrList[G_SklUseID].setSklDir(_dang);
        G_Ring.ChrList[G_SklUseID].setSklPow(1);
        // Movement speed is 0.2 times the base speed; the trailing * 1 leaves it unchanged.
        double _spd = GetBaseSpd() * 0.2 * 1;
        G_Ring.ChrList[G_SklUseID].setMoveSpd(_spd);

        // The displayed facing is updated only when setMoveDir returns true.
        if (G_Ring.ChrList[G_SklUseID].setMoveDir(_dang))
        {
            G_ChrBall[G_SklUseID].ChgChrDir(G_Ring.ChrList[G_SklUseID].getDispDir());
        }

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_DevilTom());
    }

    /// <summary>
    /// Devil tom sequence. The user bounces up to five times, and each frame runs pickups,
    /// gimmicks, contact damage and movement for every slot. It stops after the fifth wait
    /// completes or once userStatus.isEnemyAlive turns false.
    /// </summary>
    public IEnumerator _PhaseSP_DevilTom()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // _atkcnt counts completed kick waits. _atkwait holds the time accumulated toward
        // DEVIL_WAIT_TIME. _efcoff records that a gimmick turned the bottom fire off.
        int _atkcnt = 0;
        float _atkwait = 0.0f;
        int _dmage_sum = 0;
        int _alldmg = 0;
        bool _efcoff = false;

        // The first kick starts before the loop, so four more kicks in the loop give five in
        // total.
        G_ChrBall[G_SklUseID].SetBoundKick();
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 130.0f, 150.0f, false, 1.0f, 1.0f);

        ChrStatus userStatus = G_Ring.ChrList[G_SklUseID];
        while (_atkcnt < 5 && userStatus.isEnemyAlive)
        {
            ChrStatus _myball = G_Ring.ChrList[G_SklUseID];
            // The attack block runs only while status flag 32768 is set on the user; without it,
            // hit records are cleared instead.
            if (_myball.chkStatusFlag(32768UL))
            {
                // While the user is in ex damage or hit stop, the wait is reset to zero rather
                // than paused.
                if (!G_Ring.ChrList[G_SklUseID].isInExDamage && !G_Ring.ChrList[G_SklUseID].isInHitStop)
                {
                    _atkwait += Time.deltaTime;
                    // On counts 1 to 4 the flag is cleared and a new kick begins. At count 5 no
                    // kick follows and the loop ends after this frame's checks.
                    if (_atkwait >= DEVIL_WAIT_TIME)
                    {
                        _atkwait = 0.0f;
                        _atkcnt++;
                        if (_atkcnt < 5)
                        {
                            _myball.clrStatusFlag(32768UL);
                            G_ChrBall[G_SklUseID].SetBoundKick();
                            // A bottom fire turned off by a gimmick bounce is turned back on with
                            // the next kick.
                            if (_efcoff)
                            {
                                _efcoff = false;
                                G_ChrBall[G_SklUseID].BottomFireON();
                            }
                        }
                    }

                    int _obj_id = -1;
                    // アイテム取得
                    if (ChkCharaPlayer(G_Ring.G_PhaseID))
                    {
                        // GYUDON is only the starting value for the ref parameter. A returned CNT
                        // type is treated as no pickup.
                        NIKU_ENUMS.ITEM_TYPE _itemType = NIKU_ENUMS.ITEM_TYPE.GYUDON;
                        if (G_Item.ChkItemGet(_myball.nowpos2, _myball.sizeH, G_Ring.G_PhaseID, ref _itemType, _rejectItems) && _itemType != NIKU_ENUMS.ITEM_TYPE.CNT)
                        {
                            SetItemGetEffect(G_Ring.G_PhaseID, _itemType);
                        }
                    }

                    _ChkPnixObj(G_Ring.G_PhaseID, false, false, false, -1);

                    // マキビシ
                    EnemyTrapData.Type _objtype = EnemyTrapData.Type.None;
                    if (_ChkExObjMakibishi(G_Ring.G_PhaseID, ref _obj_id, ref _objtype, false) && _obj_id != -1)
                    {
                        int _ball_id = 0;
                        int _attack = 0;
                        // In PvP the trap's damage comes from the gimmick value of its linked
                        // slot. Otherwise it comes from stage data, using that slot's break state.
                        if (isPvpMode)
                        {
                            _attack = (int)RingGimicPvP.Instance.GetGimicValue(RingExObjManager.ChkLinkSlotID(_obj_id));
                        }
                        else
                        {
                            _ball_id = RingExObjManager.ChkLinkSlotID(_obj_id);
                            _attack = StageDataManager.Instance.GetSpecialAbilityValue(_ball_id, _objtype, G_Ring.ChrList[_ball_id].isBreakOn);
                        }
                        RingExObj _exobj = RingExObjManager.GetExObj(_obj_id);
                        ExtendTrapDataClasses.GetParam(_objtype).SetExtendDamage(_exobj, G_Ring.G_PhaseID);
                        // Damage is applied to the ball indexed by the phase character's chr id.
                        G_instance.G_ChrBall[G_Ring.ChrList[G_Ring.G_PhaseID].getChrid()].SetExDmage(NIKU_ENUMS.EXDMAGE.MAKIBISHI, _attack, 0, true, -1, false);
                        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0.5f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
                        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.ATACK, true, NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
                        // The hit record between the phase slot and the trap object is cleared
                        // after the trap fires.
                        HitManager.clrHit(G_Ring.G_PhaseID, _obj_id);
                        _exobj.HitBreakOutMakibishiAnime();
                    }

                    if (_ChkBoundExObj_RoundGimmick(G_Ring.ChrList[G_Ring.G_PhaseID], false, false))
                    {
                        // Round-gimmick and warp bounces turn the bottom fire off and set _efcoff
                        // so the next kick restores it.
                        _efcoff = true;
                        G_ChrBall[G_SklUseID].BottomFireOFF();
                    }
                    if (_ChkBoundExObj_Warp(G_Ring.ChrList[G_Ring.G_PhaseID], false))
                    {
                        _efcoff = true;
                        G_ChrBall[G_SklUseID].BottomFireOFF();
                    }
                    _ChkBoundPlayerExObj_Dmage(G_Ring.ChrList[G_Ring.G_PhaseID]);

                    // 接触判定
                    for (int _id = 0; _id < 20; _id++)
                    {
                        ChrStatus _othball = G_Ring.ChrList[_id];
                        if (!_othball.isTargetChr())
                        {
                            continue;
                        }

                        float _dx = _othball.nowpos.x - _myball.nowpos.x;
                        float _dy = _othball.nowpos.y - _myball.nowpos.y;
                        double _dist = Math.Sqrt(_dx * _dx + _dy * _dy);

                        // Contact radius is twice the user's sizeH plus the other's sizeH. For
                        // example, sizes 20 and 15 give contact at 55 or less. Leaving that radius
                        // clears the hit record, so the pair can hit again on re-entry.
                        if (_dist > _myball.sizeH * 2.0 + _othball.sizeH)
                        {
                            HitManager.clrHit(G_SklUseID, _id);
                        }
                        else
                        {
                            // Targets already knocked back, or already hit during this contact,
                            // are skipped.
                            if (G_ChrBall[_id].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK || HitManager.chkHit(G_SklUseID, _id))
                            {
                                continue;
                            }

                            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);

                            bool _isWeakHit = ChkHitWeak(_id, G_SklUseID, -1, true, false, false);
                            int _d2 = GetSkillDamageWeakCheck(_id, _isWeakHit);
                            Vector2 hit_point = NikuMath.GetMedPoint(_myball.nowpos2, _othball.nowpos2);
                            _SetSkillHitEffect(G_Ring.G_PhaseID, _id, hit_point, 0.2f, true, _isWeakHit, G_Ring.ChrList[G_Ring.G_PhaseID], 1.0f, 1.0f, false);
                            // Recording the pair limits each continuous contact to a single hit.
                            HitManager.setHit(G_SklUseID, _id, G_Ring.ChrList[G_SklUseID].nowpos2);

                            // Contact damage goes through ACTUAL_SP_UpdateDmage with a hit count
                            // of -1 and is added to the sum.
                            _alldmg = (int)ACTUAL_SP_UpdateDmage(_id, G_SklUseID, _d2, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                            _dmage_sum += _alldmg;

                            SetHitDmagePos(_id, G_SklUseID, _alldmg, true, false, true);
                            G_ChrBall[_id].SetKnockBack();
                        }
                    }
                }
                else
                {
                    _atkwait = 0.0f;
                }
            }
            else
            {
                // Clearing every record lets each target be hit again during the next kick.
                for (int _id = 0; _id < 20; _id++)
                {
                    HitManager.clrHit(G_SklUseID, _id);
                }
            }

            // 移動
            if (!G_Ring.ChrList[G_SklUseID].isInExDamage)
            {
                for (int _id = 0; _id < 20; _id++)
                {
                    ChrStatus _ball = G_Ring.ChrList[_id];
                    if (!_ball.chkUseChara())
                    {
                        continue;
                    }
                    if (_ball.chkSummonsChara())
                    {
                        continue;
                    }
                    if (G_Ring.ChrList[_id].chkComboUse())
                    {
                        continue;
                    }

                    double _tmpspd = _ball.getMoveSpd();
                    // The step is the speed times deltaTime divided by 0.01656659. A frame of
                    // exactly that length leaves the speed unchanged, and a frame of 0.0333
                    // multiplies it by about 2.01.
                    _tmpspd *= Time.deltaTime / 0.01656659f;
                    double _tmpdir = _ball.getMoveDir();
                    Vector2 _tmpmov = NikuMath.GetAng2Vect(_tmpspd, _tmpdir);

                    // With flag 65536 the user does not move this frame, and its wall check below
                    // is called with true.
                    if (_id == G_SklUseID && _ball.chkStatusFlag(65536UL))
                    {
                        _tmpmov = new Vector2(0.0f, 0.0f);
                    }

                    // Only x and y change; z is kept.
                    _ball.setNowPos(new Vector3(_ball.nowpos.x + _tmpmov.x, _ball.nowpos.y + _tmpmov.y, _ball.nowpos.z), false);

                    if (_id == G_SklUseID && _ball.chkStatusFlag(65536UL))
                    {
                        ChkWallBound(_ball.getChrid(), true, true, NIKU_ENUMS.NIKUDIR.NONE);
                    }
                    else
                    {
                        ChkWallBound(_ball.getChrid(), false, true, NIKU_ENUMS.NIKUDIR.NONE);
                    }
                }
            }

            // The phase slot's bat status effect is hidden again on every frame of the loop.
            G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return StartCoroutine(spMobAnaStart(_dmage_sum));

        // The user's display is restored only while isEnemyAlive is still true.
        if (userStatus.isEnemyAlive)
        {
            SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
            ChrBall userBall = G_ChrBall[G_SklUseID];
            userBall.SetStatusEffectBaseDisp(true);
            userBall.SetBatStatusEffectBaseDisp(true, true);
            userBall.SetStatusIconEffectBaseDisp(true);
            userBall.ClrBoundKick();
            userBall.BottomFireOFF();
        }

        for (int _i = 0; _i < 20; _i++)
        {
            G_Ring.ChrList[_i].setMoveSpd(0.0);
        }
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    #region デビルトルネードシャーク
    public void PhaseDevilSharkStart()
    {
        _PhaseDevilSharkStart();
    }
    #region オブジェクト設定のためのディレクション
    /// <summary>
    /// Rebuilds DevilMovePatVec on every call, one entry per name in DevilMoveDirs. Each entry is
    /// its BaseMovePat point plus a random x offset between -25 and 25 and a y offset drawn with
    /// the arguments 50 and 0. For example, base (100,200) with offsets -10 and 30 gives (90,230).
    /// Every name must exist in BaseMovePat, and a repeated name makes Dictionary.Add throw.
    /// </summary>
    private void CreateMovePoints()
    {
        DevilMovePatVec = new Dictionary<string, Vector2>();
        //各移動先散らし
        foreach (string _dir in DevilMoveDirs)
        {
            //ランダム値決定
            float _rndX = (float)NikuMath.GetRandFLogic(-25.0f, 25.0f);
            float _rndY = (float)NikuMath.GetRandFLogic(50.0f, 0.0f);
            //オフセット値決定
            float _ofsX = BaseMovePat[_dir].x + _rndX;
            float _ofsY = BaseMovePat[_dir].y + _rndY;
            Vector2 _area = new Vector2(_ofsX, _ofsY);
            DevilMovePatVec.Add(_dir, _area);
        }
    }
    #endregion

    /// <summary>
    /// デビルトルネードシャークスタート
    /// </summary>
    private void _PhaseDevilSharkStart()
    {
        // When G_SklUseID is -1, the phase slot becomes the skill user.
        if (G_SklUseID == -1)
        {
            G_SklUseID = G_Ring.G_PhaseID;
        }

        int _ballSkillRank = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
        // The skill rank is 1-based: rank 1 reads DS_ShotCount[0], so the rank must be from 1 up
        // to the table length.
        DEVIL_SHT_SHOT_CNT = DS_ShotCount[_ballSkillRank - 1];
        // The bullet id array is reallocated on each start to match the shot count.
        ShtDevilSharkBulletID = new int[DEVIL_SHT_SHOT_CNT];

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        // Move points and the arrayIndex order are regenerated before the coroutine starts, so
        // each activation gets new values.
        CreateMovePoints();

        arrayIndex = NikuMath.ShuffleLogic(arrayIndex);

        StartCoroutine(_PhaseSP_DevilShark());
    }
    #endregion デビルトルネードシャーク
    #region エクスプロキャットボード
    public void PhaseSP_KnucklePart()
    {
        StartCoroutine(_PhaseSP_KnucklePart());
    }
    /// <summary>
    /// Single-target sequence: cut-in, bounce effect and particle, one damage hit on G_SklHitID,
    /// then the mob animation and cleanup.
    /// </summary>
    private IEnumerator _PhaseSP_KnucklePart()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject tmpgo = null;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        G_SklUseID = G_Ring.G_PhaseID; //かぶり防止

        while (!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_BoundEffect.SetBoundEx(40.0d, 0.5f, true, 15);
        tmpgo = ParticleEffect.Instance.SetEffect((float)G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT);
        // The particle is rotated to the user's skill direction minus 90 degrees.
        tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0));

        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f, false, 1.0f, 1.0f);
        // The weak-hit check and the hit effect are credited to the phase slot.
        bool _isWeakHit = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID, -1, true, false, false);
        int _d2 = GetSkillDamageWeakCheck(G_SklHitID, _isWeakHit);
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, _isWeakHit, G_Ring.ChrList[G_Ring.G_PhaseID], 1.0f, 1.0f, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1.0f);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        int _alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _d2, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        // The shown number is the total minus the target's getSklDmage value; for example, 1200
        // and 200 show 1000.
        SetHitDmagePos(G_SklHitID, G_SklUseID, _alldmg - _bkupDamage, false, false, true);

        for (int _i = 0; _i < 20; _i++)
        {
            G_Ring.ChrList[_i].setMoveSpd(0.0);
        }

        // The mob animation receives the full total, not the shown number.
        yield return StartCoroutine(spMobAnaStart(_alldmg));

        // The target returns to its wait pose only if it is alive, not dead and has not left.
        if (G_Ring.ChrList[G_SklHitID].chkAliveChara() && !G_Ring.ChrList[G_SklHitID].chkDeadChara() &&
                !G_Ring.ChrList[G_SklHitID].chkLeaveChara())
        {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        }

        if (tmpgo != null)
        {
            GameObject.Destroy(tmpgo);
            tmpgo = null;
        }
        RingCamera.ZoomOUT(0.25f);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);

        yield break;
    }
    #endregion エクスプロキャットボード
    public void PhaseToxiGasStart()
    {
        _PhaseToxiGasStart();
    }
    #region トキシックガスの指定選択時処理
    /// <summary>
    /// トキシックガスの指定選択時処理
    /// </summary>
    public void PoisonGasSkillArrow(bool _firstFlag)
    {
        _InputAreaScale(_firstFlag, 90f, 1f);
    }
    #endregion
    #region トキシックガスSPスタート
    /// <summary>
    /// トキシックガススタート
    /// </summary>
    private void _PhaseToxiGasStart()
    {
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f);
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        Vector2 _st = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 _ed = new Vector2(G_VectST.x, G_VectST.y);

        // 向きずらす
        if ((_ed.x - _st.x == 0) && (_ed.y - _st.y == 0))
        {
            // A zero-length input would give no angle, so the end point is moved down by 1 in y.
            _ed = new Vector2(_ed.x, _ed.y - 1);
        }
        double _ang = NikuMath.GetPoint2Ang(_st, _ed);
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(_ang);
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1);

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ToxiGas());
    }
    #endregion
    #region トキシックガスSP
    /// <summary>
    /// トキシックガス(SP)
    /// </summary>
    private IEnumerator _PhaseSP_ToxiGas()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float _hitarea = 0.0f;
        int _dmage = 0;
        GameObject tmpgo = null;

        RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID);

        yield return this.WaitForFixedSeconds(0.5f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_36, 1.0f);
        tmpgo = ParticleEffect.Instance.SetEffect((float)G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() - 90.0));

        yield return this.WaitForFixedSeconds(1.0f);

        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100.0f, 120.0f, false, 1.0f, 1.0f);

        yield return this.WaitForFixedSeconds(0.5f);

        if (tmpgo != null)
        {
            GameObject.Destroy(tmpgo);
            tmpgo = null;
        }

        Vector2 _st = new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
        double _angC = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
        double _angL = 0.0;
        double _angR = 0.0;

        // Brings the direction into the range 0 to 360 for inputs above -360. The two edges at
        // plus and minus 45 are then mapped back into -180 to 180. For example, 170 gives
        // L=215→-145 and R=125, and -10 becomes 350, giving L=35 and R=-55.
        if (_angC < 0)
        {
            _angC += 360.0;
        }

        _angL = _angC + 45.0;
        _angL %= 360.0;
        _angR = _angC - 45.0;
        _angR %= 360.0;

        if (_angL > 180.0)
        {
            _angL -= 360.0;
        }
        if (_angR > 180.0)
        {
            _angR -= 360.0;
        }

        // The edge end points lie AS_SHOT_RANGE from the user along each edge. They serve only as
        // line directions for ChkSide, so the reach is limited by _hitarea.
        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * Math.Cos((_angL / 180.0) * Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin((_angL / 180.0) * Math.PI)) + _st.y);
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * Math.Cos((_angR / 180.0) * Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * Math.Sin((_angR / 180.0) * Math.PI)) + _st.y);

        _hitarea = SD_OFS_JUMPHEIGHT;

        for (int _ii = 0; _ii < 20; _ii++)
        {
            if (!G_Ring.ChrList[_ii].chkUseChara())
            {
                continue;
            }
            if (G_Ring.ChrList[_ii].chkLeaveChara())
            {
                continue;
            }
            if (G_Ring.ChrList[_ii].chkSummonsChara())
            {
                continue;
            }
            // A candidate must be within _hitarea of the user, as tested by ChkHitPosition.
            if (!NikuMath.ChkHitPosition(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_Ring.ChrList[_ii].nowpos.x, G_Ring.ChrList[_ii].nowpos.y, _hitarea))
            {
                continue;
            }
            Vector2 _chk = new Vector2(G_Ring.ChrList[_ii].nowpos.x, G_Ring.ChrList[_ii].nowpos.y);
            // Characters on the positive side of the left edge or the negative side of the right
            // edge fall outside the cone and are skipped.
            if (NikuMath.ChkSide(_chk, _st, _edL) > 0)
            {
                continue;
            }
            if (NikuMath.ChkSide(_chk, _st, _edR) < 0)
            {
                continue;
            }
            // Team members, per ChkTeamAtack, and invisible characters are never affected.
            if (ChkTeamAtack(_ii))
            {
                continue;
            }
            if (G_Ring.ChrList[_ii].IsInvisible)
            {
                continue;
            }

            // Characters with anti-poison get no hit effect, knockback or fresh damage value, but
            // the poison status call below still runs for them.
            if (!_IsAntiPoison(_ii))
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1.0f);

                //あたり演出
                bool _isWeakHit = false;
                Vector2 hit_point = NikuMath.GetMedPoint(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2, G_Ring.ChrList[_ii].nowpos2);
                _SetSkillHitEffect(G_Ring.G_PhaseID, _ii, hit_point, 0.2f, true, _isWeakHit, G_Ring.ChrList[G_Ring.G_PhaseID], 1.0f, 1.0f, false);
                G_ChrBall[_ii].SetKnockBack();

                _dmage = (int)GetSkillDmage(_ii);
            }
            // Poison is applied with the values 4 and _dmage, credited to the phase slot.
            G_ChrBall[_ii].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 4, _dmage, false, G_Ring.G_PhaseID);
        }

        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.5f);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }
    #endregion
}
