/*
 * Runs three tag-team special skills as coroutines on SeqBattle: a dodge-ball sequence, an
 * ignition-dress sequence and the start of a muscle-rolling sequence. In the dodge-ball sequence
 * one character is thrown at the hit target four times, then once more as a charged final shot. In
 * the ignition-dress sequence one character is lifted above its partner, shaken while a tornado
 * effect plays, and then moved each fixed frame by _IgnitionDressMain, which damages targets in a
 * rank-based radius until its speed decays. Both full sequences choose roles from G_SkillType2,
 * set status flag 0x08000000 on the moving characters and may hide life gauges. At the end they
 * jump characters home, clear that flag, zero the speeds of ChrList entries 0 to 19, run
 * spMobAnaStart with the summed damage, restore idle and set TURNEND. The shake helpers share
 * shakingDict: StartCharaShake loops while its id is a key, ChangeCharaShakeAmp rewrites the
 * amplitude and StopCharaShake removes the key to end the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NORVIRIX;

using Niku.Models.Data;


public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Bf is the skill user on DodgeBallMain and the tag partner otherwise, and Sp is the other
    /// one; the Sp ball is the one thrown, so backBallCharaId always holds Sp's id for SetCharaPosi
    /// and the hit effects.
    /// </summary>
    System.Collections.IEnumerator _PhaseSP_DodgeBall()
    {
        var wait = YieldInstructionCache.WaitForFixedUpdate;
        yield return wait;

        var BfBall = default(ChrBall);
        var SpBall = default(ChrBall);
        var BfLife = default(ChrLife);
        var SpLife = default(ChrLife);
        var BfSts = default(ChrStatus);
        var SpSts = default(ChrStatus);

        var backBallCharaId = 0;

        // 使用者と対象者の持っている情報をセット
        if (G_SkillType2 == TagSpecialData.Type.DodgeBallMain)
        {
            BfBall = G_ChrBall[G_SklUseID];
            SpBall = G_ChrBall[G_TagRunID];
            BfLife = G_ChrLife[G_SklUseID];
            SpLife = G_ChrLife[G_TagRunID];
            BfSts = G_Ring.ChrList[G_SklUseID];
            SpSts = G_Ring.ChrList[G_TagRunID];

            backBallCharaId = G_TagRunID;
        }
        else
        {
            BfBall = G_ChrBall[G_TagRunID];
            SpBall = G_ChrBall[G_SklUseID];
            BfLife = G_ChrLife[G_TagRunID];
            SpLife = G_ChrLife[G_SklUseID];
            BfSts = G_Ring.ChrList[G_TagRunID];
            SpSts = G_Ring.ChrList[G_SklUseID];

            backBallCharaId = G_SklUseID;
        }

        // These start positions are taken before anything moves, because the return jumps at the
        // end use them as their landing points.
        var _startposMain = BfSts.nowpos2;
        var _startposSub = SpSts.nowpos2;

        BfBall.ChgChrIdleOFF();
        SpBall.ChgChrIdleOFF();

        // The same id list is passed again with true at the end of the sequence, so the two calls
        // must stay in step.
        AnotherEffectsDispOnOff(false, 
            new List<int>() { G_SklHitID, G_TagRunID },
            true, false
        );

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);

        // The same flag is set on both characters here and cleared on both just before the
        // sequence ends.
        SpSts.setStatusFlag(0x08000000);
        BfSts.setStatusFlag(0x08000000);

        // SortFlag stays false for the whole sequence and is set back to true only after the
        // return jumps finish.
        SortFlag = false;

        // On the sub variant Bf is the tag partner, so it first jumps onto Sp's spot, and the
        // coroutine polls each fixed frame until the jump reports CONF_READY.
        if (G_SkillType2 == TagSpecialData.Type.DodgeBallSub)
        {
            BfBall.SetCommonJump(BfSts.nowpos2, SpSts.nowpos2, 160f, 4f);
            while (BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return wait;
            }
        }

        BfBall.ChgChrIdleOFF();
        SpBall.ChgChrIdleOFF();

        if (ChkMyClientEnemy(G_SklUseID))
        {
            BfLife.SetGuageDispOFF();
            SpLife.SetGuageDispOFF();
        }

        var _enpos = G_Ring.ChrList[G_SklHitID].nowpos;
        var _mypos = BfSts.nowpos;

        var _slope = 0.00f;

        float _spJumpX;
        float _spJumpY;

        // シュート開始位置
        Vector2 stpos;

        // シュート地位位置
        Vector2 edpos;

        // 自分の方が x が大きかったら左の方が敵
        if (_mypos.x > _enpos.x)
        {
            // The perch point on top of Bf is offset toward the target side. For example, with
            // sizeH 100 and the target on the left, the perch is Bf's position plus (-50, 70).
            // _slope, picked per side, is later used both as Bf's tilt and as Sp's back-off
            // distance.
            _spJumpX = -(BfSts.sizeH * 0.5f);
            _spJumpY = BfSts.sizeH * 0.7f;

            _slope = FA_SHOT_OFSX;
        }
        else
        {
            _spJumpX = (BfSts.sizeH * 0.5f);
            _spJumpY = BfSts.sizeH * 0.7f;

            _slope = FA_SHOT_OFSY;
        }

        stpos = new Vector2(SpSts.nowpos.x, SpSts.nowpos.y);
        // edpos starts as the perch on Bf; Sp's own position is the jump start.
        edpos = new Vector2(BfSts.nowpos.x + _spJumpX, BfSts.nowpos.y + _spJumpY);

        double TgtAng;

        // スキルを当てるキャラが居ない
        if (G_SklHitID == -1)
            {
                // With no hit target, the angle comes from the G_VectED to G_VectST pair and is
                // stored on Sp. Otherwise it points from the perch to the target.
                TgtAng = NikuMath.GetPoint2Ang(G_VectED , G_VectST);
                SpSts.setSklDir(TgtAng);    //向きをセットしておいてやる
            }
            else
            {
                TgtAng = NikuMath.GetPoint2Ang(edpos , G_Ring.ChrList[G_SklHitID].nowpos2);
            }

            // The perch is pushed 32 units further along the target angle.
            var tmpvect = NikuMath.GetAng2Vect(32.0 , TgtAng);
            edpos = new Vector2(edpos.x + tmpvect.x ,edpos.y + tmpvect.y);

        SpBall.SetCommonJump(stpos, edpos, 160f, 4f);

        // AddAng is the turn from 90 degrees to TgtAng; the loop below applies it gradually.
        var AddAng = NikuMath.GetRot2RotVal(90.0, TgtAng);

        // スキルを投げる相手の方向を向くアニメーション
        var tmpang = 0f;
        var anmframe = 0f;

        // anmframe grows by 4 times deltaTime per frame and is clamped at 1, so the turn takes
        // about 0.25 seconds. tmpang ends equal to AddAng and is reused as the rotation for the
        // re-jumps inside the throw loop.
        while (anmframe < 1.0f)
        {
            anmframe += Time.deltaTime * 4.0f;

            if (anmframe >= 1.0f) anmframe = 1.0f;

            tmpang = (float)AddAng * anmframe;

            SpBall.SetOffsetRotZ(tmpang, true);

            yield return wait;
        }


        BfBall.ChgChrIdleOFF();
        SpBall.ChgChrIdleOFF();

        // Sp is drawn above Bf during the throws.
        SpBall.SetPriority((int)BaseGUIPanel.PANEL_PR.RING_CHRBALL_HIGH3);
        BfBall.SetPriority((int)BaseGUIPanel.PANEL_PR.RING_CHRBALL_3);

        // The cutin is first retried each fixed frame until it starts, and then the coroutine
        // waits for it to end.
        while (!_StartCutin(0, true))
        {
            yield return wait;
        }
        while (!_WaitCutinEnd())
        {
            yield return wait;
        }

        var retwk = new Coroutine[2];

        _mypos = BfSts.nowpos;

        var _spNowPos = SpSts.nowpos;
        // The back position is the wind-up point, _slope units left of Sp on x.
        var _spBackPos = SpSts.nowpos - new Vector3(_slope, 0.0f, 0.0f);

        var _wait = 0f;
        // There are four throws. _wait grows by 0.035 after each one, so the wind-ups last 0.25,
        // 0.215, 0.18 and 0.145 seconds, and the other phases shrink by the same amounts.
        var _cnt = 4;

        for (var ii = 0; ii < _cnt; ii++)
        {
            // This wind-up is awaited: Bf tilts by _slope while Sp and its character position
            // slide back.
            yield return StartCoroutine(Fade.FloatFade(_t =>
            {
                BfBall.SetOffsetRotZ(Fade.Lerp(0f, _slope, _t, Easing.Linear), false);
                SpBall.SetPos(Fade.Lerp(_spNowPos, _spBackPos, _t, Easing.Linear));

                SetCharaPosi(backBallCharaId, Fade.Lerp(_spNowPos, _spBackPos, _t, Easing.Linear));
            }, 0.25f - _wait, false));


            // The tilt back and the dash run in parallel. The ball eases with CircuOut but the
            // character position eases with CubicIn, so the two differ mid-flight and meet only at
            // _enpos.
            retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfBall.SetOffsetRotZ(Fade.Lerp(_slope, 0f, _t, Easing.Linear), false);
            }, 0.15f - _wait, false));

            retwk[1] = StartCoroutine(Fade.FloatFade(_t =>
            {
                SpBall.SetPos(Fade.Lerp(_spBackPos, _enpos, _t, Easing.CircuOut));

                SetCharaPosi(backBallCharaId, Fade.Lerp(_spBackPos, _enpos, _t, Easing.CubicIn));
            }, KUMO_TIM_MOVEDW1 - _wait, false));

            // Yielding each stored coroutine resumes only after both phases have finished.
            foreach (var cr in retwk) yield return cr;

            // Every arrival at the target applies one intermediate hit.
            _DodgeDamage(backBallCharaId);

            // After every throw but the last, Sp jumps back to the perch, taking 2.0 plus _wait,
            // with rotation tmpang.
            if (ii < _cnt - 1)
            {
                SpBall.SetCommonJumpTurn(_enpos, edpos, 160.0f, 2.0f + _wait, 0.0f,   tmpang , 1);

                while (SpBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
                {
                    yield return wait;
                }
            }

            SpBall.ChgChrIdleOFF();

            _wait += 0.035f;
        }

        // For the final shot, Sp jumps to a point 200 units above the perch offset. _zang is the
        // angle from there to the target minus 90.
        var _bfOfsetPos = BfSts.nowpos2 + new Vector2(_spJumpX, 200 + _spJumpY);
        var _zang = NikuMath.GetPoint2Ang(_bfOfsetPos, _enpos) - 90.0;

        SpBall.SetCommonJumpTurn(_enpos, _bfOfsetPos, 160f, 2.5f, 0f, (float)_zang, 1);

        RingCamera.ZoomInFree(_bfOfsetPos.x, _bfOfsetPos.y, 0.2f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        // Bf squashes to 0.75 height and sinks 17 units in 0.1 seconds, then both are reversed
        // over the next 0.1 seconds; each pair runs in parallel.
        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));

            }, 0.1f, false));

        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfSts.setNowPos(new Vector3(_mypos.x, _mypos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), _mypos.z));

            }, 0.1f, false));

        foreach (var cr in retwk)
        {
            yield return cr;
        }

        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));

            }, 0.1f, false));
        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfSts.setNowPos(new Vector3(_mypos.x, _mypos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), _mypos.z));

            }, 0.1f, false));

        foreach (var cr in retwk)
        {
            yield return cr;
        }


        //ひっくり返ってるのお越しとく
        var _bfStPos = new Vector2(0.0f, 0.0f);
        // Bf's offset is raised from 0 to 200 here and lowered from 200 to 0 after the shot. The
        // wait below needs both Sp's jump and this move to report CONF_READY.
        var _bfEdPos = new Vector2(0.0f, 200.0f);

        BfBall.SetOffsetMove(_bfStPos, _bfEdPos, 5.5f);

        while ((SpBall.GetConf() != ChrBall.CONF_STS.CONF_READY) || (BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY))
        {
            yield return wait;
        }

        // The wind-up is measured again from Sp's new, higher position.
        _spNowPos = SpSts.nowpos;
        _spBackPos = SpSts.nowpos - new Vector3(_slope, 0.0f, 0.0f);

        // The fire effect is aimed along the line from the high perch to the target.
        var _rot = (float)NikuMath.GetPoint2Ang(_bfOfsetPos, _enpos);

        SpBall.ShotFireON(false, _rot);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {

            BfBall.SetOffsetRotZ(Fade.Lerp(0f, _slope, _t, Easing.Linear), false);
            SpBall.SetPos(Fade.Lerp(_spNowPos, _spBackPos, _t, Easing.Linear));

            SetCharaPosi(backBallCharaId, Fade.Lerp(_spNowPos, _spBackPos, _t, Easing.Linear));

        }, 0.2f, false));

        RingCamera.ZoomOUT(0.2f);

        retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
            {
                BfBall.SetOffsetRotZ(Fade.Lerp(_slope, 0f, _t, Easing.Linear), false);

            }, 0.15f, false));

        // The final dash takes 0.1 seconds, while Bf's offset starts returning in parallel.
        retwk[1] = StartCoroutine(Fade.FloatFade(_t =>
            {
                SpBall.SetPos(Fade.Lerp(_spNowPos, _enpos, _t, Easing.CircuOut));

                SetCharaPosi(backBallCharaId, Fade.Lerp(_spNowPos, _enpos, _t, Easing.CubicIn));

            }, 0.1f, false));


        _bfStPos = new Vector2(0f, 200f);
        _bfEdPos = new Vector2(0f, 0f);

        BfBall.SetOffsetMove(_bfStPos, _bfEdPos, 5.5f);


        foreach (var cr in retwk)
        {
            yield return cr;
        }

        // ヒットしてからの処理
        G_BoundEffect.SetBoundEx(40.0, 0.35f, true);

        // weakchk is always false here, so the hit effect never shows a weak hit.
        var skldmg = (int)GetSkillDmage(G_SklHitID);
        var weakchk = false;
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);




        _SetSkillHitEffect(backBallCharaId, G_SklHitID, _enpos, 0.25f, false, weakchk, G_Ring.ChrList[backBallCharaId], 1f, 1f);

        // Only this final damage goes into dmage_sum, which later feeds spMobAnaStart; the four
        // _DodgeDamage calls don't add to it.
        var dmage_sum = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
        G_ChrBall[G_SklHitID].SetKnockBack();
        SetHitDmagePos(G_SklHitID, G_SklUseID, dmage_sum, false, false, true);

        // The coroutine waits for Bf's downward offset move, then 0.3 seconds more before removing
        // the fire.
        while (BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return wait;
        }

        yield return this.WaitForFixedSeconds(0.3f);
        SpBall.ShotFireOFF();
        SpBall.SetOffsetRotZ(0f, false);

        // 戻る動作
        if (G_SkillType2 == TagSpecialData.Type.DodgeBallMain)
        {
            // On main only Sp left its spot. On sub Bf also jumped at the start, so both jump
            // home.
            stpos = SpSts.nowpos2;

            SpBall.SetCommonJump(stpos, _startposSub, 160f, 4f);
        }
        else
        {
            var _bfPos = BfSts.nowpos2;
            BfBall.SetCommonJump(_bfPos, _startposMain, 160f, 4f);

            var _spPos = SpSts.nowpos2;
            SpBall.SetCommonJump(_spPos, _startposSub, 160f, 4f);
        }

        while ((SpBall.GetConf() != ChrBall.CONF_STS.CONF_READY) || (BfBall.GetConf() != ChrBall.CONF_STS.CONF_READY))
        {
            yield return wait;
        }


        SortFlag = true;

        SpSts.clrStatusFlag(0x08000000);
        BfSts.clrStatusFlag(0x08000000);

        if (ChkMyClientEnemy(G_SklUseID))
        {
            BfLife.SetGuageDispON();
            SpLife.SetGuageDispON();
        }

        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        AnotherEffectsDispOnOff(true, 
            new List<int> { G_SklHitID, G_TagRunID },
            true, false);

        // Move speeds of ChrList entries 0 to 19 are zeroed after the sequence.
        var ii2 = 0;
        while (ii2 < 20)
        {
            G_Ring.ChrList[ii2].setMoveSpd(0);
            ii2++;
        }

        BfBall.ChgChrIdleON();
        SpBall.ChgChrIdleON();

        // The turn ends only after the mob animation coroutine has completed.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Applies one intermediate dodge-ball hit on G_SklHitID. The onomatopoeia parameters are
    /// random: one between 30 and KUMO_ROT_MOVERT2Z, the other between 50 and -50. Damage goes
    /// through BKUP_SP_UpdateDmage with _GetSkillHitNum, and its result isn't kept.
    /// </summary>
    private void _DodgeDamage(int _ball_id)
    {
        var skldmg = (int)GetSkillDmage(G_SklHitID);
        var weakchk = false;
        var _enpos = G_Ring.ChrList[G_SklHitID].nowpos;

        G_BoundEffect.SetBoundEx(20.0, 0.2f, true);

        // ヒットしてからの処理
        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        var wotm = (float)NikuMath.GetRandFloat(30f, KUMO_ROT_MOVERT2Z);
        var wotx = (float)NikuMath.GetRandFloat(50, -50);
        _StartSkillOnomatopoeia(G_SklHitID, wotm, wotx);

        _SetSkillHitEffect(_ball_id, G_SklHitID, _enpos, 0.25f, false, weakchk, G_Ring.ChrList[_ball_id], 1f, 1f);

        BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, (int)_GetSkillHitNum());
        G_ChrBall[G_SklHitID].SetKnockBack();
    }


    public void PhaseIgnitionDressStart()
    {
        _PhaseIgnitionDressStart();
    }

    /// <summary>
    /// Forwards the flag to _UpdateArea1.
    /// </summary>
    public void IgnitionDressArrowSkillArrow(bool _firstFlag)
    {
        _UpdateArea1(_firstFlag);
    }

    /// <summary>
    /// Puts the phase character into the wait pattern with no tilt, sets SKLEXECWAIT and starts the
    /// coroutine without waiting for it.
    /// </summary>
    private void _PhaseIgnitionDressStart()
    {
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_IgnitionDress());
    }

    /// <summary>
    /// gurim is the skill user on IgnitionDressMain and the tag partner otherwise, and turbo is the
    /// other one. gurim is the one that spins and deals the hits.
    /// </summary>
    public IEnumerator _PhaseSP_IgnitionDress()
    {
        var wait = YieldInstructionCache.WaitForFixedUpdate;
        yield return wait;

        var isMain = G_SkillType2 == TagSpecialData.Type.IgnitionDressMain;

        var gurimCharaId = isMain ? G_SklUseID : G_TagRunID;
        var turboCharaId = isMain ? G_TagRunID : G_SklUseID;

        var gurimBall = G_ChrBall[gurimCharaId];
        var turboBall = G_ChrBall[turboCharaId];
        var gurimLife = G_ChrLife[turboCharaId];
        var gurimStatus = G_Ring.ChrList[gurimCharaId];
        var turboStatus = G_Ring.ChrList[turboCharaId];

        var bulletCharaId = gurimCharaId;

        var initialGurimPos = gurimStatus.nowpos2;
        var initialTurboPos = turboStatus.nowpos2;

        var dmageSum = 0;

        // The rank from G_SklUseID picks the tornado animation.
        var skillRank = StageDataManager.Instance.GetCharaSkillRank2(G_SklUseID);

        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();

        _DispSpChrEffectDefault(false);

        // Only gurim gets the flag here, and it is cleared on gurim after the return jumps.
        gurimStatus.setStatusFlag(0x08000000);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

        // メインなら比較的の移動
        if (G_SkillType2 == TagSpecialData.Type.IgnitionDressMain)
        {
            // On main, turbo first jumps onto gurim's spot; the sequence waits for it to land and
            // then 0.2 seconds more.
            var jumpStartPos = turboStatus.nowpos2;
            var jumpEndPos = gurimStatus.nowpos2;

            turboBall.SetCommonJump(jumpStartPos, jumpEndPos, 160, 4f);

            while (turboBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return wait;
            }

            yield return this.WaitForFixedSeconds(0.2f);
        }

        if (ChkMyClientEnemy(gurimStatus.getChrid()))
        {
            gurimLife.SetGuageDispOFF();
        }

        var startPos = gurimStatus.nowpos2;

        // gurim is raised above turbo by turbo's height plus 1.5 times its own. For example,
        // heights 100 and 80 give a point 220 units above turbo.
        var offsetY = turboStatus.sizeH + (gurimStatus.sizeH * 1.5f);

        var endPos = turboStatus.nowpos2 + (Vector2.up * offsetY);

        gurimBall.SetCommonJumpTurn(startPos, endPos, 160, 4f, 0, 180f, 0);

        // The angle is measured from the raised point. With no hit target it comes from G_VectED
        // to G_VectST and is stored on gurim.
        double targetAngle;

        // スキルを当てるキャラがいない
        if (G_SklHitID == -1)
        {
            targetAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
            gurimStatus.setSklDir(targetAngle);
        }
        // スキルを当てるキャラがいる
        else
        {
            targetAngle = NikuMath.GetPoint2Ang(endPos, G_Ring.ChrList[G_SklHitID].nowpos2);
        }

        // Charge timeline: 0.5 s, turbo shakes at 2; 0.3 s, endless bound, gurim shakes at 1 and
        // the tornado starts; 0.3 s, bound 1.0 and shake 2; 0.3 s, bound 1.5 and shake 3; 1 s,
        // then the cutin.
        yield return this.WaitForFixedSeconds(0.5f);

        StartCoroutine(StartCharaShake(turboCharaId, 2f));

        yield return this.WaitForFixedSeconds(0.3f);

        G_BoundEffect.SetBoundEndless(0.5);

        StartCoroutine(StartCharaShake(gurimCharaId, 1f));

        // The tornado is parented to gurim's ball object, so it moves with it.
        var fireTornadoObj = ParticleEffect.Instance.SetEffect(0f, 0f, gurimBall.BallWidget, ParticleEffect.EFCNO.CNT, false
            , _parent_obj: gurimBall.gameObject
            , _effectNum: 1);

        var tornadoEffect = fireTornadoObj.GetComponent<IgnitionDressEffect>();
        tornadoEffect.AnimationPlay(skillRank);

        yield return this.WaitForFixedSeconds(0.3f);

        G_BoundEffect.SetBoundValue(1.0);

        ChangeCharaShakeAmp(gurimCharaId, 2f);

        yield return this.WaitForFixedSeconds(0.3f);

        G_BoundEffect.SetBoundValue(1.5);

        ChangeCharaShakeAmp(gurimCharaId, 3f);

        yield return this.WaitForFixedSeconds(1f);

        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        // Both shake loops run until their ids leave shakingDict, so these stops end them and
        // restore their positions.
        StopCharaShake(turboCharaId);
        StopCharaShake(gurimCharaId);

        G_BoundEffect.SetBoundFinish();

        // 上空に移動して攻撃開始
        var landingStartPos = gurimStatus.nowpos2;
        // The landing point is 48 units from turbo along the target angle.
        var landingOffsetPos = NikuMath.GetAng2Vect(48, targetAngle);
        var landingEndPos = turboStatus.nowpos2 + landingOffsetPos;

        gurimBall.SetCommonJump(landingStartPos, landingEndPos, 0, PB_1ST_JUMP_HEIGHT);

        yield return wait;

        // The heading and starting speed of 40 are what _IgnitionDressMain reads and decays. Its
        // pause timer and bounce counter are reset just before the loop, because they carry over
        // between calls.
        gurimStatus.setMoveDir(targetAngle);
        gurimStatus.setMoveSpd(40);

        //スキルの予兆ジャカン！
        _StartSkillOnomatopoeia(gurimStatus.getChrid(), 130f, 150f);

        G_AtkSpWait = 0f;
        G_AtkSpCnt = 0;

        // 攻撃開始、終了待ち
        while (_IgnitionDressMain(ref dmageSum, bulletCharaId))
        {
            yield return wait;
        }

        // 竜巻のアニメーション終了待ち    
        if (fireTornadoObj != null)
        {
            // If the effect component is present, the coroutine waits for its finish animation;
            // otherwise the object is simply destroyed.
            if (tornadoEffect)
            {
                yield return StartCoroutine(tornadoEffect.FinishAnimation());
            }
            else
            {
                Destroy(fireTornadoObj);
            }
        }

        // 元の位置に戻る処理

        gurimBall.SetOffsetRotZ(0f);

        // gurim always jumps home; turbo does so only on main, because only then did it move at
        // the start.
        gurimBall.SetCommonJump(gurimStatus.nowpos2, initialGurimPos, 160, 4f);

        if (G_SkillType2 == TagSpecialData.Type.IgnitionDressMain)
        {
            turboBall.SetCommonJump(turboStatus.nowpos2, initialTurboPos, 160, 4f);
        }

        while (gurimBall.GetConf() != ChrBall.CONF_STS.CONF_READY || turboBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return wait;
        }

        gurimStatus.clrStatusFlag(0x08000000);

        if (ChkMyClientEnemy(gurimStatus.getChrid()))
        {
            gurimLife.SetGuageDispON();
        }

        _DispSpChrEffectDefault(true);

        // This also clears gurim's leftover move speed after the attack.
        for (var ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return StartCoroutine(
            spMobAnaStart(dmageSum)
            );

        G_ChrBall[G_SklUseID].ChgChrIdleON();
        G_ChrBall[G_TagRunID].ChgChrIdleON();

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Looks up the hit radius for the user's skill rank; a rank without an entry uses the entry
    /// for rank 1. For example, a rank 7 with no key returns the radius stored for key 1.
    /// </summary>
    private float GetHitAreaRadiusByRank()
    {
        var skillRank = StageDataManager.Instance.GetCharaSkillRank2(G_SklUseID);

        skillRank = rankHitAreaRadiusDict.ContainsKey(skillRank) ? skillRank : 1;

        return rankHitAreaRadiusDict[skillRank];
    }

    /**
    ローリングスラッシュ本体攻撃処理
    **/
    private bool _IgnitionDressMain(ref int totalDamage, int attackerId)
    {
        bool ret = true;

        if (G_AtkSpWait > 0.0f)
        {
            G_AtkSpWait -= Time.deltaTime;
            if (G_AtkSpWait <= 0.0f)
            {
                G_AtkSpWait = 0.0f;
            }
        }
        else
        {
            double speed = G_Ring.ChrList[attackerId].getMoveSpd();

            if (G_AtkSpCnt >= 3)
            {
                // This removes a tenth of the speed, scaled by deltaTime over 0.01656659. At a
                // deltaTime of that size, 40 becomes 36 and then 32.4, so the movement stops after
                // a few dozen frames.
                speed -= ((speed - (speed * 0.9)) * (Time.deltaTime / 0.01656659f));
                G_Ring.ChrList[attackerId].setMoveSpd(speed);
            }

            if (speed > 1.0)
            {
                ret = true;
            }
            else
            {
                // When speed is 1 or less, the movement below still runs, but with speed 0; an
                // attacker in the attack pattern is set back to wait.
                speed = 0.0;
                if (G_Ring.ChrList[attackerId].getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
                {
                    SetCharaPat(attackerId, NIKU_ENUMS.DISPPAT.WAIT);
                    G_ChrBall[attackerId].SetOffsetRotZ(0f);
                }
                ret = false;
            }

            // Each call moves the attacker by speed units along its current heading.
            Vector2 dir = NikuMath.GetAng2Vect(speed, GetCharaDir(attackerId));

            AddCharaPosi(attackerId, dir);

            // 回避で反対側に飛ばす設定をしていないので常に弾かれる(現状うまくいくのでこのまま)
            if (ChkWallBound(attackerId, false, false, NIKU_ENUMS.NIKUDIR.NONE) != 0)
            {
                // Each bounce counts toward the three that start the decay and adds the
                // 0.08-second pause.
                G_AtkSpCnt++;
                G_AtkSpWait = 0.08f;
            }

            ChrStatus attacker = G_Ring.ChrList[attackerId];

            // Targets are hit only while the speed is at least 8.
            if (speed >= 8.0)    //ダメージ判定
            {
                var hitAreaRadius = GetHitAreaRadiusByRank();

                for (int ii = 0; ii < 20; ii++)
                {
                    ChrStatus target = G_Ring.ChrList[ii];

                    // 対象を見ていない
                    if (!target.isTargetChr())
                    {
                        continue;
                    }

                    // A target counts as in range when the distance is at most the radius plus its
                    // sizeH. For example, a radius of 60 and sizeH 40 give 100.
                    var length = (target.nowpos.ToVector2() - attacker.nowpos.ToVector2()).magnitude;

                    // 射程範囲外だったらTrueにしない(現状はFalse)
                    if (length > (hitAreaRadius + target.sizeH))
                    {
                        // Leaving the range clears the hit record, so the same target can be hit
                        // again when the attacker comes back.
                        HitManager.clrHit(attackerId, ii);
                        continue;
                    }

                    // 一度しか当たらない
                    if ((G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK) || HitManager.chkHit(attackerId, ii))
                    {
                        continue;
                    }

                    SoundManagerUI.Instance.PlaySE(SeId.SE_33);

                    var weakFlag = ChkHitWeak(ii, attackerId, -1, true, false);

                    var dmg = GetSkillDamageWeakCheck(ii, weakFlag);

                    var hitEffectPos = NikuMath.GetMedPoint(attacker.nowpos2, target.nowpos2);

                    _SetSkillHitEffect(attackerId, ii, hitEffectPos, 0.2f, true, weakFlag, G_Ring.ChrList[attackerId]);

                    HitManager.setHit(attackerId, ii, G_Ring.ChrList[attackerId].nowpos2);

                    // Damage is credited to G_Ring.G_PhaseID, and the returned amount is added to
                    // the caller's total.
                    var real = (int)ACTUAL_SP_UpdateDmage(ii, G_Ring.G_PhaseID, dmg);

                    SetHitDmagePos(ii, attackerId, real, true, false);
                    totalDamage += real;

                    G_ChrBall[ii].SetKnockBack();

                    // 一回ヒットを見たら攻撃スピードをちょっと下げる
                    attacker.setMoveSpd(attacker.getMoveSpd() * 0.98);
                }
            }
        }

        return ret;
    }

    private bool IsShaking(int targetCharaId)
    {
        // An id counts as shaking exactly while it is a key of shakingDict.
        return shakingDict.ContainsKey(targetCharaId);
    }

    private float GetShakeAmp(int targetCharaId)
    {
        // Returns 0 for an id that isn't shaking.
        var shakeAmp = 0f;

        if (shakingDict.ContainsKey(targetCharaId))
        {
            shakeAmp = shakingDict[targetCharaId];
        }

        return shakeAmp;
    }

    /// <summary>
    /// キャラを1ピクセルずつガタガタ震わせます
    /// </summary>
    public IEnumerator StartCharaShake(int targetCharaId, float amplitude, bool isIdleOff = false)
    {
        // Writing the amplitude registers the id, which keeps the loop below running until
        // StopCharaShake removes it. The amplitude is read again on every step, so
        // ChangeCharaShakeAmp takes effect while the loop runs.
        shakingDict[targetCharaId] = amplitude;

        var targetCharaStatus = G_Ring.ChrList[targetCharaId];

        // The base position is captured once. Each shake step and the final restore set the
        // position from it, so any move made by other code during the shake is overwritten.
        var currentPos = targetCharaStatus.nowpos;

        var gulTime = 0f;
        var gulFlag = false;

        var sideFlag = false;

        while (IsShaking(targetCharaId))
        {
            if (isIdleOff)
            {
                targetCharaStatus.chrBall.ChgChrIdleOFF();
            }

            // Iterations alternate between waiting and shaking. fixedDeltaTime accumulates until
            // it reaches 0.01, and the next iteration offsets the character by the amplitude,
            // right and left in turn. With a fixed step of 0.02 s, every other frame shakes.
            if (gulFlag)
            {
                var shakeAmp = GetShakeAmp(targetCharaId);

                // 右
                if (sideFlag)
                {
                    targetCharaStatus.setNowPos(currentPos + (Vector3.right * shakeAmp));
                }
                // 左
                else
                {
                    targetCharaStatus.setNowPos(currentPos + (Vector3.left * shakeAmp));
                }

                sideFlag = !sideFlag;
                gulFlag = false;
            }
            else
            {
                gulTime += Time.fixedDeltaTime;
                if (gulTime >= 0.01f)
                {
                    gulFlag = true;
                    gulTime = 0f;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 元の位置に戻す
        targetCharaStatus.setNowPos(currentPos);
    }

    public void ChangeCharaShakeAmp(int targetCharaId, float amplitude)
    {
        // This also adds the key when it is absent, but nothing moves unless a StartCharaShake
        // loop is running for that id.
        shakingDict[targetCharaId] = amplitude;
    }
    
    public void StopCharaShake(int targetCharaId)
    {
        // The shake loop notices the removal on its next fixed step and then restores the base
        // position.
        shakingDict.Remove(targetCharaId);
    }

    public void PhaseMuscleRollingStart()
    {
        _PhaseMuscleRollingStart();
    }

    public void MuscleRollingArrowSkillArrow(bool _firstFlag)
    {
        // Forwards the flag to _UpdateArrow.
        _UpdateArrow(_firstFlag);
    }

    /// <summary>
    /// Same set-up as the ignition-dress start, but it launches _PhaseSP_MuscleRolling.
    /// </summary>
    private void _PhaseMuscleRollingStart()
    {
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_MuscleRolling());
    }
}
