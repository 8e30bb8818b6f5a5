/*
 * Runs two tag-special skill sequences as coroutines paced by fixed-update waits. The bazooka
 * sequence chooses which of the skill user and tag partner is launched and which braces. It hides
 * their status displays and plays wind-up, shake and cut-in animations. It then calls _BazookaMain
 * once per fixed step until the rush stops, jumps the fighters back and ends the turn. The Hell
 * Blizzard Crash sequence packs ids, statuses, balls and geometry into one HellBlizzardCrashInfo
 * and awaits a chain of stage coroutines in a fixed order. Both sequences pass the summed damage
 * to spMobAnaStart before setting the phase to TURNEND.
 */
using UnityEngine;
using System;
using System.Collections;
using static NIKU_ENUMS;
using Niku.Models.Data;

using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// スペシャル　バズーカ
    /// </summary>
    public IEnumerator _PhaseSP_Bazooka()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int                 dmage_sum;
        // Holds the id of the launched fighter; _BazookaMain moves and scores hits only for this
        // id.
        int                 atack_id    = 0;
        // In the SpringBazookaMain case startposMain stays at zero; only the other case reads it,
        // for the bracing fighter's return jump.
        Vector2             startposMain     = new Vector2(0.0f, 0.0f);
        Vector2             startposSub      = new Vector2(0.0f, 0.0f);

        dmage_sum = 0;
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();

        ChrBall BfBall;
        ChrBall SpBall;
        ChrLife SpLife;
        ChrStatus BfSts;
        ChrStatus SpSts;

        // Bf is the fighter that braces and Sp is the one launched. In SpringBazookaMain the tag
        // partner (G_TagRunID) is launched; in any other type the skill user is launched and the
        // partner braces.
        if (G_SkillType2 == TagSpecialData.Type.SpringBazookaMain)
        {
            BfBall  = G_ChrBall[G_SklUseID];
            SpBall  = G_ChrBall[G_TagRunID];
            SpLife  = G_ChrLife[G_TagRunID];
            BfSts   = G_Ring.ChrList[G_SklUseID];
            SpSts   = G_Ring.ChrList[G_TagRunID];
            atack_id= G_TagRunID;
            startposSub = SpSts.nowpos2;
        }
        else
        {
            BfBall  = G_ChrBall[G_TagRunID];
            SpBall  = G_ChrBall[G_SklUseID];
            SpLife  = G_ChrLife[G_SklUseID];
            BfSts   = G_Ring.ChrList[G_TagRunID];
            SpSts   = G_Ring.ChrList[G_SklUseID];
            atack_id = G_SklUseID;
            startposMain = BfSts.nowpos2;
            startposSub = SpSts.nowpos2;
        }

        // Both fighters' status, battle-status and icon effects stay hidden for the whole rush and
        // come back only after both return jumps.
        BfBall.SetStatusEffectBaseDisp(false);
        SpBall.SetStatusEffectBaseDisp(false);
        BfBall.SetBatStatusEffectBaseDisp(false, true);
        SpBall.SetBatStatusEffectBaseDisp(false, true);
        BfBall.SetStatusIconEffectBaseDisp(false);
        SpBall.SetStatusIconEffectBaseDisp(false);

        // The launched fighter is flagged for the whole rush, as in XmaspringBazooka. The flag is
        // cleared only after the return jump.
        SpSts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

        StartSP(SP_STARTMODE.MODE2VSALL, false);

        // Only in the Sub case does the bracing fighter first jump onto the launched fighter's
        // spot. The loop blocks until that jump reports CONF_READY, so the launch never starts
        // mid-air.
        if (G_SkillType2 == TagSpecialData.Type.SpringBazookaSub)
        {

            BfBall.SetCommonJump(BfSts.nowpos2, SpSts.nowpos2, 160.0f, 4.0f);

            while (BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // The gauge is hidden only when ChkMyClientEnemy is true, and the same check later decides
        // whether to show it again, so the pair stays balanced.
        if (ChkMyClientEnemy(SpSts.getChrid()) == true)
        {
            SpLife.SetGuageDispOFF();
        }

        Vector2             stpos;
        Vector2             edpos;
        double              TgtAng;
        Vector2             tmpvect;
        float               anmframe;
        double              TmpAng;
        float               waitct = 0.0f;

        // The landing point starts 32 units left of and 32 units below the bracing fighter.
        stpos = new Vector2(SpSts.nowpos.x, SpSts.nowpos.y);
        edpos = new Vector2(
            BfSts.nowpos.x -  32.0f,
            BfSts.nowpos.y -  32.0f);

        // With G_SklHitID at -1 the aim comes from the G_VectED/G_VectST pair and is stored as the
        // skill direction. Otherwise the aim runs from the landing point toward that character.
        if (G_SklHitID == -1)
        {
            TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
            SpSts.setSklDir(TgtAng);
        }
        else
        {
            TgtAng = NikuMath.GetPoint2Ang(edpos, G_Ring.ChrList[G_SklHitID].nowpos2);
        }

        // tmpvect is 32 units long along TgtAng. It pushes the landing point ahead of the bracer
        // and is reused later: six recoil steps of tmpvect/4 move the fighter 48 units along the
        // aim.
        tmpvect = NikuMath.GetAng2Vect(32.0f, TgtAng);
        edpos = new Vector2(
            edpos.x + tmpvect.x,
            edpos.y + tmpvect.y);


        SpBall.SetCommonJump(stpos, edpos, 160.0f, 4.0f);

        // Turns the sprite from the 90-degree rest angle toward TgtAng. anmframe climbs 4 per
        // second, so at a 0.02 s deltaTime it rises 0.08 a step and reaches 1 after 13 steps.
        TmpAng = NikuMath.GetRot2RotVal(90.0, TgtAng);
        anmframe = 0.0f;
        while (anmframe < 1.0f)
        {
            anmframe += Time.deltaTime * 4.0f;
            if (anmframe >= 1.0f) anmframe = 1.0f;
            float tmpang = (float)TmpAng * anmframe;

            SpBall.SetOffsetRotZ(tmpang, true);

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        anmframe = 0.0f;
        waitct = 0.0f;

        // This is a squash over about 0.4 s, ending at a body scale of (0.5, 1.2). That scale
        // persists until the recoil steps reset it.
        while (anmframe < 1.0f)
        {
            anmframe += Time.deltaTime * 2.5f;
            if (anmframe >= 1.0f) anmframe = 1.0f;

            SpBall.SetBodyScale(new Vector2(1.0f - 0.5f*anmframe, 1.0f + 0.2f*anmframe));

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        anmframe = 0.0f;
        waitct = 0.0f;

        // For about 0.4 s the body is shaken. Roughly every 1/60 s each axis gets an offset of
        // (rand - 1) * 2.
        while (anmframe < 1.0f)
        {
            anmframe += Time.deltaTime * 2.5f;

            waitct += Time.deltaTime;
            if (waitct >= 0.0166666675f)
            {
                waitct = 0.0f;

                int rand1 = (int)NikuMath.GetRand(3, 0, true);
                int rand2 = (int)NikuMath.GetRand(3, 0, true);
                SpBall.SetBodyOffset(new Vector2((rand1 - 1) * 2, (rand2 - 1) * 2));
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        // Clears the last shake offset so the cut-in shows the body at rest.
        SpBall.SetBodyOffset(new Vector2(0.0f, 0.0f));

        // The cut-in is retried each step until it starts. The next loop then blocks until it
        // ends.
        while (_StartCutin(0, true) == false)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (_WaitCutinEnd() == false)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return YieldInstructionCache.WaitForFixedUpdate;


        // Six recoil steps each move the fighter a quarter of tmpvect (8 units) along the aim and
        // step the body scale back toward (1, 1). There is about one 60 Hz frame between steps.
        SpBall.SetBodyScale(new Vector2(KUMO_SPD_WAIT, 1.1f));
        SpSts.setNowPos(new Vector3(
            SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
            SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
            SpSts.nowpos.z
            ), true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);

        SpBall.SetBodyScale(new Vector2(0.7f, 1.0f));
        SpSts.setNowPos(new Vector3(
            SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
            SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
            SpSts.nowpos.z
            ), true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);

        SpBall.SetBodyScale(new Vector2(0.8f, 0.9f));
        SpSts.setNowPos(new Vector3(
            SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
            SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
            SpSts.nowpos.z
            ), true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);

        SpBall.SetBodyScale(new Vector2(0.9f, 0.8f));
        SpSts.setNowPos(new Vector3(
            SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
            SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
            SpSts.nowpos.z
            ), true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);

        SpBall.SetBodyScale(new Vector2(1.0f, 0.7f));
        SpSts.setNowPos(new Vector3(
           SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
           SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
           SpSts.nowpos.z
           ), true);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);


        SpBall.SetBodyScale(new Vector2(1.0f, 1.0f));
        SpSts.setNowPos(new Vector3(
           SpSts.nowpos.x + (float)(tmpvect.x / 4.0),
           SpSts.nowpos.y + (float)(tmpvect.y / 4.0),
           SpSts.nowpos.z
           ), true);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.01656659f);

        SpBall.SetBodyOffset(new Vector2(0.0f, 0.0f));

        // Launch: direction TgtAng at BLK_MOVE_SPEED with the exhaust effect on; from here
        // _BazookaMain owns the motion.
        SpSts.setMoveDir(TgtAng);
        SpSts.setMoveSpd(BLK_MOVE_SPEED);
        SpBall.ShotFireON(false, 0.0f);

        _StartSkillOnomatopoeia(
            SpSts.getChrid(), 
            130.0f,
            150.0f,
            false,
            1.0f,
            1.0f
        );

        // The bounce timer and bounce count are shared with _BazookaMain and must be zeroed before
        // each rush. The loop ends when _BazookaMain returns false, once speed falls to 1 or
        // below.
        G_AtkSpWait = 0.0f;
        G_AtkSpCnt = 0;
        while (_BazookaMain(ref dmage_sum, atack_id) == true)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        SpBall.SetOffsetRotZ(
            0.0f ,
            false
            );

        // In the Main case only the launched fighter jumps back to its start. In the other case
        // both jump back at once, and the loop waits until both report CONF_READY.
        if (G_SkillType2 == TagSpecialData.Type.SpringBazookaMain)
        {
           stpos = new Vector2(SpSts.nowpos.x, SpSts.nowpos.y);
           SpBall.SetCommonJump(stpos, startposSub, 160.0f, 4.0f);

            while (SpBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

        }
        else
        {
            stpos = new Vector2(BfSts.nowpos.x, BfSts.nowpos.y);
            BfBall.SetCommonJump(stpos, startposMain, 160.0f, 4.0f);

            stpos = new Vector2(SpSts.nowpos.x, SpSts.nowpos.y);
            SpBall.SetCommonJump(stpos, startposSub, 160.0f, 4.0f);

            while((SpBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            ||(BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY))
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

        }

        // Clears the flag set before the rush, only after the return jumps finish.
        SpSts.clrStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
        if (ChkMyClientEnemy(SpSts.getChrid()) == true)
        {
            SpLife.SetGuageDispON();
        }

        BfBall.SetStatusEffectBaseDisp(true);
        SpBall.SetStatusEffectBaseDisp(true);
        BfBall.SetBatStatusEffectBaseDisp(true, true);
        SpBall.SetBatStatusEffectBaseDisp(true, true);
        BfBall.SetStatusIconEffectBaseDisp(true);
        SpBall.SetStatusIconEffectBaseDisp(true);

        // Zeroes move speed in the first 20 ChrList slots, so no fighter keeps sliding after the
        // rush.
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0.0);
        }

        // Awaited so the idle animations and TURNEND come only after the damage follow-up
        // finishes.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        G_ChrBall[G_SklUseID].ChgChrIdleON();
        G_ChrBall[G_TagRunID].ChgChrIdleON();
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Advances the rush by one step and returns false on the step it stops. Each hit's damage is
    /// added to _dmage_sum. While G_AtkSpWait is above zero the fighter pauses after a wall bounce;
    /// otherwise it moves, checks walls and checks hits.
    /// </summary>
    bool _BazookaMain(ref int _dmage_sum, int _atkid)
    {
        bool                    _cnt_flag       = true;
        double                  _move_spd       = 0.0;
        double                  g;
        int                     hit_dmg_pwr;
        int                     hit_dmg_sum = 0;
        bool                    hit_weak = false;

        // The 0.08 s pause counts down without moving. When it expires, the sprite is turned to
        // the new move direction minus 90 degrees. The exhaust is relit only while fewer than two
        // bounces have happened.
        if (G_AtkSpWait > 0.0f)
        {
            G_AtkSpWait -= (Time.deltaTime);
            if (G_AtkSpWait <= 0.0f)
            {
                G_AtkSpWait = 0.0f;
                G_ChrBall[_atkid].ShotFireOFF();

                float MainAngle = (float)G_Ring.ChrList[_atkid].getMoveDir() - 90.0f;
                G_ChrBall[_atkid].SetOffsetRotZ(MainAngle, true);

                if (G_AtkSpCnt < 2)
                {
                    G_ChrBall[_atkid].ShotFireON(false, 0.0f);
                }
            }
        }
        else
        {
            _move_spd = G_Ring.ChrList[_atkid].getMoveSpd();
            // From the third bounce onward speed decays about 10% per 1/60 s. At a deltaTime of
            // 0.01656659 a speed of 20 becomes 18. Before that, speed holds at its launch value
            // apart from per-hit losses.
            if (G_AtkSpCnt >= 2)
            {
                double Adj = _move_spd * 0.90;
                _move_spd -= ((_move_spd - Adj) * (Time.deltaTime / 0.01656659));
                G_Ring.ChrList[_atkid].setMoveSpd(_move_spd);
            }
            // At speed 1 or below the rush ends. An ATACK pose goes back to WAIT with the rotation
            // cleared, and this step still runs with speed 0.
            if (_move_spd <= 1.0)
            {
                _move_spd = 0.0;
                if (G_Ring.ChrList[_atkid].getDispPat() == DISPPAT.ATACK)
                {
                    SetCharaPat(_atkid, DISPPAT.WAIT);
                    G_ChrBall[_atkid].SetOffsetRotZ(0.0f, false);
                }
                _cnt_flag = false;
            }
            g = GetCharaDir(_atkid);
            Vector2 Move = NikuMath.GetAng2Vect(_move_spd, g);
            AddCharaPosi(_atkid, Move);

            // A nonzero wall result counts a bounce and starts the 0.08 s pause. After two bounces
            // the exhaust stays off and speed begins to decay.
            if (ChkWallBound(_atkid, false, false, NIKUDIR.NONE) != 0)
            {
                G_AtkSpCnt++;
                G_AtkSpWait = 0.08f;
            }

            ChrStatus send_status = G_Ring.ChrList[_atkid];
            ChrStatus tgt_status;
            // Hits are tested only at speed 8 or above, so a slowing fighter stops dealing damage
            // before it stops moving.
            if (_move_spd >= 8.0)
            {
                for (int ii = 0; ii < 20; ii++)
                {
                    tgt_status = G_Ring.ChrList[ii];
                    if (tgt_status.isTargetChr() == true)
                    {
                        float X = tgt_status.nowpos.x - send_status.nowpos.x;
                        float Y = tgt_status.nowpos.y - send_status.nowpos.y;
                        double dist = Math.Sqrt((X * X) + (Y * Y));
                        // Circle test on summed sizeH. Separating clears the pair's hit record, so
                        // a target can be hit again after each new contact but only once per
                        // overlap.
                        if (dist > (send_status.sizeH + tgt_status.sizeH))
                        {
                            HitManager.clrHit(_atkid, ii);
                        }
                        else
                        {
                            // Targets already in knockback and pairs already hit in this overlap
                            // are skipped.
                            if ((G_ChrBall[ii].GetConf() != ChrBall.CONF_STS.CONF_KNOCKBACK) 
                            && (HitManager.chkHit(_atkid, ii) == false))
                            {
                                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
                                hit_weak = ChkHitWeak(ii, _atkid, -1, true);
                                hit_dmg_pwr = GetSkillDamageWeakCheck(ii, hit_weak);


                                Vector2 midpos = NikuMath.GetMedPoint(
                                      send_status.nowpos2,
                                      tgt_status.nowpos2);

                                _SetSkillHitEffect(
                                    G_Ring.G_PhaseID,
                                    ii,
                                    midpos,
                                    0.2f,
                                    true, // 即時削り
                                    hit_weak,
                                    G_Ring.ChrList[_atkid],
                                    1.0f,
                                    1.0f,
                                    false
                                );

                                HitManager.setHit(_atkid, ii, G_Ring.ChrList[_atkid].nowpos2);

                                // hit_dmg_sum holds only this hit's damage; the running total is
                                // _dmage_sum.
                                hit_dmg_sum =(int)ACTUAL_SP_UpdateDmage(
                                        ii,
                                        G_Ring.G_PhaseID,
                                        hit_dmg_pwr,
                                        -1,
                                        HIT_COUNT_TYPE.LAST
                                        );

                                SetHitDmagePos(ii, _atkid, hit_dmg_sum, true, false, true);
                                _dmage_sum = _dmage_sum + hit_dmg_sum;

                                // Each hit knocks the target back and costs 2% speed; 20 becomes
                                // 19.6.
                                G_ChrBall[ii].SetKnockBack();
                                _move_spd *= 0.98;
                                G_Ring.ChrList[_atkid].setMoveSpd(_move_spd);
                            }
                        }

                    }
                }
            }
        }
        // The exhaust is switched off only on the step that ends the rush.
        if (_cnt_flag == false)
        {
            G_ChrBall[_atkid].ShotFireOFF();
        }
        return _cnt_flag;
    }

    public void PhaseHellBlizzardCrashStart()
    {
        _PhaseHellBlizzardCrashStart();
    }

    /// <summary>
    /// Sets the phase to SKLEXECWAIT before starting the coroutine, which alone moves it on to
    /// TURNEND. The weak-point flag and damage are worked out once here and reused by all three
    /// hits.
    /// </summary>
    private void _PhaseHellBlizzardCrashStart()
    {
        StartSP(SP_STARTMODE.MODE2VS1, false);

        HellBlizzardCrashInfo execInfo = new HellBlizzardCrashInfo();
        execInfo.Initialize(
            G_SklUseID,
            G_TagRunID,
            G_SklHitID,
            G_SkillType2);

        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        execInfo.atkMainStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkSubStatus.SetCharaPat(DISPPAT.WAIT);

        execInfo.atkMainBall.SetOffsetRotZ(0.0f, false);
        execInfo.atkSubBall.SetOffsetRotZ(0.0f, false);

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(PhaseSPHellBlizzardCrash(execInfo));
    }

    /// <summary>
    /// Each stage is awaited before the next, so the positions left by one stage are the start of
    /// the next. The cut-in plays between the tusk and the suplex.
    /// </summary>
    private IEnumerator PhaseSPHellBlizzardCrash(HellBlizzardCrashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(_HellBlizzardCrash_Init(execInfo));

        yield return StartCoroutine(_HellBlizzardCrash_InitialAttack(execInfo));

        yield return StartCoroutine(_HellBlizzardCrash_TuskAttack(execInfo));

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return StartCoroutine(_HellBlizzardCrash_Suplex(execInfo));

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);

        yield return StartCoroutine(_HellBlizzardCrash_Resolve(execInfo));

        // The three hits went through BKUP_SP_UpdateDmage. This call with power 0 produces the
        // value passed on as the total to spMobAnaStart.
        int totalDamage = (int)ACTUAL_SP_UpdateDmage(execInfo.rcvMainId, G_SklUseID, 0, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, G_SklUseID, 0, false, false, true);
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // Cleanup runs before TURNEND so the next phase starts from restored state.
        _HellBlizzardCrash_CleanUp(execInfo);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Sorting is switched off and one frame is awaited before the fixed priorities 530, 520 and
    /// 510 take effect. Those priorities draw the main attacker above the sub, and the sub above
    /// the receiver.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_Init(HellBlizzardCrashInfo execInfo)
    {
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        execInfo.atkMainBall.SetPriority(530);
        execInfo.atkMainBall.ChgChrIdleOFF();
        execInfo.atkMainLife.SetGuageDispOFF();
        execInfo.atkMainBall.BackFireOFF();

        execInfo.atkSubBall.SetPriority(520);
        execInfo.atkSubBall.ChgChrIdleOFF();
        execInfo.atkSubLife.SetGuageDispOFF();
        execInfo.atkSubBall.BackFireOFF();

        execInfo.rcvMainBall.SetPriority(510);
        execInfo.rcvMainBall.ChgChrIdleOFF();
        execInfo.rcvMainLife.SetGuageDispOFF();

        _DispSpChrEffectJump(false,
                             new int[] { execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId });

        // If the prefab is missing or instantiation fails, the stage ends early and no tusk is
        // created.
        GameObject tuskPrefab = GetSkillEffect();
        if (tuskPrefab == null)
            yield break;

        if ((execInfo.TuskObject = Instantiate(tuskPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            yield break;

        NGUITools.SetLayer(execInfo.TuskObject, execInfo.atkMainBall.gameObject.layer);

        // The tusk is parented to the sub attacker's head sprite so it follows that body. It stays
        // hidden until the tusk attack.
        execInfo.TuskObject.transform.parent = execInfo.atkSubBall.headSprite.transform;
        execInfo.TuskObject.transform.Identify();

        execInfo.Tusk = execInfo.TuskObject.GetComponent<HellBlizzardTusk>();
        execInfo.Tusk.SetPriority(4100);

        execInfo.TuskObject.SetActive(false);
    }

    /// <summary>
    /// NeptuneHit is started without being awaited, so the main attacker's lunge runs while the sub
    /// attacker jumps into place.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_InitialAttack(HellBlizzardCrashInfo execInfo)
    {
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, KUMO_SPD_WAIT);

        execInfo.rcvMainStatus.setNowPos(execInfo.rcvStartPos, false);
        RingCamera.ZoomInFree(
            execInfo.atkSubStartPos.x,
            execInfo.atkSubStartPos.y);

        yield return StartCoroutine(_HellBlizzardCrash_Jump(execInfo.atkMainStatus, execInfo.atkMainStartPos, 300.0f));

        StartCoroutine(_HellBlizzardCrash_NeptuneHit(execInfo));

        yield return StartCoroutine(_HellBlizzardCrash_Jump(execInfo.atkSubStatus, execInfo.atkSubStartPos, 300.0f));

        execInfo.rcvMainBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Start and hit positions are captured once, so the 0.2 s lunge out (ExpoIn) and back
    /// (ExpoOut) ignore other moves made in between. The hit in the middle uses a count of 3.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_NeptuneHit(HellBlizzardCrashInfo execInfo)
    {
        ChrStatus mainStatus  = execInfo.atkMainStatus;
        Vector3   startPos    = mainStatus.nowpos;
        Vector3   hitPos      = execInfo.rcvMainStatus.nowpos;

        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            mainStatus.setNowPos(Fade.Lerp(startPos,
                hitPos,
                _HellBlizzardCrash_ExpoIn(_t),
                Easing.Linear), false);
        }, 0.2f, false));

        _SetSkillHitEffect(
            execInfo.skillUseId,
            execInfo.rcvMainId,
            execInfo.rcvMainStatus.nowpos2,
            0.25f,
            false,  //削り
            execInfo.isWeakPoint, //弱点ブランであるか
            execInfo.skillUseStatus
        );

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        execInfo.rcvMainStatus.SetCharaPat(DISPPAT.DMAGE);
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 3, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, dmg, false, false, true);
        
        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            mainStatus.setNowPos(Fade.Lerp(hitPos,
                startPos,
                _HellBlizzardCrash_ExpoOut(_t),
                Easing.Linear), false);
        }, 0.2f, false));

    }

    /// <summary>
    /// A 0.2 s crouch lowers the body scale to 0.75 and the position by 0.75 sizeH, both following
    /// the wave. Then a common jump to the target runs, awaited until CONF_READY.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_Jump(ChrStatus jumperStatus,
                                                Vector3 to,
                                                float jumpHeight)
    {
        ChrBall jumperBall = jumperStatus.chrBall;
        Vector3 jumperPos  = jumperStatus.nowpos;

        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            float wave = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
            jumperBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, wave, Easing.QuadOut)));

            float offset = Fade.Lerp(0.0f, jumperStatus.sizeH * 0.75f, wave, Easing.QuadOut);
            jumperStatus.setNowPos(new Vector3(
                jumperPos.x,
                jumperPos.y - offset,
                jumperPos.z), false);
        }, 0.2f, false));

        jumperBall.SetCommonJumpTo(new Vector2(to.x, to.y), jumpHeight, 4.0f);

        yield return StartCoroutine(jumperBall.WaitForConfReady());
    }

    /// <summary>
    /// The base scale is the inverse of the sub attacker's size because the tusk is a child of that
    /// body. The tusk is flipped when HorizontalModifier is positive.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_TuskAttack(HellBlizzardCrashInfo execInfo)
    {
        execInfo.Tusk.Initialize();
        execInfo.Tusk.SetAngle(execInfo.TuskAngle, execInfo.HorizontalModifier > 0.0f);
        execInfo.Tusk.SetBaseScale(1.0f / RingCashManager.GetCharaSize(execInfo.atkSubId));
        execInfo.Tusk.SetLength(execInfo.TuskLength);
        execInfo.TuskObject.SetActive(true);

        execInfo.rcvMainStatus.SetCharaPat(DISPPAT.DMAGE);

    
        yield return execInfo.Tusk.Play(0.25f);

        _SetSkillHitEffect(
            G_SklUseID,
            execInfo.rcvMainId,
            execInfo.rcvMainStatus.nowpos2,
            0.25f,
            false,  //削り
            execInfo.isWeakPoint, //弱点ブランであるか
            execInfo.skillUseStatus
        );

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        execInfo.rcvMainStatus.SetCharaPat(DISPPAT.DMAGE);
        // Tusk hit uses a count of 7, between the lunge's 3 and the suplex's 10.
        int tuskDmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, execInfo.skillDamage, 7, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, execInfo.atkMainId, tuskDmg, false, false, true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
    }

    /// <summary>
    /// For 0.4 s the three bodies form a chain around pivotPos. The sub sits sizeH from the pivot,
    /// the main sits subMainDistance from the sub, and the receiver sits mainRcvDistance from the
    /// main. Each angle builds on the one before.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_Suplex(HellBlizzardCrashInfo execInfo)
    {
        ChrStatus mainStatus = execInfo.atkMainStatus;
        ChrStatus subStatus  = execInfo.atkSubStatus;
        ChrStatus rcvStatus  = execInfo.rcvMainStatus;

        ChrBall mainBall = execInfo.atkMainBall;
        ChrBall subBall  = execInfo.atkSubBall;
        ChrBall rcvBall  = execInfo.rcvMainBall;
        
        float mainSize = mainStatus.sizeH;
        float subSize  = subStatus.sizeH;
        float rcvSize  = rcvStatus.sizeH;

        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            // 位置を設定

            // wave --> this does some easing on the Y axis
            float wave = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);

            // sub status
            // sub height modifier --> make it look sine curved
            float subHeightModifier = Fade.Lerp(0.0f, SD_OFS_JUMPHEIGHT, wave, Easing.QuadOut);

            // sub rotation
            float subCurrentRotation = Fade.Lerp(0.0f,
                                                 45.0f,
                                                 _HellBlizzardCrash_ExpoIn(_t),
                                                 Easing.Linear) * execInfo.HorizontalModifier;

            // sub X
            float curSubX = execInfo.pivotPos.x - subSize * Mathf.Sin(subCurrentRotation * Mathf.Deg2Rad);

            // sub Y
            float curSubY = execInfo.pivotPos.y + subSize * Mathf.Cos(subCurrentRotation * Mathf.Deg2Rad) + subHeightModifier;

            subStatus.setNowPos(new Vector3(curSubX, curSubY), false);
            subBall.SetOffsetRotZ(subCurrentRotation, false);

            // main status
            float mainCurrentRot = subCurrentRotation +
                Fade.Lerp(
                    execInfo.mainRelativeAngle,
                    -execInfo.mainRelativeAngle,
                    _HellBlizzardCrash_ExpoIn(_t),
                    Easing.Linear);
            // The main's angle is the sub's rotation plus a relative angle that swings from
            // +mainRelativeAngle to -mainRelativeAngle. At _t = 1 ExpoIn gives 2^0 = 1, so the sub
            // ends at 45 degrees times HorizontalModifier. The sprites then end at 45, 90 and 135
            // degrees.
            float curMainX = curSubX -
                execInfo.subMainDistance * Mathf.Sin(mainCurrentRot * Mathf.Deg2Rad);
            float curMainY = curSubY +
                execInfo.subMainDistance * Mathf.Cos(mainCurrentRot * Mathf.Deg2Rad);

            mainStatus.setNowPos(new Vector3(curMainX, curMainY), false);
            mainBall.SetOffsetRotZ(2.0f * subCurrentRotation, false);

            // rcv status
            float rcvCurrentRotation = 2.0f * subCurrentRotation +
                Fade.Lerp(
                    execInfo.rcvRelativeAngle,
                    -execInfo.rcvRelativeAngle,
                    _HellBlizzardCrash_ExpoIn(_t),
                    Easing.Linear);
            float curRcvX = curMainX -
                execInfo.mainRcvDistance * Mathf.Sin(rcvCurrentRotation * Mathf.Deg2Rad);
            float curRcvY = curMainY +
                execInfo.mainRcvDistance * Mathf.Cos(rcvCurrentRotation * Mathf.Deg2Rad);

            rcvStatus.setNowPos(new Vector3(curRcvX, curRcvY), false);
            rcvBall.SetOffsetRotZ(3.0f * subCurrentRotation, false);

            // tusk calc
            float deltaX = (curRcvX - curSubX) * execInfo.HorizontalModifier;
            // The tusk angle is taken from the sub to the receiver, with x mirrored by
            // HorizontalModifier, so the tusk keeps pointing at the receiver as the chain turns.
            float deltaY = curRcvY - curSubY;
            float tuskAngle = Mathf.Atan2(deltaY, deltaX) * Mathf.Rad2Deg;
            execInfo.Tusk.SetAngle(tuskAngle, execInfo.HorizontalModifier > 0.0f);
        }, 0.4f, false));

        // The bound lasts DEVIL_WAIT_TIME, which is the same wait that ends this stage.
        G_BoundEffect.SetBoundEx(150.0d, DEVIL_WAIT_TIME, false);
        // hit

        _SetSkillHitEffect(
            execInfo.skillUseId,
            execInfo.rcvMainId,
            execInfo.rcvMainStatus.nowpos2,
            0.25f,
            false,  //削り
            execInfo.isWeakPoint, //弱点ブランであるか
            execInfo.skillUseStatus
        );

        // sound
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        // The impact word is placed on the hit target with zero offset.
        _StartSkillOnomatopoeia(
            G_SklHitID,
            0.0f,
            0.0f,
            false,
            1.0f,
            1.0f
        );

        // Suplex hit uses a count of 10.
        int suplexDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 10, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, suplexDmg, false, false, true);
        execInfo.rcvMainStatus.SetCharaPat(DISPPAT.DMAGE);
        // A hit stop on the skill user follows the impact, and the DEVIL_WAIT_TIME wait below ends
        // the stage.
        HitStop.Instance.SetHitStop(
            G_SklUseID,
            NIKU_ENUMS.HITTYPE.SKILL,
            true,
            0.0f
        );


        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);

    }

    /// <summary>
    /// Returns 2^(PB_1ST_JUMP_HEIGHT * (t - 1)). At t = 1 this is 1 for any value of the constant,
    /// so every blend using it ends exactly on its target.
    /// </summary>
    float _HellBlizzardCrash_ExpoIn(float _t)
    {
        return Mathf.Pow(2.0f, PB_1ST_JUMP_HEIGHT * (_t - 1.0f));
    }

    /// <summary>
    /// Returns 1 - 2^(-10t): 0 at t = 0, 0.75 at t = 0.2, and 1 - 2^-10 (about 0.999) at t = 1.
    /// </summary>
    float _HellBlizzardCrash_ExpoOut(float _t)
    {
        return -Mathf.Pow(2.0f, -10.0f * _t) + 1.0f;
    }

    /// <summary>
    /// The tusk is hidden first. Three jump-turns in place start together, with the receiver
    /// jumping higher. The waits run one after another, but the jumps are already running, so the
    /// stage ends once all three are ready.
    /// </summary>
    private IEnumerator _HellBlizzardCrash_Resolve(HellBlizzardCrashInfo execInfo)
    {
        execInfo.TuskObject.SetActive(false);

        execInfo.rcvMainBall.SetCommonJumpTurn(
            execInfo.rcvMainStatus.nowpos2,
            execInfo.rcvMainStatus.nowpos2,
            PB_1ST_JUMP_HEIGHT,
            2.5f,
            execInfo.rcvMainBall.GetOffsetRotZ(),
            KMO_TURN_ROT * execInfo.HorizontalModifier );

        execInfo.atkMainBall.SetCommonJumpTurn(
            execInfo.atkMainStatus.nowpos2,
            execInfo.atkMainStatus.nowpos2,
            100.0f,
            2.5f,
            execInfo.atkMainBall.GetOffsetRotZ(),
            SD_ROT_RETURNJUMP + KUMO_ROT_DOWNPC * execInfo.HorizontalModifier);

        execInfo.atkSubBall.SetCommonJumpTurn(
            execInfo.atkSubStatus.nowpos2,
            execInfo.atkSubStatus.nowpos2,
            100.0f,
            2.5f,
            execInfo.atkSubBall.GetOffsetRotZ(),
            SD_ROT_RETURNJUMP + KUMO_ROT_DOWNPC * execInfo.HorizontalModifier);

        yield return StartCoroutine(execInfo.rcvMainBall.WaitForConfReady());
        yield return StartCoroutine(execInfo.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(execInfo.atkSubBall.WaitForConfReady());

    }
}
