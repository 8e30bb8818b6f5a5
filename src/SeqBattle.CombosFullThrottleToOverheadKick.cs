/*
 * Runs the combo attacks of a battle: one routine starts the combo, the other routines resolve its
 * hits. Player start methods call setComboDataUse, raise the used count and switch the ball into
 * the combo mode. Enemy start methods set the CHR_USESTS_SPABLON flag instead, and some also set a
 * display pattern. Hit routines share one order: GetComboDmage, hit effect, a HitManager record,
 * the damage update, SetHitDmagePos, and often knockback. State is shared through G_Ring.ChrList,
 * G_ChrBall and the HitManager pair records, and the dive kick's movement fills G_SortIdWork
 * before reading it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Niku.Models.Data;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region コンボ

    #region フルスロットル

    // フルスロットル物理攻撃
    public void _PowerVacuumHitCheck(int _atkid, int _hitid)
    {
        int tmpDmg = 0;
        var tmpStatus = G_Ring.ChrList[_atkid];
        var hitStatus = G_Ring.ChrList[_hitid];
        // Non-targets and characters running a counter take nothing, and no effect, sound or hit
        // record is made for them.
        if (!hitStatus.isTargetChr())
        {
            return;
        }
        if (hitStatus.isInCounterExe)
        {
            return;
        }
        var tmpNoEff = false;
        // This is one of the callers that pass true as the last argument of GetComboDmage;
        // tmpNoEff comes back set when the hit should show as having no effect.
        tmpDmg = (int)GetComboDmage(_atkid, _hitid, ref tmpNoEff, true);
        SetComboHitSelectEffect(_atkid, _hitid, hitStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, tmpNoEff, hitStatus, 0);
        HitManager.setHit(_atkid, _hitid, hitStatus.nowpos2);
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        hitStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
        // Damage is run through COMBO_UpdateDamageWithAddStatus after the effect and sound, so the
        // number shown on the next line is the adjusted one.
        tmpDmg = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, tmpDmg);

        //ダメージ表示
        //被弾キャラ、与ダメカウント、死亡時加点無し
        SetHitDmagePos(_hitid, _atkid, tmpDmg);
        // Knockback here is unconditional once the early checks pass; there is no ChkCounterExec
        // gate as in the moving apply-hit routines.
        hitStatus.chrBall.SetKnockBack();
    }

    // フルスロットルに移行
    public bool ComboFullThrottleStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboFullThrottleStart(_myid, _combo_type);
    }

    /// <summary>
    /// Always returns true: it consumes the combo data, counts the use, then puts the ball into
    /// Full Throttle mode, in that order.
    /// </summary>
    private bool _ComboFullThrottleStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_FullThrottle();
        return true;
    }

    public void EnemyComboFullThrottleStart(int tmpmyid)
    {
        _EnemyComboFullThrottleStart(tmpmyid);
    }

    /// <summary>
    /// Enemy version: no combo data is consumed and the use count is not raised; only the SPABLON
    /// flag is set before the mode switch.
    /// </summary>
    private void _EnemyComboFullThrottleStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[tmpmyid].SetCombo_FullThrottle();
    }

    // フルスロットル物理攻撃（移動しながら）
    public void _FullThrottle_CheckHit(ChrStatus atkStatus, Vector2 bulletPos)
    {
        // bulletPos is an offset from the attacker, so the test point moves with the attacker each
        // call.
        Vector2 bulletHitEffectPoint = atkStatus.nowpos2 + bulletPos;
        int tmpChrId;

        // Scans character ids 0 to 19 of G_Ring.ChrList; there is no HitManager.chkHit test, so a
        // target inside range takes a hit on every call.
        for (tmpChrId = 0; tmpChrId < 20; tmpChrId++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[tmpChrId];

            if (!rcvStatus.isTargetChr())
            {
                continue;
            }

            double distance = Vector2.Distance(rcvStatus.nowpos2, bulletHitEffectPoint);
            // Hit when the distance is within the target's sizeH plus 40. Example: sizeH 30 and
            // distance 65 gives 65 - 70 = -5, so it hits; distance 75 gives +5 and misses.
            double tmpAns = distance - (rcvStatus.sizeH + 40);

            if (0 >= tmpAns)
            {
                _FullThrottle_ApplyHit(atkStatus, rcvStatus);
            }
        }
    }

    /// <summary>
    /// Applies one Full Throttle hit to an already chosen target; the caller has done the range
    /// test.
    /// </summary>
    public void _FullThrottle_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_51);

        bool noEffectFlag = false;
        // Passes false as the last argument, unlike the standing hit routines that pass true.
        int tmpDmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref noEffectFlag, false);

        SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, noEffectFlag, rcvStatus);

        // The electric effect runs as a coroutine on the target's ball, started from this
        // component, with 1f as its argument.
        StartCoroutine(rcvStatus.chrBall._FullThrottle_ElectricEffect(1f));

        HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
        // The adjusted damage is kept apart from tmpDmg so that the displayed value is the one
        // returned here.
        var damageDone = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, tmpDmg);

        SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageDone);
        // Knockback here needs the target alive and ChkCounterExec to return false. Branch Tusk
        // uses the same counter condition.
        if (rcvStatus.isEnemyAlive)
        {
            if (!ChkCounterExec(rcvStatus.chrid))
            {
                rcvStatus.chrBall.SetKnockBack();
            }
        }
    }
    #endregion


    #region デスクロス

    // デスクロスに移行
    public bool ComboDeathCrossStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboDeathCrossStart(_myId, _comboType);
    }

    /// <summary>
    /// Same three steps as the other player starts, with the ball switched to Death Cross; always
    /// returns true.
    /// </summary>
    private bool _ComboDeathCrossStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_DeathCross();
        return true;
    }

    public void EnemyComboDeathCrossStart(int _myId)
    {
        _EnemyComboDeathCrossStart(_myId);
    }

    /// <summary>
    /// Enemy start: only the SPABLON flag and the ball mode are set.
    /// </summary>
    private void _EnemyComboDeathCrossStart(int _myId)
    {
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_DeathCross();
    }

    // デスクロス物理攻撃
    public void DeathCrossAttack_Hit(int _atkID, int _hitID)
    {
        // An id of -1 means no target was found and the call does nothing.
        if (-1 == _hitID)
        {
            return;
        }

        int tmpDmg = 0;
        var tmpStatus = G_Ring.ChrList[_atkID];
        var hitStatus = G_Ring.ChrList[_hitID];
        if (!hitStatus.isTargetChr())
        {
            return;
        }
        if (hitStatus.isInCounterExe)
        {
            return;
        }

        var tmpNoEff = false;
        tmpDmg = (int)GetComboDmage(_atkID, _hitID, ref tmpNoEff, false);   // カウンター分減らさない
        SetComboHitEffect(_atkID, _hitID, hitStatus.nowpos2, false);
        // Uses the 3D nowpos cast to Vector2 for the hit record, while the effect above uses
        // nowpos2.
        HitManager.setHit(_atkID, _hitID, (Vector2)hitStatus.nowpos);
        SoundManagerUI.Instance.PlaySE(SeId.SE_40);
        tmpStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
        tmpDmg = (int)COMBO_UpdateDamageWithAddStatus(_hitID, _atkID, tmpDmg);
        //ダメージ表示
        //被弾キャラ、与ダメカウント、死亡時加点無し
        SetHitDmagePos(_hitID, _atkID, tmpDmg);
        // Knockback always follows a hit that got past the isInCounterExe return; there is no
        // ChkCounterExec check here.
        hitStatus.chrBall.SetKnockBack();
    }
    #endregion


    #region リバースタスク

    // リバースタスクに移行
    public bool ComboBranchTuskStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboBranchTuskStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Branch Tusk mode on the ball, and returns true.
    /// </summary>
    private bool _ComboBranchTuskStart(int _myid, ComboData.Type _combo_type)
    {

        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_BranchTusk();
        return true;
    }

    public void EnemyComboBranchTuskStart(int tmpmyid)
    {
        _EnemyComboBranchTuskStart(tmpmyid);
    }

    private void _EnemyComboBranchTuskStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        // Besides the SPABLON flag, the enemy is set to the ATACK display pattern before the mode
        // switch.
        G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        G_ChrBall[tmpmyid].SetCombo_BranchTusk();
    }

    /// <summary>
    /// Checks the main line of the attack: each enemy that GetAllEnemyInfoInLineArea finds in the
    /// length by width strip from mainStartPos along direction takes a hit.
    /// </summary>
    public void _BranchTusk_MainCheckHit(ChrStatus atkStatus, Vector2 mainStartPos, Vector2 direction, float length, float width)
    {
        // There is no HitManager.chkHit filter here, so an enemy still in the strip on a later
        // call is hit again.
        var allEnemyList = GetAllEnemyInfoInLineArea(atkStatus, mainStartPos, length, width, direction);
        allEnemyList.ForEach((_info) =>
        {
            _BranchTusk_ApplyHit(atkStatus, _info.RcvStatus, direction);
        });
    }

    /// <summary>
    /// Same as the main check, but starting from a branch point; an enemy inside both strips in the
    /// same frame is hit by each call.
    /// </summary>
    public void _BranchTusk_BranchCheckHit(ChrStatus atkStatus, Vector2 branchStartPos, Vector2 direction, float length, float width)
    {
        var allEnemyList = GetAllEnemyInfoInLineArea(atkStatus, branchStartPos, length, width, direction);

        allEnemyList.ForEach((_info) =>
        {
            _BranchTusk_ApplyHit(atkStatus, _info.RcvStatus, direction);
        });
    }

    /// <summary>
    /// Applies one Branch Tusk hit; the sound is played first, then the damage, effects, record and
    /// knockback follow.
    /// </summary>
    public void _BranchTusk_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 direction)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_27);

        bool noEffectFlag = false;  // 無効にする場合はtrue
        int tmpDmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref noEffectFlag, false);

        SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, noEffectFlag, rcvStatus);

        // The onomatopoeia effect is placed sizeH away from the target's center along direction
        // turned by KMO_TURN_ROT, so it grows with the target's size.
        Vector2 hitPos = rcvStatus.nowpos2 + ((Vector2)(Vector2Extensions.GetRotated(direction, KMO_TURN_ROT) * rcvStatus.sizeH));
        const HitEffect.HIT_REGIST_MODE HIT_EFFECT_REGIST_MODE = HitEffect.HIT_REGIST_MODE.COMMON;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, hitPos.x, hitPos.y, 0.55f, 0f, 0f, 1f, 1f, HIT_EFFECT_REGIST_MODE);

        HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
        var damageDone = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, (int)tmpDmg);

        //ダメージ表示
        //被弾キャラ、与ダメカウント、死亡時加点無し
        SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageDone);
        // Knockback is skipped when ChkCounterExec returns true, as in Full Throttle's
        // apply-hit.
        if (rcvStatus.isEnemyAlive && !ChkCounterExec(rcvStatus.chrid))
        {
            rcvStatus.chrBall.SetKnockBack();
        }
    }
    #endregion

    #region テイクードロップキック改

    /// <summary>
    /// Dive-kick rush step: the distance moved per movement update and also the speed taken off per
    /// update.
    /// </summary>
    const float RUSH_SPEED = 41.25f;

    // テイクードロップキック２（改）に移行
    public bool ComboTeikuuDropKick2Start(int _myId, ComboData.Type _comboType)
    {
        return _ComboTeikuuDropKick2Start(_myId, _comboType);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets the dive kick mode on the ball, and returns true;
    /// this combo has no enemy start here.
    /// </summary>
    private bool _ComboTeikuuDropKick2Start(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_TeikuuDropKick2();
        return true;
    }

    // 移動処理
    public bool TeikuuDropKick2_Movement_Inner(ChrBall.TeikuuDropKick2Info execInfo)
    {
        // Order matters: move first, then build the distance list from last positions, then
        // resolve bounces against it, then the size and wall checks, and the angle last so it
        // matches the final direction.
        _TeikuuDropKick2_PhaseSmashMoveUpdate(execInfo);

        //重なりを保存する
        _TeikuuDropKick2_Movement_CreateBoundCheckList(execInfo);

        //反射予測
        _TeikuuDropKick2_Movement_BoundCheck(execInfo);

        //体格差チェック
        _ChkBoundExObj(execInfo.myStatus, false);

        //外壁
        _ChkBoundWallEffectiveFriendAttack(execInfo.myStatus, false);

        // The return value is true while speed remains. Example: a speed of 100 becomes 58.75,
        // then 17.5, then 0, so the third update returns false unless a bounce changed the speed.
        _TeikuuDropKick2_UpdateBallAngle(execInfo);

        //玉転が移動してるかをかえす
        return 0 < execInfo.myStatus.getMoveSpd();
    }

    /// <summary>
    /// The ball is turned to the move direction plus 90 degrees.
    /// </summary>
    private void _TeikuuDropKick2_UpdateBallAngle(ChrBall.TeikuuDropKick2Info execInfo)
    {
        execInfo.myBall.SetOffsetRotZ((float)(execInfo.myStatus.getMoveDir() + 90.0), false);
    }

    // フェーズスマッシュM時の移動量更新
    private void _TeikuuDropKick2_PhaseSmashMoveUpdate(ChrBall.TeikuuDropKick2Info execInfo)
    {
        // While the boss KO animation flag is set, or during hit stop, neither speed nor position
        // changes.
        if (SeqBattle.Instance.G_BossKoAnimeFlag)
        {
            return;
        }

        if (execInfo.myStatus.isInHitStop)    // ヒットストップ中
        {
            return;
        }

        double spd;
        Vector2 updatePos;
        // Speed is lowered by RUSH_SPEED and clamped at zero, so it can never go negative.
        spd = execInfo.myStatus.getMoveSpd() - RUSH_SPEED;
        spd = (0 > spd) ? 0 : spd;
        execInfo.myStatus.setMoveSpd(spd);
        // The position still moves by the full RUSH_SPEED along the current direction, even on the
        // update where the speed reaches zero.
        updatePos = NikuMath.GetAng2Vect(RUSH_SPEED, execInfo.myStatus.getMoveDir());
        execInfo.myStatus.addNowPos(updatePos);
    }

    // 重なり処理の判定を保存（テバサキ2）
    private void _TeikuuDropKick2_Movement_CreateBoundCheckList(ChrBall.TeikuuDropKick2Info execInfo)
    {
        // G_SortIdWork is shared work storage: it is cleared and refilled every update, and the
        // bound check reads it right after.
        G_SortIdWork.Clear();

        foreach (var changeStatus in G_Ring.ChrList)
        {
            if (_ChkNonTargetChara(changeStatus))   //  死んでいるといけない
            {
                continue;
            }

            // The distance is measured between last positions, not current ones.
            double dist = NikuMath.GetPoint2Dist(execInfo.myStatus.getLastPos2(), changeStatus.getLastPos2());
            G_SortIdWork.Add(new NikuValueSort(changeStatus.getChrid(), (float)dist));
        }
        // Sorting with NikuValueSort's own ordering sets the order in which the bound check
        // handles characters.
        G_SortIdWork.Sort();
    }

    // 判定処理（テバサキ2）
    private void _TeikuuDropKick2_Movement_BoundCheck(ChrBall.TeikuuDropKick2Info execInfo)
    {
        // Characters are handled in the sorted order, and each one can change this character's
        // direction before the next one is checked.
        foreach (NikuValueSort key in G_SortIdWork)
        {
            var changeChrId = key.BallID;
            var changeStatus = G_Ring.ChrList[changeChrId];
            var changeBall = changeStatus.chrBall;

            // Characters that are not targets, or that _ChkCounterPass lets through, are skipped
            // without any change to their hit records.
            if (_ChkNonTargetChara(changeStatus) || _ChkCounterPass(execInfo.myChrId, changeChrId))
            {
                continue;
            }

            // When they do not overlap, both directed hit records are cleared, so the next overlap
            // counts as a new contact.
            if (!_ChkBoundHit(execInfo.myStatus, changeStatus))
            {
                HitManager.clrHit(execInfo.myChrId, changeChrId);
                HitManager.clrHit(changeChrId, execInfo.myChrId);
            }
            else
            {
                // An existing record means this overlap was already handled, so each contact
                // bounces and hurts only once until the two separate.
                if (HitManager.chkHit(execInfo.myChrId, changeChrId))
                {
                    continue;
                }

                _MuscleRollingChkOverlapClear(execInfo.myStatus, changeStatus, execInfo.myChrId);

                // ChkReflectForceBound rewrites these copies by ref; only the target's speed is
                // written back below, and the attacker takes only the new direction.
                var tmpMySpd = execInfo.myStatus.getMoveSpd();
                var tmpMyDi = execInfo.myStatus.getMoveDir();
                var tmpMyAfterDi = tmpMyDi;
                //ボムキックチップ用
                var tmpTarSpd = changeStatus.getMoveSpd();
                var tmpTarDi = changeStatus.getMoveDir();
                var tmptarAfterDi = tmpTarDi;

                //反射処理
                ChkReflectForceBound(execInfo.myChrId, changeChrId, execInfo.myStatus, changeStatus, ref tmpMySpd, ref tmpMyDi, ref tmpTarSpd, ref tmpTarDi);

                // Damage only applies to an enemy team member that is not already in knockback;
                // allies and knocked-back targets still bounce and get hit records.
                if (!changeStatus.isInKnockback)
                {
                    if (ChkTeamEnemy(execInfo.myChrId, changeChrId))
                    {
                        _TeikuuDropKick2_Hit(execInfo.myChrId, changeChrId);
                    }
                }

                // Records are set in both directions, matching the two clears above, so neither
                // side reacts to this contact again while they stay overlapped.
                HitManager.setHit(execInfo.myChrId, changeChrId, execInfo.myStatus.nowpos2);
                HitManager.setHit(changeChrId, execInfo.myChrId, execInfo.myStatus.nowpos2);

                changeStatus.setMoveSpd(tmpTarSpd);

                // setMoveDir reports a change; only then, and only in the ATACK display pattern,
                // is the ball turned to direction plus 90.
                if (execInfo.myStatus.setMoveDir(tmpMyDi))
                {
                    if (NIKU_ENUMS.DISPPAT.ATACK == execInfo.myStatus.getDispPat())
                    {
                        execInfo.myBall.SetOffsetRotZ((float)(execInfo.myStatus.getMoveDir() + 90.0), true);
                    }
                }
                if (changeStatus.setMoveDir(tmpTarDi))
                {
                    if (NIKU_ENUMS.DISPPAT.ATACK == changeStatus.getDispPat())
                    {
                        changeBall.SetOffsetRotZ((float)(changeStatus.getMoveDir() + 90.0), true);
                    }
                }
            }
        }
    }

    // テバサキ２ヒット処理
    private void _TeikuuDropKick2_Hit(int _atkid, int _hitid)
    {
        // Hit from a bounce contact; the counter and target checks repeat here because the caller
        // did not test isInCounterExe.
        var tmpStatus = G_Ring.ChrList[_atkid];
        var hitStatus = G_Ring.ChrList[_hitid];
        if (!hitStatus.isTargetChr())
        {
            return;
        }
        if (hitStatus.isInCounterExe)
        {
            return;
        }

        var tmpNoEff = false;
        // Passes true as the last argument; effect and hit record use the 3D nowpos here.
        var tmpDmg = (int)GetComboDmage(_atkid, _hitid, ref tmpNoEff, true);
        SetComboHitEffect(_atkid, _hitid, hitStatus.nowpos, tmpNoEff, hitStatus);

        SoundManagerUI.Instance.PlaySE(SeId.SE_20);
        HitManager.setHit(_atkid, _hitid, hitStatus.nowpos);
        tmpStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
        tmpDmg = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, tmpDmg);

        //ダメージ表示
        //被弾キャラ、与ダメカウント、死亡時加点無し
        SetHitDmagePos(_hitid, _atkid, tmpDmg);
        // Knockback follows every hit that passes the early checks.
        hitStatus.chrBall.SetKnockBack();
    }
    #endregion


    #region ボディマニピュレーション（ドラッグ対応暫定版）

    // ボディマニピュレーションに移行
    public bool ComboBodyManipulationStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboBodyManipulationStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Body Manipulation mode, and returns true.
    /// </summary>
    private bool _ComboBodyManipulationStart(int _myid, ComboData.Type _combo_type)
    {

        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_BodyManipulation();
        return true;
    }

    public void EnemyComboBodyManipulationStart(int tmpmyid)
    {
        _EnemyComboBodyManipulationStart(tmpmyid);
    }

    /// <summary>
    /// Enemy start: sets the SPABLON flag and the mode only.
    /// </summary>
    private void _EnemyComboBodyManipulationStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[tmpmyid].SetCombo_BodyManipulation();
    }

    // ボディマニピュレーション物理攻撃
    public void _BodyManipulation_ApplyHit(ChrStatus atkStatus, float radius)
    {
        // The radius is scaled by the attacker's chrScale. Example: radius 100 at scale 1.5 covers
        // 150 around the attacker's nowpos2; the area damage helper does the rest.
        ComboDamageAreaWithAddStatus(atkStatus.chrid, atkStatus.nowpos2, radius * atkStatus.chrScale, true, SeId.SE_27, false);
    }
    #endregion


    #region ツインテールアンテナ（ドラッグ対応暫定版）

    // ドリルアンテナに移行
    public bool ComboTwisterAntennaStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboTwisterAntennaStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Twister Antenna mode, and returns true.
    /// </summary>
    private bool _ComboTwisterAntennaStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_TwisterAntenna();
        return true;
    }

    public void EnemyComboTwisterAntennaStart(int tmpmyid, ComboData.Type _combo_type)
    {
        _EnemyComboTwisterAntennaStart(tmpmyid, _combo_type);
    }

    /// <summary>
    /// _combo_type is accepted but only the flag and the mode are set.
    /// </summary>
    private void _EnemyComboTwisterAntennaStart(int tmpmyid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[tmpmyid].SetCombo_TwisterAntenna();
    }

    // ツインテールアンテナ抜刀攻撃
    public bool _TwisterAntennaHitCheck(int _atkid, int _hitlen)
    {
        // Returns whether any character was hit on this call; tmpNoEff is reused across targets
        // without being reset.
        int tmpDmg = 0;
        var tmpNoEff = false;
        bool _b = false;

        // Scans ids 0 to 19 for targets that are not in a counter.
        for (int i = 0; i < 20; i++)
        {
            var rcvStatus = G_Ring.ChrList[i];
            if (!rcvStatus.isTargetChr())
            {
                continue;
            }
            if (G_Ring.ChrList[i].isInCounterExe)
            {
                continue;
            }

            // 目標地点とキャラボールとの距離取る
            float x = rcvStatus.nowpos.x - G_Ring.ChrList[_atkid].nowpos.x;
            float y = rcvStatus.nowpos.y - G_Ring.ChrList[_atkid].nowpos.y;
            double _dd = System.Math.Sqrt(x * x + y * y);

            // Distance is straight-line in x and y. Example: dx 30, dy 40 gives 50, which hits
            // with _hitlen 60; leaving range clears the attacker-to-target record.
            if (_dd > _hitlen)
            {
                HitManager.clrHit(_atkid, i);
                continue;
            }

            // There is no chkHit test, so a target in range is hit on every call.
            tmpDmg = (int)GetComboDmage(_atkid, i, ref tmpNoEff, true);
            SetComboHitEffect(_atkid, i, rcvStatus.nowpos2, tmpNoEff, rcvStatus);

            HitManager.setHit(_atkid, i, rcvStatus.nowpos2);
            G_Ring.ChrList[_atkid].setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
            // Uses COMBO_UpdateDmage rather than the AddStatus variant used by most other hits
            // here.
            tmpDmg = (int)COMBO_UpdateDmage(i, _atkid, tmpDmg);

            //ダメージ表示
            //被弾キャラ、与ダメカウント、死亡時加点無し
            SetHitDmagePos(i, _atkid, tmpDmg);

            // targetball を揺らす
            G_ChrBall[i].SetKnockBack();
            _b = true;
        }
        return _b;
    }
    #endregion


    #region ガンレツサマー

    // ガレンレツサマー(リベンジ)に移行
    public bool ComboGanretsuSommersaultStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboGanrestsuSommersaultStart(_myId, _comboType);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Ganretsu Sommersault mode, and returns true.
    /// </summary>
    private bool _ComboGanrestsuSommersaultStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_GanretsuSommersault();
        return true;
    }

    public void EnemyComboGanretsuSommersaultStart(int _myId)
    {
        _EnemyComboGanretsuSommersaultStart(_myId);
    }

    private void _EnemyComboGanretsuSommersaultStart(int _myId)
    {
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_GanretsuSommersault();
    }

    // ガンレツサマー物理攻撃
    public void GanretsuSommersaultAttack_Hit(int _atkID, int _hitID)
    {
        // -1 means no target; otherwise it follows the same order as the Death Cross hit, with its
        // own sound.
        if (-1 == _hitID)
        {
            return;
        }

        int tmpDmg = 0;
        var tmpStatus = G_Ring.ChrList[_atkID];
        var hitStatus = G_Ring.ChrList[_hitID];
        if (!hitStatus.isTargetChr())
        {
            return;
        }
        if (hitStatus.isInCounterExe)
        {
            return;
        }

        var tmpNoEff = false;
        tmpDmg = (int)GetComboDmage(_atkID, _hitID, ref tmpNoEff, false);  // カウンター分減らさない
        SetComboHitEffect(_atkID, _hitID, hitStatus.nowpos2, false);
        HitManager.setHit(_atkID, _hitID, (Vector2)hitStatus.nowpos);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        tmpStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
        tmpDmg = (int)COMBO_UpdateDamageWithAddStatus(_hitID, _atkID, tmpDmg);

        //ダメージ表示
        //被弾キャラ、与ダメカウント、死亡時加点無し
        SetHitDmagePos(_hitID, _atkID, tmpDmg);
        hitStatus.chrBall.SetKnockBack();
    }
    #endregion

    #region ビックタスクUターン

    // ビックタスクUターンに移行
    public bool ComboBigTuskUTurnStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboBigTuskUTurnStart(_myId, _comboType);
    }

    private bool _ComboBigTuskUTurnStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_BigTuskUTurn();
        return true;
    }

    public void EnemyComboBigTuskUTurnStart(int _myId)
    {
        _EnemyComboBigTuskUTurnStart(_myId);
    }

    private void _EnemyComboBigTuskUTurnStart(int _myId)
    {
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_BigTuskUTurn();
    }

    // ビッグタスク物理攻撃
    public void _BigTuskUTurn_HitCheck(int _atkid)
    {
        // Multi-hit contact check: each target is hit once per contact and again after it
        // separates and touches again.
        int tmpDmg = 0;
        var tmpNoEff = false;
        var atkStatus = G_Ring.ChrList[_atkid];
        for (int i = 0; i < 20; i++)
        {
            var rcvStatus = G_Ring.ChrList[i];
            if (!rcvStatus.isTargetChr())
            {
                continue;
            }
            if (G_Ring.ChrList[i].isInCounterExe)
            {
                continue;
            }

            //多段ヒット
            double length = Vector2.Distance(rcvStatus.nowpos2, atkStatus.nowpos2);
            // Contact range is the sum of both sizeH values. Example: 40 + 35 = 75, so distance 70
            // hits, and once the distance grows past 75 the records are cleared.
            double atkTargetLength = atkStatus.sizeH + rcvStatus.sizeH;

            if (length > atkTargetLength)
            {
                HitManager.clrHit(_atkid, i);
                HitManager.clrHit(i, _atkid);
                continue;
            }
            // While the record exists the same contact is ignored, so a target that stays at
            // distance 70 is not hit twice.
            if (HitManager.chkHit(_atkid, i))
            {
                continue;
            }

            tmpNoEff = false;
            tmpDmg = (int)GetComboDmage(_atkid, i, ref tmpNoEff, true);
            SetComboHitEffect(_atkid, i, rcvStatus.nowpos2, tmpNoEff, rcvStatus);
            HitManager.setHit(_atkid, i, rcvStatus.nowpos2);
            // Records both directions, matching the two clears on separation.
            HitManager.setHit(i, _atkid, rcvStatus.nowpos2);
            atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
            tmpDmg = (int)COMBO_UpdateDmage(i, _atkid, tmpDmg);
            SoundManagerUI.Instance.PlaySE(SeId.SE_25);

            //ダメージ表示
            //被弾キャラ、与ダメカウント、死亡時加点無し
            SetHitDmagePos(i, _atkid, tmpDmg);
            G_ChrBall[i].SetKnockBack();

            // Each target hit adds a 0.03 hit stop on the attacker.
            HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);
        }
    }
    #endregion

    #region レインオブチョップ

    // レインオブチョップに移行
    public bool ComboRainOfChopStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboRainOfChopStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Rain of Chop mode, and returns true.
    /// </summary>
    private bool _ComboRainOfChopStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_RainOfChop();
        return true;
    }

    public void EnemyComboRainOfChopStart(int tmpmyid)
    {
        _EnemyComboRainOfChopStart(tmpmyid);
    }

    /// <summary>
    /// Enemy start puts the character in the WAIT display pattern, unlike the ATACK pattern used by
    /// other enemy starts.
    /// </summary>
    private void _EnemyComboRainOfChopStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[tmpmyid].SetCombo_RainOfChop();
    }

    // レインオブチョップ物理攻撃
    public void _RainOfChop_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        // Only targets take a hit; the caller picks rcvStatus, and no counter or record check is
        // made here.
        if (rcvStatus.isTargetChr())
        {
            bool noEffectFlag = false;  // 無効にする場合はtrue
            int tmpDmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref noEffectFlag, false);

            SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, noEffectFlag, rcvStatus);
            rcvStatus.chrBall.SetKnockBack();

            SoundManagerUI.Instance.PlaySE(SeId.SE_21);

            HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
            var damageDone = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, tmpDmg);

            //ダメージ表示
            //被弾キャラ、与ダメカウント、死亡時加点無し
            SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageDone);
            // The second knockback depends on ChkCounterExec, after the one already triggered
            // right after the effect.
            if (!ChkCounterExec(rcvStatus.getChrid()))
            {
                rcvStatus.chrBall.SetKnockBack();
            }
        }
    }

    #endregion


    #region ギャンレツスカーフェイス

    // ギャンレツスカーフェイスに移行
    public bool ComboScarfaceRevengeStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboScarfaceRevengeStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Scarface Revenge mode, and returns true.
    /// </summary>
    private bool _ComboScarfaceRevengeStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_ScarfaceRevenge();
        return true;
    }

    public void EnemyComboScarfaceRevengeStart(int tmpmyid)
    {
        _EnemyComboScarfaceRevengeStart(tmpmyid);
    }

    private void _EnemyComboScarfaceRevengeStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        G_ChrBall[tmpmyid].SetCombo_ScarfaceRevenge();
    }

    // ギャンレツスカーフェイス物理攻撃
    public void _ScarfaceRevenge_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        // Hit at the finish, with the ONOMATOPE_10 burst placed sizeH above the target; the travel
        // hit uses ONOMATOPE_02 instead.
        if (rcvStatus.isTargetChr())
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_24);

            bool noEffectFlag = false;  // 無効にする場合はtrue
            int tmpDmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref noEffectFlag, false);

            SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, noEffectFlag, rcvStatus);

            //バースト演出
            Vector2 bpos = rcvStatus.nowpos2 + Vector2.up * rcvStatus.sizeH;
            // Burst uses the common registration mode, scale 0.55 and unit factors, the same as
            // the Branch Tusk effect.
            const HitEffect.HIT_REGIST_MODE HIT_EFFECT_REGIST_MODE = HitEffect.HIT_REGIST_MODE.COMMON;
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10, bpos.x, bpos.y, 0.55f, 0, 0, 1, 1, HIT_EFFECT_REGIST_MODE); //バースト

            HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
            var damageDone = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, (int)tmpDmg);

            //ダメージ表示
            //被弾キャラ、与ダメカウント、死亡時加点無し
            SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageDone);
            if (!ChkCounterExec(rcvStatus.getChrid()))
            {
                rcvStatus.chrBall.SetKnockBack();
            }
        }
    }

    // 移動中の物理当たり判定
    public void _ScarfaceRevenge_HitCheck(ChrStatus atkStatus)
    {
        // The contact point is the attacker's position plus the ball's drawn offset, so it follows
        // the visible ball rather than the base position.
        var hitPos = atkStatus.nowpos + (Vector3)atkStatus.chrBall.GetOffsetPos();
        G_Ring.ChrList.ForEach((rcvStatus) =>
        {
            //多段ヒット
            if (!rcvStatus.isTargetChr())
            {
                return;
            }
            if (rcvStatus.isInCounterExe)
            {
                return;
            }
            // Only the attacker-to-target record is checked, and the travel hit sets that same
            // record, so a target is hit once until it is cleared.
            if (HitManager.chkHit(atkStatus.chrid, rcvStatus.chrid))
            {
                return;
            }

            // Vector3 positions become Vector2 here, so z is ignored.
            var length = Vector2.Distance(hitPos, rcvStatus.nowpos);
            // The test is strict: at exactly the sum of both sizeH values there is no hit.
            if (length < (atkStatus.sizeH + rcvStatus.sizeH))
            {
                _ScarfaceRevenge_ApplyTravelHit(atkStatus, rcvStatus);
            }
        });
    }

    // 移動中の物理攻撃（物理攻撃で）
    private void _ScarfaceRevenge_ApplyTravelHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        // Same order as the finish hit, but with the SE_27 sound and the ONOMATOPE_02 effect.
        if (rcvStatus.isTargetChr())
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_27);
            bool noEffectFlag = false;  // 無効にする場合はtrue
            int tmpDmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref noEffectFlag, false);

            SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, noEffectFlag, rcvStatus);

            //バースト演出
            Vector2 bpos = rcvStatus.nowpos2 + Vector2.up * rcvStatus.sizeH;
            const HitEffect.HIT_REGIST_MODE HIT_EFFECT_REGIST_MODE = HitEffect.HIT_REGIST_MODE.COMMON;
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_02, bpos.x, bpos.y, 0.55f, 0, 0, 1, 1, HIT_EFFECT_REGIST_MODE);
            HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
            var damageDone = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, tmpDmg);

            //ダメージ表示
            //被弾キャラ、与ダメカウント、死亡時加点無し
            SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageDone);
            if (!ChkCounterExec(rcvStatus.getChrid()))
            {
                rcvStatus.chrBall.SetKnockBack();
            }
        }
    }
    #endregion



    #region オーバーヘッドキック

    // オーバーヘッドキックに移行
    public bool ComboOverheadKickStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboOverheadKickStart(_myid, _combo_type);
    }

    /// <summary>
    /// Consumes combo data, counts the use, sets Overhead Kick mode, and returns true.
    /// </summary>
    private bool _ComboOverheadKickStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_OverheadKick();
        return true;
    }

    public void EnemyComboOverheadKickStart(int tmpmyid)
    {
        _EnemyComboOverheadKickStart(tmpmyid);
    }

    /// <summary>
    /// Enemy start sets the SPABLON flag and the WAIT display pattern before the mode switch.
    /// </summary>
    private void _EnemyComboOverheadKickStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[tmpmyid].SetCombo_OverheadKick();
    }
    #endregion
    #endregion
}
