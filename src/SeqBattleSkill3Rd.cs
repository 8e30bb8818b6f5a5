/*
 * Two coroutines play special-skill sequences and resolve their damage, both driven by shared
 * battle fields such as G_SklUseID, G_SklHitID and G_SkillType1. _FloorSlideDmage handles the
 * GiantSwing and BreakDanceShoot types: after a cut-in it spins the user and target around each
 * other for two seconds while a per-frame callback adds to total_damage. It then slams the target
 * at a point near the corner post picked by _getChrFarPostId, applies the final damage and bounces
 * the target if it is still in play. spMobAnaCast takes a pooled bullet, moves it along a straight
 * line set by G_VectED and G_VectST while a hit check adds damage, and then removes the pose
 * objects. Both pass their accumulated damage to spMobAnaStart, wait for it, and end with
 * SetPhaseSts(PHASE_STS.TURNEND).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------
public partial class SeqBattle : UIBase
{
    //-------------------------------------
    #region たたきつけ
    //-------------------------------------
    private IEnumerator _FloorSlideDmage()
    {
        // The user is whoever owns the current phase; G_SklHitID is read as it stands, so it must
        // be set before this coroutine starts.
        G_SklUseID = G_Ring.G_PhaseID;
        ChrBall _hit_ball = G_ChrBall[G_SklHitID];
        ChrBall _use_ball = G_ChrBall[G_SklUseID];

        ChrStatus _hit_status = G_Ring.ChrList[G_SklHitID];
        ChrStatus _use_status = G_Ring.ChrList[G_SklUseID];

        ChrLife _hit_life = G_ChrLife[G_SklHitID];
        ChrLife _use_life = G_ChrLife[G_SklUseID];

        // Waits one fixed step before any damage is worked out.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int total_damage = 0;

        // The weak-hit flag and first damage are fixed here, before the cut-in and spin, and
        // reused unchanged for the final slam.
        bool attackWeak = ChkHitWeak(G_SklHitID, G_SklUseID);
        int firstAttackDamage = GetSkillDamageWeakCheck(G_SklHitID, attackWeak);

        // _StartCutin is polled once per fixed step until it returns true, then _WaitCutinEnd is
        // polled the same way, so the spin never starts during the cut-in.
        while (_StartCutin(0) == false)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (_WaitCutinEnd() == false)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Effects on these two characters are switched off for the sequence and switched back on
        // just before the turn ends.
        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID, G_SklHitID });
        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        // A gauge is hidden only where ChkMyClientEnemy is true, and the same check guards each
        // place it is shown again.
        if (ChkMyClientEnemy(G_SklHitID))
        {
            _hit_life.SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(G_SklUseID))
        {
            _use_life.SetGuageDispOFF();
        }

        _use_ball.ChgChrIdleOFF();
        _hit_ball.ChgChrIdleOFF();
        // The target's shadow comes back only in the landing branch, so it stays off when the
        // target is no longer alive, dead-free and present.
        _hit_ball.SetShadowOFF();

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        // headScale keeps the original size so it can be restored after the spin; for any other
        // skill type it stays zero and neither restore branch runs.
        Vector3 headScale = Vector3.zero;
        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
        {
            headScale = _use_ball.G_BallHeadTrn.localScale;
            _use_ball.SetCharaDispHeadOnly();
            SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
            // Head x and y grow by 1.2 and z is kept, e.g. (1, 1, 1) becomes (1.2, 1.2, 1).
            _use_ball.G_BallHeadTrn.localScale = new Vector3(
                _use_ball.G_BallHeadTrn.localScale.x * 1.2f,
                _use_ball.G_BallHeadTrn.localScale.y * 1.2f,
                _use_ball.G_BallHeadTrn.localScale.z);
        }
        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
        {
            // The body scale is stored with z set to 1, since only x and y are passed back to
            // SetBodyScale.
            headScale = new Vector3(_use_ball.GetBodyScale().x, _use_ball.GetBodyScale().y, 1);
            SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
            _use_ball.SetBodyScale(new Vector2(headScale.x * 1.2f, headScale.y * 1.2f));
        }

        // dir_rot is the angle from user to target; the two offsets differ by 180 degrees so the
        // pair face each other, and the signs swap between the two skill types.
        double dir_rot = NikuMath.GetPoint2Ang(_use_status.nowpos2, _hit_status.nowpos2);
        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
        {
            _use_ball.SetOffsetRotZ(( float ) ( dir_rot + 90d ), false);
            _hit_ball.SetOffsetRotZ(( float ) ( dir_rot - 90d ), false);
        }
        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
        {
            _use_ball.SetOffsetRotZ(( float ) ( dir_rot - 90d ), false);
            _hit_ball.SetOffsetRotZ(( float ) ( dir_rot + 90d ), false);
        }

        ///落とす位置を決める
        NIKU_ENUMS.ROPEINF far_post = _getChrFarPostId(
            G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,
            G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);

        /// 落とす位置を計算
        Vector2 to_pos = Vector2.zero;
        // The enum's integer value indexes NIKU_DATA.SkillPostArea.
        int ip = ( int ) far_post;
        // The drop point sits sizeH inward from the chosen post on both axes, e.g. post (x, y)
        // with sizeH 20 gives (x+20, y-20) for POST_LU; any other value leaves to_pos at zero.
        switch (far_post)
        {
            case NIKU_ENUMS.ROPEINF.POST_LU:
                to_pos.x = NIKU_DATA.SkillPostArea[ip].x + _hit_status.sizeH;
                to_pos.y = NIKU_DATA.SkillPostArea[ip].y - _hit_status.sizeH;
                break;

            case NIKU_ENUMS.ROPEINF.POST_RU:
                to_pos.x = NIKU_DATA.SkillPostArea[ip].x - _hit_status.sizeH;
                to_pos.y = NIKU_DATA.SkillPostArea[ip].y - _hit_status.sizeH;
                break;

            case NIKU_ENUMS.ROPEINF.POST_RD:
                to_pos.x = NIKU_DATA.SkillPostArea[ip].x - _hit_status.sizeH;
                to_pos.y = NIKU_DATA.SkillPostArea[ip].y + _hit_status.sizeH;
                break;

            case NIKU_ENUMS.ROPEINF.POST_LD:
                to_pos.x = NIKU_DATA.SkillPostArea[ip].x + _hit_status.sizeH;
                to_pos.y = NIKU_DATA.SkillPostArea[ip].y + _hit_status.sizeH;
                break;
        }

        // These angles from the user and from the target to the drop point become the end angles
        // of the spin.
        double cal_turn_rot = NikuMath.GetPoint2Ang(_use_status.nowpos2, to_pos);
        double hit_dir_rot = NikuMath.GetPoint2Ang(_hit_status.nowpos2, to_pos);
        Coroutine ieWait;

        // Emptied so the keys read after the slam come only from this run.
        GS_EnemyHitDic.Clear();

        // Over 2.0 s, with f going 0 to 1 and QuadIn easing so the turn speeds up, the user turns
        // from dir_rot+90 to 1080+cal_turn_rot+90, three full turns plus the swing toward the drop
        // point.
        ieWait = StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
            if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
            {
                _use_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( dir_rot + 90d ),
                    ( float ) ( 1080 + cal_turn_rot + 90d ), f, NORVIRIX.Easing.QuadIn), false);
                // The target's orbit angle eases from dir_rot to three turns past hit_dir_rot plus
                // 22.5 degrees.
                double _ang1 = NORVIRIX.Fade.Lerp(( float ) dir_rot,
                    ( float ) ( 1080 + hit_dir_rot + 22.5d ),
                    f, NORVIRIX.Easing.QuadIn);
                // The target is placed on a circle around the user of radius sizeH*2.1, e.g. sizeH
                // 30 gives 63, keeping the user's z.
                Vector2 _calt1 = NikuMath.GetAng2Vect(_use_status.sizeH * 2.1f, _ang1);
                _hit_status.setNowPos(new Vector3(
                    _use_status.nowpos.x + _calt1.x,
                    _use_status.nowpos.y + _calt1.y,
                    _use_status.nowpos.z), false);
                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( dir_rot - 90d ),
                    ( float ) ( 1080 + hit_dir_rot - 90d ), f, NORVIRIX.Easing.QuadIn), false);
            }
            else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
            {
                _use_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( dir_rot - 90d ),
                    ( float ) ( 1080 + cal_turn_rot - 90d ), f, NORVIRIX.Easing.QuadIn), false);
                double _ang1 = NORVIRIX.Fade.Lerp(( float ) dir_rot,
                    ( float ) ( 1080 + hit_dir_rot + 22.5d ),
                    f, NORVIRIX.Easing.QuadIn);
                Vector2 _calt1 = NikuMath.GetAng2Vect(_use_status.sizeH * 2.1f, _ang1);
                _hit_status.setNowPos(new Vector3(
                    _use_status.nowpos.x + _calt1.x,
                    _use_status.nowpos.y + _calt1.y,
                    _use_status.nowpos.z), false);
                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( dir_rot + 90d ),
                    ( float ) ( 1080 + hit_dir_rot + 90d ), f, NORVIRIX.Easing.QuadIn), false);
            }

            // Called on every fade step with total_damage by ref, so whatever it adds during the
            // spin carries into the sum given to spMobAnaStart.
            _GiantSwingDamage(G_SklUseID, G_SklHitID, ref total_damage);
        }, 2.0f, false));

        // This countdown runs beside the 2.0 s fade and plays SE_122 up to four times: once now,
        // then when the time left drops to GOUKARIN_FIRE_FEATHER_WAIT_TIME, 0.7 s and 0.3 s.
        float next_time_wait = 2.0f;
        int _se_cnt = 4;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
        _se_cnt--;
        // Each case advances _se_cnt only after its own threshold, so the sounds always play in
        // this order.
        while ((next_time_wait -= Time.fixedDeltaTime) > 0.0f)
        {
            switch (_se_cnt)
            {
                case 3:
                    if (next_time_wait <= GOUKARIN_FIRE_FEATHER_WAIT_TIME)
                    {
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
                        _se_cnt--;
                    }
                    break;

                case 2:
                    if (next_time_wait <= 0.7f)
                    {
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
                        _se_cnt--;
                    }
                    break;

                case 1:
                    if (next_time_wait <= 0.3f)
                    {
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
                        _se_cnt--;
                    }
                    break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Waits on the fade in case it has not finished when the countdown runs out.
        yield return ieWait;

        // Restores the scale saved before the spin; GiantSwing also turns the body back on, since
        // only the head was shown.
        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
        {
            _use_ball.G_BallHeadTrn.localScale = headScale;
            _use_ball.SetBodyDispON();
        }
        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
        {
            _use_ball.SetBodyScale(new Vector2(headScale.x, headScale.y));
        }
        // The user's rotation offset is reset to zero.
        _use_ball.SetOffsetRotZ(0f, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        RingCamera.ZoomOUT(0.25f);

        // The target slides linearly from where the spin left it to the drop point in 0.2 s,
        // keeping its z.
        Vector3 frist_vect = _hit_status.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
            _hit_status.setNowPos(NORVIRIX.Fade.Lerp(frist_vect,
                new Vector3(to_pos.x, to_pos.y, frist_vect.z), f, NORVIRIX.Easing.Linear), false);
        }, 0.2f, false));

        G_BoundEffect.SetBoundEx(20, .5f, true);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1);
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f); //オノマトペ

        // Every recorded key gets a zero-damage call marked LAST before the main target takes its
        // hit.
        foreach (int hid in GS_EnemyHitDic.Keys)
        {
            ACTUAL_SP_UpdateDmage(hid, G_SklUseID, 0, 0,
                NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        }

        // The damage fixed before the cut-in is applied now; the returned value is cast to int and
        // added to the running total.
        int _add_dmage = ( int ) ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID,
            firstAttackDamage, -1,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        total_damage += _add_dmage;
        int _skl_dmage = _hit_status.getSklDmage();
        // The shown damage is the applied amount minus the status's getSklDmage value.
        SetHitDmagePos(G_SklHitID, G_SklUseID, _add_dmage - _skl_dmage);

        //スキルエフェクトを出す
        Vector2 _hit_pos = _hit_status.nowpos2;
        // The effect is placed 15 units from the target on each axis: toward 0 on x, and below y
        // 85 it goes up, e.g. (120, 100) gives (105, 85) and (-40, 50) gives (-25, 65).
        if (_hit_status.nowpos2.x >= 0.0f)
        {
            _hit_pos.x = _hit_status.nowpos.x - 15.0f;
        }
        else
        {
            _hit_pos.x = _hit_status.nowpos.x + 15.0f;
        }

        if (_hit_status.nowpos2.y >= 85.0f)
        {
            _hit_pos.y = _hit_status.nowpos.y - 15.0f;
        }
        else
        {
            _hit_pos.y = _hit_status.nowpos.y + 15.0f;
        }

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, _hit_pos, 0.2f, false, attackWeak, _use_status);

        // The landing plays only if the target is alive, not dead and has not left; otherwise
        // there is just a longer wait.
        if (_hit_status.chkAliveChara() && _hit_status.chkDeadChara() == false
            && _hit_status.chkLeaveChara() == false)
        {
            //キャラクターの着地位置を決めてジャンプさせる
            Vector3 to_hit_pos = _hit_status.nowpos;
            // The target moves a further 110 on x and 60 on y in the same direction as its offset
            // from the post, over 0.3 s.
            switch (far_post)
            {
                case NIKU_ENUMS.ROPEINF.POST_LU:
                    {
                        // Left posts turn the target toward KMO_TURN_ROT and right posts toward
                        // 90; the start angle matches where each skill type's spin ended.
                        Vector3 endPos = new Vector3(
                            _hit_status.nowpos.x + 110f,
                            _hit_status.nowpos.y - 60f,
                            _hit_status.nowpos.z);
                        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot - 90d ),
                                    KMO_TURN_ROT, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot + 90d ),
                                   KMO_TURN_ROT, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        _hit_ball.SetShadowON();
                    }
                    break;

                case NIKU_ENUMS.ROPEINF.POST_RU:
                    {
                        Vector3 endPos = new Vector3(
                            _hit_status.nowpos.x - 110f,
                            _hit_status.nowpos.y - 60f,
                            _hit_status.nowpos.z);

                        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot - 90d ),
                                    90f, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot + 90d ),
                                   90f, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        _hit_ball.SetShadowON();
                    }
                    break;

                case NIKU_ENUMS.ROPEINF.POST_RD:
                    {
                        Vector3 endPos = new Vector3(
                            _hit_status.nowpos.x - 110f,
                            _hit_status.nowpos.y + 60f,
                            _hit_status.nowpos.z);

                        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot - 90d ),
                                    90f, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot + 90d ),
                                   90f, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        _hit_ball.SetShadowON();
                    }
                    break;

                case NIKU_ENUMS.ROPEINF.POST_LD:
                    {
                        Vector3 endPos = new Vector3(
                            _hit_status.nowpos.x + 110f,
                            _hit_status.nowpos.y + 60f,
                            _hit_status.nowpos.z);


                        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GiantSwing)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot - 90d ),
                                    KMO_TURN_ROT, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        else if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BreakDanceShoot)
                        {
                            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                                _hit_ball.SetOffsetRotZ(NORVIRIX.Fade.Lerp(( float ) ( hit_dir_rot + 90d ),
                                   KMO_TURN_ROT, f, NORVIRIX.Easing.Linear), false);
                                _hit_status.setNowPos(NORVIRIX.Fade.Lerp(to_hit_pos, endPos, f, NORVIRIX.Easing.Linear), false);
                            }, 0.3f, false));
                        }
                        _hit_ball.SetShadowON();
                    }
                    break;
            }

            // A small hop: x and z stay fixed while y is driven by LerpWave between the landing y
            // and 20 above it for 0.2 s.
            to_hit_pos = _hit_status.nowpos;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {
                _hit_status.setNowPos(new Vector3(
                    to_hit_pos.x,
                    NikuMath.LerpWave(to_hit_pos.y, to_hit_pos.y + 20.0f, f, NikuMath.EASINGWAVE.LinearWave),
                    to_hit_pos.z), false);
            }, 0.2f, false));

            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        }
        else
        {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
        }

        // Sets the move speed of indices 0 to 19, so ChrList must hold at least 20 entries.
        for (int i = 0; i < 20; i++)
        {
            G_Ring.ChrList[i].setMoveSpd(0d);
        }

        // The accumulated damage is handed on and awaited before any display is restored.
        yield return StartCoroutine(spMobAnaStart(total_damage));

        if (_hit_status.chkAliveChara() && _hit_status.chkDeadChara() == false
                && _hit_status.chkLeaveChara() == false)
        {
            if (ChkMyClientEnemy(G_SklHitID))
            {
                G_ChrLife[G_SklHitID].SetGuageDispON();
            }
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            // The jump starts and ends at the same point, with height 64 times the character size,
            // and finishes at the same facing as the landing branch used.
            switch (far_post)
            {
                case NIKU_ENUMS.ROPEINF.POST_LU:
                case NIKU_ENUMS.ROPEINF.POST_LD:
                    _hit_ball.SetCommonJumpTurn(_hit_status.nowpos2, _hit_status.nowpos2,
                        (64f * RingCashManager.GetCharaSize(_hit_status.getChrid())),
                        5f, KMO_TURN_ROT);
                    break;

                case NIKU_ENUMS.ROPEINF.POST_RU:
                case NIKU_ENUMS.ROPEINF.POST_RD:
                    _hit_ball.SetCommonJumpTurn(_hit_status.nowpos2, _hit_status.nowpos2,
                        (64f * RingCashManager.GetCharaSize(_hit_status.getChrid())),
                        5f, 90f);
                    break;
            }
        }

        if (ChkMyClientEnemy(G_SklUseID))
        {
            _use_life.SetGuageDispON();
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID, G_SklHitID });

        _use_ball.ChgChrIdleON();
        _hit_ball.ChgChrIdleON();
        // Ending the turn comes last, after every state changed above has been restored.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
    //-------------------------------------

    //-------------------------------------
    #region 餓者髑髏
    //-------------------------------------

    private IEnumerator spMobAnaCast()
    {
        // Waits one fixed step before reading the user's state.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus _use_status = G_Ring.ChrList[G_SklUseID];

        GameObject _sa_AttackPosePrefab = null;//SA遠近スキルのポーズ
        GameObject _sa_AttackPoseFallowObj = null;

        ShootingArrow _sa_AcctowBullet = null;

        // The start point is read once here, so the bullet path stays put even if the user moves
        // later.
        Vector2 _move_start_pos = ( Vector2 ) G_Ring.ChrList[G_SklUseID].nowpos;
        float _move_spd = 0.0f;
        int total_damage = 0;
        GameObject _sa_bleed_prefab = _GetSpCommonEffectPrefab(_blood_effect_name);
        string _ef_name = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, _use_status.isBreakOn);
        GameObject _use_prefab = _GetSpOtherEffectPrefab(_sa_AttackPose, _ef_name);

        // COMBOSHARE is the bullet type used for creation, search and control below.
        BulletManager.BULLETTYPE _sa_bullet_type = BulletManager.BULLETTYPE.COMBOSHARE;
        //get_sklrank 
        int _skl_rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        // Hidden for the charge; shown again just before spMobAnaStart.
        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(false, true);

        //チャージ演出開始時にステータスエフェクトも非表示にする

        G_ChrBall[G_SklUseID].ChgChrIdleOFF();

        //矢の角度
        double _rot_to_move = NikuMath.GetPoint2Ang(G_VectED, G_VectST) + 90.0d;

        //弾の角度
        double _rot_bullet = _rot_to_move - 90.0d;

        // Both pose objects are built facing _rot_to_move; _transformSAPose also fills
        // _sa_AcctowBullet, and when it stays null the arrow and bullet motion are skipped.
        _sa_AttackPoseFallowObj = _transformAttakPose(_use_prefab, _rot_to_move);

        _sa_AttackPosePrefab = _transformSAPose(ref _sa_AcctowBullet, _rot_to_move);

        // The travel distance comes from the table by skill rank; a rank not in it leaves 0, so
        // the end point equals the start point.
        if (_bullet_move_list.ContainsKey(_skl_rank))
        {
            _move_spd = _bullet_move_list[_skl_rank];
        }

        //動かす先の位置を計算しておく

        Vector2 _move_end_pos = _move_start_pos + NikuMath.GetAng2Vect(_move_spd, _rot_bullet);

        // A bullet is created first, then the loop below waits for one free for this user to
        // appear.
        BulletManager.CreateBullet(_sa_bullet_type);

        int b_useid = -1;
        float _id_outtime = 100.0f;

        // Each failed search uses one of 100 fixed steps; after that an error is logged, the turn
        // ends and the coroutine stops without the rest of the sequence.
        while (true)
        {
            int itmp;

            //使用弾丸を探す
            if ((itmp = BulletManager.SerchFreeBullet(_sa_bullet_type, G_SklUseID)) != -1)
            {
                b_useid = itmp;
                break;
            }
            else
            {
                if ((_id_outtime -= 1.0f) <= 0.0f)
                {
                    Debug.LogError("prefabみつからないんじゃぁ～～");
                    SetPhaseSts(PHASE_STS.TURNEND);
                    yield break;
                }

                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Only the bullet found by the search is switched on.
        BulletManager.Instance.SetBulletActive(b_useid);

        if (_sa_AcctowBullet != null)
        {
            _sa_AttackPoseFallowObj.SetActive(true);

            _sa_AttackPosePrefab.SetActive(true);

            // Passed by ref to every hit check, so its state carries from one fade step to the
            // next.
            bool _sa_shootOnOff = false;

            // The arrow animation and a 0.15 s straight bullet move run together; both are
            // awaited, and the hit check runs on every move step.
            Coroutine ieWait =
                StartCoroutine(_sa_AcctowBullet.StartShootingArrowMove(_skl_rank));

            Coroutine ieMoveBullet =
                StartCoroutine(NORVIRIX.Fade.FloatFade(( f ) => {

                    BulletManager.SetBulletPos(b_useid,
                    NORVIRIX.Fade.Lerp(_move_start_pos, _move_end_pos, f, NORVIRIX.Easing.Linear));

                    _SABulletHitChk(b_useid, _rot_bullet, _skl_rank, _sa_bleed_prefab,
                        ref _sa_shootOnOff, ref total_damage);

                }, 0.15f, false));

            yield return ieWait;

            yield return ieMoveBullet;
        }

        // The bullet is stopped even when no arrow was made.
        BulletManager.StopBullet(b_useid);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        if (_sa_AcctowBullet != null)
        {
            // The arrow's second motion runs only when an arrow exists, after a 0.2 s pause.
            yield return StartCoroutine(_sa_AcctowBullet.ReStartShootingArrowMove(_skl_rank));
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        // The pose is released after another 0.1 s, and the follow object is destroyed and its
        // local reference cleared.
        _DeformationRelease(_sa_AttackPosePrefab);

        if (_sa_AttackPoseFallowObj != null)
        {
            Destroy(_sa_AttackPoseFallowObj);
            _sa_AttackPoseFallowObj = null;
        }

        //演出待ち時間
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        G_ChrBall[G_SklUseID].ChgChrIdleON();

        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true, true);

        // The summed damage goes to spMobAnaStart, awaited before any hit character is reset.
        yield return StartCoroutine(spMobAnaStart(total_damage));

        // Only characters in _sa_hit_ids that are still alive, not dead and have not left go back
        // to the wait pose and idle.
        if (_sa_hit_ids.Count > 0)
        {
            foreach (int _hit_chr in _sa_hit_ids)
            {
                if (G_Ring.ChrList[_hit_chr].chkAliveChara() && G_Ring.ChrList[_hit_chr].chkDeadChara() == false
                     && G_Ring.ChrList[_hit_chr].chkLeaveChara() == false)
                {
                    SetCharaPat(_hit_chr, NIKU_ENUMS.DISPPAT.WAIT);
                    G_ChrBall[_hit_chr].ChgChrIdleON();
                }
            }
        }

        // The turn ends once the hit characters have been reset.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    //--------------------------------------------
    #endregion
    //--------------------------------------------

}
