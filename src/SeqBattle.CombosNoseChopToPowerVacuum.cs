/*
 * Starts each combo move for player or enemy characters and resolves its hits against the
 * characters in G_Ring.ChrList. A player start marks the combo type as used, raises the use count
 * and starts the move's animation on the character's ball. An enemy start sets CHR_USESTS_SPABLON
 * before the same animation and records no use. Hit handlers compute damage, filling a critical
 * flag through ref, then show effects, record the attacker and target pair in HitManager and
 * display the adjusted damage number. Most of them also knock the target back. HitManager's pair
 * records are the state shared across calls: they keep the sweep checks from hitting an
 * overlapping target twice, and they are cleared when the two separate.
 */
using Niku.Models.Data;
using System;
using UnityEngine;
using System.Linq;
using static NIKU_ENUMS;

using DispPat = NIKU_ENUMS.DISPPAT;
using ComboType = Niku.Models.Data.ComboData.Type;

/// <summary>
/// バトル中のコントロール（敵に対してのコントロールも含む）
/// </summary>

public partial class SeqBattle : UIBase
{

    #region Singleton
    #endregion

    /// <summary>
    /// Resolves one hit on the receiver in rcvInfo. Damage is computed before the effect because
    /// isCrtl, filled through ref by GetComboDmage, chooses the critical look of the hit effect.
    /// </summary>
    public void _OgeretsuSappou_ApplyHit(ChrStatus atkStatus, OgeretsuSappouHitInfo rcvInfo)
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        //---ダメージ計算
        bool isCrtl = false;
        int nDmage = (int)GetComboDmage(atkStatus.chrid, rcvInfo.RcvStatus.chrid, ref isCrtl);
        //速度半減
        _SetSpeedDownStatus(rcvInfo.RcvStatus.chrid, 1, 0.5f);
        //ヒットエフェクト
        SetComboHitEffect(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2, isCrtl, rcvInfo.RcvStatus);
        //--多段ヒットターゲット     
        HitManager.setHit(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2);
        //--ダメージ数値表示
        nDmage = (int)COMBO_UpdateDmage(rcvInfo.RcvStatus.chrid, atkStatus.chrid, nDmage);
        // The number shown is the value returned by COMBO_UpdateDmage, not the raw value from
        // GetComboDmage.
        SetHitDmagePos(rcvInfo.RcvStatus.chrid, atkStatus.chrid, nDmage, true);
        // Knockback needs both checks to pass. A receiver that is not alive is never knocked back,
        // and a live one is spared when ChkCounterExec reports a counter for its id.
        if (true == rcvInfo.RcvStatus.isEnemyAlive)
        {
            // enemyのカウンター中 && 技がカウンター可能技じゃない
            if (false == ChkCounterExec(rcvInfo.RcvId))
            {
                rcvInfo.RcvStatus.chrBall.SetKnockBack();
            }
        }
    }

    //--------------------------------------
    // -- 鼻こちょこちょ.START
    //--------------------------------------
    public bool ComboNoseChopStart(int _myid, ComboData.Type _combo_type)
    {
        // Forwards to the private version and returns its result, which is always true.
        return _ComboNoseChopStart(_myid, _combo_type);
    }
    /// <summary>
    /// Player path: records the combo type as used for this character, counts one more use, then
    /// starts the animation. Both G_Ring.ChrList and G_ChrBall must have an entry for _myid.
    /// </summary>
    private bool _ComboNoseChopStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        // -- 演出を再生
        G_ChrBall[_myid].SetCombo_NoseChop();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboNoseChopStart(int tmpmyid)
    {
        _EnemyComboNoseChopStart(tmpmyid);
    }

    /// <summary>
    /// Enemy path: sets CHR_USESTS_SPABLON instead of recording a combo use, so the use count is
    /// left unchanged, then plays the same animation as the player version.
    /// </summary>
    private void _EnemyComboNoseChopStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);

        // -- 演出を再生
        G_ChrBall[tmpmyid].SetCombo_NoseChop();
    }
    //−−−−−−−

    public void _NoseChop_ApplyHit(ChrStatus atkStatus, NoseChopHitInfo rcvInfo)
    {
        // Same steps in the same order as _OgeretsuSappou_ApplyHit, with a different sound and
        // without the speed-down step.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27, 1f);
        //---ダメージ計算
        bool isCrtl = false;
        int nDmage = (int)GetComboDmage(atkStatus.chrid, rcvInfo.RcvStatus.chrid, ref isCrtl);
        //ヒットエフェクト
        SetComboHitEffect(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2, isCrtl, rcvInfo.RcvStatus);
        //--多段ヒットターゲット     
        HitManager.setHit(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2);
        //--ダメージ数値表示
        nDmage = (int)COMBO_UpdateDmage(rcvInfo.RcvStatus.chrid, atkStatus.chrid, nDmage);
        SetHitDmagePos(rcvInfo.RcvStatus.chrid, atkStatus.chrid, nDmage, true);

        if (true == rcvInfo.RcvStatus.isEnemyAlive)
        {
            // enemyのカウンター中 && 技がカウンター可能技じゃない
            if (false == ChkCounterExec(rcvInfo.RcvId))
            {
                rcvInfo.RcvStatus.chrBall.SetKnockBack();
            }
        }
    }

    //--------------------------------------
    // -- 鼻こちょこちょ.END
    //--------------------------------------

    //--------------------------------------
    // -- ファー～.START
    //--------------------------------------
    public bool ComboFistDropStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboFistDropStart(_myId, _comboType);
    }
    /// <summary>
    /// Same order as the other player starts: record the use, count it, then animate through
    /// G_ChrBall.
    /// </summary>
    private bool _ComboFistDropStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_FistDrop();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboFistDropStart(int _myId)
    {
        _EnemyComboFistDropStart(_myId);
    }
    private void _EnemyComboFistDropStart(int _myId)
    {
        // Enemy variant: sets the flag and animates, with no use recorded or counted.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_FistDrop();
    }
    //−−−−−−−

    //--------------------------------------
    // -- ファー～.END
    //--------------------------------------

    //--------------------------------------
    // -- スペースファルコン.START
    //--------------------------------------
    public bool ComboSpaceFalconStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboSpaceFalconStart(_myId, _comboType);
    }
    /// <summary>
    /// Looks up the status once and animates through atkStatus.chrBall instead of indexing
    /// G_ChrBall.
    /// </summary>
    private bool _ComboSpaceFalconStart(int _myId, ComboData.Type _comboType)
    {
        ChrStatus atkStatus = G_Ring.ChrList[_myId];
        atkStatus.setComboDataUse(_comboType, _myId);
        atkStatus.IncrementComboUsedCount();
        atkStatus.chrBall.SetCombo_SpaceFalcon();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboSpaceFalconStart(int _myId)
    {
        _EnemyComboSpaceFalconStart(_myId);
    }
    /// <summary>
    /// Enemy variant: the same flag and animation, reached through the status's own chrBall.
    /// </summary>
    private void _EnemyComboSpaceFalconStart(int _myId)
    {
        var atkStatus = G_Ring.ChrList[_myId];
        atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        atkStatus.chrBall.SetCombo_SpaceFalcon();
    }
    //−−−−−−−
    //--------------------------------------
    // -- スペースファルコン.END
    //--------------------------------------
    public bool SpaceFalconAttackHitCheck(int _atkid)
    {
        // Checks the attacker against slots 0 to 19 of G_Ring.ChrList and gives each overlapping
        // target one hit per contact. It returns true if at least one new hit landed in this call.
        // The list must hold at least 20 entries, or the indexer fails.
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        bool isHitted = false;

        for (int i = 0; i < 20; i++)
        {
            ChrStatus dstStatus = G_Ring.ChrList[i];      //ターゲットの位置を代入

            // Non-targets and characters that are mid-counter are skipped entirely, so their
            // HitManager records stay as they were.
            if (false == dstStatus.isTargetChr()) continue;
            if (true == dstStatus.isInCounterExe) continue;

            // Circle test on the 2D positions: a hit needs a distance no greater than the sum of
            // both sizeH values. With sizeH 40 and 30 the limit is 70, so a distance of 70 hits
            // and 70.1 misses.
            double distance = Vector2.Distance(dstStatus.nowpos2, atkStatus.nowpos2);
            double hitValue = atkStatus.sizeH + dstStatus.sizeH;
            if (distance > hitValue)
            {
                // Leaving contact clears the record in both directions. A target that separates
                // and then overlaps again is hit again, while one that stays overlapped is blocked
                // by chkHit below.
                HitManager.clrHit(_atkid, i);
                HitManager.clrHit(i, _atkid);
            }
            else
            {
                // Only the attacker-to-target record is checked, even though a hit sets both
                // directions.
                if (HitManager.chkHit(_atkid, i)) continue;

                // -- ダメージ計算
                bool isCrtl = false;
                // Passes true as the extra GetComboDmage argument, as every sweep and id-based hit
                // check here does; the ApplyHit, Bite and WingCutter handlers leave it out.
                int nDmage = (int)GetComboDmage(_atkid, i, ref isCrtl, true);
                //　--ヒットエフェクト
                SetComboHitEffect(_atkid, i, dstStatus.nowpos2, isCrtl, dstStatus);
                //--多段ヒットターゲット     
                HitManager.setHit(_atkid, i, dstStatus.nowpos2);
                // Also records the reverse pair, so a sweep run with this target as the attacker
                // skips this attacker while the two stay overlapped.
                HitManager.setHit(i, _atkid, dstStatus.nowpos2);
                // Sets CHR_USESTS_HITCOMBO on the attacker for each new hit, not once per call.
                atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
                //--ダメージ数値表示
                nDmage = (int)COMBO_UpdateDmage(i, _atkid, nDmage);
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23, 1f);
                SetHitDmagePos(i, _atkid, nDmage, true);
                // Knocks back through G_ChrBall by index with no counter check. Each new hit also
                // requests a 0.03 hit-stop on the attacker, so three targets struck in one call
                // make three requests.
                G_ChrBall[i].SetKnockBack();
                HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);
                isHitted = true;
            }
        }
        return isHitted;
    }


    //--------------------------------
    //ビッグウィーク.START
    //--------------------------------
    public bool ComboLongHornBoomerangStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboLongHornBoomerangStart(_myId, _comboType);
    }
    private bool _ComboLongHornBoomerangStart(int _myId, ComboData.Type _comboType)
    {
        // Player start with the usual order: mark as used, count, animate.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_LongHornBoomerang();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboLongHornBoomerangStart(int _myId)
    {
        _EnemyComboLongHornBoomerangStart(_myId);
    }
    private void _EnemyComboLongHornBoomerangStart(int _myId)
    {
        // Enemy variant: flag, then animation, with no use counted.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_LongHornBoomerang();
    }
    //−−−−−−−

    //--------------------------------
    //ビッグウィーク.END
    //--------------------------------

    #region ドラゴンバイト
    //--------------------------------
    //ドラゴンバイト.START
    //--------------------------------
    public bool ComboDragonBiteStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboDragonBiteStart(_myid, _combo_type);
    }
    private bool _ComboDragonBiteStart(int _myid, ComboData.Type _combo_type)
    {
        // Records the use and count before the animation starts, matching the other player starts.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_DragonBite();
        return true;
    }
    //――敵バージョン――
    public void EnemyComboDragonBiteStart(int tmpmyid)
    {
        _EnemyComboDragonBiteStart(tmpmyid);
    }
    private void _EnemyComboDragonBiteStart(int tmpmyid)
    {
        // Enemy variant without a recorded use.
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[tmpmyid].SetCombo_DragonBite();
    }
    public void DragonBiteHit(int initiatorId, int targetId, Vector2 bitePos)
    {
        // Despite its name, dragonStatus holds the bitten target (targetId), and initiatorId is
        // the attacker passed to every damage and hit call.
        ChrStatus dragonStatus = G_Ring.ChrList[targetId];
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31, 1f);
        //ダメージ計算
        bool isCrtl = false;
        int nDmage = (int)GetComboDmage(initiatorId, targetId, ref isCrtl);
        // The effect offset bitePos is scaled by the ratio of the target ball's world x scale to
        // this object's. For example, scales 2 and 1 give a ratio of 2, so bitePos (10, 0) becomes
        // an offset of (20, 0).
        float lossyScaleRatio = dragonStatus.chrBall.transform.lossyScale.x / transform.lossyScale.x;
        // The critical flag is passed as false, whatever GetComboDmage wrote into isCrtl.
        SetComboHitEffect(initiatorId, targetId, dragonStatus.nowpos2 + bitePos * lossyScaleRatio, false, dragonStatus);
        // Switches the target's display pattern to DMAGE.
        dragonStatus.SetCharaPat(DispPat.DMAGE);
        //多段ヒットターゲット     
        HitManager.setHit(initiatorId, targetId, dragonStatus.nowpos2);
        //ダメージ数値表示
        int dispDmage = (int)COMBO_UpdateDmage(targetId, initiatorId, nDmage);
        // dispDmage is kept separate so that nDmage stays the raw value from GetComboDmage for the
        // poison below.
        SetHitDmagePos(targetId, initiatorId, dispDmage, true);
        // Adds a POISON status effect built from the raw damage times five, so a raw 40 gives 200,
        // tied to the current G_Ring.G_PhaseID.
        dragonStatus.chrBall.SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.POISON, 3, nDmage * 5, false, G_Ring.G_PhaseID);
    }
    #endregion


    //--------------------------------
    //ヘッドバットdeザック.START
    //--------------------------------
    public bool ComboHeadbuttTodomeStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboHeadbuttTodomeStart(_myId, _comboType);
    }
    private bool _ComboHeadbuttTodomeStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_HeadbuttTodome();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboHeadbuttTodomeStart(int _myId)
    {
        _EnemyComboHeadbuttTodomeStart(_myId);
    }
    private void _EnemyComboHeadbuttTodomeStart(int _myId)
    {
        // Enemy variant: flag and animation only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_HeadbuttTodome();
    }
    //−−−−−−−

    public void _HeadbuttTodome_AttackHitCheck(int _atkid, int _hitid)
    {
        Debug.Log("!!EnemyAliveCount : " + G_Ring.ChrList.Count);
        // An id at or past the end of the list returns quietly. The catch below turns any
        // ArgumentOutOfRangeException from the lookup into a logged error and an early return.
        if (_hitid >= G_Ring.ChrList.Count) { return; }
        int nDmage = 0;
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        ChrStatus dstStatus = null;

        try
        {
            dstStatus = G_Ring.ChrList[_hitid];
        }
        catch (ArgumentOutOfRangeException)
        {
            Debug.LogError("狙った敵が死亡済み");
            return;
        }

        // Three gates: the target must be targetable, alive and not countering. Failing any of
        // them ends the call with no damage, sound or effect.
        if (false == dstStatus.isTargetChr()) return;
        if (false == dstStatus.isEnemyAlive) return;
        if (G_Ring.ChrList[_hitid].isInCounterExe) return;

        // -- ダメージ計算
        bool isCrtl = false;
        // Unlike the sweeps, no HitManager check comes before this damage, so repeat calls for the
        // same pair each deal damage.
        nDmage = (int)GetComboDmage(_atkid, _hitid, ref isCrtl, true);

        // Uses the selectable effect variant with HITEFFECT_01 at nowpos instead of nowpos2.
        SetComboHitSelectEffect(_atkid, _hitid, dstStatus.nowpos, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isCrtl, dstStatus);

        //--多段ヒットターゲット     
        HitManager.setHit(_atkid, _hitid, dstStatus.nowpos);

        // The sound plays only after the gates pass, so a skipped target makes no sound.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);

        // Marks the attacker with CHR_USESTS_HITCOMBO. The shown number then goes through
        // COMBO_UpdateDamageWithAddStatus instead of COMBO_UpdateDmage.
        atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);


        //--ダメージ数値表示
        nDmage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, nDmage);
        SetHitDmagePos(_hitid, _atkid, nDmage, true);

        // Knockback is unconditional once the gates pass; no ChkCounterExec step is used here.
        dstStatus.chrBall.SetKnockBack();
    }

    //--------------------------------
    //ヘッドバットdeザック.END
    //--------------------------------
    //--------------------------------
    //ドライバー.START
    //--------------------------------
    public bool ComboFinalDropKickStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboFinalDropKickStart(_myId, _comboType);
    }
    private bool _ComboFinalDropKickStart(int _myId, ComboData.Type _comboType)
    {
        // Player start through the status's own chrBall, in the usual order.
        ChrStatus atkStatus = G_Ring.ChrList[_myId];
        atkStatus.setComboDataUse(_comboType, _myId);
        atkStatus.IncrementComboUsedCount();
        atkStatus.chrBall.SetCombo_FinalDropKick();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboFinalDropKickStart(int _myId)
    {
        _EnemyComboFinalDropKickStart(_myId);
    }
    private void _EnemyComboFinalDropKickStart(int _myId)
    {
        // Enemy variant through chrBall.
        var atkStatus = G_Ring.ChrList[_myId];
        atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        atkStatus.chrBall.SetCombo_FinalDropKick();
    }
    //−−−−−−−

    public bool FinalDropKickHitCheck(int _atkid)
    {
        // Same contact test, record rules and per-hit steps as SpaceFalconAttackHitCheck. The
        // shown number goes through COMBO_UpdateDamageWithAddStatus instead.
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        bool isHitted = false;

        for (int i = 0; i < 20; i++)
        {
            ChrStatus dstStatus = G_Ring.ChrList[i];      //ターゲットの位置を代入
            if (false == dstStatus.isTargetChr()) continue;
            if (true == dstStatus.isInCounterExe) { continue; }

            //--当たり判定
            double distance = Vector2.Distance(dstStatus.nowpos2, atkStatus.nowpos2);
            double hitValue = atkStatus.sizeH + dstStatus.sizeH;
            //--当たり判定(外れたらデータ削除)
            if (distance > hitValue)
            {
                HitManager.clrHit(_atkid, i);
                HitManager.clrHit(i, _atkid);
            }
            else
            {
                // A pair still recorded from an earlier call in the same contact is skipped, so no
                // new damage or sound follows.
                if (HitManager.chkHit(_atkid, i)) continue;

                //ダメージ計算
                bool isCrtl = false;
                int nDmage = (int)GetComboDmage(_atkid, i, ref isCrtl, true);
                //ヒットエフェクト
                SetComboHitEffect(_atkid, i, dstStatus.nowpos2, isCrtl, dstStatus);


                //--多段ヒットターゲット     
                HitManager.setHit(_atkid, i, dstStatus.nowpos2);
                HitManager.setHit(i, _atkid, dstStatus.nowpos2);

                // The flag is set before the shown damage is updated, as in the other sweeps.
                atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
                //--ダメージ数値表示
                nDmage = (int)COMBO_UpdateDamageWithAddStatus(i, _atkid, nDmage);
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23, 1f);
                SetHitDmagePos(i, _atkid, nDmage, true);
                G_ChrBall[i].SetKnockBack();
                HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);
                isHitted = true;
            }
        }
        return isHitted;
    }

    //--------------------------------
    //ドライバー.END
    //--------------------------------

    //--------------------------------
    //スパイシーフライ.START
    //--------------------------------
    public bool ComboThunderSpearStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboThunderSpearStart(_myId, _comboType);
    }
    private bool _ComboThunderSpearStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_ThunderSpear();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboThunderSpearStart(int _myId)
    {
        _EnemyComboThunderSpearStart(_myId);
    }
    private void _EnemyComboThunderSpearStart(int _myId)
    {
        // Enemy variant without a recorded use.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_ThunderSpear();
    }
    //−−−−−−−
    public void _ThunderSpear_HitCheck(int _atkid)
    {
        // Same sweep as SpaceFalconAttackHitCheck, using COMBO_UpdateDmage, but it returns
        // nothing, so callers cannot tell whether anything was hit.
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];

        for (int i = 0; i < 20; i++)
        {
            ChrStatus dstStatus = G_Ring.ChrList[i];      //ターゲットの位置を代入

            if (false == dstStatus.isTargetChr()) continue;
            if (true == dstStatus.isInCounterExe) { continue; }

            //--当たり判定
            double distance = Vector2.Distance(dstStatus.nowpos2, atkStatus.nowpos2);
            double hitValue = atkStatus.sizeH + dstStatus.sizeH;
            //--当たり判定(外れたらデータ削除)
            if (distance > hitValue)
            {
                HitManager.clrHit(_atkid, i);
                HitManager.clrHit(i, _atkid);
            }
            else
            {
                // Repeat hits within one contact are blocked exactly as in the other sweeps.
                if (HitManager.chkHit(_atkid, i)) continue;

                //ダメージ計算
                bool isCrtl = false;
                int nDmage = (int)GetComboDmage(_atkid, i, ref isCrtl, true);
                SetComboHitEffect(_atkid, i, dstStatus.nowpos2, isCrtl, dstStatus);

                //--多段ヒットターゲット     
                HitManager.setHit(_atkid, i, dstStatus.nowpos2);
                HitManager.setHit(i, _atkid, dstStatus.nowpos2);

                atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
                //--ダメージ数値表示
                nDmage = (int)COMBO_UpdateDmage(i, _atkid, nDmage);
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23, 1f);
                SetHitDmagePos(i, _atkid, nDmage, true);
                G_ChrBall[i].SetKnockBack();
                HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);
            }
        }
    }

    //--------------------------------
    //スパイシーフライ.END
    //--------------------------------

    //--------------------------------
    //ウィングカッター.START
    //--------------------------------
    public bool ComboWingCutterStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboWingCutterStart(_myid, _combo_type);
    }
    private bool _ComboWingCutterStart(int _myid, ComboData.Type _combo_type)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_WingCutter();
        return true;
    }
    //――敵バージョン――
    public void EnemyComboWingCutterStart(int tmpmyid)
    {
        _EnemyComboWingCutterStart(tmpmyid);
    }
    private void _EnemyComboWingCutterStart(int tmpmyid)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[tmpmyid].SetCombo_WingCutter();
    }
    //−−−−−−−
    public void _WingCutterHit(int _atkId, int _rcvId, Vector2 _hitPos)
    {
        // Single wing-cutter hit on _rcvId, with no alive, counter or HitManager check before the
        // damage.
        ChrStatus rcvStatus = G_Ring.ChrList[_rcvId];
        ChrStatus atkStatus = G_Ring.ChrList[_atkId];
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);
        //---ダメージ計算
        bool isCrtl = false;
        int nDmage = (int)GetComboDmage(_atkId, _rcvId, ref isCrtl);

        // The effect sits at the receiver's nowpos, moved along _hitPos's direction by sizeH times
        // KUMO_SPD_WAIT. Normalizing drops the length of _hitPos, so (3, 4) becomes (0.6, 0.8)
        // before scaling. The critical flag is passed as false.
        SetComboHitEffect(_atkId, _rcvId, (Vector2)rcvStatus.nowpos + _hitPos.normalized * rcvStatus.sizeH * KUMO_SPD_WAIT, false, atkStatus);
        // Switches the receiver to the DMAGE display pattern.
        rcvStatus.SetCharaPat(DispPat.DMAGE);

        //--多段ヒットターゲット     
        HitManager.setHit(_atkId, _rcvId, rcvStatus.nowpos2);
        //--ダメージ数値表示
        nDmage = (int)COMBO_UpdateDmage(_rcvId, _atkId, nDmage);
        // No knockback follows this hit.
        SetHitDmagePos(_rcvId, _atkId, nDmage, true);
    }
    //--------------------------------
    //ウィングカッター.END
    //--------------------------------

    //--------------------------------
    //スピンキック.START
    //--------------------------------
    public bool ComboSpinKickStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboSpinKickStart(_myId, _comboType);
    }
    private bool _ComboSpinKickStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_SpinKick();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboSpinKickStart(int _myId)
    {
        _EnemyComboSpinKickStart(_myId);
    }
    private void _EnemyComboSpinKickStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_SpinKick();
    }
    //−−−−−−−

    //--------------------------------
    //スピンキック.END
    //--------------------------------

    //--------------------------------
    //ヘッドバット.START
    //--------------------------------
    public bool ComboHeadbuttStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboHeadbuttStart(_myId, _comboType);
    }
    private bool _ComboHeadbuttStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_Headbutt();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboHeadbuttStart(int _myId)
    {
        _EnemyComboHeadbuttStart(_myId);
    }
    private void _EnemyComboHeadbuttStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_Headbutt();
    }
    //−−−−−−−

    //--------------------------------
    //ヘッドバット.END
    //--------------------------------

    public void _Headbutt_AttackHitCheck(int _atkid, int _hitid, ComboData.Type _comboType)
    {
        // Shared hit step for ComboType.Headbutt and any other combo type passed in. _comboType
        // only chooses the damage update below.
        int nDmage = 0;
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        ChrStatus dstStatus = G_Ring.ChrList[_hitid];

        // Same three gates as _HeadbuttTodome_AttackHitCheck, but there is no bounds check, so
        // _hitid must be a valid index.
        if (false == dstStatus.isTargetChr()) return;
        if (false == dstStatus.isEnemyAlive) return;
        if (G_Ring.ChrList[_hitid].isInCounterExe) return;

        // -- ダメージ計算
        bool isCrtl = false;
        nDmage = (int)GetComboDmage(_atkid, _hitid, ref isCrtl, true);

        // Uses the selectable effect with HITEFFECT_01 at nowpos, with the critical flag from
        // GetComboDmage.
        SetComboHitSelectEffect(_atkid, _hitid, dstStatus.nowpos, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isCrtl, dstStatus);

        //--多段ヒットターゲット     
        HitManager.setHit(_atkid, _hitid, dstStatus.nowpos);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

        // After this flag is set, only ComboType.Headbutt updates the shown damage with
        // COMBO_UpdateDmage; every other type goes through COMBO_UpdateDamageWithAddStatus.
        atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

        //--ダメージ数値表示
        if (ComboType.Headbutt == _comboType)
        {
            nDmage = (int)COMBO_UpdateDmage(_hitid, _atkid, nDmage);
        }
        else
        {
            nDmage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, nDmage);
        }
        SetHitDmagePos(_hitid, _atkid, nDmage, true);

        // Knockback is applied whenever the gates passed, with no counter check.
        dstStatus.chrBall.SetKnockBack();
    }

    //--------------------------------
    //RexBite.START
    //--------------------------------
    public bool ComboRexBiteStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboRexBiteStart(_myId, _comboType);
    }
    private bool _ComboRexBiteStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_RexBite();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboRexBiteStart(int _myId)
    {
        _EnemyComboRexBiteStart(_myId);
    }
    private void _EnemyComboRexBiteStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_RexBite();
    }
    //−−−−−−−

    //--------------------------------
    //RexBite.END
    //--------------------------------

    #region RexBite
    public void RexBiteHit(int initiatorId, int targetId, Vector2 bitePos)
    {
        // Same steps as DragonBiteHit without the poison. nDmage is overwritten by the shown
        // value, since no later step needs the raw value.
        ChrStatus rexStatus = G_Ring.ChrList[targetId];
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31, 1f);
        //ダメージ計算
        bool isCrtl = false;
        int nDmage = (int)GetComboDmage(initiatorId, targetId, ref isCrtl);
        // Scales bitePos by the target ball's world x scale over this object's, exactly as in
        // DragonBiteHit.
        float lossyScaleRatio = rexStatus.chrBall.transform.lossyScale.x / transform.lossyScale.x;
        SetComboHitEffect(initiatorId, targetId, rexStatus.nowpos2 + bitePos * lossyScaleRatio, false, rexStatus);
        rexStatus.SetCharaPat(DispPat.DMAGE);
        //多段ヒットターゲット     
        HitManager.setHit(initiatorId, targetId, rexStatus.nowpos2);
        //ダメージ数値表示
        nDmage = (int)COMBO_UpdateDmage(targetId, initiatorId, nDmage);
        SetHitDmagePos(targetId, initiatorId, nDmage, true);
    }
    #endregion

    //--------------------------------
    //ポテトアタック.START
    //--------------------------------
    public bool ComboFlavorPotatoAttackStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboFlavorPotatoAttackStart(_myId, _comboType);
    }
    private bool _ComboFlavorPotatoAttackStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_FlavorPotatoAttack();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboFlavorPotatoAttackStart(int _myId)
    {
        _EnemyComboFlavorPotatoAttackStart(_myId);
    }
    private void _EnemyComboFlavorPotatoAttackStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_FlavorPotatoAttack();
    }
    //−−−−−−−

    public void FlavorPotatoAttack_Hit(int _atkid, int _hitid)
    {
        // Same gates, effect and damage path as _HeadbuttTodome_AttackHitCheck, with sound SE_20.
        int _dmage = 0;
        ChrStatus atkstatus = G_Ring.ChrList[_atkid];
        ChrStatus hitstatus = G_Ring.ChrList[_hitid];

        // -- チェック
        if (false == hitstatus.isTargetChr()) return;
        // A dead or countering target ends the call before any damage is computed.
        if (false == hitstatus.isEnemyAlive) return;
        if (hitstatus.isInCounterExe) return;

        // -- ダメージ計算
        bool isCrtl = false;
        _dmage = (int)GetComboDmage(_atkid, _hitid, ref isCrtl, true);

        SetComboHitSelectEffect(_atkid, _hitid, hitstatus.nowpos, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isCrtl, hitstatus);

        //--多段ヒットターゲット     
        HitManager.setHit(_atkid, _hitid, hitstatus.nowpos);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);

        atkstatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

        //--ダメージ数値表示
        _dmage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, _dmage);
        SetHitDmagePos(_hitid, _atkid, _dmage, true);

        // Knockback follows every hit that passed the gates.
        hitstatus.chrBall.SetKnockBack();
    }

    //--------------------------------
    //ポテトアタック.END
    //--------------------------------
    //--------------------------------
    //ダイヤモンドサークル.START
    //--------------------------------
    public bool ComboDiamondCircleStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboDiamondCircleStart(_myId, _comboType);
    }
    private bool _ComboDiamondCircleStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_DiamondCircle();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboDiamondCircleStart(int _myId)
    {
        _EnemyComboDiamondCircleStart(_myId);
    }
    private void _EnemyComboDiamondCircleStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_DiamondCircle();
    }
    //−−−−−−−
    //--------------------------------
    //ダイヤモンドサークル.END
    //--------------------------------
    //--------------------------------
    //バッテリークロー.START
    //--------------------------------
    public bool ComboBatteryClawStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboBatteryClawStart(_myId, _comboType);
    }
    private bool _ComboBatteryClawStart(int _myId, ComboData.Type _comboType)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();
        G_ChrBall[_myId].SetCombo_BatteryClaw();
        return true;
    }

    //――敵バージョン――
    public void EnemyBatteryClawStart(int _myId)
    {
        _EnemyBatteryClawStart(_myId);
    }
    private void _EnemyBatteryClawStart(int _myId)
    {
        // Enemy variant with the flag only.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_BatteryClaw();
    }
    //−−−−−−−

    public void BatteryClaw_Hit(int _atkid, int _hitid)
    {
        ChrStatus atkstatus = G_Ring.ChrList[_atkid];
        ChrStatus hitstatus = G_Ring.ChrList[_hitid];

        // -- チェック
        if (false == hitstatus.isTargetChr()) return;
        // Only two gates here, with no isEnemyAlive check, so a target that is not alive but still
        // targetable is hit.
        if (hitstatus.isInCounterExe) return;

        // -- ダメージ計算
        bool isCrtl = false;
        // The critical flag is computed but not used; the effect below is always drawn as
        // non-critical.
        int nDmage = (int)GetComboDmage(_atkid, _hitid, ref isCrtl, true);

        // -- ヒット効果
        SetComboHitEffect(_atkid, _hitid, hitstatus.nowpos, false, hitstatus);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

        //--多段ヒットターゲット     
        HitManager.setHit(_atkid, _hitid, hitstatus.nowpos);

        atkstatus.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

        //--ダメージ数値表示
        nDmage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, nDmage);
        SetHitDmagePos(_hitid, _atkid, nDmage, true);

        // Knockback is unconditional once the two gates pass.
        hitstatus.chrBall.SetKnockBack();
    }

    //--------------------------------
    //バッテリークロー.END
    //--------------------------------


    //--------------------------------
    //モーターキック.START
    //--------------------------------
    public bool ComboMotorKickStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboMotorKickStart(_myid, _combo_type);
    }
    private bool _ComboMotorKickStart(int _myid, ComboData.Type _combo_type)
    {
        // Player start in the usual order.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_MotorKick();
        return true;
    }

    //――敵バージョン――
    public void EnemyComboMotorKickStart(int tmpmyid)
    {
        _EnemyComboMotorKickStart(tmpmyid);
    }

    private void _EnemyComboMotorKickStart(int tmpmyid)
    {
        // Enemy variant: the flag is set first, then the animation.
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);

        // -- 演出を再生
        G_ChrBall[tmpmyid].SetCombo_MotorKick();
    }
    //−−−−−−−

    public ChrStatus _MotorKick_NextTarget(ChrStatus atkStatus, float midY, bool isGoingLeft)
    {
        // エネミーの中からターゲットを探す
        int nearEnemyId = -1;
        // Picks the nearest untouched target ahead of the attacker in the travel direction, within
        // a row around midY. It scans slots 0 to 19, so the list needs at least 20 entries.
        for (int i = 0; i < 20; i++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[i];
            if (false == rcvStatus.isTargetChr()) continue;

            float atkPosX = atkStatus.nowpos.x;
            float rcvPosX = rcvStatus.nowpos.x;

            // 獲物がスタートポジションに対して逆側にいる
            if (isGoingLeft && rcvPosX >= atkPosX) continue;
            // Targets level with the attacker on x are excluded in both directions, as are those
            // behind it.
            if (!isGoingLeft && atkPosX >= rcvPosX) continue;

            // 行によって当たり判定が違うからしっかりチェック
            if (Mathf.Abs(rcvStatus.nowpos.y - midY) - rcvStatus.sizeH > 110f)
            {
                // Row test: the vertical gap to midY minus the target's sizeH must not exceed 110.
                // With midY 200 and sizeH 50, y 350 gives 100 and is kept, while y 400 gives 150
                // and is skipped.
                continue;
            }

            //　　既にヒットしている
            if (HitManager.chkHit(atkStatus.chrid, i)) continue;

            // 既に候補があったら、一番近いものがターゲットになる
            if (nearEnemyId == -1)
            {
                nearEnemyId = i;
            }
            else
            {
                // Going left keeps the larger x and going right keeps the smaller x; on a tie the
                // earlier slot stays. For example, an attacker at x 500 going left with candidates
                // at 300 and then 420 ends on 420.
                ChrStatus nearStatus = G_Ring.ChrList[nearEnemyId];
                float nearEnemyPosX = nearStatus.nowpos.x;

                if (isGoingLeft && nearEnemyPosX < rcvPosX)
                {
                    nearEnemyId = i;
                }
                else if (!isGoingLeft && nearEnemyPosX > rcvPosX)
                {
                    nearEnemyId = i;
                }
            }
        }


        // 次のターゲットを返す
        if (nearEnemyId >= 0)
        {
            return G_Ring.ChrList[nearEnemyId];
        }
        else
        {
            // Returns null when no slot passes every filter, so callers must handle null.
            return null;
        }
    }

    /// <summary>
    /// Clears only the attacker-to-slot records for slots 0 to 19. The reverse records stay, so
    /// chkHit(i, atkId) is unchanged.
    /// </summary>
    public void _MotorKick_ClearHitManager(int atkId)
    {
        for (int i = 0; i < 20; i++)
        {
            HitManager.clrHit(atkId, i);
        }
    }

    /// <summary>
    /// Applies damage, effect and record only when rcvStatus is targetable; otherwise the call does
    /// nothing. There is no alive or counter-exe gate here.
    /// </summary>
    public void _MotorKick_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        if (rcvStatus.isTargetChr())
        {
            // ヒットエフェクト
            bool isCrtl = false;
            int nDmage = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref isCrtl);
            SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, isCrtl, rcvStatus);

            // -- enemyのカウンター中 && 技がカウンター可能技じゃない 
            if (false == ChkCounterExec(rcvStatus.getChrid()))
            {
                // Knockback happens before the hit is recorded, and is skipped when ChkCounterExec
                // reports a counter for the receiver.
                rcvStatus.chrBall.SetKnockBack();
            }

            // -- 多段ヒットターゲット     
            HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
            // -- ダメージ数値表示
            nDmage = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, nDmage);
            // The shown number goes through COMBO_UpdateDamageWithAddStatus.
            SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, nDmage, true);
        }
    }

    //--------------------------------
    //モーターキック.END
    //--------------------------------

    //--------------------------------
    //パワーバキューム.START
    //--------------------------------
    public bool ComboPowerVacuumStart(int _myid, ComboData.Type _combo_type)
    {
        // Forwards to _ComboIronPowerVacuumStart, which always returns true.
        return _ComboIronPowerVacuumStart(_myid, _combo_type);
    }
    private bool _ComboIronPowerVacuumStart(int _myid, ComboData.Type _combo_type)
    {
        // Player start in the usual order: record the use, count it, then animate.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();
        G_ChrBall[_myid].SetCombo_PowerVacuum();
        return true;
    }

    public void EnemyComboPowerVacuumStart(int _myId)
    {
        _EnemyComboPowerVacuumStart(_myId);
    }
    
    private void _EnemyComboPowerVacuumStart(int _myId)
    {
        // Enemy variant: sets CHR_USESTS_SPABLON and animates without counting a use.
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        G_ChrBall[_myId].SetCombo_PowerVacuum();
    }
    //--------------------------------
    //パワーバキューム.END
    //-------------------------------
}
