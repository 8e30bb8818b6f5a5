/*
 * Plays tag-special skill sequences on the battle screen as coroutines: a two-on-two clash, a
 * single-target press and a single-target arrow hit, plus the entry points of a dodge-ball skill.
 * Each starter sets the phase status to SKLEXECWAIT and launches a coroutine. The coroutine hides
 * status displays, moves character balls, polls GetConf until CONF_READY, plays a cut-in and
 * tweens logical positions in G_Ring.ChrList with Fade.FloatFade. It then applies damage credited
 * to G_Ring.G_PhaseID, awaits spMobAnaStart with the summed damage, restores displays and ends
 * with TURNEND. The sequences read G_Ring.G_PhaseID, G_TagRunID, G_SklHitID, G_SklHitIDSub and
 * G_SkillType2, so these must be set before a starter is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using System;
using static NIKU_ENUMS;
using Niku.Models.Data;
public partial class SeqBattle : UIBase
{

    /// <summary>
    /// Aims both attackers before the two-on-two sequence: the phase character at G_SklHitID and
    /// the tag partner G_TagRunID at G_SklHitIDSub. Each attacker gets a skill direction, a facing,
    /// skill power 1 and two thirds of the base speed. It then sets SKLEXECWAIT and starts
    /// _PhaseSP_Bochanz.
    /// </summary>
    void _PhaseBochanzColabolateStart()
    {
        // The phase character is recorded as the skill user.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2);

        bool flip;

        Vector2 start = new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
       
        Vector2 end = new Vector2(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y);

        // The angle from attacker to target is used both as the skill direction and as the move
        // direction.
        double ang = NikuMath.GetPoint2Ang(start, end);
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(ang);
        // setMoveDir returns true when the facing changes, and only then is the ball redrawn with
        // the new display direction.
        if (G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir(ang))
        {
            G_ChrBall[G_Ring.ChrList[G_Ring.G_PhaseID].getChrid()].ChgChrDir(G_Ring.ChrList[G_Ring.G_PhaseID].getDispDir());
        }
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1);
        // The speed is a double, for example a base speed of 6 gives 6 * 2.0 / 3.0 = 4.0. The
        // coroutine later zeroes every speed, so this value holds only until then.
        G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(GetBaseSpd() * 2.0 / 3.0);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0, false);
        SetCharaPat(G_Ring.G_PhaseID, DISPPAT.WAIT);


        // start and end are reused for the tag partner's own line to its sub target.
        start = new Vector2(G_Ring.ChrList[G_TagRunID].nowpos.x, G_Ring.ChrList[G_TagRunID].nowpos.y);
      
        end = new Vector2(G_Ring.ChrList[G_SklHitIDSub].nowpos.x, G_Ring.ChrList[G_SklHitIDSub].nowpos.y);

        ang = NikuMath.GetPoint2Ang(start, end);
        G_Ring.ChrList[G_TagRunID].setSklDir(ang);

        //敵方向へ向きを変更
        flip = G_Ring.ChrList[G_TagRunID].setMoveDir(ang);
        if (flip)
        {
            G_ChrBall[G_Ring.ChrList[G_TagRunID].getChrid()].ChgChrDir(G_Ring.ChrList[G_TagRunID].getDispDir());
        }

        G_Ring.ChrList[G_TagRunID].setSklPow(1);
        G_Ring.ChrList[G_TagRunID].setMoveSpd(GetBaseSpd() * 2.0 / 3.0);
        G_ChrBall[G_TagRunID].SetOffsetRotZ(0, false);
        SetCharaPat(G_TagRunID, DISPPAT.WAIT);

        // The status stays SKLEXECWAIT from here until the coroutine sets TURNEND at its very end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_Bochanz());
    }

    /// <summary>
    /// Two attackers carry their targets to opposite sides of the ring, slam them together at the
    /// centre, apply two hits and then return both attackers to where they began. Left and right
    /// are decided once, from the targets' x positions, and every later step works through the four
    /// LT/RT ids.
    /// </summary>
    IEnumerator _PhaseSP_Bochanz()
    {
        float  sizeOfsLT = 0;
        float  sizeOfsRT = 0;
        int atkid_LT = 0;
        int atkid_RT = 0;
        int defid_LT = 0;
        int defid_RT = 0;
        int dmage_sum = 0;
        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;

        // Waits one fixed step before reading nowpos2, so the positions set by the starter are in
        // place.
        yield return new WaitForFixedUpdate();

        // Pairs are split by the targets' x. For example, G_SklHitID at x -100 and G_SklHitIDSub
        // at x 50 put the phase character and G_SklHitID on the LT side. Equal x also takes this
        // branch.
        if (G_Ring.ChrList[G_SklHitID].nowpos2.x <= G_Ring.ChrList[G_SklHitIDSub].nowpos2.x)
        {
            atkid_LT = G_Ring.G_PhaseID;
            atkid_RT = G_TagRunID;

            defid_LT = G_SklHitID;
            defid_RT = G_SklHitIDSub;
        }
        else
        {
            atkid_LT = G_TagRunID;
            atkid_RT = G_Ring.G_PhaseID;

            defid_LT = G_SklHitIDSub;
            defid_RT = G_SklHitID;
        }

        // SortFlag stays false until the final return jump has finished. The draw priorities are
        // set by hand twice in between.
        SortFlag = false;
        G_ChrBall[atkid_LT].SetPriority(852);
        G_ChrBall[atkid_RT].SetPriority(848);
        G_ChrBall[defid_LT].SetPriority(844);
        G_ChrBall[defid_RT].SetPriority(840);

        // These starting positions are the targets of the return jump at the end.
        Vector2 _startposA = G_Ring.ChrList[atkid_LT].nowpos2;  
        Vector2 _startposB = G_Ring.ChrList[atkid_RT].nowpos2;

        // Gauges are hidden for the attackers when ChkMyClientEnemy holds for the phase character,
        // otherwise for the defenders when it holds for defid_LT, and otherwise for no one. The
        // same test later shows them again.
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            G_ChrLife[atkid_LT].SetGuageDispOFF();
            G_ChrLife[atkid_RT].SetGuageDispOFF();
        }
        else
            if (ChkMyClientEnemy(defid_LT))
            {
                G_ChrLife[defid_LT].SetGuageDispOFF();
                G_ChrLife[defid_RT].SetGuageDispOFF();
            }

        G_ChrBall[atkid_LT].ChgChrIdleOFF();
        G_ChrBall[atkid_RT].ChgChrIdleOFF();
        G_ChrBall[defid_LT].ChgChrIdleOFF();
        G_ChrBall[defid_RT].ChgChrIdleOFF();

        SetCharaPat(atkid_LT, DISPPAT.WAIT);
        SetCharaPat(atkid_RT, DISPPAT.WAIT);

        G_ChrBall[atkid_LT].SetOffsetRotZ(0, false);
        G_ChrBall[atkid_RT].SetOffsetRotZ(0, false);


        // Each attacker jumps toward the defender on its own side. The first wait loop below holds
        // until both jumps report CONF_READY.
        G_ChrBall[atkid_LT].SetReturnJump(defid_LT, 2, 24);
        G_ChrBall[atkid_RT].SetReturnJump(defid_RT, 2, 24);

        // Status, battle-status and icon effects are hidden on all four balls. At the end they are
        // turned back on for the two attackers.
        G_ChrBall[atkid_LT].SetStatusEffectBaseDisp(false);
        G_ChrBall[atkid_RT].SetStatusEffectBaseDisp(false);
        G_ChrBall[defid_LT].SetStatusEffectBaseDisp(false);
        G_ChrBall[defid_RT].SetStatusEffectBaseDisp(false);
        G_ChrBall[atkid_LT].SetBatStatusEffectBaseDisp(false,true);
        G_ChrBall[atkid_RT].SetBatStatusEffectBaseDisp(false,true);
        G_ChrBall[defid_LT].SetBatStatusEffectBaseDisp(false,true);
        G_ChrBall[defid_RT].SetBatStatusEffectBaseDisp(false,true);

        G_ChrBall[atkid_LT].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[atkid_RT].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[defid_LT].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[defid_RT].SetStatusIconEffectBaseDisp(false);

        // Boss fire is turned off for each defender, on either side, that sits in the boss slot.
        if (RingCashManager.ChkBossUse())
        {
            if (RingCashManager.GetBossSlot() == defid_LT)
            {
                SetBossFireOFF(defid_LT);
            }
            if (RingCashManager.GetBossSlot() == defid_RT)
            {
                SetBossFireOFF(defid_RT);
            }
        }

        //ジャンプ移動まで待機
        while (G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
               || G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY
            )
        {
            // The loop has no time limit and continues until both attackers report CONF_READY.
            yield return new WaitForFixedUpdate();
        }

        //　天使・白　にマスタ追加により
        //　対象の敵を出す当たり判定を出し続けると発生するバグの回避。
        for (int ii = 0; ii < 20; ii++)
        {
            // Indexes ChrList from 0 to 19, so the list must hold at least 20 entries. This also
            // zeroes the speeds the starter gave the attackers.
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return this.WaitForFixedSeconds(0.1f); //枠表示防止

        // After 0.1 s the defenders go on top (852 and 844) over the attackers (848 and 840), with
        // LT above RT inside each role.
        G_ChrBall[atkid_LT].SetPriority(848);
        G_ChrBall[atkid_RT].SetPriority(840);
        G_ChrBall[defid_LT].SetPriority(852);
        G_ChrBall[defid_RT].SetPriority(844);


        // The end points are inset from ±300 by this length, so the LT pair ends at x -260.8 and
        // the RT pair at x 260.8, both at y 85.
        float tmplen = 39.2f;

        //キューブ
        G_ChrBall[defid_LT].SetChrBaseRot(KMO_TURN_ROT);
        float tmpofsLY = 100f * G_Ring.ChrList[atkid_LT].chrScale;
        G_ChrBall[defid_LT].SetChrBasePos(new Vector2(0, tmpofsLY));
        G_ChrBall[defid_LT].SetShadowOFF();
        Vector3 tmppos = G_ChrBall[atkid_LT].GetPos();
        Vector2 _stpos3 = new Vector2(tmppos.x, tmppos.y);
        Vector2 _edpos3 = new Vector2(-300f + tmplen, 85);

        // The defender is placed on its attacker's position and both are moved to the same end
        // point at speed 5, so they travel as one.
        G_ChrBall[defid_LT].SetPos(tmppos);
        G_ChrBall[defid_LT].SetCommonMove(_stpos3
                                        , _edpos3
                                        , 5.0f);
        Vector2 _stpos1 = new Vector2(tmppos.x, tmppos.y);
        Vector2 _edpos1 = new Vector2(-300f + tmplen, 85);
        G_ChrBall[atkid_LT].SetCommonMove(_stpos1
                                        , _edpos1
                                        , 5.0f);

        //クマ
        G_ChrBall[defid_RT].SetChrBaseRot(90);
        float tmpofsRY = 100f * G_Ring.ChrList[atkid_RT].chrScale;
        G_ChrBall[defid_RT].SetChrBasePos(new Vector2(0, tmpofsRY));
        G_ChrBall[defid_RT].SetShadowOFF();
        // tmppos is overwritten with the RT attacker's position, because the LT values are no
        // longer needed.
        tmppos = G_ChrBall[atkid_RT].GetPos();
        Vector2 _stpos4 = new Vector2(tmppos.x, tmppos.y);
        Vector2 _edpos4 = new Vector2(300 - tmplen, 85);
        G_ChrBall[defid_RT].SetPos(tmppos);
        G_ChrBall[defid_RT].SetCommonMove(_stpos4
                                        , _edpos4
                                        , 5.0f);
        Vector2 _stpos2 = new Vector2(tmppos.x, tmppos.y);
        Vector2 _edpos2 = new Vector2(300 - tmplen, 85);
        G_ChrBall[atkid_RT].SetCommonMove(_stpos2
                                        , _edpos2
                                        , 5.0f);

        //ジャンプ移動まで待機
        while (G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
           || G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY
        )
        {
            yield return new WaitForFixedUpdate();
        }

        //カットイン再生開始
        while (!_StartCutin(0))/*0のとき相手とやり取りをしない*/
        {
            //カットイン再生まで待機
            yield return new WaitForFixedUpdate();
        }

        //相手を押し出す
        while (!_WaitCutinEnd())
        {
            //カットイン終了まで待機
            yield return new WaitForFixedUpdate();
        }


        //移動ようデータを設定
        _stpos1 = _edpos1;
        // The lambdas below capture _stpos1 to _stpos4, so these must hold the move end points
        // before the fades start.
        _stpos2 = _edpos2;
        _stpos3 = _edpos3;
        _stpos4 = _edpos4;

        // A 0.1 s CubicOut wind-up moves each LT ball 12 further left and each RT ball 12 further
        // right, for example -260.8 to -272.8. It also tilts the LT balls to 30 and the RT balls
        // to KUMO_ROT_MOVERT2Z, while y stays at the end point's 85.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            G_Ring.ChrList[atkid_LT].setNowPos(new Vector3(Fade.Lerp(_stpos1.x, _stpos1.x - 12,  _t, Easing.CubicOut), _edpos1.y, G_Ring.ChrList[atkid_LT].nowpos.z));
            G_ChrBall[atkid_LT].SetOffsetRotZ(Fade.Lerp(0, 30, _t, Easing.CubicOut), false);

            G_Ring.ChrList[atkid_RT].setNowPos(new Vector3(Fade.Lerp(_stpos2.x, _stpos2.x + 12, _t, Easing.CubicOut), _edpos2.y, G_Ring.ChrList[atkid_RT].nowpos.z));
            G_ChrBall[atkid_RT].SetOffsetRotZ(Fade.Lerp(0, KUMO_ROT_MOVERT2Z, _t, Easing.CubicOut), false);

            G_Ring.ChrList[defid_LT].setNowPos(new Vector3(Fade.Lerp(_stpos3.x, _stpos3.x - 12, _t, Easing.CubicOut), _edpos3.y, G_Ring.ChrList[defid_LT].nowpos.z));
            G_ChrBall[defid_LT].SetOffsetRotZ(Fade.Lerp(0, 30, _t, Easing.CubicOut), false);

            G_Ring.ChrList[defid_RT].setNowPos(new Vector3(Fade.Lerp(_stpos4.x, _stpos4.x + 12, _t, Easing.CubicOut), _edpos4.y, G_Ring.ChrList[defid_RT].nowpos.z));
            G_ChrBall[defid_RT].SetOffsetRotZ(Fade.Lerp(0, KUMO_ROT_MOVERT2Z, _t, Easing.CubicOut), false);

        }, 0.1f));

        // The defenders' sizeH values set the gap at the centre where the two pairs meet.
        sizeOfsLT = G_Ring.ChrList[defid_LT].sizeH;
        sizeOfsRT = G_Ring.ChrList[defid_RT].sizeH;

        // A 0.2 s CubicIn slam starts from the wound-up x. With sizeH 40, the LT pair goes from
        // -272.8 to -40 and the RT pair goes to +40. The tilts run back the other way.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            G_Ring.ChrList[atkid_LT].setNowPos(new Vector3(Fade.Lerp(_stpos1.x - 12, 0 - sizeOfsLT, _t, Easing.CubicIn), _edpos1.y, G_Ring.ChrList[atkid_LT].nowpos.z));
            G_ChrBall[atkid_LT].SetOffsetRotZ(Fade.Lerp(30, KUMO_ROT_MOVERT2Z, _t, Easing.CubicIn), false);

            G_Ring.ChrList[atkid_RT].setNowPos(new Vector3(Fade.Lerp(_stpos2.x + 12, 0 + sizeOfsRT, _t, Easing.CubicIn), _edpos2.y, G_Ring.ChrList[atkid_RT].nowpos.z));
            G_ChrBall[atkid_RT].SetOffsetRotZ(Fade.Lerp(KUMO_ROT_MOVERT2Z, 30, _t, Easing.CubicIn), false);

            G_Ring.ChrList[defid_LT].setNowPos(new Vector3(Fade.Lerp(_stpos3.x-12, 0 - sizeOfsLT, _t, Easing.CubicIn), _edpos3.y, G_Ring.ChrList[defid_LT].nowpos.z));
            G_ChrBall[defid_LT].SetOffsetRotZ(Fade.Lerp(30, KUMO_ROT_MOVERT2Z, _t, Easing.CubicIn), false);

            G_Ring.ChrList[defid_RT].setNowPos(new Vector3(Fade.Lerp(_stpos4.x+12, 0 + sizeOfsRT, _t, Easing.CubicIn), _edpos4.y, G_Ring.ChrList[defid_RT].nowpos.z));
            G_ChrBall[defid_RT].SetOffsetRotZ(Fade.Lerp(KUMO_ROT_MOVERT2Z, 30, _t, Easing.CubicIn), false);
            
        }, 0.2f));

        // Both defenders switch to the damage pattern once the slam has finished.
        SetCharaPat(defid_LT, DISPPAT.DMAGE);
        SetCharaPat(defid_RT, DISPPAT.DMAGE);


        //当たり判定と共に画面ゆれ演出
        G_BoundEffect.SetBoundEx(80, 0.5f, true, 15, false);
        // The hit stop is attributed to the phase character even when the tag partner is on the LT
        // or RT side.
        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);


        // The onomatopoeia is anchored on the phase character for BonnouharaituriganeMain and on
        // the tag partner for every other type.
        if (G_SkillType2 == TagSpecialData.Type.BonnouharaituriganeMain)
        {
            _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30, 50, false);
        }
        else
        {
            _StartSkillOnomatopoeia(G_TagRunID, 30, 50, false);
        }
        

        //双方に当たり判定エフェクト設置
        weakchk = ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID);
        // Both hits are credited to the phase character, with a weak check for each target. Only
        // one hit effect is placed, at (0, 85), for G_SklHitID.
        skldmg = GetSkillDamageWeakCheck(G_SklHitID, weakchk);
        _SetSkillHitEffect(G_Ring.G_PhaseID
                         , G_SklHitID
                         , new Vector2(0, 85)
                         , 0.25f
                         , false
                         , weakchk
                         , G_Ring.ChrList[G_Ring.G_PhaseID]
                         );

        // The damage numbers appear 0.3 s after the hit effect.
        yield return this.WaitForFixedSeconds(0.3f);

        //アッパー・ダークマターはダメージが2回表示に原因
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg);
        // A target at or below 0 HP has its base rotation reset to 0 at once, so it does not keep
        // the tilted pose.
        if (G_Ring.ChrList[G_SklHitID].getHitpoint() <= 0)
        {
            G_ChrBall[G_SklHitID].SetChrBaseRot(0);
        }
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg, false);
        // dmage_sum adds both hits, for example 120 + 80 = 200, and that total goes to
        // spMobAnaStart.
        dmage_sum += alldmg;

        // The sub target goes through the same weak check, damage, rotation reset and damage
        // display as the main target.
        weakchk = ChkHitWeak(G_SklHitIDSub, G_Ring.G_PhaseID);
        skldmg = GetSkillDamageWeakCheck(G_SklHitIDSub, weakchk);
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitIDSub, G_Ring.G_PhaseID, skldmg);

        if (G_Ring.ChrList[G_SklHitIDSub].getHitpoint() <= 0)
        {
            G_ChrBall[G_SklHitIDSub].SetChrBaseRot(0);
        }

        SetHitDmagePos(G_SklHitIDSub, G_Ring.G_PhaseID, alldmg, false);
        dmage_sum += alldmg;


        //　天使対策　true
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }
        // Nothing is restored until spMobAnaStart finishes with the summed damage.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));


        G_ChrBall[atkid_LT].SetOffsetRotZ(0, false);
        G_ChrBall[atkid_RT].SetOffsetRotZ(0, false);

        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            if (!G_ChrBall[atkid_LT].G_DeadEffectFlg)
            {
                G_ChrLife[atkid_LT].SetGuageDispON();
            }
            if (!G_ChrBall[atkid_RT].G_DeadEffectFlg)
            {
                G_ChrLife[atkid_RT].SetGuageDispON();
            }
        }
        else
        if (ChkMyClientEnemy(defid_LT))
        {
            if (!G_ChrBall[defid_LT].G_DeadEffectFlg)
            {
                G_ChrLife[defid_LT].SetGuageDispON();
            }
            if (!G_ChrBall[defid_RT].G_DeadEffectFlg)
            {
                G_ChrLife[defid_RT].SetGuageDispON();
            }
        }

        //撃ったキャラ
        if(!G_ChrBall[defid_LT].G_DeadEffectFlg || !G_ChrBall[defid_RT].G_DeadEffectFlg)
        {
            // This block runs when at least one defender is alive. Every step inside it skips a
            // dead defender, except the final WAIT pattern.
            if (!G_ChrBall[defid_LT].G_DeadEffectFlg)
            {
                G_ChrBall[defid_LT].SetOffsetRotZ(0, false);
                G_ChrBall[defid_LT].SetShadowON();
            }
            if(!G_ChrBall[defid_RT].G_DeadEffectFlg)
            {
                G_ChrBall[defid_RT].SetOffsetRotZ(0, false);
                G_ChrBall[defid_RT].SetShadowON();
            }

            // The start points are read again from nowpos2, because the slam moved the defenders
            // away from the old end points.
            _stpos1 = G_Ring.ChrList[defid_LT].nowpos2;
            _stpos2 = G_Ring.ChrList[defid_RT].nowpos2;
            // A 0.2 s linear knock-back moves the LT defender by x -64 and y -8 and the RT
            // defender by x +64 and y -8. For example, (-40, 85) becomes (-104, 77). The lift
            // drops to 0 with SinOut while the rotations run between KMO_TURN_ROT and 90.
            yield return StartCoroutine(Fade.FloatFade((_t) =>
            {
                if (!G_ChrBall[defid_LT].G_DeadEffectFlg)
                {                
                    G_Ring.ChrList[defid_LT].setNowPos(new Vector3(Fade.Lerp(_stpos1.x, _stpos1.x-64, _t, Easing.Linear)
                                                                 , Fade.Lerp(_stpos1.y, _stpos1.y - 8, _t, Easing.Linear)
                                                                 , G_Ring.ChrList[defid_LT].nowpos.z));
                    G_ChrBall[defid_LT].SetChrBasePos(new Vector2(0, Fade.Lerp(tmpofsLY, 0, _t, Easing.SinOut) ));
                    G_ChrBall[defid_LT].SetChrBaseRot(Fade.Lerp(KMO_TURN_ROT, 90, _t, Easing.Linear));
                }
                if (!G_ChrBall[defid_RT].G_DeadEffectFlg)
                {
                   
                    G_Ring.ChrList[defid_RT].setNowPos(new Vector3(Fade.Lerp(_stpos2.x, _stpos2.x + 64, _t, Easing.Linear)
                                                                 , Fade.Lerp(_stpos2.y, _stpos2.y - 8, _t, Easing.Linear)
                                                                 , G_Ring.ChrList[defid_RT].nowpos.z));
                    G_ChrBall[defid_RT].SetChrBasePos(new Vector2(0, Fade.Lerp(tmpofsRY, 0, _t, Easing.SinOut) ));
                    G_ChrBall[defid_RT].SetChrBaseRot(Fade.Lerp(90, KMO_TURN_ROT, _t, Easing.Linear));
                }

            }, 0.2f));


            // A 0.2 s LerpWave on y uses a peak offset of sizeH / 1.5, for example 40 for a sizeH
            // of 60. x stays fixed.
            _stpos1 = G_Ring.ChrList[defid_LT].nowpos2;
            _stpos2 = G_Ring.ChrList[defid_RT].nowpos2;
            yield return StartCoroutine(Fade.FloatFade((_t) =>
            {
                if (!G_ChrBall[defid_LT].G_DeadEffectFlg)
                {
                    G_Ring.ChrList[defid_LT].setNowPos(new Vector3(_stpos1.x, NikuMath.LerpWave(_stpos1.y, _stpos1.y + G_Ring.ChrList[defid_LT].sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave), G_Ring.ChrList[defid_LT].nowpos.z));
                }
                if (!G_ChrBall[defid_RT].G_DeadEffectFlg) {
                    G_Ring.ChrList[defid_RT].setNowPos(new Vector3(_stpos2.x, NikuMath.LerpWave(_stpos2.y, _stpos2.y + G_Ring.ChrList[defid_RT].sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave), G_Ring.ChrList[defid_RT].nowpos.z));
                }
            }, 0.2f));


            // After a 0.4 s pause, the live defenders have their rotation reset to 0.
            yield return this.WaitForFixedSeconds(0.4f);

            if (!G_ChrBall[defid_LT].G_DeadEffectFlg)
            {
                G_ChrBall[defid_LT].SetChrBaseRot(0);
            }
            if(!G_ChrBall[defid_RT].G_DeadEffectFlg) {
                G_ChrBall[defid_RT].SetChrBaseRot(0);
            }

            SetCharaPat(defid_LT, DISPPAT.WAIT);
            SetCharaPat(defid_RT, DISPPAT.WAIT);
        }

        // Dead defenders skipped the tween that lowered the lift, so their base offset is cleared
        // here.
        if (G_ChrBall[defid_LT].G_DeadEffectFlg)
        {
            G_ChrBall[defid_LT].SetChrBasePos(Vector2.zero);
        }
        if (G_ChrBall[defid_RT].G_DeadEffectFlg)
        {
            G_ChrBall[defid_RT].SetChrBasePos(Vector2.zero);
        }

        // Only the attackers have their effect displays turned back on here.
        G_ChrBall[atkid_RT].SetStatusEffectBaseDisp(true);
        G_ChrBall[atkid_LT].SetStatusEffectBaseDisp(true);
        G_ChrBall[atkid_RT].SetBatStatusEffectBaseDisp(true,true);
        G_ChrBall[atkid_LT].SetBatStatusEffectBaseDisp(true,true);
        G_ChrBall[atkid_RT].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[atkid_LT].SetStatusIconEffectBaseDisp(true);

        G_ChrBall[atkid_RT].ChgChrIdleON();
        G_ChrBall[atkid_LT].ChgChrIdleON();

        // The attackers jump from their current position back to the positions saved before the
        // sequence. The loop below waits for both jumps.
        G_ChrBall[atkid_LT].SetCommonJump(G_Ring.ChrList[atkid_LT].nowpos, _startposA, 160, 4);
        G_ChrBall[atkid_RT].SetCommonJump(G_Ring.ChrList[atkid_RT].nowpos, _startposB, 160, 4);
        //ジャンプ移動まで待機
        while (G_ChrBall[atkid_LT].GetConf() != ChrBall.CONF_STS.CONF_READY
            || G_ChrBall[atkid_RT].GetConf() != ChrBall.CONF_STS.CONF_READY
        )
        {
            yield return new WaitForFixedUpdate();
        }

        // SortFlag and TURNEND are set only after both return jumps report CONF_READY.
        SortFlag = true;

        SetPhaseSts(PHASE_STS.TURNEND);

        yield break;
    }


    /// <summary>
    /// Public entry point that delegates to the private starter.
    /// </summary>
    public void PhaseCanvasPresserStart()
    {
        _PhaseCanvasPresserStart();
    }

    /// <summary>
    /// Unlike the two-on-two starter, this sets no direction, power or speed. It only sets
    /// SKLEXECWAIT and starts the coroutine.
    /// </summary>
    void _PhaseCanvasPresserStart()
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_CanvasPresser());
    }

    /// <summary>
    /// One attacker jumps beside its target, the defender falls and rises, and the attacker runs to
    /// the far side. After the cut-in, both slide together at the centre, one hit is applied, and
    /// the attacker jumps home.
    /// </summary>
    IEnumerator _PhaseSP_CanvasPresser()
    {
        int ii = 0;
        float sizeOfs = 0;
        int atkid = 0;
        int defid = 0;
        int dmage_sum = 0;
        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;


        // BonnouharaituriganeMain pairs the phase character with G_SklHitID. Any other type pairs
        // the tag partner with G_SklHitIDSub.
        if (G_SkillType2 == TagSpecialData.Type.BonnouharaituriganeMain)
        {
            atkid = G_Ring.G_PhaseID;
            defid = G_SklHitID;
        }
        else
        {
            atkid = G_TagRunID;
            defid = G_SklHitIDSub;
        }

        G_ChrBall[atkid].SetStatusEffectBaseDisp(false);
        G_ChrBall[defid].SetStatusEffectBaseDisp(false);
        G_ChrBall[atkid].SetBatStatusEffectBaseDisp(false,true);
        G_ChrBall[defid].SetBatStatusEffectBaseDisp(false,true);
        G_ChrBall[atkid].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[defid].SetStatusIconEffectBaseDisp(false);

        yield return new WaitForFixedUpdate();

        // The attacker's starting position, saved for the closing jump.
        Vector3 _startpos = G_Ring.ChrList[atkid].nowpos;

        //1
        if (atkid == G_Ring.G_PhaseID)
        {
            // X_ID is used as a 1-based index into G_FIXED_X_POS. With X_ID 2 and G_FIXED_X_POS[1]
            // = 100, the attacker jumps to (-50, -10), and the defender jumps to 350 right of its
            // own column at y -30. The else branch mirrors both offsets.
            G_ChrBall[atkid].SetPos(G_Ring.ChrList[atkid].nowpos);
            G_ChrBall[atkid].SetCommonJump((Vector2)G_Ring.ChrList[atkid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[atkid].X_ID - 1] - 150, -10), 200, 4);
            G_ChrBall[defid].SetPos(G_Ring.ChrList[defid].nowpos);
            G_ChrBall[defid].SetCommonJump((Vector2)G_Ring.ChrList[defid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[defid].X_ID - 1] + 350, -30), 200, 4);
        }
        else
        {
            G_ChrBall[atkid].SetPos(G_Ring.ChrList[atkid].nowpos);
            G_ChrBall[atkid].SetCommonJump((Vector2)G_Ring.ChrList[atkid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[atkid].X_ID - 1] + 150, -10), 200, 4);
            G_ChrBall[defid].SetPos(G_Ring.ChrList[defid].nowpos);
            G_ChrBall[defid].SetCommonJump((Vector2)G_Ring.ChrList[defid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[defid].X_ID - 1] - 350, -30), 200, 4);
        }
        
        int chrDrect = (int)G_Ring.ChrList[atkid].chrDir;

        // The defender is turned to -90 and lifted by 70 times its own scale, for example 70 at a
        // scale of 1. A 0.4 s SinOut fade, which is not waited on, brings it back to 0.
        G_ChrBall[defid].SetChrBaseRot(-90);
        float offsetY = 70f * G_Ring.ChrList[defid].chrScale;
        G_ChrBall[defid].SetChrBasePos(new Vector2(0, offsetY));
        base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_ChrBall[defid].SetChrBaseRot(NORVIRIX.Fade.Lerp((float)-90, (float)0, _t, NORVIRIX.Easing.SinOut));
            G_ChrBall[defid].SetChrBasePos(new Vector2(0, NORVIRIX.Fade.Lerp(offsetY, 0, _t, NORVIRIX.Easing.SinOut)));
        }, 0.4f));

        SetCharaPat(defid, DISPPAT.DMAGE);

        G_ChrBall[atkid].ChgChrIdleOFF();
        G_ChrBall[defid].ChgChrIdleOFF();

        // Waits until both jumps report CONF_READY.
        while (G_ChrBall[atkid].GetConf() != ChrBall.CONF_STS.CONF_READY
            || G_ChrBall[defid].GetConf() != ChrBall.CONF_STS.CONF_READY
            )
        {
            yield return new WaitForFixedUpdate();
        }

        Vector3 tmppos = G_ChrBall[atkid].GetPos();
        Vector2 __stpos1 = new Vector2(tmppos.x, tmppos.y);
        Vector2 __edpos1;

     
        Vector3 tmpposDef = G_ChrBall[defid].GetPos();
        Vector2 __stpos2 = new Vector2(tmpposDef.x, tmpposDef.y);
        // sizeOfs is the defender's sizeW times its nowpos z. For example, 50 × 0.8 = 40.
        sizeOfs = G_Ring.ChrList[defid].sizeW * G_Ring.ChrList[defid].nowpos.z;
        Vector2 __edpos2 = new Vector2(tmpposDef.x, tmpposDef.y);

        // An attacker at or left of the defender runs to x = 250 - sizeOfs, for example 210.
        // Otherwise it runs to -250 + sizeOfs. The defender's start and end are the same point, so
        // it stays in place.
        if (__stpos1.x <= __stpos2.x)
        {
            __edpos1 = new Vector2(300 - 50 + -1 * sizeOfs, G_Ring.ChrList[atkid].nowpos2.y);
        }
        else
        {
            __edpos1 = new Vector2(-300 + 50 + sizeOfs, G_Ring.ChrList[atkid].nowpos2.y);
        }

        G_ChrBall[atkid].SetCommonMove(__stpos1, __edpos1, 7.0f);

        G_ChrBall[defid].SetCommonMove(__stpos2, __edpos2, 7.0f);



        while (G_ChrBall[atkid].GetConf() != ChrBall.CONF_STS.CONF_READY
            || G_ChrBall[defid].GetConf() != ChrBall.CONF_STS.CONF_READY
            )
        {
            yield return new WaitForFixedUpdate();
        }

        // This cut-in call receives defid, whereas the two-on-two sequence passes 0.
        while (!_StartCutin(defid))
        {
            //カットイン再生まで待機
            yield return new WaitForFixedUpdate();
        }

        while (!_WaitCutinEnd())
        {
            //カットイン再生終わるまで待機
            yield return new WaitForFixedUpdate();
        }

        // The slide starts where the moves ended. The lambda captures these copies.
        __stpos1 = __edpos1;
        __stpos2 = __edpos2;


        // A 0.2 s CubicIn slide takes the attacker to -sizeOfs and the defender to +sizeOfs,
        // whichever side each started on. For example, with sizeOfs 40, the attacker goes from 210
        // to -40.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            G_Ring.ChrList[atkid].setNowPos(new Vector3(Fade.Lerp(__stpos1.x, 0 - sizeOfs, _t, Easing.CubicIn), __edpos1.y, G_Ring.ChrList[atkid].nowpos.z));
            G_Ring.ChrList[defid].setNowPos(new Vector3(Fade.Lerp(__stpos2.x, 0 + sizeOfs, _t, Easing.CubicIn), __edpos2.y, G_Ring.ChrList[defid].nowpos.z));
        }, 0.2f));

        // Both branches use the same weak check and the same hit effect at (0, -30). Only the last
        // onomatopoeia argument differs, which is true when the phase character attacks.
        if (atkid == G_Ring.G_PhaseID)
        {
            weakchk = ChkHitWeak(defid, G_Ring.G_PhaseID);
            skldmg = GetSkillDamageWeakCheck(defid, weakchk);
            _SetSkillHitEffect(G_Ring.G_PhaseID, defid
                             , new Vector2(0, -30)
                             , 0.25f
                             , false
                             , weakchk
                             , G_Ring.ChrList[G_Ring.G_PhaseID]
                             );
            _StartSkillOnomatopoeia(G_Ring.G_PhaseID, -30, 7, true);
        }
        else
        {
            weakchk = ChkHitWeak(defid, G_Ring.G_PhaseID);
            skldmg = GetSkillDamageWeakCheck(defid, weakchk);
            _SetSkillHitEffect(G_Ring.G_PhaseID, defid
                             , new Vector2(0, -30)
                             , 0.25f
                             , false
                             , weakchk
                             , G_Ring.ChrList[G_Ring.G_PhaseID]
                             );
            _StartSkillOnomatopoeia(G_Ring.G_PhaseID, -30, 7, false);
        }

        yield return this.WaitForFixedSeconds(0.3f);

        // Damage is applied 0.3 s after the effect and credited to the phase character. A target
        // at or below 0 HP has its rotation reset at once.
        alldmg = (int)ACTUAL_SP_UpdateDmage(defid, G_Ring.G_PhaseID, skldmg);
        if (G_Ring.ChrList[defid].getHitpoint() <= 0)
        {
            G_ChrBall[defid].SetChrBaseRot(0);
        }
        SetHitDmagePos(defid, G_Ring.G_PhaseID, alldmg, false);
        dmage_sum += alldmg;
        // Zeroes the speeds of ChrList entries 0 to 19, so the list must hold at least 20 entries.
        for (ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        G_ChrBall[atkid].SetStatusEffectBaseDisp(true);
        G_ChrBall[defid].SetStatusEffectBaseDisp(true);
        G_ChrBall[atkid].SetBatStatusEffectBaseDisp(true,true);
        G_ChrBall[defid].SetBatStatusEffectBaseDisp(true,true);
        G_ChrBall[atkid].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[defid].SetStatusIconEffectBaseDisp(true);
        

        // The defender gets its idle state and rotation back only when it is not dead.
        G_ChrBall[atkid].ChgChrIdleON();
        if (!G_ChrBall[defid].G_DeadEffectFlg)
        {
            G_ChrBall[defid].SetChrBaseRot(0);
            G_ChrBall[defid].ChgChrIdleON();
 
        }

        // The return jump is started but not waited on, so TURNEND follows in the same frame.
        G_ChrBall[atkid].SetCommonJump(G_Ring.ChrList[atkid].nowpos, _startpos, 200, 4);


        SetCharaPat(defid, DISPPAT.WAIT);



        SortFlag = true;

        SetPhaseSts(PHASE_STS.TURNEND);

        yield break;
    }



    /// <summary>
    /// Public entry point that delegates to the private starter.
    /// </summary>
    public void PhaseJohnDoesArrowStart()
    {
        _PhaseJohnDoesArrowStart();
    }
    /// <summary>
    /// Passes the flag on to _UpdateTagergetArrow, just as DodgeBallArrowSkillArrow does.
    /// </summary>
    public void JohnDoesArrowSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    void _PhaseJohnDoesArrowStart()
    {
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_JohnDoesArrow());
    }

    /// <summary>
    /// The attacker jumps aside while the defender is knocked down and turned. After the cut-in,
    /// one hit is applied, and the attacker jumps back without a move or slide phase.
    /// </summary>
    IEnumerator _PhaseSP_JohnDoesArrow()
    {
        int ii = 0;
        int atkid = 0;
        int atkid_wk = 0;
        int defid = 0;
        int dmage_sum = 0;
        int skldmg = 0;
        int alldmg = 0;
        bool weakchk = false;

        // Uses the same pairing rule as the press sequence.
        if (G_SkillType2 == TagSpecialData.Type.BonnouharaituriganeMain)
        {
            atkid = G_Ring.G_PhaseID;
            defid = G_SklHitID;
        }
        else
        {
            atkid = G_TagRunID;
            defid = G_SklHitIDSub;
        }

        // The start position is saved after this first fixed step and used for the return jump.
        yield return new WaitForFixedUpdate();

        Vector3 _startpos = G_Ring.ChrList[atkid].nowpos;

        G_ChrBall[atkid].SetStatusEffectBaseDisp(false);
        G_ChrBall[defid].SetStatusEffectBaseDisp(false);
        G_ChrBall[atkid].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[defid].SetBatStatusEffectBaseDisp(false, true);
        G_ChrBall[atkid].SetStatusIconEffectBaseDisp(false);
        G_ChrBall[defid].SetStatusIconEffectBaseDisp(false);


        SetCharaPat(atkid, DISPPAT.WAIT);

        //1
        if (atkid == G_Ring.G_PhaseID)
        {
            atkid_wk = atkid;
        }
        else
        {
            atkid_wk = defid;
        }

        // When the phase character attacks, atkid_wk is the attacker and defid_wk is the defender.
        // Otherwise atkid_wk is the defender and defid_wk is the tag partner.
        int defid_wk = (atkid == atkid_wk) ? defid : atkid;

        //攻撃側と、ターゲットが近い方の座標を表示
        if (atkid == G_Ring.G_PhaseID)
        {
            // The jump target uses the same 1-based column rule as the press, but with y -30 and a
            // last argument of 2 in place of 4. Only the attacker jumps here.
            G_ChrBall[atkid].SetPos(G_Ring.ChrList[atkid].nowpos);
            G_ChrBall[atkid].SetCommonJump((Vector2)G_Ring.ChrList[atkid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[atkid].X_ID - 1] - 150, -30), 200, 2);
        }
        else {

            G_ChrBall[atkid].SetPos(G_Ring.ChrList[atkid].nowpos);
            G_ChrBall[atkid].SetCommonJump((Vector2)G_Ring.ChrList[atkid].nowpos, new Vector2(G_Ring.G_FIXED_X_POS[G_Ring.ChrList[atkid].X_ID - 1] + 150, -30), 200, 2);
        }
        //escape
        G_Ring.ChrList[defid_wk].chrDir = (atkid == atkid_wk) ? NIKU_ENUMS.DISPDIR.LT : NIKU_ENUMS.DISPDIR.RT;
        // The ball picked as defid_wk is turned to face LT when the phase character attacks and RT
        // otherwise. chrDir is written first and then pushed to the ball.
        G_ChrBall[defid_wk].ChgChrDir(G_Ring.ChrList[defid_wk].chrDir);

        // The same lay-down and rise as in the press sequence. The 0.4 s fade runs without being
        // waited on.
        G_ChrBall[defid].SetChrBaseRot(-90);
        float offsetY = 70f * G_Ring.ChrList[defid].chrScale;
        G_ChrBall[defid].SetChrBasePos(new Vector2(0, offsetY));

        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_ChrBall[defid].SetChrBaseRot(NORVIRIX.Fade.Lerp((float)-90, (float)0, _t, NORVIRIX.Easing.SinOut));
            G_ChrBall[defid].SetChrBasePos(new Vector2(0, NORVIRIX.Fade.Lerp(offsetY, 0, _t, NORVIRIX.Easing.SinOut)));
        }, 0.4f));

        SetCharaPat(defid, DISPPAT.DMAGE);

        // Waits until both the attacker and the defender report CONF_READY, even though only the
        // attacker was given a jump.
        while (G_ChrBall[atkid].GetConf() != ChrBall.CONF_STS.CONF_READY
            || G_ChrBall[defid].GetConf() != ChrBall.CONF_STS.CONF_READY
            )
        {
            yield return new WaitForFixedUpdate();
        }

        while (!_StartCutin(defid))
        {
            yield return new WaitForFixedUpdate();
        }

        while (!_WaitCutinEnd())
        {
            yield return new WaitForFixedUpdate();
        }


        Vector3 tmppos = G_ChrBall[atkid].GetPos();
        Vector2 __stpos = new Vector2(tmppos.x, tmppos.y);

        // The hit follows right after the cut-in, with the same weak check and effect placement as
        // the press.
        weakchk = ChkHitWeak(defid, G_Ring.G_PhaseID);
        skldmg = GetSkillDamageWeakCheck(defid, weakchk);
        if (atkid == G_Ring.G_PhaseID)
        {
            _SetSkillHitEffect(G_Ring.G_PhaseID, defid
                             , new Vector2(0, -30)
                             , 0.25f
                             , false
                             , weakchk
                             , G_Ring.ChrList[G_Ring.G_PhaseID]
                             );
            _StartSkillOnomatopoeia(G_Ring.G_PhaseID, -30, 7, true);
        }
        else
        {
            _SetSkillHitEffect(G_Ring.G_PhaseID, defid
                             , new Vector2(0, -30)
                             , 0.25f
                             , false
                             , weakchk
                             , G_Ring.ChrList[G_Ring.G_PhaseID]
                             );
            _StartSkillOnomatopoeia(G_Ring.G_PhaseID, -30, 7, false);
        }

        // Damage, rotation reset and the damage display follow the 0.3 s pause.
        yield return this.WaitForFixedSeconds(0.3f);

        alldmg = (int)ACTUAL_SP_UpdateDmage(defid, G_Ring.G_PhaseID, skldmg);
        if (G_Ring.ChrList[defid].getHitpoint() <= 0)
        {
            G_ChrBall[defid].SetChrBaseRot(0);
        }
        SetHitDmagePos(defid, G_Ring.G_PhaseID, alldmg, false);
        dmage_sum += alldmg;
        for (ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // Waits for spMobAnaStart with the damage total before restoring the displays.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));


        G_ChrBall[atkid].SetStatusEffectBaseDisp(true);
        G_ChrBall[defid].SetStatusEffectBaseDisp(true);
        G_ChrBall[atkid].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[defid].SetBatStatusEffectBaseDisp(true, true);
        G_ChrBall[atkid].SetStatusIconEffectBaseDisp(true);
        G_ChrBall[defid].SetStatusIconEffectBaseDisp(true);

        //targetがダメージ食らっている最中に、自身の位置を変更
        if (atkid == G_Ring.G_PhaseID)
        {
            // Both branches send the attacker back to its saved start. Nothing waits for this jump
            // before TURNEND.
            G_ChrBall[atkid].SetCommonJump(G_Ring.ChrList[atkid].nowpos, _startpos, 200, 2);
        }
        else
        {
            G_ChrBall[atkid].SetCommonJump(G_Ring.ChrList[atkid].nowpos, _startpos, 200, 2);
        }

        G_ChrBall[atkid].ChgChrIdleON();
        // A dead defender keeps its idle state off and its rotation unchanged.
        if (!G_ChrBall[defid].G_DeadEffectFlg)
        {
            G_ChrBall[defid].ChgChrIdleON();
            G_ChrBall[defid].SetChrBaseRot(0);
        }


        SetCharaPat(defid, DISPPAT.WAIT);



        // SortFlag is set to true and the phase ends with TURNEND as soon as the return jump has
        // been started.
        SortFlag = true;
        SetPhaseSts(PHASE_STS.TURNEND);

        yield break;
    }

    /// <summary>
    /// Public entry point that delegates to the private starter.
    /// </summary>
    public void PhaseDodgeBallStart()
    {
        _PhaseDodgeBallStart();
    }
    /// <summary>
    /// Passes the flag on to _UpdateTagergetArrow.
    /// </summary>
    public void DodgeBallArrowSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    /// <summary>
    /// Puts the phase character in the WAIT pattern with zero tilt, then sets SKLEXECWAIT and
    /// starts _PhaseSP_DodgeBall.
    /// </summary>
    void _PhaseDodgeBallStart()
    {
        SetCharaPat(G_Ring.G_PhaseID, DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0, false);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_DodgeBall());
    }
}
