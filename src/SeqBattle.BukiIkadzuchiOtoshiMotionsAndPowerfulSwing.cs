/*
 * Animates two skill sequences by chaining coroutines, each of which tweens positions, scales and
 * rotations through Fade.FloatFade callbacks that run every tick for a set duration. The 稲妻落とし
 * steps carry data in a BukiIkadzuchiOtoshiInfo or a pair of ChrStatus objects. MovePointThrow
 * stores the attacker's start in returnPCharaPos, and Twist sets hitDirection; both are fields
 * that _BukiIkadzuchiOtoshi_MyChr_Cleanup later reads to jump the attacker home. PowerfulSwingMain
 * runs setup, cut-in, roll attack, strike and landing in order, overlapping the landing with the
 * shrink effect, then runs the exit step and ends the turn.
 */
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    //=============================================================================
    // 武器スキル：稲妻落とし
    //=============================================================================

    //--------------------------------------
    // 稲妻落としの共通関数
    //--------------------------------------
    private System.Collections.IEnumerator BukiIkadzuchiOtoshiMovePointThrow(BukiIkadzuchiOtoshiInfo _param)
    {
        // Waits one physics step and then 0.1 s before the start and end positions are read.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return new WaitForSeconds(0.1f);

        //--- 座標セットアップ
        float chrsize = _param.atkStatus.sizeH + _param.rcvStatus.sizeH;
        Vector3 posStart = _param.atkStatus.nowpos;
        // The target is the receiver's vertical centre: its position raised by half its sizeH.
        Vector3 posEnd = _param.rcvStatus.nowpos + new Vector3(0.0f, _param.rcvStatus.sizeH * 0.5f, 0.0f);
        // Stored in a field so that _BukiIkadzuchiOtoshi_MyChr_Cleanup can jump the attacker back
        // to this point after the skill.
        returnPCharaPos = posStart;

        //--- 敵の所に移動
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // Linear 0.1 s dash; at _t = 0.5 the attacker is halfway between posStart and posEnd.
            Vector3 pos2 = Fade.Lerp(posStart, posEnd, _t, Easing.Linear);
            _param.atkStatus.setNowPos(pos2);
        }, 0.1f, false));
    }

    //--------------------------------------
    // 回り込みながら２回攻撃
    //--------------------------------------
    private System.Collections.IEnumerator BukiIkadzuchiOtoshiTwist(BukiIkadzuchiOtoshiInfo _param)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return new WaitForSeconds(0.2f);

        ChrStatus pChrStatus = _param.atkStatus;
        ChrStatus eChrStatus = _param.rcvStatus;

        Vector3 enpos = _param.rcvPos;
        Vector3 mypos = _param.atkPos;
        Vector3 posPlace = enpos - mypos;
        // Mathf.Sign returns 1 for zero as well as for positive values, so hitDirection is -1 only
        // when the receiver is left of the attacker. The field is read again by the lean angles
        // below and by the final jump home.
        hitDirection = Mathf.Sign(posPlace.x);
        // The orbit radius is kept equal to the current 2D gap, so the attacker circles without
        // closing in.
        double targetDist = Vector2.Distance(pChrStatus.nowpos2, eChrStatus.nowpos2);

        //--- 回転
        float tmpTurnFirstAngle = 180.0f;
        float tmpTurnFromAngle = 0.0f;
        float tmpTurnToAngle = 180.0f;
        float tmpTurnDir = -1.0f;
        // hitDirection is either 1 or -1, so this picks the sweep. When it is 1 the angle runs 180
        // - 180·_t (180 → 90 → 0). When it is -1 it runs 0 + 180·_t (0 → 180). Either way the
        // attacker ends on the opposite side.
        if (Mathf.Sign(hitDirection) > -1.0f)
        {
            tmpTurnFirstAngle = 180.0f;
            tmpTurnDir = -1.0f;
        }
        else
        {
            tmpTurnFirstAngle = 0.0f;
            tmpTurnDir = 1.0f;
        }
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            //--- 回転角計算
            double tmpTurnDirAngle = Fade.Lerp(tmpTurnFromAngle, tmpTurnToAngle, _t, Easing.Linear);

            //--- 距離を維持したままの回転
            Vector2 tmpPos2 = NikuMath.GetAng2Vect(targetDist, tmpTurnFirstAngle + tmpTurnDirAngle * tmpTurnDir);
            // Offset is added to the receiver's live position each tick, so the orbit follows the
            // receiver if it moves.
            pChrStatus.setNowPos(eChrStatus.nowpos + (Vector3)tmpPos2);
        }, 0.16f, false));

        // Holds at the far side for another 0.16 s before the hit lands.
        yield return new WaitForSeconds(0.16f);

        //--- やられ
        SetCharaPat(_param.rcvId, DISPPAT.DMAGE);

        //--- のけぞり
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            // Reapplied on every tick so the damage pose is held for the whole lean.
            SetCharaPat(_param.rcvId, DISPPAT.DMAGE);
            // First hit tilts the head by 30° and the body by KUMO_ROT_MOVERT2Z, signed by
            // hitDirection; the second hit swaps the two.
            _param.rcvBall.SetHeadOnlyAngle(Fade.Lerp(0.0f, 30.0f * hitDirection, _t, Easing.Linear));
            _param.rcvBall.SetBodyOnlyAngle(Fade.Lerp(0.0f, KUMO_ROT_MOVERT2Z * hitDirection, _t, Easing.Linear));
        }, 0.2f, false));

        //--- 効果セットアップ
        _SetSkillHitEffect(_param.atkId, _param.rcvId, _param.rcvPos, 0.25f, false, _param.HitWeakFlag, _param.rcvStatus, 1f, 1f);

        //--- 効果音を再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_31);

        //--- ダメージ計算
        int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, _param.HitWeakFlag);
        // Damage is recomputed and applied for each of the two hits, each time with count 5 and
        // HIT_COUNT_TYPE.LAST, and the result is shown as a number.
        int allDmg = (int)BKUP_SP_UpdateDmage(_param.rcvId, _param.atkId, skillDamage, 5, HIT_COUNT_TYPE.LAST);

        //--- ダメージ数値セットアップ
        SetHitDmagePos(_param.rcvId, _param.atkId, allDmg, false, false, true);

        // Gives the damage number time to appear before the return orbit starts.
        yield return new WaitForSeconds(0.3f);

        //--- 回転
        if (Mathf.Sign(hitDirection) > -1.0f)
        {
            // Mirrors the first sweep. When hitDirection is 1 the angle now runs 0 → 180, so the
            // attacker orbits back to the side it started on.
            tmpTurnFirstAngle = 0.0f;
            tmpTurnDir = 1.0f;
        }
        else
        {
            tmpTurnFirstAngle = 180.0f;
            tmpTurnDir = -1.0f;
        }
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            //--- 回転角計算
            double tmpTurnDirAngle = Fade.Lerp(tmpTurnFromAngle, tmpTurnToAngle, _t, Easing.Linear);

            //--- 距離を維持したままの回転
            Vector2 tmpPos2 = NikuMath.GetAng2Vect(targetDist, tmpTurnFirstAngle + tmpTurnDirAngle * tmpTurnDir);
            pChrStatus.setNowPos(eChrStatus.nowpos + (Vector3)tmpPos2);
        }, 0.16f, false));

        // Same pause as after the first orbit, keeping the two hits in the same rhythm.
        yield return new WaitForSeconds(0.16f);

        //--- のけぞり
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
        {
            SetCharaPat(_param.rcvId, DISPPAT.DMAGE);
            // Head and body angles are swapped relative to the first hit, so the recoil looks
            // different.
            _param.rcvBall.SetHeadOnlyAngle(Fade.Lerp(0.0f, KUMO_ROT_MOVERT2Z * hitDirection, _t, Easing.Linear));
            _param.rcvBall.SetBodyOnlyAngle(Fade.Lerp(0.0f, 30.0f * hitDirection, _t, Easing.Linear));
        }, 0.2f, false));

        //--- 効果セットアップ
        _SetSkillHitEffect(_param.atkId, _param.rcvId, _param.rcvPos, 0.25f, false, _param.HitWeakFlag, _param.rcvStatus, 1f, 1f);

        //--- 効果音を再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_31);

        //--- ダメージ計算
        skillDamage = GetSkillDamageWeakCheck(G_SklHitID, _param.HitWeakFlag);
        allDmg = (int)BKUP_SP_UpdateDmage(_param.rcvId, _param.atkId, skillDamage, 5, HIT_COUNT_TYPE.LAST);

        //--- ダメージ数値セットアップ
        SetHitDmagePos(_param.rcvId, _param.atkId, allDmg, false, false, true);

        // Final hold so the second damage number is visible before the caller continues.
        yield return new WaitForSeconds(0.3f);
    }

    //--------------------------------------
    // 至近距離から敵キャラのところに移動
    //--------------------------------------
    private System.Collections.IEnumerator BukiIkadzuchiOtoshiNearRcvChara(BukiIkadzuchiOtoshiInfo _param)
    {
        // Both life gauges are hidden while the characters overlap during the approach.
        _param.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _param.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        //--- 移動中
        _DispSpChrEffectJump(false, _param.atkId, _param.rcvId);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The angle between the two positions sets the line along which the attacker is placed
        // from the receiver.
        double tmpdir = NikuMath.GetPoint2Ang(_param.rcvPos, _param.atkPos);
        Vector3 enpos = _param.rcvPos;
        Vector3 mypos = _param.atkPos;

        // Camera zooms onto the receiver over 0.25 s while the attacker closes in.
        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);

        {
            float chrsize = (_param.atkStatus.sizeH + _param.rcvStatus.sizeH);

            yield return StartCoroutine(Fade.FloatFade(delegate (float _t)
            {
                // The gap shrinks from the sum of the heights to 70% of it. With heights 40 and 60
                // it goes from 100 to 70 over 0.1 s.
                double targetDist = Fade.Lerp(chrsize, (chrsize) * 0.7f, _t, Easing.Linear);
                Vector2 posPlus = NikuMath.GetAng2Vect(targetDist, tmpdir);
                Vector3 posTarget = (Vector3)posPlus + enpos;
                _param.atkStatus.setNowPos(posTarget);
            }, 0.1f, false));
        }

        //--- いきなり移動だと見栄えが
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
    }

    //--------------------------------------
    private void BukiIkadzuchiOtoshiReversRcvChr(BukiIkadzuchiOtoshiInfo _param)
    {
        // The receiver is restored only while alive. A stun icon is set, then the wait pose,
        // rotation and idle motion are reset.
        if (isChrAlive(_param.rcvId))
        {
            //--- 攻撃無効化など
            _param.rcvBall.SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false);
            SetCharaPat(_param.rcvId, DISPPAT.WAIT);
            _DispSpChrEffectDefaultChrId(true, _param.rcvId);
            _param.rcvBall.SetOffsetRotZ(0.0f);
            _param.rcvBall.ChgChrIdleON();
        }
    }

    //--------------------------------------
    // 起動中
    //--------------------------------------
    private System.Collections.IEnumerator _BukiIkadzuchiOtoshi_Throw(ChrStatus MySts, ChrStatus EnSts)
    {
        // Positions are sampled after this 0.3 s wait, and the attacker's position is sampled
        // again after the next wait.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;
        // Half the summed heights sets the carry offset. With heights 40 and 60, targetDist is 50
        // and enTargetOffset is (40, 50, 0).
        float targetDist = (MySts.sizeH + EnSts.sizeH) * 0.5f;
        Vector3 enTargetOffset = new Vector3(0.8f, 1f) * targetDist;

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
        // Re-read here, after the 0.4 s wait, so the squash and rise start from where the attacker
        // actually stands.
        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            // Crouch over 0.15 s: the attacker squashes to 75% height and sinks 17 units. The
            // receiver is held at enTargetOffset from the attacker each tick, so it rides along.
            Vector2 scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
            Vector2 mypos2 = Fade.Lerp(mypos.ToVector2(), mypos.ToVector2() - Vector2.up * 17f, _t, Easing.QuadOut);
            MySts.chrBall.SetBodyScale(scale);
            MySts.setNowPos(mypos2);
            EnSts.setNowPos(mypos2 + enTargetOffset.ToVector2());
            MySts.chrBall.SetOffsetRotZ(Fade.Lerp(PB_1ST_JUMP_HEIGHT, 0.0f, _t, Easing.QuadOut));
            EnSts.chrBall.SetOffsetRotZ(Fade.Lerp(20.0f, 0.0f, _t, Easing.QuadOut));
        }, 0.15f));
        // The receiver's idle motion stops and its shadow fades before the rise, since it is no
        // longer placed on the ground.
        EnSts.chrBall.ChgChrIdleOFF();
        StartCoroutine(EnSts.chrBall.ShadowScaleOut(0.15f, 0));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector2 scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
            // The rise goes from 17 below to 50 above mypos and restores full scale. The receiver
            // is only rotated here, not moved.
            Vector2 mypos2 = Fade.Lerp(mypos.ToVector2() - Vector2.up * 17f, mypos.ToVector2() + Vector2.up * 50f, _t, Easing.QuadOut);
            MySts.chrBall.SetBodyScale(scale);
            MySts.setNowPos(mypos2);
            EnSts.chrBall.SetOffsetRotZ(Fade.Lerp(0.0f, 20.0f, _t, Easing.QuadOut));
        }, 0.15f));
        // Not awaited: this 0.1 s settle runs during the 0.3 s wait below. It brings the attacker
        // from 34 above mypos back to mypos.
        StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector2 mypos2 = Fade.Lerp(mypos.ToVector2() + Vector2.up * 34f, mypos.ToVector2(), _t, Easing.QuadOut);
            MySts.setNowPos(mypos2);
            EnSts.chrBall.SetOffsetRotZ(Fade.Lerp(20.0f, 0.0f, _t, Easing.QuadOut));
        }, 0.1f));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }

    //--------------------------------------
    private System.Collections.IEnumerator _BukiIkadzuchiOtoshi_Jump(ChrStatus MySts, ChrStatus EnSts)
    {
        // Rotation is cleared first so the crouch and launch start upright.
        MySts.chrBall.SetOffsetRotZ(0.0f);
        MySts.HideLifeGaugeIfMyClientEnemy();
        EnSts.HideLifeGaugeIfMyClientEnemy();

        Vector2 mypos = MySts.nowpos2;
        // A 0.1 s squash down 17 units, then a 0.1 s spring back to the start point.
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector2 scale = Fade.Lerp(Vector2.one, new Vector2(1f, 0.75f), _t, Easing.QuadOut);
            Vector2 mypos2 = Fade.Lerp(mypos, mypos - Vector2.up * 17f, _t, Easing.QuadOut);
            MySts.chrBall.SetBodyScale(scale);
            MySts.setNowPos(mypos2);
        }, 0.1f));
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            Vector2 scale = Fade.Lerp(new Vector2(1f, 0.75f), Vector2.one, _t, Easing.QuadOut);
            Vector2 mypos2 = Fade.Lerp(mypos - Vector2.up * 17f, mypos, _t, Easing.QuadOut);
            MySts.chrBall.SetBodyScale(scale);
            MySts.setNowPos(mypos2);
        }, 0.1f));
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        MySts.chrBall.ChgChrIdleOFF();
        // Both characters get an offset move from zero to 1000 units up, with values of 3 for the
        // attacker and 2.5 for the receiver.
        MySts.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3f);
        EnSts.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 2.5f);
        StartCoroutine(MySts.chrBall.ShadowScaleOut(0.15f, 0));
        // Only the attacker's ball is awaited, so the step ends when the attacker's move finishes.
        yield return StartCoroutine(MySts.chrBall.WaitForConfReady());
    }

    //--------------------------------------
    private System.Collections.IEnumerator _BukiIkadzuchiOtoshi_Drop(ChrStatus MySts, ChrStatus EnSts)
    {
        // The receiver is placed half its height below the attacker, so it lands first under the
        // falling attacker.
        EnSts.setNowPos(MySts.nowpos + Vector3.down * EnSts.sizeH * 0.5f);
        MySts.chrBall.SetOffsetRotZ(0.0f, true);
        MySts.chrBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(MySts.chrBall.ShadowScaleIn(0.1f, 0));
        // The receiver is turned 180° for the fall, and both balls then return from 1000 units up
        // to zero offset with the same value of 4.
        EnSts.chrBall.SetOffsetRotZ(180.0f, true);
        EnSts.chrBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        StartCoroutine(EnSts.chrBall.ShadowScaleIn(0.1f, 0));

        // Awaited one after the other; the step ends once both falls are done.
        yield return StartCoroutine(MySts.chrBall.WaitForConfReady());
        yield return StartCoroutine(EnSts.chrBall.WaitForConfReady());
    }

    //--------------------------------------
    private System.Collections.IEnumerator _BukiIkadzuchiOtoshi_Crush(ChrStatus MySts, ChrStatus EnSts, bool isHitWeakPoint)
    {
        G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15);

        //--- ヒビ
        GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

        // Hit stop, both life gauges and the impact sound start together at the moment of landing.
        HitStop.Instance.SetHitStop(G_SklUseID, HITTYPE.SKILL, true, 0);
        MySts.ShowLifeGaugeIfMyClientEnemy();
        EnSts.ShowLifeGaugeIfMyClientEnemy();
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        // 必殺の文字表示セット
        int skillId = G_SklHitID;
        skillId = G_SklHitID;
        Vector3 posOnomatoeia = new Vector3(33f, 45f, 0f);
        // The skill's onomatopoeia text is shown at a fixed position (33, 45).
        _StartSkillOnomatopoeia(G_SklHitID, posOnomatoeia.x, posOnomatoeia.y);

        //--- やられ
        EnSts.SetCharaPat(DISPPAT.DMAGE);

        //--- 効果を出す
        Vector3 enpos = EnSts.nowpos;
        // Read before ACTUAL_SP_UpdateDmage runs below, so it reflects the hit points at this
        // moment. When it is true, the recovery tween is skipped and the receiver stays squashed.
        bool isBossFinished = (EnSts.isPVEComChara && EnSts.getHitpoint() <= 0 && EnSts.isLBoss);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, isHitWeakPoint, MySts);

        //--- 沈み込み
        yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
            // Impact squash: the receiver shrinks to 75% height and sinks 17 units over 0.1 s.
            EnSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
            EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(0f, 17f, _t, Easing.QuadOut), enpos.z));
        }, 0.1f));

        //--- だめーじ
        int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);
        int totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage);

        int backupDamage = EnSts.getSklDmage();
        // The shown number is totalDamage minus getSklDmage() read after the update. For example,
        // 900 and 300 shows 600.
        SetHitDmagePos(G_SklHitID, G_SklUseID, totalDamage - backupDamage, false, false, true);
        EnSts.ShowLifeGaugeIfMyClientEnemy();

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        //--- 立ち直り
        if (!isBossFinished) {
            // Recovery restores scale with QuadOut and position with QuadIn, over 0.1 s.
            yield return StartCoroutine(Fade.FloatFade(delegate (float _t) {
                EnSts.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
                EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(17f, 0f, _t, Easing.QuadIn), enpos.z));
            }, 0.1f));
        }

        // フェーズSP演出処理の共通開始処理
        G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus) {
            // Every character in the ring list gets move speed 0 before the shrink effect starts.
            aChrStatus.setMoveSpd(0);
        });

        //--- しぼむやつ
        yield return StartCoroutine(spMobAnaStart(totalDamage));
    }

    //--------------------------------------
    private void _BukiIkadzuchiOtoshi_Cleanup(ChrStatus MySts, ChrStatus EnSts)
    {
        // Pose is reset only for a receiver that is alive, not dead and not gone.
        if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
        {
            EnSts.chrBall.SetOffsetRotZ(0.0f);
            EnSts.SetCharaPat(DISPPAT.WAIT);
            EnSts.chrBall.ChgChrIdleON();
        }

        // The jump effect is shown again for both skill IDs even when the receiver's pose was not
        // reset.
        _DispSpChrEffectJump(true, G_SklUseID, G_SklHitID);
    }

    //--------------------------------------
    private IEnumerator _BukiIkadzuchiOtoshi_MyChr_Cleanup(ChrStatus MySts, ChrStatus EnSts)
    {
        MySts.SetCharaPat(DISPPAT.WAIT);
        int turnCount = 1;
        float jumpHeight = 125;
        float jumpSpeed = 4;
        // Jumps back to returnPCharaPos with one turn in the direction of hitDirection. Both
        // fields hold whatever the earlier steps last stored.
        MySts.chrBall.SetCommonJumpTurnTo(returnPCharaPos, jumpHeight, jumpSpeed, hitDirection, turnCount);
        yield return StartCoroutine(MySts.chrBall.WaitForConfReady());
        MySts.chrBall.ChgChrIdleON();
        // Zoom out comes only after the jump has finished and idle is back on.
        RingCamera.ZoomOUT(0.25f);
    }

    //---------------------------------------------------
    //--- 優先度変更
    //---------------------------------------------------
    private System.Collections.IEnumerator _BukiIkadzuchiOtoshi_ChangePriority(bool _isAtkInFront, BukiIkadzuchiOtoshiInfo _param)
    {
        // SortFlag is cleared and a frame passes before the priorities are set.
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // The character named in front gets 856 and the other gets 848.
        if (_isAtkInFront)
        {
            //--- 味方を優先的に
            _param.atkBall.SetPriority(856);
            _param.rcvBall.SetPriority(848);
        }
        else
        {
            //--- 敵を優先的に
            _param.atkBall.SetPriority(848);
            _param.rcvBall.SetPriority(856);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;        
    }

    // 必殺技『大雪崩』の演出
    public void PhaseSP_PowerfulSwing()
    {
        // Returns at once; the sequence runs as a coroutine and ends the turn itself.
        StartCoroutine(PowerfulSwingMain());
    }
    private IEnumerator PowerfulSwingMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 共通情報
        PowerfulSwingInfo sklInfo = new PowerfulSwingInfo(G_SklUseID, G_SklHitID);

        //--- 攻撃側と防御側の判定
        PowerfulSwingSetup(sklInfo);

        //--- カットイン表示開始
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        //--- 回転→オオカミ行進で攻撃
        yield return StartCoroutine(PowerfulSwingRollAttack(sklInfo));

        //--- 上から強烈に衝突
        yield return StartCoroutine(PowerfulSwingStrikeAttack(sklInfo));

        //--- 着地
        Coroutine tmpCo = StartCoroutine(PowerfulSwingLanding(sklInfo));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        //--- しぼむやつ
        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

        // Yielding the stored handle waits until the landing coroutine has finished, if it is
        // still running.
        yield return tmpCo;

        //--- 後始末
        yield return StartCoroutine(PowerfulSwingExit(sklInfo));

        // The turn ends only after the exit step has finished.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    //--------------------------------------
    // 大雪崩：準備
    //--------------------------------------
    private void PowerfulSwingSetup(PowerfulSwingInfo _sklInfo)
    {
        StartSP(SP_STARTMODE.MODE1VSALL, false);

        //--- 現在のキャラクターの形状の影響を受けない
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false);
        // Weak-point status is found first, and damage for the receiver is based on it.
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        //--- 攻撃対象としてリストアップする
        _sklInfo.hitList.Clear();
        // The list is cleared before it is built, so entries from an earlier use are dropped.
        PowerfulSwingMakeHitList(_sklInfo);

        //--- 表示制御
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // 移動を禁止
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();

        // 攻撃側の椀っこ作る
        GameObject skillObject = GetSkillEffect();
        // Each early return leaves uzuObject or uzuScript null; the roll and exit steps check for
        // that.
        if (skillObject == null)
        {
            return;
        }
        _sklInfo.uzuObject = Instantiate(skillObject, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_sklInfo.uzuObject == null)
        {
            return;
        }

        // The effect is parented under the ring effect layer and placed at the attacker's
        // position.
        _sklInfo.uzuObject.transform.parent = G_Transform.FindChild("LayerMove/LayerTOP/R4010/RingEffect");
        _sklInfo.uzuObject.transform.Identify();
        _sklInfo.uzuObject.transform.localPosition = _sklInfo.atkStatus.nowpos;
        _sklInfo.uzuObject.SetActive(true);
        // Uses the attacker ball's layer so the effect renders with the characters.
        NGUITools.SetLayer(_sklInfo.uzuObject, _sklInfo.atkBall.gameObject.layer);
        _sklInfo.uzuScript = _sklInfo.uzuObject.GetComponent<PowerfulSwingEffect>();
        if (_sklInfo.uzuScript == null)
        {
            return;
        }
    }

    //--------------------------------------
    // 大雪崩：終了
    //--------------------------------------
    private IEnumerator PowerfulSwingExit(PowerfulSwingInfo _sklInfo)
    {
        // もう使わないので消すよ
        if (_sklInfo.uzuObject)
        {
            // The instance made in setup is destroyed and the field cleared, so it is released
            // only once.
            Destroy(_sklInfo.uzuObject);
            _sklInfo.uzuObject = null;
        }
        _sklInfo.uzuScript = null;

        // 攻撃側のキャラクター全般
        _DispSpChrEffectJump(true, _sklInfo.atkId);
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _sklInfo.atkBall.ChgChrIdleON();

        // 攻撃を受けた側のキャラクター全般
        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
            // A surviving receiver hops in place: start and end are both its current position.
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80f, 5f, 90f, 0f, 0);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            _DispSpChrEffectJump(true, _sklInfo.rcvId);
            _sklInfo.rcvBall.ChgChrIdleON();
        }

        RingCamera.ZoomOUT(0.25f);
        // Short hold after the zoom out before the caller ends the turn.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
    }

    //--------------------------------------
    // 大雪崩：回転アタック
    //--------------------------------------
    private IEnumerator PowerfulSwingRollAttack(PowerfulSwingInfo _sklInfo)
    {
        _sklInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        //--- 優先度制御
        SortFlag = false;
        // SortFlag is cleared and a frame passes before 852 and 848 are set.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        _sklInfo.atkBall.SetPriority(852);
        _sklInfo.rcvBall.SetPriority(848);
        SetCharaStatus(_sklInfo.atkId, (1uL << 28) | (1uL << 27)); //--- 鎧裂力無視
        SetCharaStatus(_sklInfo.rcvId, (1uL << 17));               //--- 攻撃を受けるまで消えない

        //--- 攻撃側----------------------
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);

        // おなか倒しの影響を受けないように
        _sklInfo.atkBall.SetCharaDispHeadOnly();
        
        // The unscaled head size is stored in _sklInfo.headScale before the head is enlarged by
        // 1.2 in x and y.
        _sklInfo.headScale = _sklInfo.atkBall.G_BallHeadTrn.localScale;
        _sklInfo.atkBall.G_BallHeadTrn.localScale = new Vector3(_sklInfo.headScale.x * 1.2f, _sklInfo.headScale.y * 1.2f, _sklInfo.headScale.z);

        double startAngle = NikuMath.GetPoint2Ang(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2);
        // The attacker is rotated +90° and the receiver −90° from the angle between them, so they
        // face along the swing.
        _sklInfo.atkBall.SetOffsetRotZ((float)(startAngle + 90));

        //--- 受ける側--------------------
        _sklInfo.rcvBall.SetOffsetRotZ((float)(startAngle - 90));
        _sklInfo.rcvBall.SetShadowOFF();
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();

        //--- 椀っこを登場させます
        if (_sklInfo.uzuScript != null)
        {
            // The effect scales with half the attacker's extra size. For example, chrScale 1.4
            // gives 1.2.
            _sklInfo.uzuScript.UzuAnimationIN((float)(1.0f + (_sklInfo.atkStatus.chrScale - 1) / 2));
        }

        // 必殺の文字表示セット
        _StartSkillOnomatopoeia(_sklInfo.atkId, 60f, 90f);

        // 攻撃処理
        int loopCnt = 0;
        bool shadowOff = false;
        yield return StartCoroutine(Fade.FloatFade(delegate(float _t) {
            // Twelve full turns (4320°) over 3 s with QuadIn, so the swing starts slowly and
            // speeds up.
            float targetRot = Fade.Lerp(0f, 360f * 12f, _t, Easing.QuadIn);
            _sklInfo.atkBall.SetOffsetRotZ((float)(startAngle + 90 - targetRot));
            // The receiver is held at standWidth from the attacker at the current swing angle.
            // Both status and ball are moved, so it circles the attacker.
            Vector3 targetPos = _sklInfo.atkStatus.nowpos + (Vector3)NikuMath.GetAng2Vect(_sklInfo.standWidth, (float)startAngle - targetRot);
            _sklInfo.rcvStatus.setNowPos(targetPos);
            _sklInfo.rcvBall.SetPos(targetPos);
            _sklInfo.rcvBall.SetOffsetRotZ((float)(startAngle - 90 - targetRot));

            // 回転に合わせて
            if ((targetRot / SD_ROT_RETURNJUMP) >= loopCnt)
            {
                ++loopCnt;
                SoundManagerUI.Instance.PlaySE(SeId.SE_122);
                if (loopCnt <= 4)
                {
                    // 360度回転ダメージ
                    PowerfulSwingRollHit(_sklInfo, 1);
                }
                else if (loopCnt == 5)
                {
                    // 360度回転ダメージ（最後）
                    // 椀っこを片付けます
                    if (_sklInfo.uzuScript != null)
                    {
                        _sklInfo.uzuScript.UzuAnimationOUT();
                    }

                    // 指定距離ダメージ
                    PowerfulSwingAreaHit(_sklInfo);
                }
            }

            // 終盤
            if (_t > 0.8f)
            {
                // ボテ
                if (!shadowOff)
                {
                    // The flag makes the shadow fade start only once during the final stretch.
                    shadowOff = true;
                    StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.2f, 0));
                }

                // Maps the last 20% of the swing to 0..1. For example, _t 0.9 gives 0.5, and both
                // balls move that far toward JumpOffsetPos.
                float tmpFade = ((_t - 0.8f) / 0.2f);
                _sklInfo.atkBall.SetOffsetPos(Fade.Lerp(Vector2.zero, PowerfulSwingConst.JumpOffsetPos, tmpFade, Easing.QuadOut));
                _sklInfo.rcvBall.SetOffsetPos(Fade.Lerp(Vector2.zero, PowerfulSwingConst.JumpOffsetPos, tmpFade, Easing.QuadOut));
            }
        }, 3.0f, false)); // 3秒程度
    }
}
