/*
 * Starts and resolves a set of combo (special) moves during battle. Each move has a player starter
 * that records the combo as used, bumps its use count and puts the character's ball into that
 * combo's motion, and an enemy starter that sets status flag 0x800000 before the same motion call.
 * Hit checks scan the 20 character slots in G_Ring.ChrList, or take given targets. They test range
 * with circle distances, use HitManager pair records to keep an overlapping pair from being
 * damaged again, and then run a shared sequence: damage calculation, hit effect,
 * COMBO_UpdateDamageWithAddStatus, damage display and knockback. Buff combos instead apply speed
 * or power to a second character and leave the caster waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Niku.Models.Data;
using Beltelio;

// バトルシーケンス
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Records the combo as in use and raises the use count before switching the ball's motion, so
    /// the combo data is already set when the motion starts. It always returns true, and so do the
    /// other player starters below.
    /// </summary>
    private bool _ComboSixDemonKnightStart(int _myId,
                                           ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        G_ChrBall[_myId].SetCombo_SixDemonKnight();

        return true;
    }

    /// <summary>
    /// 六魔侠カウンター始動
    /// </summary>
    public void EnemyComboSixDemonKnightStart(int _myId)
    {
        // Thin public wrapper; all the work happens in the private version.
        _EnemyComboSixDemonKnightStart(_myId);
    }

    /// <summary>
    /// Enemy starters skip setComboDataUse and the use count, so enemy activations leave both
    /// untouched.
    /// </summary>
    private void _EnemyComboSixDemonKnightStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //６魔侠ノックバックONフラグ
        G_ChrBall[_myId].SetCombo_SixDemonKnight();
    }



    /// <summary>
    /// スプリングロケット始動
    /// </summary>
    public bool ComboSpringRocketStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboSpringRocketStart(_myId, _comboType);
    }

    /// <summary>
    /// Same three steps as the other player starters, but it reaches the ball through
    /// ChrStatus.chrBall instead of the G_ChrBall array.
    /// </summary>
    private bool _ComboSpringRocketStart(int _myId, ComboData.Type _comboType)
    {
        // 使用するスキル情報をセット
        ChrStatus myStatus = G_Ring.ChrList[_myId];
        myStatus.setComboDataUse(_comboType, _myId);
        myStatus.IncrementComboUsedCount();

        // スプリングロケット始動モーション
        myStatus.chrBall.SetCombo_SpringRocket();

        return true;
    }

    /// <summary>
    /// 敵スプリングロケット始動
    /// </summary>
    public void EnemyComboSpringRocketStart(int _myId)
    {
        _EnemyComboSpringRocketStart(_myId);
    }

    private void _EnemyComboSpringRocketStart(int _myId)
    {

        // Like the other enemy starters, the counter-start flag is set before the motion call.
        ChrStatus myStatus = G_Ring.ChrList[_myId];
        //カウンター開始フラグオン
        myStatus.setStatusFlag(0x800000);

        //スプリングロケットノックバックONフラグ
        myStatus.chrBall.SetCombo_SpringRocket();
    }


    /// <summary>
    /// Contact check for the spring rocket, run against every slot each time it is called. It
    /// returns true if at least one new hit landed on this call. A pair that stays in contact is
    /// damaged only once, and leaving range clears the record so re-entering can hit again.
    /// </summary>
    public bool SpringRocketHitCheck(int _atkid)
    {
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        bool hitFlg = false;

        //当たり判定チェック
        for (int rcv_chr_id = 0; rcv_chr_id < 20; rcv_chr_id++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[rcv_chr_id];

            // Characters that are not targets, or that are running a counter, are skipped without
            // touching their hit records.
            if (rcvStatus.isTargetChr() == false)
                continue;

            if (rcvStatus.isInCounterExe == true) //反撃中
                continue;

            double length = Vector2.Distance(rcvStatus.nowpos2, atkStatus.nowpos2);
            // Contact radius is the sum of both half-sizes. For example, sizeH 30 and 40 give 70:
            // at distance 65 it hits, and at 75 the pair's records are cleared.
            double len = atkStatus.sizeH + rcvStatus.sizeH;

            //遠い
            if (length > len)
            {
                // Both directions are cleared because both directions are set on a hit. Clearing
                // only one would leave the other pair still marked.
                HitManager.clrHit(_atkid, rcv_chr_id);
                HitManager.clrHit(rcv_chr_id, _atkid);
            }
            else
            {
                //既にヒット済みなら、スルー
                if (HitManager.chkHit(_atkid, rcv_chr_id) == true)
                    continue;

                // 属性による威力算出
                bool attri_weak_hit_flg = false;
                // The weak-attribute flag starts false and is filled by reference, then passed on
                // to the hit effect.
                int dmg  = (int)GetComboDmage(_atkid, rcv_chr_id, ref attri_weak_hit_flg, true);

                // ヒットエフェクト
                SetComboHitEffect(_atkid, rcv_chr_id, (atkStatus.nowpos2 + rcvStatus.nowpos2) / 2f, attri_weak_hit_flg, rcvStatus);

                HitManager.setHit(_atkid, rcv_chr_id, rcvStatus.nowpos2);
                HitManager.setHit(rcv_chr_id, _atkid, rcvStatus.nowpos2);

                //ダメージセット
                atkStatus.setStatusFlag(0x080000);

                // Applies the damage and returns the shielded amount that SetHitDmagePos displays.
                shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(rcv_chr_id, _atkid, dmg);

                // 敵ダメージのSE
                SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);

                // ダメージ表示の配置
                SetHitDmagePos(rcv_chr_id, _atkid, damageSI, true, false, true);

                // ノックバック処理
                G_ChrBall[rcv_chr_id].SetKnockBack();

                // ヒットストップ
                HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);

                hitFlg = true;
            }
        }

        return hitFlg;
    }

    /// <summary>
    /// ケビン＝竜巻始動
    /// </summary>
    public bool ComboKevinTornadoStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboKevinTornadoStart(_myId, _comboType);
    }

    /// <summary>
    /// Player Kevin-tornado starter: records the combo, counts it, starts the motion.
    /// </summary>
    private bool _ComboKevinTornadoStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        // ケビン＝竜巻始動モーション
        G_ChrBall[_myId].SetCombo_KevinTornado();

        return true;
    }

    /// <summary>
    /// 敵ケビン竜巻始動
    /// </summary>
    public void EnemyComboKevinTornadoStart(int _myId)
    {
        _EnemyComboKevinTornadoStart(_myId);
    }

    /// <summary>
    /// Unlike most enemy starters, this one also starts the FriendAttackBackEffectOn coroutine for
    /// the same character.
    /// </summary>
    private void _EnemyComboKevinTornadoStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //必殺技発動中の画面をバックグラウンドでチェック
        StartCoroutine(FriendAttackBackEffectOn(_myId));

        //ケビン＝竜巻ノックバックONフラグ
        G_ChrBall[_myId].SetCombo_KevinTornado();
    }



    /// <summary>
    /// Same contact, record and damage sequence as SpringRocketHitCheck, but with a fixed range, no
    /// hit stop and no return value.
    /// </summary>
    public void KevinTornadoHitCheck(int _atkid)
    {
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];

        //当たり判定チェック
        for (int rcv_chr_id = 0; rcv_chr_id < 20; rcv_chr_id++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[rcv_chr_id];

            if (rcvStatus.isTargetChr() == false)
                continue;

            if (rcvStatus.isInCounterExe == true) //反撃中
                continue;

            double length = Vector2.Distance(rcvStatus.nowpos2, atkStatus.nowpos2);
            // The receiver's size is ignored. With attacker sizeH 40 the radius is 130 for every
            // target.
            double len = atkStatus.sizeH + 90f;//全体に当たらないと意味がないので、強制的に大きくとる。

            //遠い
            if (length > len)
            {
                // Out of range clears both directions, matching the two setHit calls below.
                HitManager.clrHit(_atkid, rcv_chr_id);
                HitManager.clrHit(rcv_chr_id, _atkid);
            }
            else
            {
                //既にヒット済みなら、スルー
                if (HitManager.chkHit(_atkid, rcv_chr_id) == true)
                    continue;

                // 属性による威力算出
                bool attri_weak_hit_flg = false;
                int dmg = (int)GetComboDmage(_atkid, rcv_chr_id, ref attri_weak_hit_flg, true);

                // ヒットエフェクト
                SetComboHitEffect(
                    _atkid,
                    rcv_chr_id,
                    (atkStatus.nowpos2 + rcvStatus.nowpos2) / 2f,
                    attri_weak_hit_flg,
                    rcvStatus);

                //ダメージセット

                HitManager.setHit(_atkid, rcv_chr_id, rcvStatus.nowpos2);
                // Both directions are recorded before the damage is applied, so re-entering this
                // method in the same contact is filtered by chkHit.
                HitManager.setHit(rcv_chr_id, _atkid, rcvStatus.nowpos2);

                // Flag 0x080000 goes on the attacker, as in SpringRocketHitCheck.
                atkStatus.setStatusFlag(0x080000);

                shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(rcv_chr_id, _atkid, dmg);

                // 敵ダメージのSE
                SoundManagerUI.Instance.PlaySE(SeId.SE_23, 1f);

                // ダメージ表示の配置
                SetHitDmagePos(rcv_chr_id, _atkid, damageSI, true, false, true);

                // ノックバック処理
                G_ChrBall[rcv_chr_id].SetKnockBack();
            }
        }
    }


    /// <summary>
    /// Public entry for the RengeUchiEx starter.
    /// </summary>
    public bool ComboRengeUchiExStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboRengeUchiExStart(_myid, _combo_type);
    }

    /// <summary>
    /// Records and counts the combo, then starts the RengeUchiEx motion on the ball.
    /// </summary>
    private bool _ComboRengeUchiExStart(int _myid, ComboData.Type _combo_type)
    {
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        // 連撃アーミーモーション
        G_ChrBall[_myid].SetCombo_RengeUchiEx();

        return true;
    }

    /// <summary>
    /// 敵連撃アーミー始動
    /// </summary>
    public void EnemyComboRengeUchiExStart(int tmpmyid)
    {
        _EnemyComboRengeUchiExStart(tmpmyid);
    }

    /// <summary>
    /// The enemy version sets the same 0x800000 flag as the other enemy starters before the motion.
    /// </summary>
    private void _EnemyComboRengeUchiExStart(int tmpmyid)
    {
        //連撃アーミーノックバックONフラグ
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);
        G_ChrBall[tmpmyid].SetCombo_RengeUchiEx();
    }

    /// <summary>
    /// 猛毒棘膝蹴り始動
    /// </summary>
    /// <param name="_myId"></param>
    /// <param name="_comboType"></param>
    /// <returns></returns>
    public bool ComboPoisonNeedleKneeLiftStart(int _myId, ComboData.Type _comboType)
    {
        // This starter has no private counterpart and does its work directly.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        // 毒棘リバーサルモーション
        G_ChrBall[_myId].SetCombo_PoisonNeedleKneeLift();

        return true;
    }



    /// <summary>
    /// 敵毒棘膝蹴り始動
    /// </summary>
    /// <param name="_myId"></param>
    public void EnemyComboPoisonNeedleKneeLiftStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //必殺技発動中の画面をバックグラウンドでチェック
        StartCoroutine(FriendAttackBackEffectOn(_myId));

        //毒棘膝蹴りノックバックONフラグ
        G_ChrBall[_myId].SetCombo_PoisonNeedleKneeLift();
    }



    /// <summary>
    /// キャラクターとの当たり判定とヒット処理を行います。
    ///
    /// 必殺技 : 猛毒棘膝蹴り
    /// </summary>
    /// <param name="atkStatus"></param>
    /// <param name="rcvStatus"></param>
    public void PoisonNeedleKneeLiftApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        // A null or dead receiver, or a non-target, is ignored, so callers may pass any slot's
        // status.
        if (rcvStatus == null || rcvStatus.isEnemyAlive == false || rcvStatus.isTargetChr() == false)
            return;
        if (rcvStatus.isInCounterExe == true) //反撃中
            return;

        // The combo type is looked up from the attacker's chrid and break state, and decides the
        // starting value of the weak flag.
        ComboData.Type comboType = RingCashManager.GetCharaComboType(atkStatus.getChrid(), atkStatus.isBreakOn);
        // Unlike the other checks, the weak flag is pre-seeded from the combo type before
        // GetComboDmage gets it by reference.
        bool attri_weakhit_flg = _isHitWeakComboType(comboType);
        int dmg = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref attri_weakhit_flg, false);

        SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, attri_weakhit_flg, rcvStatus);

        //6魔侠反撃チェック
        if (ChkCounterExec(rcvStatus.getChrid()) == false)
        {
            // Knockback is skipped when ChkCounterExec reports a counter for the receiver, but
            // damage and effects still apply.
            rcvStatus.chrBall.SetKnockBack();
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
        // Only the attacker-to-receiver direction is recorded, and this method does not consult
        // chkHit itself.
        HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);

        // The extra -1 argument is passed only here, and the display call below uses the short
        // overload.
        shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, dmg, -1);

        SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageSI);   // ダメージの表示
    }

    /// <summary>
    /// 火炎弾始動
    /// </summary>
    /// <param name="_myId"></param>
    /// <param name="_comboType"></param>
    /// <returns></returns>
    public bool ComboFireBallStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboFireBallStart(_myId, _comboType);
    }

    /// <summary>
    /// Player fire-ball starter: record, count, motion.
    /// </summary>
    private bool _ComboFireBallStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        // 火炎弾始動モーション
        G_ChrBall[_myId].SetCombo_FireBall();

        return true;
    }

    /// <summary>
    /// 敵火炎弾始動
    /// </summary>
    public void EnemyComboFireBallStart(int _myId)
    {
        _EnemyComboFireBallStart(_myId);
    }

    /// <summary>
    /// Enemy fire-ball starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboFireBallStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //火炎弾ノックバックONフラグ
        G_ChrBall[_myId].SetCombo_FireBall();
    }



    /// <summary>
    /// 火炎弾の当たり判定チェック.
    /// </summary>
    public bool _FireBall_HitCheck(Vector2 pos, float radius)
    {
        // Pure overlap test. It applies no damage and writes no hit records.
        bool isHit = false;

        // ForEach visits every character, and return inside the lambda only skips that one entry.
        // The scan therefore never stops early, even after a hit.
        G_instance.G_Ring.ChrList.ForEach((ChrStatus _cs) =>
        {
            // 味方キャン能じゃなくて、敵じゃないとダメ
            if (_cs.isTargetChr() == false || _cs.isEnemyAlive == false) return;

            // Contact radius is the ball radius plus the character's half-size; this check
            // measures against nowpos rather than nowpos2.
            float hitLen = radius + _cs.sizeH;

            // 当たっていない
            if (NikuMath.GetPoint2Dist(pos, _cs.nowpos) > hitLen) return;

            // 当たっているので何かしらを行う
            isHit = true;
        });

        // True if any alive target overlapped the ball at the given position.
        return isHit;
    }




    /// <summary>
    /// 必殺技 : LionFinger 始動関数.
    /// </summary>
    /// <returns></returns>
    public bool ComboLionFingerStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboLionFingerStart(_myId, _comboType);
    }

    /// <summary>
    /// 必殺技 : LionFinger 始動関数.
    /// </summary>
    /// <returns></returns>
    private bool _ComboLionFingerStart(int _myId, ComboData.Type _comboType)
    {
        // Same record-and-count steps as the other player starters, then the LionFinger motion.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        G_ChrBall[_myId].SetCombo_LionFinger();

        return true;
    }

    /// <summary>
    /// 敵LionFinger始動
    /// </summary>
    public void EnemyComboLionFingerStart(int _myId)
    {
        _EnemyComboLionFingerStart(_myId);
    }

    /// <summary>
    /// Enemy LionFinger starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboLionFingerStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //LionFingerノックバックONフラグ
        G_ChrBall[_myId].SetCombo_LionFinger();
    }


    /// <summary>
    /// キャラクターとの当たり判定とヒット処理を行います.
    /// 
    /// 必殺技 : ライオンフィンガー
    /// </summary>
    /// <param name="atkStatus"></param>
    public HashSet<int> _LionFinger_HitCheck(ChrStatus atkStatus, ref HashSet<int> hitList, Action<Vector2> hitEffect)
    {
        // New hits from this call are gathered separately, then merged into the caller's set after
        // the scan.
        HashSet<int> nowHitSet = new HashSet<int>();

        G_instance.G_Ring.ChrList.ForEach(
            (ChrStatus _cs) =>
            {
                if (_cs.isTargetChr() == false) return;
                if (_cs.isInCounterExe == true) return; //反撃中
                // Characters already in knockback are skipped too, so one lion-finger pass cannot
                // hit a target that is still flying back.
                if (_cs.chrBall.IsConfKnockBack() == true) return;

                double len = Vector2.Distance(atkStatus.nowpos2, _cs.nowpos2);

                // 遠い
                if (len > atkStatus.sizeH + _cs.sizeH)
                {
                    // Only the attacker-to-target record is cleared, because only that direction
                    // is set below.
                    HitManager.clrHit(atkStatus.chrid, _cs.chrid);
                    return;
                }

                //既にヒット済みなら、スルー
                if (HitManager.chkHit(atkStatus.chrid, _cs.chrid) == true) return;

                // The sound plays before damage is worked out, once for each new target.
                SoundManagerUI.Instance.PlaySE(SeId.SE_21, 1f);

                bool attri_weakhit_flg = false;
                // 属性値で威力を算出
                int dmg = (int)GetComboBulletDmage(atkStatus.chrid, _cs.chrid, atkStatus.nowpos2, ref attri_weakhit_flg, false);

                // The callback gets the midpoint between the two characters, the same point used
                // for the hit effect.
                Vector2 hitpos = NikuMath.GetMedPoint(atkStatus.nowpos2, _cs.nowpos2); ActionExtensions.Call<Vector2>(hitEffect, hitpos);

                // ヒットエフェクト
                SetComboHitEffect(atkStatus.chrid, _cs.chrid, hitpos, attri_weakhit_flg, atkStatus);

                // ヒットにより次のダメージを受けれないようにする
                HitManager.setHit(atkStatus.chrid, _cs.chrid, hitpos);

                // 実際にダメージを与える
                {
                    // The damage is scoped in its own block, then shown right away.
                    shielded_int damage_SI = COMBO_UpdateDamageWithAddStatus(_cs.chrid, atkStatus.chrid, dmg);

                    // ダメージ表示
                    SetHitDmagePos(_cs.chrid, atkStatus.chrid, damage_SI);
                }

                _cs.chrBall.SetKnockBack();

                // A HashSet ignores repeats, so a target hit again after leaving and re-entering
                // range still appears once in hitList.
                nowHitSet.Add(_cs.chrid);
            });

        // 今回ヒットしたキャラをヒットリストに追加
        foreach (int i in nowHitSet)
        {
            // Merges into the caller's set, which is also what the method returns.
            hitList.Add(i);
        }

        return hitList;
    }




    /// <summary>
    /// 必殺技 : LargeSnowflakeBloom 始動関数.
    /// </summary>
    /// <returns></returns>
    public bool ComboLargeSnowflakeBloomStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboLargeSnowflakeBloomStart(_myId, _comboType);
    }

    /// <summary>
    /// 必殺技 : LargeSnowflakeBloom 始動関数.
    /// </summary>
    /// <returns></returns>
    private bool _ComboLargeSnowflakeBloomStart(int _myId, ComboData.Type _comboType)
    {
        // Player starter for LargeSnowflakeBloom: record, count, motion.
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        G_ChrBall[_myId].SetCombo_LargeSnowflakeBloom();

        return true;
    }

    /// <summary>
    /// 敵LargeSnowflakeBloom始動
    /// </summary>
    public void EnemyComboLargeSnowflakeBloomStart(int _myId)
    {
        _EnemyComboLargeSnowflakeBloomStart(_myId);
    }

    /// <summary>
    /// Enemy starter for LargeSnowflakeBloom: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboLargeSnowflakeBloomStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //LargeSnowflakeBloomノックバックONフラグ
        G_ChrBall[_myId].SetCombo_LargeSnowflakeBloom();
    }

    /// <summary>
    /// <para>LargeSnowflakeBloomのヒットチェック関数</para>
    /// </summary>
    public bool _LargeSnowflakeBloom_HitCheck(int _atkId, int _rcvId, float _hitlen)
    {
        // Checks a single attacker–receiver pair and returns true only if damage was applied.
        bool result_flg = false;
        ChrStatus atkChr = G_Ring.ChrList[_atkId];
        ChrStatus rcvChr = G_Ring.ChrList[_rcvId];
        
        if (rcvChr.isTargetChr() == false) return result_flg;
        if (rcvChr.isInCounterExe == true) return result_flg;

        // Range is the receiver's half-size plus the caller-supplied _hitlen; the attacker's size
        // is not used.
        double len = NikuMath.GetPoint2Dist(atkChr.nowpos2, rcvChr.nowpos2);

        // This method does not call chkHit or clrHit, so each call in range deals damage. How
        // often it runs is up to the caller.
        if (len <= rcvChr.sizeH + _hitlen)
        {
            bool attri_weakhit_flg = false;
            int raw_dmg = (int)GetComboDmage(_atkId, _rcvId, ref attri_weakhit_flg, true);

            // The hit is still recorded, so other checks that consult HitManager see this pair as
            // hit.
            HitManager.setHit(_atkId, _rcvId, rcvChr.nowpos2);

            // Flag 0x080000 is set on the attacker.
            atkChr.setStatusFlag(0x080000);

            shielded_int damage_si = COMBO_UpdateDamageWithAddStatus(_rcvId, _atkId, raw_dmg);
            
            SetHitDmagePos(_rcvId, _atkId, damage_si);
            // The effect is placed at the receiver's nowpos and is set after the damage display.
            // No knockback or sound is triggered here.
            SetComboHitEffect(_atkId, _rcvId, rcvChr.nowpos, attri_weakhit_flg, atkChr);

            result_flg = true;
        }

        return result_flg;
    }


    /// <summary>
    /// 連射始動.
    /// </summary>
    /// <returns></returns>
    public bool ComboRapidFireStart(int _myid, ComboData.Type _combo_type)
    {
        // Public entry for the rapid-fire starter.
        return _ComboRapidFireStart(_myid, _combo_type);
    }

    /// <summary>
    /// 連射始動.
    /// </summary>
    /// <returns></returns>
    private bool _ComboRapidFireStart(int _myid, ComboData.Type _combo_type)
    {
        // Records and counts the combo, then starts the rapid-fire motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        G_ChrBall[_myid].SetCombo_RapidFire();

        return true;
    }

    /// <summary>
    /// 敵連射始動
    /// </summary>
    public void EnemyComboRapidFireStart(int tmpmyid)
    {
        _EnemyComboRapidFireStart(tmpmyid);
    }

    /// <summary>
    /// Enemy rapid-fire starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboRapidFireStart(int tmpmyid)
    {
        //連射
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);
        G_ChrBall[tmpmyid].SetCombo_RapidFire();
    }

    /// <summary>
    /// 連射の弾と敵個体の当たり判定をチェックする
    /// </summary>
    public void ComboRapidFireBulletHitCheck(int _char_id, int _bullet_id, float _hit_width)
    {
        // Resolves one rapid-fire bullet against the character slots. It damages at most one
        // target per call because of the break after the first new hit.
        Vector2 hit_pos;
        int atk_id = 0;
        int damage = 0;
        bool attri_strong_flg = false;

        //弾は出ていないので無視してok
        if (_bullet_id == -1 || BulletManager.ChkActiveBullet(_bullet_id) == false)
            return;

        // Scans slots 0 to 19 in order, so when several targets overlap the bullet, the lowest
        // slot id is hit.
        for (int rcv_chr_id = 0; rcv_chr_id < 20; rcv_chr_id++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[rcv_chr_id];

            if (rcvStatus.isTargetChr() == false)
                continue;

            if (rcvStatus.isInCounterExe == true) //反撃中
                continue;


            // The bullet position is read inside the loop but does not change during one call.
            Vector2 bul_pos = BulletManager.GetBulletPos(_bullet_id);
            // Bullet hit records use id 20 plus the bullet id, so they never clash with character
            // slots. For example, bullet 3 uses 23 and its records are separate from the shooter's
            // own.
            atk_id = 20 + _bullet_id;

            float length = (rcvStatus.nowpos2 - bul_pos).magnitude;

            //遠い
            if (length > rcvStatus.sizeH + _hit_width)
            {
                // Only the bullet-to-character record exists, so only that one is cleared.
                HitManager.clrHit(atk_id, rcv_chr_id);
            }
            else
            {
                //既にヒット済みなら、スルー
                if (HitManager.chkHit(atk_id, rcv_chr_id))
                    continue;

                //属性によるダメージ増減
                damage = (int)GetComboBulletDmage(_char_id, rcv_chr_id, bul_pos, ref attri_strong_flg, false);

                // 敵ダメージのSE
                SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);

                // The effect point is the midpoint between receiver and bullet.
                hit_pos = NikuMath.GetMedPoint(rcvStatus.nowpos2, bul_pos);
                SetComboHitEffect(_char_id, rcv_chr_id, hit_pos, attri_strong_flg, rcvStatus);
                // Pauses this bullet for 0.2 on a hit.
                BulletManager.SetBulletHitStop(_bullet_id, .2f);

                //ヒット
                HitManager.setHit(atk_id, rcv_chr_id, bul_pos);
                {
                   // Damage and display are credited to the shooting character, not the bullet id.
                   shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(rcv_chr_id, _char_id, damage);
                    // ダメージ表示を配置する
                    SetHitDmagePos(rcv_chr_id, _char_id, damageSI);
                }
                G_ChrBall[rcv_chr_id].SetKnockBack();

                // Stops after the first new hit, so one bullet damages one target per call.
                break;
            }
        }
    }

    /// <summary>
    /// 焔車始動
    /// </summary>
    /// <returns></returns>
    public bool ComboHellGuillotineDropStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboHellGuillotineDropStart(_myId, _comboType);
    }

    /// <summary>
    /// Player starter for HellGuillotineDrop: record, count, motion.
    /// </summary>
    private bool _ComboHellGuillotineDropStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        G_ChrBall[_myId].SetCombo_HellGuillotineDrop();

        return true;
    }

    /// <summary>
    /// 敵焔車始動
    /// </summary>
    public void EnemyComboHellGuillotineDropStart(int _myId)
    {
        _EnemyComboHellGuillotineDropStart(_myId);
    }

    /// <summary>
    /// Enemy starter for HellGuillotineDrop: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboHellGuillotineDropStart(int _myId)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);

        //焔車ノックバックONフラグ
        G_ChrBall[_myId].SetCombo_HellGuillotineDrop();
    }

    /// <summary>
    /// 連撃アーミー暴動始動
    /// </summary>
    /// <returns></returns>
    public bool ComboRengeUchiExAshuraStart(int _myId, ComboData.Type _comboType)
    {
        return _ComboRengeUchiExAshuraStart(_myId, _comboType);
    }

    /// <summary>
    /// Player starter for the RengeUchiExAshura combo: record, count, motion.
    /// </summary>
    private bool _ComboRengeUchiExAshuraStart(int _myId, ComboData.Type _comboType)
    {
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        // 連撃アーミーモーション
        G_ChrBall[_myId].SetCombo_RengeUchiExAshura();

        return true;
    }

    /// <summary>
    /// 敵連撃アーミー暴動始動
    /// </summary>
    public void EnemyComboRengeUchiExAshuraStart(int _myId)
    {
        _EnemyComboRengeUchiExAshuraStart(_myId);
    }

    /// <summary>
    /// Enemy starter for RengeUchiExAshura: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboRengeUchiExAshuraStart(int _myId)
    {
        // 連撃アーミー暴動ノックバックONフラグ
        G_Ring.ChrList[_myId].setStatusFlag(0x800000);
        G_ChrBall[_myId].SetCombo_RengeUchiExAshura();
    }

    /// <summary>
    /// 連撃アーミー暴動(拘束フェイズ)の周囲に与えるパンチの判定関数
    /// </summary>
    public void _RengeUchiExAshura_AroundPunchHit(
        ChrStatus _atkStatus,
        Vector2 _dir,
        float _range,
        float _width)
    {
        // GetTargetAroundLine picks the targets along the punch line and reports weak-point hits
        // for each. No HitManager records are used, so each call hits everything it returns.
        List<SimpleHitInformation> hitTargetList =
            GetTargetAroundLine(
                _atkStatus,
                _atkStatus.nowpos2,
                _dir,
                _range,
                _width,
                false);

        // The sound and the single shared effect play only when at least one target was found.
        if (hitTargetList.Count > 0) 
        {
            //SE
            SoundManagerUI.Instance.PlaySE(SeId.SE_40, 1f);

            // The effect sits along the punch direction at range minus the attacker's half-size
            // from its centre. For example, range 150 and sizeH 50 put it 100 units out.
            Vector2 hitEffectPoint = _atkStatus.nowpos2 + (_dir.normalized * (_range - _atkStatus.sizeH));

            HitEffectManager.Instance.SetHitEffectPos(
                HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, 
                hitEffectPoint.x, 
                hitEffectPoint.y, 
                .5f, 
                .8f, 
                .8f, 
                1f, 
                1f, 
                HitEffect.HIT_REGIST_MODE.COMMON);
        }

        // Base damage comes from the attacker's combo attack value. On a weak-point hit it is
        // scaled by GetWeakHitDamageRate through MulIntFloat.
        hitTargetList.ForEach(
            delegate(SimpleHitInformation _shi)
            {
                //ダメージ量
                int damage = GetComboAtkDamage(_atkStatus.chrid, _atkStatus.isBreakOn);

                //弱点ならダメージ増加
                if (_shi.IsWeakPointHit == true)
                     damage = (int)NikuMath.MulIntFloat(damage, GetWeakHitDamageRate(_atkStatus.chrid));

                // Every listed target gets an effect, damage, display and knockback. There is no
                // counter check here.
                SetComboHitEffect(_atkStatus.chrid, _shi.RcvStatus.chrid, _shi.RcvStatus.nowpos2, _shi.IsWeakPointHit, _shi.RcvStatus);
                shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(_shi.RcvStatus.chrid, _atkStatus.chrid, damage);

                SetHitDmagePos(_shi.RcvStatus.chrid, _atkStatus.chrid, damageSI);
                _shi.RcvStatus.chrBall.SetKnockBack();
            });
    }

    /// <summary>
    /// 連撃アーミー暴動(拘束フェイズ)の正面に与えるパンチの判定関数
    /// </summary>
    public IEnumerator _RengeUchiExAshura_StraightPunchHit(
        ChrStatus _atkStatus,
        float _range)
    {
        // Waits one fixed update before acting. This is a coroutine, so it must be run through
        // StartCoroutine to have any effect.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The shockwave effect is shown centred on the attacker with the same radius as the damage
        // area.
        ShowCommonShockWaveEffect(null, _atkStatus.nowpos, _range);

        // Waits for the area-damage coroutine to finish, with 0.1 and SE_40 passed along to it.
        yield return StartCoroutine(
            ComboDamageAreaWithAddStatus(
                _atkStatus.chrid,
                _atkStatus.nowpos2,
                _range,
                .1f,
                SeId.SE_40));
    }




    /// <summary>
    /// 竜巻ドライバー始動.
    /// </summary>
    /// <returns></returns>
    public bool ComboTornadoScrewdriverStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboTornadoScrewdriverStart(_myid, _combo_type);
    }

    /// <summary>
    /// 竜巻ドライバー始動.
    /// </summary>
    /// <returns></returns>
    private bool _ComboTornadoScrewdriverStart(int _myid, ComboData.Type _combo_type)
    {
        // Player starter for TornadoScrewdriver: record, count, motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        G_ChrBall[_myid].SetCombo_TornadoScrewdriver();

        return true;
    }

    /// <summary>
    /// 敵竜巻ドライバー始動
    /// </summary>
    public void EnemyComboTornadoScrewdriverStart(int tmpmyid)
    {
        _EnemyComboTornadoScrewdriverStart(tmpmyid);
    }

    /// <summary>
    /// Enemy starter for TornadoScrewdriver: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboTornadoScrewdriverStart(int tmpmyid)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);

        //竜巻ドライバー
        G_ChrBall[tmpmyid].SetCombo_TornadoScrewdriver();
    }

    /// <summary>
    /// 竜巻ドライバーの周囲当たり判定.
    /// </summary>
    public void _TornadoScrewdriver_CheckHit(ChrStatus atkStatus, Vector2 bulletPos)
    {
        // Distances are measured from the supplied bullet position, not from the attacker, though
        // the attacker's half-size is still added.
        Vector2 bullet_hitpos = bulletPos;

        // Unlike the other scans, this loop does not skip receivers that are running a counter.
        // That case is handled in the apply step, where knockback is withheld.
        for (int rcv_chr_id = 0; rcv_chr_id < 20; rcv_chr_id++)
        {
            ChrStatus rcvStatus = G_Ring.ChrList[rcv_chr_id];

            // ターゲットではない
            if (rcvStatus.isTargetChr() == false) continue;

            // The hit test below is distance minus both half-sizes, at or below zero, which is the
            // same as distance at or below their sum.
            double dist = Vector2.Distance(rcvStatus.nowpos2, bullet_hitpos);

            // 当たった
            if ((dist - rcvStatus.sizeH - atkStatus.sizeH) <= 0f)
            {
                //既にヒット済みなら、スルー
                if (HitManager.chkHit(atkStatus.chrid, rcv_chr_id) == true) continue;
                // リストに入ったのでメインの専用関数に処理を任せる
                _TornadoScrewdriver_ApplyHit(atkStatus, rcvStatus);
            }
            else
            {
                //残骸初期化
                HitManager.clrHit(atkStatus.chrid, rcv_chr_id);
            }
        }
    }

    /// <summary>
    /// 竜巻ドライバーの当たり判定とヒット処理を行います
    /// </summary>
    public void _TornadoScrewdriver_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
    {
        // Target status is checked again, so this method can be called directly without the scan.
        if (rcvStatus.isTargetChr())
        {
            // 敵ダメージのSE
            SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);

            // 属性が有効であることを表すフラグがいる。
            bool attri_weak_hit_flg = false;
            // Damage is computed before the effect so the effect receives the weak flag.
            int damage = (int)GetComboDmage(
                atkStatus.chrid,
                rcvStatus.chrid,
                ref attri_weak_hit_flg,
                false);

            // The effect is placed at the receiver's position.
            SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, attri_weak_hit_flg, rcvStatus);

            // ヒットの際は、当たっていることを知らせるためのフラグをONとする
            HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);

            // ダメージを減らすのは最後で実施
            shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, damage);


            // ダメージ表示の配置
            SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damageSI);

            //6魔侠反撃チェック
            if (ChkCounterExec(rcvStatus.chrid) == false)
            {
                // As in PoisonNeedleKneeLiftApplyHit, knockback is skipped when a counter is
                // running, while the damage still applies.
                rcvStatus.chrBall.SetKnockBack();
            }
        }
    }




    /// <summary>
    /// 必殺技: 超速加速を起動します
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    public bool ComboSuperSpeedBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
    {
        // _myid is the caster and _hitid the character that receives the speed buff.
        return _ComboSuperSpeedBoostStart(_myid, _hitid, _combo_type);
    }

    /// <summary>
    /// 必殺技: 超速加速を起動します
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    private bool _ComboSuperSpeedBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
    {
        // The combo is recorded and counted on the caster, not on the buff target.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        // The speed value comes from the caster's stage combo data.
        double spd = StageDataManager.Instance.GetCharaComboA(_myid, -1);

        // SetBuffSpeedComboCoef turns the raw value into the amount that is then added to the
        // target's move speed.
        double setspd = G_Ring.ChrList[_hitid].SetBuffSpeedComboCoef(spd);
        G_Ring.ChrList[_hitid].addMoveSpd(setspd);

        // The speed-up effect is sized to the target and turned 90 degrees from its move
        // direction.
        StartCoroutine(G_ChrBall[_hitid].SpeedUpEffectOn(
            true,
            false,
            RingCashManager.GetCharaSize(_hitid),
            (float)G_Ring.ChrList[_hitid].getMoveDir() + 90f,
            true));

        // After applying the buff, the caster only enters the combo wait state and starts no
        // attack motion.
        G_ChrBall[_myid].SetComboWait();

        return true;
    }

    /// <summary>
    /// 必殺技: 超力拡張を起動します
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    public bool ComboSuperPowerBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
    {
        // _myid is the caster and _hitid the character that receives the power buff.
        return _ComboSuperPowerBoostStart(_myid, _hitid, _combo_type);
    }

    /// <summary>
    /// 必殺技: 超力拡張を起動します
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    private bool _ComboSuperPowerBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
    {
        // As with the speed boost, the caster's combo data and count are updated.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        //強化値を上げる.
        shielded_float spp = (shielded_float)StageDataManager.Instance.GetCharaComboRateA(_myid, -1);
        // The rate comes from the caster's stage data and is set, not added, on the target.
        G_Ring.ChrList[_hitid].SetBuffPowerComboCoef(spp);

        //強化効果をスタート
        StartCoroutine(G_ChrBall[_hitid].PowerUpEffectOn(
            true,
            false,
            false,
            RingCashManager.GetCharaSize(_hitid),
            false,
            true,
            (float)G_Ring.ChrList[_hitid].getMoveDir() + 90f));

        // The caster then waits, as in the speed boost.
        G_ChrBall[_myid].SetComboWait();

        return true;
    }

    /// <summary>
    /// シズ２＝パージ実行
    /// </summary>
    public bool ComboPurgeStart(int _myid, ComboData.Type _combo_type)
    {
        // Public entry for the Purge starter.
        return _ComboPurgeStart(_myid, _combo_type);
    }

    /// <summary>
    /// シズ２＝パージ実行
    /// </summary>
    private bool _ComboPurgeStart(int _myid, ComboData.Type _combo_type)
    {
        // Records and counts the combo, then starts the Purge motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        G_ChrBall[_myid].SetCombo_Purge();

        return true;
    }

    /// <summary>
    /// 敵シズ２＝パージ
    /// </summary>
    public void EnemyComboPurgeStart(int tmpmyid)
    {
        _EnemyComboPurgeStart(tmpmyid);
    }

    /// <summary>
    /// Enemy Purge starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboPurgeStart(int tmpmyid)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);

        //シズ２＝パージ
        G_ChrBall[tmpmyid].SetCombo_Purge();
    }


    /// <summary>
    /// 反射鏡狙撃光線の始動
    /// </summary>
    public bool ComboMirrorSnipeBeamStart(int _myid, ComboData.Type _combo_type)
    {
        // Public entry for the MirrorSnipeBeam starter.
        return _ComboMirrorSnipeBeamStart(_myid, _combo_type);
    }

    /// <summary>
    /// 反射鏡狙撃光線の始動
    /// </summary>
    private bool _ComboMirrorSnipeBeamStart(int _myid, ComboData.Type _combo_type)
    {
        // Records and counts the combo, then starts the MirrorSnipeBeam motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        G_ChrBall[_myid].SetCombo_MirrorSnipeBeam();

        return true;
    }

    /// <summary>
    /// 敵反射鏡狙撃光線の始動
    /// </summary>
    public void EnemyComboMirrorSnipeBeamStart(int tmpmyid)
    {
        _EnemyComboMirrorSnipeBeamStart(tmpmyid);
    }

    /// <summary>
    /// Enemy MirrorSnipeBeam starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboMirrorSnipeBeamStart(int tmpmyid)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);

        //反射鏡狙撃光線
        G_ChrBall[tmpmyid].SetCombo_MirrorSnipeBeam();
    }

    /// <summary>
    /// ミラースナイプビームの当たり判定チェック.
    /// </summary>
    public int ComboMirrorSnipeBeamHitCheck(int _atkID, int _hitID)
    {
        // Returns -1 when the target is skipped, otherwise the target id, so callers can tell
        // whether damage landed.
        ChrStatus rcvChr = G_Ring.ChrList[_hitID];

        if (rcvChr.isTargetChr() == false) return -1;
        if (rcvChr.isInCounterExe == true) return -1; //反撃中

        bool attri_strong_flg = false;
        // The effect call comes before the damage calculation, while the flag still holds false.
        SetComboHitEffect(_atkID, _hitID, rcvChr.nowpos2, attri_strong_flg, rcvChr);

        int dmg = (int)GetComboDmage(_atkID, _hitID, ref attri_strong_flg, false);

        // No HitManager record is written, so repeat control is left to the caller.
        shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(_hitID, _atkID, dmg);

        // ダメージを表示する
        SetHitDmagePos(_hitID, _atkID, damageSI);

        G_ChrBall[_hitID].SetKnockBack();

        // The id returned is the one passed in.
        return _hitID;
    }


    /// <summary>
    /// サイコクラッシャー2始動
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    public bool ComboMiracleOneMoreTimeStart(int _myid, ComboData.Type _combo_type)
    {
        return _ComboMiracleOneMoreTimeStart(_myid, _combo_type);
    }

    /// <summary>
    /// サイコクラッシャー2始動
    /// </summary>
    /// <param name="_combo_type"></param>
    /// <returns></returns>
    private bool _ComboMiracleOneMoreTimeStart(int _myid, ComboData.Type _combo_type)
    {
        // Player starter for MiracleOneMoreTime: record, count, motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        //サイコクラッシャー2モーション
        G_ChrBall[_myid].SetCombo_MiracleOneMoreTime();

        return true;
    }

    /// <summary>
    /// 敵サイコクラッシャー2始動
    /// </summary>
    public void EnemyComboMiracleOneMoreTimeStart(int tmpmyid)
    {
        _EnemyComboMiracleOneMoreTimeStart(tmpmyid);
    }

    /// <summary>
    /// Enemy MiracleOneMoreTime starter: counter-start flag, then motion.
    /// </summary>
    private void _EnemyComboMiracleOneMoreTimeStart(int tmpmyid)
    {
        //カウンター開始フラグオン
        G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000);

        //サイコクラッシャー2
        G_ChrBall[tmpmyid].SetCombo_MiracleOneMoreTime();
    }
    /// <summary>
    /// サイコクラッシャー2の範囲攻撃後の当たり判定チェック.
    /// </summary>
    public void _MiracleOneMoreTimeHitCheck(int _atkid, int _hitid)
    {
        // Handles one given target. There is no range test and no HitManager record.
        ChrStatus rcvChr = G_Ring.ChrList[_hitid];

        if (rcvChr.isTargetChr() == false) return;
        if (rcvChr.isInCounterExe == true) return; //反撃中

        bool attri_strong_flg = false;
        int dmg = (int)GetComboDmage(_atkid, _hitid, ref attri_strong_flg, false);

        SetComboHitEffect(_atkid, _hitid, rcvChr.nowpos2, attri_strong_flg, rcvChr);

        // Here flag 0x080000 is set on the receiver, not the attacker.
        rcvChr.setStatusFlag(0x080000);

        shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg);

        // ダメージを表示する
        SetHitDmagePos(_hitid, _atkid, damageSI);

        // Knockback is applied without a counter check beyond the early return above.
        rcvChr.chrBall.SetKnockBack();
    }

    /// <summary>
    /// サイコクラッシャー2の範囲攻撃の当たり判定チェック.
    /// </summary>
    public void _MiracleOneMoreTimeAreaHitCheck(int _atkId, Vector2 _areaCenter, float _areaRadius)
    {
        // SPCircleAreaHitCheck supplies the characters inside the circle. An empty list means
        // nothing happens.
        List<ChrStatus> hitChrList = SPCircleAreaHitCheck(null, _areaCenter, _areaRadius);

        foreach (ChrStatus cs in hitChrList)
        {
            //反撃処理中のキャラ適応から除外
            if (cs.isInCounterExe == true)
                continue;

            //ノックバック中の敵は衝突から外す
            if (cs.chrBall.IsConfKnockBack() == true)
                continue;

            bool attri_strong_flg = false;
            // Bullet-style damage is measured from the area centre, not from the attacker.
            int dmg = (int)GetComboBulletDmage(_atkId, cs.getChrid(), _areaCenter, ref attri_strong_flg, false);

            //属性による威力増減
            SetComboHitEffect(_atkId, cs.getChrid(), cs.nowpos, attri_strong_flg, cs);

            // Each remaining character takes damage, gets a damage display and is knocked back.
            shielded_int damageSI = COMBO_UpdateDamageWithAddStatus(cs.getChrid(), _atkId, dmg);

            SetHitDmagePos(cs.getChrid(), _atkId, damageSI);
            cs.chrBall.SetKnockBack();
        }
    }




    /// <summary>
    /// 必殺技 : シルバースラッシュ始動関数.
    /// </summary>
    /// <returns></returns>
    public bool ComboSilverSlahsStart(int _myid, ComboData.Type _combo_type)
    {
        // The public name differs in spelling from the private method it calls.
        return _ComboSilverSlashStart(_myid, _combo_type);
    }

    /// <summary>
    /// 必殺技 : シルバースラッシュ始動関数.
    /// </summary>
    /// <returns></returns>
    private bool _ComboSilverSlashStart(int _myid, ComboData.Type _combo_type)
    {
        // Records and counts the combo, then starts the SilverSlash motion.
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        G_ChrBall[_myid].SetCombo_SilverSlash();

        return true;
    }

    /// <summary>
    /// 敵必殺技 : シルバースラッシュ始動関数.
    /// </summary>
    public void EnemyComboSilverSlashStart(int tmpmyid)
    {
        // The enemy entry only forwards to the private SilverSlash enemy starter.
        _EnemyComboSilverSlashStart(tmpmyid);
    }
}
