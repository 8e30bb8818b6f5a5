/*
 * Runs two special-attack turn phases of the battle as Unity coroutines that step on fixed updates
 * and on short timed fades. _PhaseSP_MM plays a one-on-one attack from the character at
 * G_Ring.G_PhaseID (copied into G_SklUseID) against the already chosen G_SklHitID: the target is
 * pulled beside the user, both tip over, the target is sent off screen upward while the user jumps
 * to a ring edge, then the target drops back and both are pushed to the opposite rope before
 * damage is applied. PhaseTrumpStart aims the skill from G_VectST and G_VectED, sets SKLEXECWAIT
 * and starts _PhaseSP_TrumpArea, which damages every eligible character inside a strip tested by
 * _checkTrumpAtackArea and _checkTrumpBossHitWeak. Both sequences wait on spMobAnaStart with their
 * damage and end by setting PHASE_STS.TURNEND.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using NORVIRIX;
using Niku.Models.Data;

public partial class SeqBattle
{
    /// <summary>
    /// G_SklHitID is only read here, so it must already hold the target before this coroutine
    /// starts. Each jump or move below is followed by a loop that waits, one fixed update at a
    /// time, until the ball's GetConf reports CONF_READY.
    /// </summary>
    public IEnumerator _PhaseSP_MM()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_SklUseID = G_Ring.G_PhaseID; // ÉXキル áパk½ ID æ¾
        // Only slots 0 and 1 are filled below; the foreach joins also yield the other null slots,
        // and in a Unity coroutine each null yield resumes after one frame.
        Coroutine[] cr = new Coroutine[6];

        // atkdir and tmplen are set once the edge side is known; atkdir is -1 when the user heads
        // for the left edge at -300 and 1 for the right edge at 300.
        float tmplen = 0.0f;
        int atkdir = 0;

        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrLife MyLife = G_ChrLife[G_SklUseID];
        ChrLife EnLife = G_ChrLife[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

//-------------------------------------------------------------------------------
        Vector3 myPos = MySts.nowpos;
        // The lambdas below capture these variables, not their values, so they are refreshed after
        // each move and a fade still running would see the new values.
        Vector3 enPos = EnSts.nowpos;

        // Rotation starts from zero because the tilt fades below all lerp from 0 to 90 or -90.
        MyBall.SetOffsetRotZ(0.0f, false); // ‰ñš

        // Kept so the user can jump back to the starting spot at the end.
        Vector3 _startMyPos = MySts.nowpos;
        // —‚ä vvvvvvvvvvvv
        bool tmpweak = false;
        // The weak result is taken once here and reused for both hit effects and for the damage
        // roll.
        if (ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false))
        {//WEAK—|—Í’²®
            tmpweak = true;
        }

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        //≈‚‚t∏ÿÃ¬ﬂÃ„‚ı
        bool _suckingForceRight = (EnSts.nowpos.x < 0 ? false : true);

        // _suckingForceRight is true when the target is at x >= 0; the target is then placed 30
        // left of the user, otherwise 35 right, and lowered by JRS_ATKSTAND1_X times the user's
        // chara size. Example: user at (100, 0) with the flag true gives (70, -JRS_ATKSTAND1_X *
        // size).
        Vector2 _back_pos = (_suckingForceRight) ? new Vector2(myPos.x - 30.0f, myPos.y - JRS_ATKSTAND1_X*RingCashManager.GetCharaSize(G_SklUseID)) : new Vector2(myPos.x + 35.0f, myPos.y - JRS_ATKSTAND1_X * RingCashManager.GetCharaSize(G_SklUseID));
        // FloatFade feeds _t over 0.15 s; each step updates both the status position and the
        // displayed position, keeping enPos.z, and the yield waits for the move to finish.
        yield return StartCoroutine(Fade.FloatFade((float _t) => {
            Vector3 p = Fade.Lerp( enPos, new Vector3( _back_pos.x, _back_pos.y, enPos.z), _t, Easing.Linear);
            EnSts.setNowPos( p );
            SetCharaPosi(EnSts.getChrid(), p);
        }, 0.15f, false));

        enPos = EnSts.nowpos;
        myPos = MySts.nowpos;

        yield return this.WaitForFixedSeconds(0.4f);

        // HPÖÑ¿¼°¿ÕŸ∞ŸÆ≈$
        if (ChkMyClientEnemy(MySts.getChrid()))
        {
            // Gauges are hidden only for characters where ChkMyClientEnemy is true; the same test
            // restores them after the hit.
            MyLife.SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(EnSts.getChrid()))
        {
            EnLife.SetGuageDispOFF();
        }

        // ±»ŸÕﬁ²¿ÝæÍÆø …æ∏µ∏
        MyBall.SetStatusEffectBaseDisp(false);
        EnBall.SetStatusEffectBaseDisp(false);

        // ≥∏◊ø, ›¿√›øs±à ›¿√› KÃﬁK∏
        MyBall.SetBatStatusEffectBaseDisp(false);
        EnBall.SetBatStatusEffectBaseDisp(false);
        
        // ±»ŸÕﬁ²¿ÝÇÃÕﬁ∞ÛÆ ¡ ¿¥∏µ∏
        MyBall.SetStatusIconEffectBaseDisp(false);
        EnBall.SetStatusIconEffectBaseDisp(false);

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        Coroutine _col = null;

        // True only when the target is strictly right of the user and picks the sign of every tilt
        // below. Once the pull has ended at _back_pos this comes out as the opposite of
        // _suckingForceRight, since the target sits 30 left or 35 right of the user.
        bool _rightPosFlag = (enPos.x > myPos.x ? true : false);

        if (_rightPosFlag)
        {
            // Over 0.15 s both balls tilt to 90 degrees, and the target is raised by half the
            // user's sizeH, not its own, with z forced to 0.
            _col = StartCoroutine( Fade.FloatFade((float _t) => {

                EnBall.SetOffsetRotZ(Fade.Lerp(0.0f, 90.0f, _t, Easing.QuadIn));
                Vector3 _tmppos = new Vector3(enPos.x, Fade.Lerp(enPos.y, enPos.y + (MySts.sizeH / 2.0f), _t, Easing.QuadIn), 0.0f);
                EnBall.SetPos(_tmppos);
                SetCharaPosi(EnSts.getChrid(), _tmppos);

                MyBall.SetOffsetRotZ(Fade.Lerp(0.0f, 90.0f, _t, Easing.QuadIn));
            }, 0.15f, false ) );
        }
        else
        {
            _col = StartCoroutine( Fade.FloatFade((float _t) => {
                
                EnBall.SetOffsetRotZ(Fade.Lerp(0.0f, -90.0f, _t, Easing.QuadIn));
                Vector3 _tmppos = new Vector3(enPos.x, Fade.Lerp(enPos.y, enPos.y + (MySts.sizeH / 2.0f), _t, Easing.QuadIn), 0.0f);
                EnBall.SetPos(_tmppos);
                SetCharaPosi(EnSts.getChrid(), _tmppos);

                MyBall.SetOffsetRotZ(Fade.Lerp(0.0f, -90.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }

        // Only the tilt fade is awaited here.
        yield return _col;

        enPos = EnSts.nowpos;
        myPos = MySts.nowpos;

        // √ﬁ≠Ù∏ â¿œ
        cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
            // Both characters dip 17 units in parallel over 0.1 s with QuadOut, then the next pair
            // brings them back with QuadIn; only the status positions change.
            MySts.setNowPos(new Vector3(myPos.x, myPos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), myPos.z));
        }, 0.1f, false));
        cr[1] = StartCoroutine(Fade.FloatFade((float _t) => {
            EnSts.setNowPos(new Vector3(enPos.x, enPos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), enPos.z));
        }, 0.1f, false));

        // The fades already run side by side, so the join costs about as long as the slower one
        // plus the null slots.
        foreach (Coroutine _c in cr)
        {
            yield return _c;
        }

        // √ﬁ≠Ù∏ ƒ⁄
        cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
            MySts.setNowPos(new Vector3(myPos.x, myPos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), myPos.z));
        }, 0.1f, false));
        cr[1] = StartCoroutine(Fade.FloatFade((float _t) => {
            EnSts.setNowPos(new Vector3(enPos.x, enPos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), enPos.z));
        }, 0.1f, false));

        foreach (Coroutine _c in cr)
        {
            yield return _c;
        }

        //敵全員消え
        Vector2 enstofs = new Vector2(0, 0 );
        // The target's offset moves from 0 up to 1000 at speed 3 and its shadow shrinks away;
        // neither is awaited, and the offset is brought back down after the cut-in.
        Vector2 enedofs = new Vector2(0, 1000);

        // ÀæÍÆø …æ∏µ∏
        EnBall.SetOffsetMove(enstofs, enedofs, 3.0f);
        StartCoroutine( EnBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, Easing.Linear) );

        // The spin continues the earlier tilt, from 90 to 360 or from -90 to -360, in 0.1 s.
        if (_rightPosFlag)
        {
            cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
                EnBall.SetOffsetRotZ(Fade.Lerp(90.0f, 360.0f, _t, Easing.Linear));
            }, 0.1f, false));
        }
        else
        {
            cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
                EnBall.SetOffsetRotZ(Fade.Lerp(-90.0f, -360.0f, _t, Easing.Linear));
            }, 0.1f, false));
        }

        // Start and end are the same point, so the user hops in place before the wind-up.
        MyBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28.0f, 6.0f );
        // ¿¥§♥ªƒﬁ∞” Ωƒ∏ŸﬁæŸ∏µ
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { 
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ¿¥§©Ωƒ∏ŸﬁÆ #099# 1.00s

        yield return this.WaitForFixedSeconds(0.1f);
        
        // Ωƒ∏ŸﬁÆÕﬁ∞ #098#
        if (_rightPosFlag)
        {
            cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
                // Tilt to 120 and vertical squash to 0.75 run together and are joined; the next
                // pair undoes them but is not joined, so the jump starts while they are still
                // running.
                MyBall.SetOffsetRotZ(Fade.Lerp(90.0f, 120.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }
        else
        {
            cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
                MyBall.SetOffsetRotZ(Fade.Lerp(-90.0f, -120.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }
        cr[1] = StartCoroutine(Fade.FloatFade((float _t) => {
            MyBall.SetBodyScale( new Vector2( 1.0f, Fade.Lerp( 1.0f, 0.75f, _t, Easing.QuadOut ) ) );
        }, 0.1f, false));

        foreach (Coroutine _c in cr)
        {
            yield return _c;
        }

        // Ωƒ∏ŸﬁÆÕ›ﬂƒﬁ #087#
        cr[0] = StartCoroutine(Fade.FloatFade((float _t) => {
            MyBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp( 0.75f, 1.00f, _t, Easing.QuadOut)));
        }, 0.1f, false));

        if (_rightPosFlag)
        {
            cr[1] = StartCoroutine(Fade.FloatFade((float _t) => {
                MyBall.SetOffsetRotZ(Fade.Lerp(120.0f, 90.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }
        else
        {
            cr[1] = StartCoroutine(Fade.FloatFade((float _t) => {
                MyBall.SetOffsetRotZ(Fade.Lerp(-120, -90.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }

        // ›¿√›¥¿vvvvvvvvvv
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        // The user's jump ends on the edge at x = ±300 at the target's height. Example: user x =
        // 40 with the target on the right half gives atkdir -1 and tmplen = -300 - 40 = -340.
        Vector2 mystofs = MySts.nowpos2;
        Vector2 myedofs;
        if (_suckingForceRight)
        {
            atkdir = (-1);
            tmplen = ((-300.0f) - MySts.nowpos.x);
            myedofs = new Vector2( -300.0f, EnSts.nowpos.y);
        }
        else
        {
            atkdir = 1;
            tmplen = (300.0f - MySts.nowpos.x);
            myedofs = new Vector2(300.0f, EnSts.nowpos.y);
        }

        // Jump toward the chosen edge, then wait for the landing.
        MyBall.SetCommonJump(mystofs, myedofs, 60.0f, 4.0f );
        
        // ¿¥§♥ªƒﬁ∞” Ωƒ∏ŸﬁæŸ∏µ
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { 
            yield return YieldInstructionCache.WaitForFixedUpdate; 
        }
        // ¿¥§♥ªƒﬁ∞” Ωƒ∏Ÿﬁ≈›∞ Ωƒßƒ≈›∞ ¿¥ §ºƒ≈›∞º¡Æ…∏µ∏
        if (_suckingForceRight)
        {
            // The rope animation side matches the edge reached: LT for -300, RT for 300.
            RingRope.Instance.StretchRopeAnime(NIKU_ENUMS.NIKUDIR.LT);
        }
        else
        {
           RingRope.Instance.StretchRopeAnime(NIKU_ENUMS.NIKUDIR.RT);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_39);

        yield return this.WaitForFixedSeconds(0.2f);

        if (_suckingForceRight)
        {
            // After 0.2 s the user slides 15 further outward, to -315 or 315, at speed 2.5.
            mystofs = myedofs;
            myedofs = new Vector2(myedofs.x + (-15.0f), myedofs.y);
            MyBall.SetCommonMove(mystofs, myedofs, 2.50f );
        }
        else
        {
            mystofs = myedofs;
            myedofs = new Vector2(myedofs.x + (15.0f), myedofs.y);
            MyBall.SetCommonMove(mystofs, myedofs, 2.50f);
        }

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { 
            yield return YieldInstructionCache.WaitForFixedUpdate; 
        }

        // _StartCutin is retried each fixed update until it accepts, then the coroutine waits
        // until _WaitCutinEnd reports the cut-in over.
        while (!_StartCutin(0, true)) { yield return YieldInstructionCache.WaitForFixedUpdate; }
        while (!_WaitCutinEnd()) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        bool tmppcst_f = false;
        float mysize = MySts.sizeH;
        float ensize = EnSts.sizeH;
        // Example: sizes 30 and 45 give a hit margin of 75 / 1.5 = 50.
        float hitmargine = (mysize + ensize) / 1.5f;

        //----
        // ±»ŸÕﬁ²¿Ý¡ Ωƒß ≠¿›
        enstofs = new Vector2(0, (( Mathf.Abs(tmplen) - hitmargine) * 4.0f ));
        enedofs = new Vector2(0,0);
        EnBall.SetOffsetMove(enstofs, enedofs, 3.0f);
        StartCoroutine( EnBall.ShadowScaleIn(0.1f, 0.0f, 0.0f, 0.0f, Easing.Linear) );
        // tmppcst_f lets the launch block run exactly once while the fall is still in progress.
        while( EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY )
        {
            if (!tmppcst_f)
            {
                if (EnBall.GetOffsetPos().y <= Mathf.Abs( tmplen )- hitmargine)
                {
                    tmppcst_f = true;
                    // The user's goal stops hitmargine short of the target on the user's own side,
                    // because atkdir points from the target back toward the edge the user stands
                    // on.
                    mystofs = new Vector2(EnBall.GetPos().x + (hitmargine * atkdir), myedofs.y);

                    float _shootSizeH = 0.0f;
                    // The user now stands on the edge, so this compares the sides again; facing
                    // right gives -90, move dir 0 and a positive launch size, facing left gives
                    // 90, 180 and a negative size.
                    if (EnSts.nowpos.x > MySts.nowpos.x)
                    {
                        MyBall.SetOffsetRotZ(-90.0f, true);
                        MySts.setMoveDir(0);
                        _shootSizeH = (MySts.sizeH + 5.0f);
                        RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.LT);
                    }
                    else
                    {
                        MyBall.SetOffsetRotZ(90.0f, true);
                        MySts.setMoveDir(180);
                        _shootSizeH = -(MySts.sizeH + 5.0f);
                        RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.RT);
                    }
                    StartCoroutine(Fade.FloatFade((float _t) => {
                        EnBall.SetOffsetRotZ(Fade.Lerp(360.0f, 0.0f, _t, Easing.Linear));
                    }, 0.115f, false));


                    // Dash from the edge point to the stop point at speed 12; the launch effect
                    // stays on until it is cleared after the bound ends.
                    MyBall.SetCommonMove(myedofs, mystofs, 12.0f);

                    MyBall.SetMMLaunchEffect(_shootSizeH);
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // HPÖÑ¿¼∏ÿ∏ÆÙæÍŸµ∏
        if (ChkMyClientEnemy(MySts.getChrid()))
        {
            MyLife.SetGuageDispON();
        }

        if (ChkMyClientEnemy(EnSts.getChrid()))
        {
            EnLife.SetGuageDispON();
        }

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        float tmpensize = EnSts.sizeH;

        Vector2 tmpefcpos = new Vector2( );
        // The first hit effect goes on the target's edge facing the user, half the target's sizeH
        // from its centre, at the user's height.
        if (MySts.nowpos.x < EnSts.nowpos.x)
        {
            tmpefcpos = new Vector2(EnSts.nowpos.x - (tmpensize / 2.0f), MySts.nowpos.y );
        }
        else
        {
            tmpefcpos = new Vector2(EnSts.nowpos.x + (tmpensize / 2.0f), MySts.nowpos.y );
        }

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpefcpos, 0.25f, false, tmpweak, MySts);

        // ¿¶§Ω¡ƒﬁØÃﬂ #....#
        yield return this.WaitForFixedSeconds(0.2f);

        // Both are pushed by the same tmplen toward the far rope, keeping their gap. Example: user
        // from the left edge, target at x = -100 gives tmplen = 300 - (-100) = 400, so the target
        // ends at 300.
        NIKU_ENUMS.NIKUDIR _dir;
        if (atkdir < 0)
        {
            RingCamera.ZoomIN(NIKU_ENUMS.ROPEINF.ROPE_RT, G_SklUseID);
            tmplen = (300.0f - EnSts.nowpos.x);
            _dir = NIKU_ENUMS.NIKUDIR.RT;
        }
        else
        {
            RingCamera.ZoomIN(NIKU_ENUMS.ROPEINF.ROPE_LT, G_SklUseID);
            tmplen = ( -(EnSts.nowpos.x - (-300.0f)));
            _dir = NIKU_ENUMS.NIKUDIR.LT;
        }

        enstofs = new Vector2(EnSts.nowpos.x, EnSts.nowpos.y);
        enedofs = new Vector2(EnSts.nowpos.x + tmplen, EnSts.nowpos.y);
        mystofs = new Vector2(MySts.nowpos.x, MySts.nowpos.y);
        myedofs = new Vector2(MySts.nowpos.x + tmplen, MySts.nowpos.y);
        EnBall.SetCommonMove(enstofs, enedofs, 12.0f);
        MyBall.SetCommonMove(mystofs, myedofs, 12.0f);
        // Waiting stops as soon as either ball reports CONF_READY, since both inequalities must
        // hold to keep looping.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY 
            &&
            EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY
            )
        { yield return YieldInstructionCache.WaitForFixedUpdate; }


        // The endless bound keeps running until SetBoundFinish after the later waits.
        G_BoundEffect.SetBoundEndless( 5.0 );

        // Ã‡ºÛÆ¡ §«∞ Áß‚
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        RingRope.Instance.ExtraRopeAnime(_dir, 0.01f );

        //º“£—€º“£—€Ω⁄ÆÕ›¿…µ∏
        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f, false);
        
        // Damage uses the weak result taken before the sequence began.
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, MySts);
        // The returned total is truncated to int and later passed to spMobAnaStart.
        int alldmg = (int)(ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
        
        // The number shown is alldmg minus the value getSklDmage returns after the update.
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage);

        // √∞ Ωƒ∏ŸﬁÆ #091# (0.91s)
        yield return this.WaitForFixedSeconds(0.1f);

        // ›ﬂ√›≠À∏ﬁﬂã¡ªƒﬁ∞”Ωƒ∏ŸﬁæŸ∏µ
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        yield return this.WaitForFixedSeconds(0.7f);
        
        // æ”ÓŸœ™∏µ
        G_BoundEffect.SetBoundFinish();

        yield return this.WaitForFixedSeconds(0.3f);

        // Removes the launch effect set during the dash.
        MyBall.ClrMMLaunchEffect();

        mystofs = myedofs;
        enstofs = enedofs;
        myedofs = new Vector2(mystofs.x + atkdir * 130.0f, mystofs.y);
        enedofs = new Vector2(enstofs.x + atkdir * 80.0f, enstofs.y);
        // _startMyPos is a Vector3, so its z is dropped when it is used as the landing point; the
        // tilt eases back to 0 at the same time.
        MyBall.SetCommonJump(mystofs, _startMyPos, 60.0f, 4.0f);

        if (_rightPosFlag)
        {
            StartCoroutine(Fade.FloatFade((float _t) => {
                MyBall.SetOffsetRotZ(Fade.Lerp(90.0f, 0.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }
        else
        {
            StartCoroutine(Fade.FloatFade((float _t) => {
                MyBall.SetOffsetRotZ(Fade.Lerp(-90.0f, 0.0f, _t, Easing.QuadIn));
            }, 0.15f, false));
        }

        // ¿¥§♥ªƒﬁ∞” Ωƒ∏ŸﬁæŸ∏µ
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { 
            yield return YieldInstructionCache.WaitForFixedUpdate; 
        }
        // ¿¥§♥ªƒﬁ∞” ƒπ⁄⁄øf ¿¥§»ﬁœﬁ—ŸµŸ∏µ
        RingCamera.ZoomOUT();

        // ›¿√› πÃﬂ Ωƒ∏ŸﬁÆ
        int ii = 0;
        // Move speed is zeroed for all 20 slots without checking whether each is in use, so
        // ChrList must hold at least 20 entries.
        while (ii < 20)
        {
            G_Ring.ChrList[ii].setMoveSpd(0.0);
            ++ii;
        }

        // The coroutine waits for the crowd reaction to the damage total before restoring the
        // status displays.
        yield return StartCoroutine(spMobAnaStart(alldmg));

        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        }

        // ±»ŸÕﬁ²¿ÝæÍÆø …æ∏µ∏
        MyBall.SetStatusEffectBaseDisp(true);
        EnBall.SetStatusEffectBaseDisp(true);

        // ≥∏◊ø, ›¿√›øs±à ›¿√› KÃﬁK∏
        MyBall.SetBatStatusEffectBaseDisp(true);
        EnBall.SetBatStatusEffectBaseDisp(true);

        // ±»ŸÕﬁ²¿ÝÇÃÕﬁ∞ÛÆ ¡ ¿¥∏µ∏
        MyBall.SetStatusIconEffectBaseDisp(true);
        EnBall.SetStatusIconEffectBaseDisp(true);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

//===============================================================================

    public void PhaseTrumpStart()
    {
        // Public entry that only forwards to the private setup.
        _PhaseTrumpStart();
    }

//===============================================================================

    private void _PhaseTrumpStart()
    {
        // Resets tilt and pose, copies the phase ID into G_SklUseID and starts the special in
        // one-versus-all mode.
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f, false); // ‰ñš

        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // ΩÀ≤Ω—»´¿≤…å¿∞¥
        Vector2 st = new Vector2(G_VectED.x, G_VectED.y);
        // The two input points are used swapped; identical points are separated by moving ed one
        // unit down so the angle has a direction.
        Vector2 ed = new Vector2(G_VectST.x, G_VectST.y);
        if (ed.x - st.x == 0 && ed.y - st.y == 0)
        {
            ed = new Vector2(ed.x, ed.y - 1);
        }
        // The angle is turned by 90 and wrapped. Example: 300 becomes 390, then 30.
        double ang = NikuMath.GetPoint2Ang(ed, st);
        if ((ang += 90.0d) >= 360.0d)
        {
            ang %= 360.0d;
        }

        // ¿¥ß∫∆∞ÊÕø§n ÕøÓ±◊º¡æÆ ∆ﬁæÛ◊°
        float _waitTime = ((float)_GetPoint2NormSpd(st, ed) - 0.5f);
        if (_waitTime < DEVIL_WAIT_TIME){
            _waitTime = DEVIL_WAIT_TIME;
        }
        // Skill direction is the wrapped angle, power is 1.0 and move direction is skill direction
        // plus 90.
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir((float)(ang % 360.0));
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1.0);
        G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir((G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() + 90.0d));

        // The phase waits in SKLEXECWAIT until the area coroutine sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_TrumpArea());
    }

    private IEnumerator _PhaseSP_TrumpArea()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // L‚T∫ΩƒÆ|•¯°Î‹‚¡ª ¡¥√© ¿¥§»≥Æ «Áß‚
        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.PowerUpRainbowShower)
        {
            GameObject _go1 = G_Ring.ChrList[G_Ring.G_PhaseID].chrBall.G_TransChrBase.gameObject;
            SpSkillEffect<GameObject> PowerUpAnimation = new SpSkillEffect<GameObject>(_go1, SpSkillEffectPrefabType.Other, "Start");

            // ¡∏ªÔø¨ √ﬁπ¸ √∞£ºÚºÌæŸµ
            yield return YieldInstructionCache.WaitForFixedUpdate;
            PowerUpAnimation.SetActive(true);

            yield return this.WaitForFixedSeconds(2.05f);
        }

        GameObject tmpgo = null;

        int dmage_sum = 0;
        int skldmg;
        int alldmg = 0;
        bool weakchk = false;

        double _zang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // The aiming effect sits on the user's widget, rotated to the skill direction, and is
        // destroyed after the next 0.2 s wait.
        tmpgo = ParticleEffect.Instance.SetEffect(
        G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x,
        G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y,
        G_ChrBall[G_Ring.G_PhaseID].BallWidget,
        ParticleEffect.EFCNO.CNT,
        false);
        tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir()));

        //ºæ£—€º£—€Æ‘∞›¿‹¿…µ∏
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100.0f, 120.0f);
        // º«∏‡º¡ «»Ω∫∆Æ
        yield return this.WaitForFixedSeconds(0.5f);

        // —Î◊ÿ∞¥vvvvv
        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
        float _radius = Trump_area[_rank - 1];
        Vector2 _st = new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
        // _ed lies AS_SHOT_RANGE from the user along _zang, converted from degrees; the right and
        // left edge lines are the centre line shifted by the offset from _ArrowParallelPos.
        Vector2 _ed = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_zang / (180.0d)* Math.PI)) + _st.x,
            (float)(AS_SHOT_RANGE * Math.Sin(_zang / (180.0d)* Math.PI)) + _st.y);
        Vector2 offset = _ArrowParallelPos(_st, _ed, _radius, _radius);
        Vector2 _stR = _st + offset;
        Vector2 _stL = _st - offset;
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_zang / (180.0d)* Math.PI)) + _stR.x,
            (float)(AS_SHOT_RANGE * Math.Sin(_zang / (180.0d)* Math.PI)) + _stR.y);
        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * Math.Cos(_zang / (180.0d) * Math.PI)) + _stL.x,
            (float)(AS_SHOT_RANGE * Math.Sin(_zang / (180.0d) * Math.PI)) + _stL.y);

        // ¿¶§ÀﬁŸ $ 0.2 $
        yield return this.WaitForFixedSeconds(0.2f);
        
        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        // •Ø∞›
        for (int ii = 0; ii < 20; ++ii)
        {            
            // Slots that are unused, leaving, summoned, invisible or on the attacker's side are
            // skipped before the area test.
            if (G_Ring.ChrList[ii].chkUseChara() == false)continue; // Á›∫›§»§™
            if (G_Ring.ChrList[ii].chkLeaveChara()) continue;       // Ωƒ∏“ ± §»ø) ﬂÕƒ≈›∞ Ωƒ?§©¿ªƒß∞Ê
            if (G_Ring.ChrList[ii].chkSummonsChara()) continue;     // Ωƒ∏“ ±ﬂÕƒ≈›∞ ÕˆŸ√›≠ÕﬁÃﬂ ŒŸ√ﬁ» ¶÷¡æŸ∏
            if (G_Ring.ChrList[ii].IsInvisible)continue;
            if (ChkTeamAtack(ii)) continue;                         // Œ∑•ø…æπÆ∞›¿‹

            if (_checkTrumpAtackArea(ii, _st, _ed, _stR, _edR, _stL, _edL) == false)
            {
                continue;
            }

            SoundManagerUI.Instance.PlaySE(SeId.SE_22);

            Vector2 medpos = G_Ring.ChrList[ii].nowpos2;

            // Of the weak points that pass ChkHitWeak and lie inside the strip, the one nearest
            // the user is kept; otherwise GetWeakHitPos stays. Example: valid points at distances
            // 80 and 50 pick the one at 50.
            weakchk = false;
            Vector2 _weakPos = G_Ring.ChrList[ii].GetWeakHitPos();
            float _wDist = float.MaxValue;
            G_Ring.ChrList[ii].AllWeakHitPos.ForEach((Vector2 _wPos) =>
            {
                if (ChkHitWeak(ii, G_Ring.G_PhaseID, -1, true, false, false)
                    && _checkTrumpBossHitWeak(_st, _ed, _stR, _edR, _stL, _edL, _wPos))
                {
                    weakchk = true;
                    float _len = (float)NikuMath.GetPoint2Dist(_st, _wPos);
                    if (_len < _wDist)
                    {
                        _weakPos = _wPos;
                        _wDist = _len;
                    }
                }
            });

            skldmg = GetSkillDamageWeakCheck(ii, weakchk);

            // A weak hit draws the effect toward the chosen weak point; a normal hit draws it at
            // the target's position.
            if (weakchk)
            {
                _SetSkillEffectWeak(G_Ring.G_PhaseID, ii, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos2 ,medpos, _weakPos, 0.2f);
            }
            else
            {
                _SetSkillHitEffect(G_Ring.G_PhaseID, ii, medpos, 0.2f, true, weakchk, G_Ring.ChrList[G_Ring.G_PhaseID]);
            }

            G_ChrBall[ii].SetKnockBack();

            // ¿‰¥“ªÃﬁÆÿŸ¿µ∏
            if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.TrumpAttack)
            {
                alldmg = (int)(ACTUAL_SP_UpdateDmage(ii, G_Ring.G_PhaseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
            }
            else
            {
                alldmg = (int)(ACTUAL_SP_UpdateDamageWithAddStatus(ii, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
            }
            SetHitDmagePos(ii, G_Ring.G_PhaseID, alldmg);
            // The sum stays 0 when nobody is hit and feeds the crowd reaction.
            dmage_sum += alldmg;
        }

        // L∆™Ωƒ∏ŸﬁÆ 0.31s
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// A character counts as inside when ChkSide is not negative for the start line and the right
    /// edge and not positive for the left edge, so a point exactly on a line is inside. No test
    /// limits the far end.
    /// </summary>
    private bool _checkTrumpAtackArea(int _chrid, Vector2 _st, Vector2 _ed, Vector2 _stR, Vector2 _edR, Vector2 _stL, Vector2 _edL)
    {
        // «ÛÆßq¡øÕø¡ª 1DotΩƒ±◊Õ¿¡∏√É ΩÀ≤Ωq ¿◊Ω¬–⁄¡ª∏«±“222
        Vector2 _chrPos = new Vector2(G_Ring.ChrList[_chrid].nowpos.x, G_Ring.ChrList[_chrid].nowpos.y);

        Vector2 _checkPos = _st;
        double _ang = NikuMath.GetPoint2Ang(_st, _ed) - 90.0d;
        Vector2 _norPos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, _ang);


        // ΩƒÆ†ﬁ ∞ÊÃﬂ∏—æ¥..
        if (NikuMath.ChkSide(_chrPos, _checkPos, _norPos) < 0)
        {
            return false;
        }
        // —Î◊ÿΩÀ≤Ωq∂ «Ø√›≠≈ŸÆ«|
        if (NikuMath.ChkSide(_chrPos, _stR, _edR) < 0)
        {
            return false;
        }
        // ∑œº∫ΩÀ≤Ωq∂ «Ø√›≠≈ŸÆ«|
        if (NikuMath.ChkSide(_chrPos, _stL, _edL) > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same three side tests as the area check, applied to a given weak point instead of a
    /// character's position.
    /// </summary>
    private bool _checkTrumpBossHitWeak(Vector2 _st, Vector2 _ed, Vector2 _stR, Vector2 _edR, 
        Vector2 _stL, Vector2 _edL, Vector2 _checkPos)
    {
        Vector2 _checkStart = _st;
        double _ang = NikuMath.GetPoint2Ang(_st, _ed) - 90.0d;
        Vector2 _norPos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, _ang);

        // ΩƒÆ†ﬁ ∞ÊÃﬂ∏—æ¥..
        if (NikuMath.ChkSide(_checkPos, _checkStart, _norPos) < 0)
        {
            return false;
        }
        // —Î◊ÿΩÀ≤Ωq∂ «Ø√›≠≈ŸÆ«|
        if (NikuMath.ChkSide(_checkPos, _stR, _edR) < 0)
        {
            return false;
        }
        // ∑œº∫ΩÀ≤Ωq∂ «Ø√›≠≈ŸÆ«|
        if (NikuMath.ChkSide(_checkPos, _stL, _edL) > 0)
        {
            return false;
        }
        return true;
    }

//===============================================================================
    public void PhaseSkill03Start()
    {
        // Public entry that only forwards to _PhaseSkill03Start.
        _PhaseSkill03Start();
    }

//===============================================================================

    // twitter±ªsb ¿¥ß∫Ûµœÿ/ªÛÆµq‹…
    public void ApatchSkillArrow(bool _firstFlag)
    {
        // Forwards the first-call flag with a fixed 90.0f to _InputAreaRank.
        _InputAreaRank(_firstFlag, 90.0f);
    }
}
