/*
 * Runs the per-frame collision and movement work for battle pieces. Each piece's state is in
 * G_Ring.ChrList and its display is the G_ChrBall entry with the same id. Bound checks test a
 * piece against ring obstacles, player-placed traps and walls, and may change its speed, apply
 * damage, start a warp or turn its sprite. _PhaseSmashMoveUpdate applies friction, motion state
 * and position to each moving piece, and _ChkOverlapClear separates overlapping pieces or slows
 * the phase piece. For slots 4 to 19, the suicide-attack members count down bomb timers and start
 * an escape animation when a count reaches zero. SucideBombMain then waits for those escapes,
 * detonates the bomb and advances G_PhaseSub.
 */
using System.Collections.Generic;
using Niku.Common;
using Niku.Models.Data;
using UnityEngine;
using System.Collections;
using System.Linq;

public partial class SeqBattle : UIBase
{
    // -------------------------------------------------------------------------

    private void _ChkBoundExObj(ChrStatus _mysts, bool _skillF)
    {
        int myid = _mysts.getChrid();

        // A piece skips every obstacle check if it uses a combo, has the Rebirth status flag, or
        // is running a skill whose G_SkillType1 is in NeverHitExObjSpecialTypeSet. The skill type
        // is read from the shared G_SkillType1, not from the piece.
        if (_mysts.chkComboUse() || _mysts.chkStatusFlag((ulong) E_ChrStatus.Rebirth) ||
            (ChkSkillExec(myid) && NeverHitExObjSpecialTypeSet.Contains(G_SkillType1))) {
            return;
        }

        // Ring obstacles are checked first, then player-placed traps, and both receive the same
        // _skillF flag.
        _ChkBoundComExObj(_mysts, _skillF);
        _ChkBoundPlayerExObj(_mysts, _skillF);
    }

    private void _ChkBoundRoundExObj(ChrStatus _mysts, bool _skillF)
    {
        int myid = _mysts.getChrid();
        // Uses the same exclusion rule as _ChkBoundExObj, but sends the piece only to the round
        // gimmick check.
        if (_mysts.chkComboUse() || _mysts.chkStatusFlag((ulong) E_ChrStatus.Rebirth) ||
            (ChkSkillExec(myid) && NeverHitExObjSpecialTypeSet.Contains(G_SkillType1))) {
            return;
        }

        // isPVEComChara becomes the flag that lets the round gimmick check also match a
        // computer-side piece.
        _ChkBoundExObj_RoundGimmick(_mysts, _skillF, _mysts.isPVEComChara);
    }

    /// <summary>キャラ(コマ)から行う障害物のチェック</summary>
    private void _ChkBoundComExObj(ChrStatus _mysts, bool _skillF)
    {
        int myid = _mysts.getChrid();

        // _ChkPnixObj runs before the ChkCharaCom return, so enemy-side pieces get this check but
        // none of those that follow.
        _ChkPnixObj(myid, false, false, false, -1);

        // 敵には掛けない
        if (ChkCharaCom(myid)) {
            return;
        }

        // The checks run in a fixed order: slow-down, damage, bound, stop, Kizuna, then warp. Warp
        // is the only one that uses _skillF.
        _ChkBoundExObj_SlowDown(_mysts);

        _ChkBoundExObj_Dmage(_mysts);
        _ChkBoundExObj_Bound(_mysts);
        _ChkBoundExObj_Stop(_mysts);

        // 絆仲間
        _ChkBoundExObj_Kizuna(_mysts);

        _ChkBoundExObj_Warp(_mysts, _skillF);
    }

    /// <summary>プレイヤー(味方)から行う障害物のチェック</summary>
    private void _ChkBoundPlayerExObj(ChrStatus _mysts, bool _skillF)
    {
        int myid = _mysts.getChrid();

        _ChkBoundPlayerExObj_Dmage(_mysts);
    }

    private void _ChkBoundExObj_SlowDown(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        int exobjindex = -1;
        EnemyTrapData.Type enemyTrapDataType = EnemyTrapData.Type.None;
        // Returns unless the slow-down check reports a hit and also writes a real index through
        // exobjindex. -1 means no obstacle was resolved.
        if (!(_ChkExObjSlowDown(myid, ref exobjindex, ref enemyTrapDataType, false) && (exobjindex != -1)))
        {
            return;
        }

        // coefficient is the percentage of current speed to keep. It comes from the first source
        // that applies, in this order: the trap type's additional effect, the obstacle's
        // pop-no-enemy gimmick value while its turn count is positive, the PvP gimmick value, and
        // finally the stage special ability value for the linked slot.
        float coefficient = 0;
        RingExObj obj = RingExObjManager.GetExObj(exobjindex);

        //追加効果も減速効果だったら、その値を適用
        if (ExtendTrapDataClasses.GetParam(enemyTrapDataType).hasAdditionalEffect)
        {
            coefficient = ExtendTrapDataClasses.GetParam(enemyTrapDataType).extendValue;
        }
        else if (obj.G_PopNoEnemyGimmickTurn > 0)
        {
            coefficient = obj.GetPopNoEnemyGimmickValue;
        }
        else if (isPvpMode)
        {
            // The PvP value is cast to int, so any fraction is dropped before it is used as a
            // percentage.
            int value = (int)RingGimicPvP.Instance.GetGimicValue(RingExObjManager.ChkLinkSlotID(exobjindex));
            coefficient = value;
        }
        else
        {
            int slotNo = RingExObjManager.ChkLinkSlotID(exobjindex);
            // The stage value is looked up with the linked slot's isBreakOn state, so the same
            // slot can give a different coefficient after breaking.
            coefficient = StageDataManager.Instance.GetSpecialAbilityValue(slotNo, enemyTrapDataType, G_Ring.ChrList[slotNo].isBreakOn);
        }

        // This runs before the range check, so the extend-damage setup happens even when the
        // coefficient is rejected and the warning is logged.
        ExtendTrapDataClasses.GetParam(enemyTrapDataType).SetExtendDamage(obj, myid); //絆マサカリの発動ターン設定

        // Only 1 to 100 percent is applied. For example, a coefficient of 40 on speed 20 leaves 20
        // × 0.4 = 8. A value of zero, below zero or above 100 leaves speed unchanged.
        if (coefficient > 0 && coefficient <= 100)
        {
            float tmpnum = (float)_mysts.getMoveSpd();
            tmpnum *= (coefficient / 100.0f);
            _mysts.setMoveSpd(tmpnum);

            // The speed-down effect is told whether this piece is the one taking its turn.
            bool isMyPhase = (myid == G_Ring.G_PhaseID);

            StartCoroutine(G_ChrBall[myid].SpeedDownEffectOn(
                false,
                isMyPhase,
                false,
                false,
                RingCashManager.GetCharaSize(myid)));

            return;
        }
        Debug.LogWarning("設定されている係数が間違ってるよ！" + coefficient);
    }

    private void _ChkBoundExObj_Dmage(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        int exobjindex = -1;
        EnemyTrapData.Type enemyTrapDataType = EnemyTrapData.Type.None;
        // Damage applies only when the caltrop check returns true and also resolves an obstacle
        // index.
        if (_ChkExObjMakibishi(myid, ref exobjindex, ref enemyTrapDataType, false) && exobjindex != -1)
        {
            int damage = 0;
            RingExObj obj = RingExObjManager.GetExObj(exobjindex);

            // Damage uses the same order of sources as the slow-down coefficient, without the
            // additional-effect branch: pop-no-enemy gimmick value while its turn count is
            // positive, then the PvP value, then the stage value.
            if (obj.G_PopNoEnemyGimmickTurn > 0)
            {
                damage = obj.GetPopNoEnemyGimmickValue;
            }
            else if (isPvpMode)
            {
                damage = (int)RingGimicPvP.Instance.GetGimicValue(RingExObjManager.ChkLinkSlotID(exobjindex));
            }
            else
            {
                int slotNo = RingExObjManager.ChkLinkSlotID(exobjindex);
                damage = StageDataManager.Instance.GetSpecialAbilityValue(slotNo, enemyTrapDataType, G_Ring.ChrList[slotNo].isBreakOn);
            }

            ExtendTrapDataClasses.GetParam(enemyTrapDataType).SetExtendDamage(obj, myid); //絆マサカリの発動ターン設定
            G_ChrBall[myid].SetExDmage(NIKU_ENUMS.EXDMAGE.MAKIBISHI, damage, 0, true, -1);
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, _mysts.nowpos.x, _mysts.nowpos.y, 0.5f, 0, 0, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
            // Hit stop is sized from the piece's converted move speed, read after the damage is
            // queued.
            HitStop.Instance.SetHitStop(myid, NIKU_ENUMS.HITTYPE.ATACK, true, (float)_mysts.getMoveSpd2Val(0, 0));

            // 当たったら、障害物をクリアする
            HitManager.clrHit(myid, exobjindex);
            // The break animation plays only after the hit record between this piece and the
            // obstacle has been cleared.
            obj.HitBreakOutMakibishiAnime();
        }
    }

    private void _ChkBoundExObj_Bound(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        int exobjindex = -1;
        // The sprite is turned only when the bound check hits and the piece shows its attack
        // pattern. The rotation offset is the move direction plus 90 degrees.
        if (_ChkExObjBound(myid, ref exobjindex, false, false) && _mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            G_ChrBall[myid].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0), true);
        }
    }

    private void _ChkBoundExObj_Stop(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        int exobjindex = -1;
        // Same rule as the bound check: a stop obstacle hit while attacking resets the rotation
        // offset to the move direction plus 90 degrees.
        if (_ChkExObjStop(myid, ref exobjindex, false, false, false) && _mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            G_ChrBall[myid].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0), true);
        }
    }

    private void _ChkBoundExObj_Kizuna(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        // Kizuna bounds are skipped in PvP. isNotPvpMode must be true to go on.
        if (!isNotPvpMode)
        {
            return;
        }

        if (_ChkKizunaObjBound(myid, false) && _mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            G_ChrBall[myid].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0), true);
        }
    }

    private bool _ChkBoundExObj_Warp(ChrStatus _mysts, bool _skillF)
    {
        // Stays false unless a warp actually starts, so callers can tell a warp hit from no hit.
        bool hit = false;
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        if (myid == G_Ring.G_PhaseID)
        {
            // Only the phase piece can warp. The warp check is evaluated before _skillF is tested,
            // and a hit is ignored while _skillF is set.
            int exobjindex = -1;
            if (_ChkExObjWarp(myid, ref exobjindex, true, false) && !_skillF)
            {
                // The obstacle's index is passed to the piece's ball to begin the warp.
                G_ChrBall[myid].SetExWarpStart(exobjindex);
                hit = true;
            }
        }

        return hit;
    }

    private bool _ChkBoundExObj_RoundGimmick(ChrStatus myStatus, bool _skillF, bool _isApplyToCom = false)
    {
        bool hit = false;
        // Like warp, only the phase piece is tested. Its id is read straight from the chrid field.
        if (myStatus.chrid == G_Ring.G_PhaseID)
        {
            int exobjindex = -1;
            var applyToCom = _isApplyToCom;
            if (_ChkExObjRoundGimmick(myStatus.chrid, ref exobjindex, true, false, applyToCom) && !_skillF)
            {
                var exObj = RingExObjManager.GetExObj(exobjindex);
                // The RoundGimmickBase may sit on a child object. If none is found, false is
                // returned even though the obstacle matched.
                var roundGimmick = exObj.GetComponentInChildren<RoundGimmickBase>();
                if (roundGimmick != null)
                {
                    // The current round turn number, cast to int, is passed to the gimmick. Its
                    // return value becomes this method's result.
                    hit = roundGimmick.OnHitChr(myStatus, (int)G_RoundTurnNum);
                }
            }
        }
        return hit;
    }

    private void _ChkBoundPlayerExObj_Dmage(ChrStatus _mysts)
    {
        int myid = _mysts.getChrid();
        //            ここには赤コマしか来ない

        int exobjindex = -1;
        EnemyTrapData.Type enemyTrapDataType = EnemyTrapData.Type.None;
        if (!_ChkPlayerExObjMakibishi(myid, ref exobjindex, ref enemyTrapDataType, false)) {
            return;
        }

        // The trap must link to a character slot. On -1 the hit is dropped: no damage is dealt and
        // no hit record is cleared.
        var extra1ChrId = RingPlayerExObjManager.ChkLinkSlotID(exobjindex);
        if (extra1ChrId == -1) {
            return;
        }
        
        // 威力はコンボ１の設定
        var damage = GetComboAtkDamage(extra1ChrId, G_Ring.ChrList[extra1ChrId].isBreakOn);

        // Unlike the obstacle path, damage here comes from the owning slot's combo attack value
        // for its isBreakOn state, not from stage data.
        RingPlayerExObj obj = RingPlayerExObjManager.GetExObj(exobjindex);

        // Uses the player-trap form of the extend-damage setup, given the player trap object
        // rather than a ring obstacle.
        ExtendTrapDataClasses.GetParam(enemyTrapDataType).SetPlayerExtendDamage(obj, myid); //絆マサカリの発動ターン設定
        G_ChrBall[myid].SetExDmage(NIKU_ENUMS.EXDMAGE.MAKIBISHI, damage, 0, true, -1);
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, _mysts.nowpos.x, _mysts.nowpos.y, 0.5f, 0, 0, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
        HitStop.Instance.SetHitStop(myid, NIKU_ENUMS.HITTYPE.ATACK, true, (float)_mysts.getMoveSpd2Val(0, 0));

        // 当たったら、障害物をクリアする
        HitManager.clrHit(myid, exobjindex);
        obj.HitBreakOutMakibishiAnime();
    }

    // ------------------------------------------------------------
    private void _ChkBoundWall(ChrStatus _mysts, bool _skillF)
    {
        // Wall bounds are skipped entirely while the piece uses a combo.
        if (!_mysts.chkComboUse()) {
            _ChkBoundWallEffectiveFriendAttack(_mysts, _skillF);
        }
    }

    private void _ChkBoundWallEffectiveFriendAttack(ChrStatus _mysts, bool _skillF)
    {
        // The second argument is !_skillF, so the wall check runs in its other mode during a
        // skill. A nonzero result means a wall was hit.
        if (ChkWallBound(_mysts.getChrid(), !_skillF, true, NIKU_ENUMS.NIKUDIR.NONE) != 0 && _mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            G_ChrBall[_mysts.getChrid()].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0), true);
        }
    }

    private void _ChkBoundWallNonDamage(ChrStatus _mysts)
    {
        // Non-damaging wall variant. It applies the same rotation reset on a nonzero result while
        // attacking.
        if (ChkWallBoundNonDamage(_mysts.getChrid()) != 0 && _mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            G_ChrBall[_mysts.getChrid()].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90.0), true);
        }
    }

    private bool _ChkCounterPass(int _myid, int _chkid)
    {
        // The check is symmetric. It is true when either piece is countering and the other is a
        // player piece running a skill or combo, and the swapped pair gives the same answer.
        if ((ChkCounterExec(_myid) && ChkCharaPlayer(_chkid) && (ChkSkillExec(_chkid) || ChkComboExec(_chkid)))
            ||
            (ChkCounterExec(_chkid) && ChkCharaPlayer(_myid) && (ChkSkillExec(_myid) || ChkComboExec(_myid))))
        {
            return true;
        }
        return false;
    }

    private bool _ChkBoundHit(ChrStatus _mysts, ChrStatus _otsts)
    {
        int myid = _mysts.getChrid();
        int otid = _otsts.getChrid();
        float myBoundSize = _mysts.sizeH;
        float otBoundSize = _otsts.sizeH;

        // At most one side's size is replaced. If this piece is in a combo attack, the other
        // piece's branch is not tried, even when both are.
        if (_mysts.chkComboUse() && _mysts.isInComboAttack)
        {
            // コンボ中なら返り値リアルヒットサイズ計算で使用する値をセット
            int comboCount = RingCashManager.GetCharaComboValueB(myid, _mysts.isBreakOn);
            // The combo count is clamped to 1..4, then used as a zero-based index 0..3. For
            // example, 6 becomes 4 and reads index 3; 0 becomes 1 and reads index 0.
            if (comboCount <= 1)
            {
                comboCount = 1;
            }
            else if (comboCount >= 4)
            {
                comboCount = 4;
            }
            ComboData.Type comboType = RingCashManager.GetCharaComboType(myid, _mysts.isBreakOn);
            // A result of -1 from GetComboHitSize means there is no combo size, and sizeH is kept.
            if ((int) GetComboHitSize(comboType, comboCount - 1) != -1)
            {
                myBoundSize = GetComboHitSize(comboType, comboCount - 1);
            }
        }
        else if (_otsts.chkComboUse() && _otsts.isInComboAttack)
        {
            // コンボ中なら返り値リアルヒットサイズ計算で使用する値をセット
            int comboCount = RingCashManager.GetCharaComboValueB(otid, _otsts.isBreakOn);
            // Same clamp and lookup as above, applied to the other piece when only it is in a
            // combo attack.
            if (comboCount <= 1)
            {
                comboCount = 1;
            }
            else if (comboCount >= 4)
            {
                comboCount = 4;
            }
            ComboData.Type comboType = RingCashManager.GetCharaComboType(otid, _otsts.isBreakOn);
            if ((int) GetComboHitSize(comboType, comboCount - 1) != -1)
            {
                otBoundSize = GetComboHitSize(comboType, comboCount - 1);
            }
        }

        // バウンド領域に収まっていたらTRUE
        return NikuMath.ChkHitRect(_mysts.nowpos2, myBoundSize, _otsts.nowpos2, otBoundSize);
    }

    /// <summary>カウンター開始チェック。</summary>
    private bool _ChkCounterStart(int _atkid, int _rcvid, bool _noncounter)
    {
        // A counter starts only if all of these hold: the attacker is on the attacking team, is a
        // player piece, and runs no skill or combo; _noncounter is false; and the receiver has a
        // counter ready.
        if (ChkTeamAtack(_atkid) && ChkCharaPlayer(_atkid) && !ChkSkillExec(_atkid) && !ChkComboExec(_atkid) && !_noncounter && ChkCounterReady(_rcvid))
        {
            return true;
        }
        return false;
    }

    /// <summary>カウンターの中止チェック。</summary>
    private bool _ChkCounterBreak(int _atkid, int _rcvid, bool _remcounter, bool _skillF)
    {
        // A break needs a ready counter and _remcounter. It is then true unless the attacker is
        // running a skill while _skillF is set.
        if (ChkCounterReady(_rcvid) && _remcounter)
        {
            if (!ChkSkillExec(_atkid) || (ChkSkillExec(_atkid) && !_skillF))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary> 動きを止める条件をチェック。</summary>
    /// <returns>止めるときはTRUE</returns>
    private bool CanStopMove(int _atkid, int _rcvid, bool _skillIgnore = false, bool _attackIgnore = false)
    {
        // The conditions are nested. The attacker must be the phase piece (or _attackIgnore is
        // set), have positive speed, run no skill (unless _skillIgnore) and no combo. The
        // receiver's stop ability must be active.
        var atker = G_Ring.ChrList[_atkid];
        var rcver = G_Ring.ChrList[_rcvid];

        var attackType = RingCashManager.GetAttackType(_atkid, atker.isBreakOn);
        bool ret = false;
        if (_atkid == G_Ring.G_PhaseID || _attackIgnore)
        {
            if (atker.getMoveSpd() > 0)
            {
                if (!ChkSkillExec(_atkid) || _skillIgnore)
                {
                    if (!ChkComboExec(_atkid))
                    {
                        if (rcver.isStopAbilityActive)
                        {
                            var stopAbility = rcver.stopAbilityType;

                            bool piercingH = false;
                            // Only two pairings can stop the attacker. A Pierce attack into
                            // JellyBody is checked against the SoltemexBody anti-gimmick, and a
                            // Normal attack into SunaJigoku against SunaJigoku. The attacker is
                            // stopped when it lacks the matching anti-gimmick. Every other pairing
                            // returns false.
                            if (attackType == AttackType.Pierce && stopAbility == AbilityData.Type.JellyBody)
                            {
                                piercingH = !EnableAntiGimmick(_atkid, EnemyTrapData.Type.SoltemexBody);
                            }
                            else if (attackType == AttackType.Normal && stopAbility == AbilityData.Type.SunaJigoku)
                            {
                                piercingH = !EnableAntiGimmick(_atkid, EnemyTrapData.Type.SunaJigoku);
                            }

                            if (piercingH)
                            {
                                ret = true;
                            }
                        }
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>アンチギミックが有効かどうか</summary>
    private bool EnableAntiGimmick(int chrId, EnemyTrapData.Type enemyTrapType)
    {
        bool ret = false;
        //特性を使用できる時はアンチギミックが有効か調べる
        var chr = G_Ring.ChrList[chrId];
        // If abilities are not available, the anti-gimmick is reported as off whatever the piece
        // holds.
        if (chr.isAbilityAvailable())
        {
            bool antiMode = false; // 外部への出力が不要なので捨て
            ret = chr.HasAntiGimmick(enemyTrapType, ref antiMode);
        }
        return ret;
    }

    /// <summary>全ての動いているキャラの摩擦計算をして、座標を更新する</summary>
    private bool _PhaseSmashMoveUpdate()
    {
        bool comboUpdate = false;
        // While G_BossKoAnimeFlag is set, no piece moves and false is returned.
        if (G_BossKoAnimeFlag)
        {
            return false;
        }

        for (int i = 0; i < G_Ring.ChrList.Count; i++)
        {
            if (!G_Ring.ChrList[i].chkUseChara())
                continue;

            if (G_Ring.ChrList[i].chkLeaveChara())
                continue;

            // コンボ中のキャラはスキップする（後処理はコルーチンに任せる）
            if (G_Ring.ChrList[i].chkComboUse())
            {
                // comboUpdate records that at least one piece was skipped for a combo, and it is
                // the method's result.
                comboUpdate = true;
                continue;
            }

            // Speed, then motion state, then position. The position step uses the speed just
            // reduced by friction. The motion step's return value is not used here.
            _UpdateMoveSpeed(i);
            _UpdateMoveMotion(i);
            _UpdateMovePosition(i);
        }

        // ギミックを使用しない時は速度の上限を設定しておく
        if (!GimicManager.Instance.GimicActive)
        {
            // With gimmicks inactive, the phase piece's speed is capped at the first speed table
            // range. The cap is applied after this frame's positions have already moved.
            if (G_Ring.ChrList[G_Ring.G_PhaseID].getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range)
            {
                G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
            }
        }

        return comboUpdate;
    }

    /// <summary>指定キャラの動きを摩擦含めて計算して速度更新する</summary>
    private void _UpdateMoveSpeed(int _chrid, bool _isIgnoreRingFriction = false)
    {
        ChrStatus mysts = G_Ring.ChrList[_chrid];
        // Friction is applied to the converted speed from getMoveSpd2Val, and the result goes back
        // through updateMoveSpd.
        double NowSpeed = G_Ring.ChrList[_chrid].getMoveSpd2Val(0, 0);
        // ヒットストップ中、特殊ダメージ中以外はFrictの計算をする
        if (!(mysts.isInHitStop || mysts.isInExDamage))
        {
            // Normal ring friction replaces the stage's ring friction when the caller asks to
            // ignore it or when _isCanvasGuard holds for this piece.
            if (_isIgnoreRingFriction || _isCanvasGuard(_chrid))
            {
                NowSpeed *= RingCashManager.GetNormalRingFrict();
            }
            else
            {
                NowSpeed *= RingCashManager.GetRingFrict();
            }

            // ギミック無効中はスピードを2倍する
            if (!GimicManager.Instance.GimicActive)
            {
                // Doubling comes after friction. For example, with a friction of 0.98 a speed of
                // 10 becomes 9.8, and 19.6 is passed on.
                NowSpeed *= 2;
            }

            // 速度の設定
            mysts.updateMoveSpd(NowSpeed);
        }
    }

    /// <summary> コマのフレーム更新。 </summary>
    /// <return>モーションの表示更新が必要か否か</return>
    private bool _UpdateMoveMotion(int _chrid)
    {
        ChrStatus mysts = G_Ring.ChrList[_chrid];
        ChrBall chrBall = G_ChrBall[_chrid];

        // A piece still moving or in special damage needs motion updates, so true is returned with
        // no state changed.
        if (mysts.getMoveSpd() > 0 || mysts.isInExDamage)
        {
            return true;
        }

        if (mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
        {
            // A stopped piece showing its attack pattern is returned to wait and its rotation is
            // reset to 0. This is skipped while its death effect is running.
            if (chrBall.G_DeadEffectFlg == false)
            {
                SetCharaPat(_chrid, NIKU_ENUMS.DISPPAT.WAIT);
                chrBall.SetOffsetRotZ(0, false);
                chrBall.SetWaitJump();
                chrBall.PlayEvasionFlagAfterAttack();

            }
        }

        // The phase piece's shot fire is switched off once it is at rest.
        if (_chrid == G_Ring.G_PhaseID)
        {
            chrBall.ShotFireOFF();
        }

        return false;
    }

    /// <summary>指定キャラの位置を速度と角度から計算して設定する</summary>
    /// <param name="_chrid">指定キャラ id</param>
    /// <param name="_mode">計算モード (もろもろ)</param>
    private void _UpdateMovePosition(int _chrid, int _mode = 0)
    {
        ChrStatus mysts = G_Ring.ChrList[_chrid];

        double speed = mysts.getMoveSpd2Val(_mode, 0);
        double direction = mysts.getMoveDir();
        // The offset is computed on every call, but it is added to the position only when the
        // piece is in neither special damage nor hit stop.
        Vector2 MovePos = NikuMath.GetAng2Vect(speed, direction);

        if (mysts.isInExDamage || mysts.isInHitStop)
        {
            // 特殊ダメージ中、ヒットストップ中はMovePositionの計算をしない
        }
        else
        {
            mysts.addNowPos(MovePos);
        }
    }

    /// <summary>コマが止まったかをチェック。</summary>
    /// <returns>止まったときはTRUE</returns>
    private bool _PhaseSmashStopCheck()
    {
        ChrStatus mysts;
        ChrBall chrBall;
        mysts = G_Ring.ChrList[G_Ring.G_PhaseID];
        chrBall = G_ChrBall[G_Ring.G_PhaseID];

        // The end of movement normally comes from ChkMoveEnd. During a MongolBomber skill of the
        // phase piece, the bullet check can also end it.
        bool aIsMoveEnd = ChkMoveEnd();
        if ((G_SkillType1 == SpecialData.Type.MongolBomber) && ChkSkillExec(G_Ring.G_PhaseID))
        {
            if (_MongolBomberBulletMoveCheck())
            {
                aIsMoveEnd = true;
            }
        }

        // Shot fire is cleared as soon as the phase piece's speed is zero or below.
        if (mysts.getMoveSpd() <= 0 && chrBall.ChkShotFire())
        {
            chrBall.ShotFireOFF();
        }
        // Bottom fire stays on during a skill even at zero speed.
        if (!ChkSkillExec(G_Ring.G_PhaseID) && mysts.getMoveSpd() <= 0 && chrBall.ChkBottomFire())
        {
            chrBall.BottomFireOFF();
        }
        return aIsMoveEnd;
    }

    private void _ChkOverlapClear(ChrStatus _mysts, ChrStatus _otsts)
    {
        int myid = _mysts.getChrid();
        int otid = _otsts.getChrid();

        // スマ中の味友同士は補正なし(味方大ダッシュ補正) 味方の押しやり黙殺
        if (ChkTeamFriend(myid, otid))
        {
            // Teammates pass through each other without correction while the phase piece among
            // them moves at speed 5 or more.
            if ((myid == G_Ring.G_PhaseID && _mysts.getMoveSpd() >= 5) ||
                (otid == G_Ring.G_PhaseID && _otsts.getMoveSpd() >= 5))
            {
                return;
            }
        }

        // コンボ中は補正なし
        if (_mysts.chkComboUse() || _otsts.chkComboUse())
        {
            return;
        }

        // カウンター中同士は補正なし
        if ((ChkCounterExec(myid) && ChkSkillExec(otid)) ||
            (ChkCounterExec(otid) && ChkSkillExec(myid)))
        {
            return;
        }

        // 静止している敵同士が重なる場合は何もしない
        if (_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() == 0)
        {
            return;
        }

        // どちらかが回避中の場合は何もしない
        if (_mysts.IsInEvasion || _otsts.IsInEvasion)
        {
            return;
        }

        // 味方か敵が貫通であり、且つプレイヤー仲間同士ではない
        if ((ChkTeamAtack(myid) && RingCashManager.GetAttackType(myid, _mysts.isBreakOn) == AttackType.Pierce) ||
             (ChkTeamAtack(otid) && RingCashManager.GetAttackType(otid, _otsts.isBreakOn) == AttackType.Pierce))
        {
            // カウンターじゃない時だけ減速する
            if (!_ChkCounterHit(myid, otid) || ChkSkillExec(G_Ring.G_PhaseID))
            {
                // phaseID が入ってないときは -1
                int phaseExists = -1;
                // phaseExists holds the other piece when one of the pair is the phase piece. The
                // pierce slow-down then applies only if HitManager has no hit recorded between
                // them.
                if (myid == G_Ring.G_PhaseID)
                {
                    phaseExists = otid;
                }
                else if (otid == G_Ring.G_PhaseID)
                {
                    phaseExists = myid;
                }

                if (phaseExists != -1 && !HitManager.chkHit(G_Ring.G_PhaseID, phaseExists))
                {
                    float NowSpeed = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getMoveSpd();
                    float PierceDown = StageDataManager.Instance.GetPierceDecelerationRate();
                    NowSpeed = NowSpeed * PierceDown;
                    G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(NowSpeed);
                }
                // The pierce branch returns even when nothing is slowed, so piercing pairs are not
                // pushed apart here.
                return;
            }
        }

        // バウンドの場合
        float ryoX = 0;
        float ryoY = 0;
        // watch is the piece that gets repositioned. move is the one left where it is.
        int watch = -1;
        int move = -1;

        // 味方が重なる場合
        if (ChkTeamFriend(myid, otid))
        {
            // 貫通で突進中か止まっている方を調整させる
            if (myid == G_Ring.G_PhaseID && _mysts.getMoveSpd() <= 5)
            {
                // Between teammates, a phase piece at speed 5 or less stays and the other is
                // pushed. Otherwise the faster piece stays and the slower one is pushed. With
                // equal speeds both stay -1 and nothing is corrected.
                move = myid;
                watch = otid;
            }
            else if (_otsts.getChrid() == G_Ring.G_PhaseID && _otsts.getMoveSpd() <= 5)
            {
                move = otid;
                watch = myid;
            }
            // それ以外で速度の大きさを調べて移動させる
            else if (_mysts.getMoveSpd() > _otsts.getMoveSpd())
            {
                move = myid;
                watch = otid;
            }
            else if (_otsts.getMoveSpd() > _mysts.getMoveSpd())
            {
                move = otid;
                watch = myid;
            }

            // 天王がいたら、天王を動かす
            if (watch == G_Ring.GetBossSlotL())
            {
                // If the piece chosen to be pushed is in the GetBossSlotL slot, the roles swap:
                // that slot stays and the other piece is pushed.
                int swapId = watch;
                int swapId2 = move;
                move = swapId;
                watch = swapId2;
            }

            // 重ね位置の補正
            if (watch != -1 && move != -1)
            {
                float zOldPos = G_Ring.ChrList[watch].nowpos.z;
                // The pushed piece is placed away from the other at a distance equal to the sum of
                // both sizeH values. Its z is kept.
                Vector2 WatchPos = NikuMath.GetFarPos(G_Ring.ChrList[watch].nowpos, G_Ring.ChrList[move].nowpos,
                    G_Ring.ChrList[watch].sizeH + G_Ring.ChrList[move].sizeH);
                G_Ring.ChrList[watch].setNowPos(new Vector3(WatchPos.x, WatchPos.y, zOldPos));
            }
        }
        // 味方以外の敵
        else
        {
            // 重なったコマを移動させる 動く方を調整させる
            if (_mysts.getMoveSpd() != 0 && _otsts.getMoveSpd() == 0)
            {
                // If exactly one piece is moving, the moving piece is pushed back. If both move,
                // the piece on the phase piece's team is pushed. For example, with both moving and
                // myid a teammate of the phase piece, myid is pushed.
                watch = myid; move = otid;
            }
            else if (_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() != 0)
            {
                watch = otid; move = myid;
            }
            else if (ChkTeamFriend(myid, G_Ring.G_PhaseID))
            {
                watch = myid; move = otid;
            }
            else
            {
                watch = otid; move = myid;
            }

            // 天王がいたら、天王を動かす
            if (watch == G_Ring.GetBossSlotL())
            {
                int swapid = watch, swapid2 = move;
                move = swapid; watch = swapid2;
            }

            if (watch != -1 && move != -1)
            {
                Vector3 OldPos = G_Ring.ChrList[watch].nowpos;
                // GetBackPosBall writes the pushed piece's new x and y into ryoX and ryoY. Its z
                // is kept from OldPos.
                GetBackPosBall(G_Ring.ChrList[watch], G_Ring.ChrList[move], ref ryoX, ref ryoY);

                G_Ring.ChrList[watch].setNowPos(new Vector3(ryoX, ryoY, OldPos.z));
            }

            // When the phase piece is in the pair and has no hit recorded with the other, its
            // speed is scaled by the reflection deceleration rate. For example, 12 at a rate of
            // 0.5 becomes 6.
            if (myid == G_Ring.G_PhaseID || otid == G_Ring.G_PhaseID)
            {
                // ヒット中は減速しない
                if (!HitManager.chkHit(G_Ring.G_PhaseID, (myid == G_Ring.G_PhaseID ? otid : myid)))
                {
                    float NowSpeed = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getMoveSpd();
                    float ReflectionDown = StageDataManager.Instance.GetReflectionDecelerationRate();
                    NowSpeed = NowSpeed * ReflectionDown;
                    G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(NowSpeed);
                }
            }
        }
    }

    private bool _ChkCounterHit(int _myid, int _otid)
    {
        // A counter hit is possible only when the phase piece is one of the pair.
        if (_myid != G_Ring.G_PhaseID && _otid != G_Ring.G_PhaseID)
        {
            return false;
        }

        int chrIdPhase;
        int chrIdTarget;

        if (_myid == G_Ring.G_PhaseID)
        {
            chrIdPhase = _myid;
            chrIdTarget =_otid;
        }
        else
        {
            chrIdPhase = _otid;
            chrIdTarget = _myid;
        }

        bool anti = false;
        // An anti-gimmick against Counter makes _ChkCounterStart refuse. The anti out value is
        // discarded.
        bool noncounter = _isAntiGimmick(chrIdPhase, EnemyTrapData.Type.Counter, ref anti, true);

        if (_ChkCounterStart(chrIdPhase, chrIdTarget, noncounter))
        {
            return true;        // 相手（敵）がカウンターか
        }
        return false;
    }


    // -------------------------------------------------------------------------
    #region ec. エスケープキャラ座標待機
    public bool CheckEscapeChara()
    {
        // Only slots 0 to 3 are scanned for the escape flag.
        for (int i = 0; i < 4; i++)
        {
            if (G_Ring.ChrList[i].chkStatusFlag(ChrStatus.CHR_USESTS_ESCAPE))
            {
                return true;
            }
        }
        return false;
    }


    private System.Collections.IEnumerator WaitEscapeChara()
    {
        // Waits at most 300 fixed updates, then ends even if a piece is still escaping.
        int loopCnt = 300;
        // 規定回数を超えたらウェイトを解除
        while (CheckEscapeChara() && loopCnt-- > 0)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    #endregion

    #region dc. 対象キャラダメージ処理
    public void SetSuicideAttackDamage(Vector2 _bombPos, int _bombRank,int _bombDamage)
    {
        // The explosion effect plays at once, and the damage follows in a coroutine.
        _ExplosionEffect(_bombPos, _bombRank);
        StartCoroutine(_SuicideAttackDamageCoroutine(_bombPos, _bombRank,_bombDamage));
    }

    private IEnumerator _SuicideAttackDamageCoroutine(Vector2 _bombPos, int _bombRank, int _bombDamage)
    { 
        // １秒待機
        yield return this.WaitForFixedSeconds(1);
        // The blast radius comes from the rank. A piece is hit when its centre lies within its
        // sizeH plus that radius; for example, sizeH 30 and area 100 reach 130 units.
        float tmpArea = StageDataManager.Instance.GetBomberArea(_bombRank);
        for (int i = 0; i < 4; i++)
        {
            ChrStatus chrStatus = G_Ring.ChrList[i];
            if ((chrStatus.nowpos2 - _bombPos).magnitude > chrStatus.sizeH + tmpArea)
            {
                continue;
            }
            // A piece with anti-explosion takes no damage and gets its direction set instead.
            if (HasAnitSuicideAttack(chrStatus.chrid))
            {
                continue;
            }
            
            // UpdateDmage receives -1 as the attacker id. Its result, truncated to int, is the
            // number shown by SetHitDmagePos.
            int Damage = (int)UpdateDmage(i, - 1, _bombDamage, true, 1, 0, 0, NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);
            G_ChrBall[i].SetKnockBack();
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, chrStatus.nowpos.x, chrStatus.nowpos.y, 0.5f, 0, 0, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
            SetHitDmagePos(i, -1, Damage, false, false, true);
        }
    }

    /// <summary>爆弾特攻からの有利攻撃が発動しているかどうかの判定</summary>
    private bool HasAnitSuicideAttack(int _chrid)
    {
        if (IsAntiExplosion(_chrid))
        {
            // The direction is set inside the check itself, so just calling this method has that
            // side effect.
            AntiExplosionDirection(_chrid);
            return true;
        }
        return false;
    }

    /// <summary> 自爆特攻の処理(爆弾カウント更新) </summary>
    public void UpdateSuicideAttack(int _chrId)
    {
        // The count changes only for a bomb-holding piece that is not escaping, has a positive
        // count and is not stopped.
        ChrStatus chrStatus = G_Ring.ChrList[_chrId];
        ChrBall chrBall = G_ChrBall[_chrId];

        // 自爆特攻中以外では何もしない
        if (!chrStatus.chkStatusFlag(ChrStatus.CHR_USESTS_HAVEBOMB_STS))
        {
            return;
        }

        // 脱出演出中では何もしない
        if (chrStatus.chkStatusFlag(ChrStatus.CHR_USESTS_ESCAPE))
        {
            return;
        }

        //爆弾カウントが最小値の場合は、爆弾カウント更新無し
        if ((int)chrStatus.BombCount <= 0)
        {
            return;
        }

        // 居無しは移動終了時に処理する
        if (ChkCharaStop(_chrId))
        {
            return;
        }
        chrStatus.UpdateBomberCount();

        // The ball's displayed count is refreshed from the value after UpdateBomberCount.
        chrBall.SetSuicideBombCount((int)chrStatus.BombCount);
    }
    
    /// <summary> 脱出全爆発の処理(コマフェードアウト) </summary>
    public void StartSuicideAttack(int _chrId)
    {
        // An escape starts only for a bomb-holding piece whose count is zero or below and that is
        // not stopped.
        ChrStatus chrStatus = G_Ring.ChrList[_chrId];
        // 自爆特攻中以外では何もしない
        if (!chrStatus.chkStatusFlag(ChrStatus.CHR_USESTS_HAVEBOMB_STS))
        {
            return;
        }
        //爆弾のカウント量が０になったら
        if ((int)chrStatus.BombCount > 0)
        {
            return;
        }
        // 居無しは移動終了時に処理する
        if (ChkCharaStop(_chrId))
        {
            return;
        }
        // ESCAPE and DEAD are set before the coroutine starts, so SucideBombMain's wait loop sees
        // the piece as escaping at once.
        chrStatus.setStatusFlag((ChrStatus.CHR_USESTS_ESCAPE | ChrStatus.CHR_USESTS_DEAD));
        StartCoroutine(SucideCharEscapeAnime(_chrId));
    }
    #endregion

    /// <summary>脱出爆発用コマ演出（爆弾出して、コマが飛ぶ） </summary>
    private System.Collections.IEnumerator SucideCharEscapeAnime(int _chrId)
    {
        ChrStatus chrStatus = G_Ring.ChrList[_chrId];
        ChrBall chrBall = G_ChrBall[_chrId];

        // 目パチ中のアニメを待機
        yield return StartCoroutine(chrBall.WaitForConfReady());

        chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        yield return this.WaitForFixedSeconds(1);

        //【爆弾非表示】爆弾のブレアニメを解除する
        chrBall.ClrBombObject();

        // 爆弾出現
        float realCharaScale = RingCashManager.GetCharaSize(_chrId) * 0.7f;//爆弾を出す時の大きさは７割
        // The bomb is placed at the piece's position at 70% of its chara size, with rank and
        // damage read from stage data for this slot.
        RingBombManager.Instance.SetBomb(chrStatus.nowpos2, realCharaScale,
            StageDataManager.Instance.GetBomberRank(_chrId), StageDataManager.Instance.GetBomberDamage(_chrId));
        yield return this.WaitForFixedSeconds(0.08f);

        yield return this.WaitForFixedSeconds(0.5f);

        Vector3 startPos = chrStatus.nowpos;
        // The escape target lies ARROW_LX3 away horizontally. Pieces at x of 0 or more go left,
        // the rest go right.
        Vector3 endPos = startPos + Vector3.right * (startPos.x >= 0 ? -ARROW_LX3 : +ARROW_LX3);
        Vector2 EscapeOffsetPos = Vector2.up * 500;
        // コマが落ちる
        yield return
            StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>
           {
               // Over 0.15 seconds the piece sinks by up to 16 units and squashes vertically to
               // 75%.
               chrStatus.setNowPos(startPos - Vector3.up * NikuMath.LerpWave(0, 16.0f, _t, NikuMath.EASINGWAVE.LinearWave));
               chrBall.SetBodyScale(new Vector2(1, NikuMath.LerpWave(1, 0.75f, _t, NikuMath.EASINGWAVE.LinearWave)));
           }, 0.15f));


        // コマが飛ぶ
        yield return
            StartCoroutine(NORVIRIX.Fade.FloatFade((float _t)=>
           {
               // Over 0.4 seconds it moves toward endPos with QuadIn easing, while a SinWave
               // offset of up to PHANTOM_JUMP_MOVE lifts it.
               chrStatus.setNowPos(NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.QuadIn));
               float jumpHeight = NikuMath.LerpWave(0, PHANTOM_JUMP_MOVE, _t, NikuMath.EASINGWAVE.SinWave);
               // コマの位置
               chrBall.SetOffsetPos(Vector3.up * jumpHeight);
           }, 0.4f));

        // コマの描画ＯＦＦ
        SetCharaDispOFF(_chrId);

        // After hiding, the position and offset are reset to zero, and then the bomb and escape
        // flags are cleared.
        chrStatus.setNowPos(Vector3.zero);
        chrBall.SetOffsetPos(Vector2.zero);

        // オペレーションＯＦＦ
        chrStatus.clrStatusFlag((ChrStatus.CHR_USESTS_ESCAPE | ChrStatus.CHR_USESTS_HAVEBOMB_STS));

        // コマガ居ない
        chrStatus.setStatusFlag((ulong)E_ChrStatus.NonChara);
    }

    /// <summary> 脱出爆発エフェクトの再生</summary>
    private void _ExplosionEffect(Vector2 _pos, int _rank)
    {
        // 爆発ランク別爆弾エフェクト再生 エフェクトID=21 22 23 24
        _rank = Mathf.Clamp(_rank, 1, 4) - 1;
        // The rank is clamped to 1..4 and made zero-based to pick one of four BOMBEFFECT objects.
        // For example, rank 7 selects BOMBEFFECT01 + 3.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        GameObject obj = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.BOMBEFFECT01 + _rank), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (obj == null)
        {
            return;
        }
        // The effect is parented under ParticleEffect with its transform reset, then positioned at
        // _pos and moved to the same layer.
        obj.transform.parent = ParticleEffect.Instance.gameObject.transform;
        obj.transform.Identify();
        obj.transform.localPosition = _pos;
        NGUITools.SetLayer(obj, ParticleEffect.Instance.gameObject.layer);
        obj.transform.gameObject.SetActive(true);
        // 5秒で勝手に削除されるように
        Destroy(obj, 5.0f);
    }

    private System.Collections.IEnumerator SucideBombMain(int _nextsts)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // EndSP runs one fixed update after the coroutine starts, before any bomb processing.
        EndSP();
        if (GimicManager.Instance.GimicActive)
        {
            // Slots 4 to 19 are processed. Counts advance only on a player's turn, but escapes
            // start on any turn for pieces whose count has already reached zero.
            for (int id = 4; id < 20; id++)
            {
                // プレイヤーのターンの時だけ爆弾カウント更新
                if (ChkCharaPlayer(G_Ring.G_PhaseID))
                {
                    UpdateSuicideAttack(id);
                }
                StartSuicideAttack(id);
            }
        }
        // 脱出中のコマが居なくなるまで待つ
        int loopcnt = 300;
        int chrId = 4;
        // The outer loop repeats while the inner scan finds an escaping piece, because breaking
        // leaves chrId below 20. Each repeat waits one fixed update, for up to 300 passes.
        while (loopcnt-- > 0 && chrId < 20)
        {
            for (chrId = 4; chrId < 20; chrId++)
            {
                if (G_Ring.ChrList[chrId].chkStatusFlag(ChrStatus.CHR_USESTS_ESCAPE))
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                    break;
                }
            }
        }

        // 爆発用爆弾アニメ待機
        if (!RingBombManager.Instance.ChkBombReady())
        {
            // If no bomb is ready, the phase advances immediately and no explosion runs.
            G_PhaseSub = _nextsts;
            yield break;
        }
        yield return this.StartCoroutine(RingBombManager.Instance.WaitBombAnimeEnd());

        yield return this.WaitForFixedSeconds(0.5f);

        // The bomb explodes after its animation ends and a half-second pause, followed by a
        // two-second wait.
        RingBombManager.Instance.ExplordBomb();
        yield return this.WaitForFixedSeconds(2);
        // ＨＰバースライドアウト
        _KickAllHpBarAnm();

        // バーが居なくなるまで待機
        loopcnt = 300;
        // Waits up to 300 fixed updates for every HP bar animation to finish.
        while (loopcnt-- > 0 && !_ChkAllHpBarAnm())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ワープ中のキャラクター待機
        yield return this.StartCoroutine(WaitEscapeChara());

        // 先に進め
        G_PhaseSub = _nextsts;
    }
}
