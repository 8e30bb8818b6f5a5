/*
 * Plays three skill phases of the battle sequence and ends each turn. The lariat coroutine reads
 * the attacker from the ring's phase ID and the target from G_SklHitID, which must already be set.
 * It sways both characters, drives the target into the side rope and lets it recoil, then applies
 * the damage and sends the turn to TURNEND. The bomber coroutine launches the hit character,
 * chains hits onto characters it touches, moves them each fixed frame inside the ring bounds, and
 * deals damage when they reach a wall. The penetration start sets the attacker's direction, speed
 * and pose, switches the phase to SKLEXECWAIT and then starts the movement coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using static NIKU_ENUMS;

/// <summary>
/// バトル画面のSeq
/// 
/// ゴウカリン / 貫通スキル02
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Paced on fixed updates throughout. Attacker and target positions are read once into
    /// mypos/enpos below, and every tween computes from those saved values rather than the live
    /// position, so each step restarts from the same reference point.
    /// </summary>
    public IEnumerator _PhaseSP_LegRariat()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃者を中央に持ってくるための補正
        // |　ちょっとだけ＋補正してくる
        // |　すこしだけまてば跳ね返る
        // |　跳ね返ったところから倍率アップさせる
        G_SklUseID = G_Ring.G_PhaseID;

        // Views and status objects for attacker and target, indexed by the use/hit IDs; later code
        // writes positions through MySts/EnSts and rotations and offsets through MyBall/EnBall.
        var MyBall = G_ChrBall[G_SklUseID];
        var EnBall = G_ChrBall[G_SklHitID];
        var EnLife = G_ChrLife[G_SklHitID];
        var MySts = G_Ring.ChrList[G_SklUseID];
        var EnSts = G_Ring.ChrList[G_SklHitID];
        var mypos = MySts.nowpos;
        var enpos = EnSts.nowpos;

        // Five slots cover the widest group of parallel tweens (the recoil step); smaller steps
        // reuse the lower slots.
        Coroutine[] retwk = new Coroutine[5];
        GameObject tmpgo = null;

        // Clears the attacker's rotation offset so the sway tweens below start from zero.
        MyBall.SetOffsetRotZ(0f, false);
        _SetSingleTargetAimOFF();

        // The cut-in start is retried each fixed frame until it reports success; only then is its
        // end polled the same way.
        yield return this.WaitForFixedSeconds(0.2f);

        while (!_StartCutin(0, true)) // 必ず囲む
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (!_WaitCutinEnd())  // 必ず囲む
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds(0.2f);

        // 対象者のHPゲージを非表示にする
        if (ChkMyClientEnemy(EnSts.getChrid()))
        {
            EnLife.SetGuageDispOFF();
        }
        // Wind-up, mirrored on which side the target stands. With the target to the right, both
        // lean to 20 degrees and slide 48 units left (-32-16), then return. Example: mypos.x=0,
        // enpos.x=100 moves them to -48 and 52, then back to 0 and 100.
        if (enpos.x > mypos.x)
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(0f, 20f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(0f, 20f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(mypos.x + Fade.Lerp(0f, -32f - 16f, _t, Easing.QuadOut), mypos.y, mypos.z));
                },
                0.2f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(enpos.x + Fade.Lerp(0f, -32f - 16f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.2f));
            // All four tweens start together with the same 0.2s length, so waiting on them in
            // order ends when the last one finishes.
            for (int ii = 0; ii < 4; ii++)
            {
                yield return retwk[ii];
            }
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(20f, 0f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(20f, 0f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(mypos.x + Fade.Lerp(-32f - 16f, 0f, _t, Easing.QuadOut), mypos.y, mypos.z));
                },
                0.2f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(enpos.x + Fade.Lerp(-32f - 16f, 0f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.2f));
            for (int ii = 0; ii < 4; ii++)
            {
                yield return retwk[ii];
            }
        }
        else
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(0f, -20f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(0f, -20f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(mypos.x + Fade.Lerp(0f, 32f + 16f, _t, Easing.QuadOut), mypos.y, mypos.z));
                },
                0.2f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(enpos.x + Fade.Lerp(0f, 32f + 16f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.2f));
            for (int ii = 0; ii < 4; ii++)
            {
                yield return retwk[ii];
            }
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(-20f, 0f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(-20f, 0f, _t, Easing.QuadOut));
                },
                0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(mypos.x + Fade.Lerp(32f + 16f, 0f, _t, Easing.QuadOut), mypos.y, mypos.z));
                },
                0.2f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(enpos.x + Fade.Lerp(32f + 16f, 0f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.2f));
            for (int ii = 0; ii < 4; ii++)
            {
                yield return retwk[ii];
            }
        }

        // The throw leans both characters the opposite way and sends the target from its saved x
        // to the ring edge at +300 or -300, on the side it already stood. The camera zooms toward
        // the rope on that side.
        if (enpos.x > mypos.x)
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                MyBall.SetOffsetRotZ(Fade.Lerp(0f, -20f, _t, Easing.QuadOut));
            },
            0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnBall.SetOffsetRotZ(Fade.Lerp(0f, -20f, _t, Easing.QuadOut));
            },
            0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnSts.setNowPos(new Vector3(Fade.Lerp(enpos.x, 300f, _t, Easing.QuadOut), enpos.y, enpos.z));
            },
            0.2f));
            RingCamera.ZoomIN(ROPEINF.ROPE_RT, G_SklUseID, 0.25f);

        }
        else
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                MyBall.SetOffsetRotZ(Fade.Lerp(0f, 20f, _t, Easing.QuadOut));
            },
            0.2f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnBall.SetOffsetRotZ(Fade.Lerp(0f, 20f, _t, Easing.QuadOut));
            },
            0.2f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnSts.setNowPos(new Vector3(Fade.Lerp(enpos.x, -300f, _t, Easing.QuadOut), enpos.y, enpos.z));
            },
            0.2f));
            RingCamera.ZoomIN(ROPEINF.ROPE_LT, G_SklUseID, 0.25f);
        }
        // Only three slots were refilled in this step, so only three are awaited; slot 3 still
        // holds a finished coroutine.
        for (int ii = 0; ii < 3; ii++)
        {
            yield return retwk[ii];
        }
        // Impact sound plays once the target has reached the rope.
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_32);

        // The rope animates on the impact side while the target sinks 5 more units past the edge.
        // That tween is not awaited; the fixed 0.2s wait below has the same length.
        if (enpos.x > mypos.x)
        {
            RingRope.Instance.ExtraRopeAnime(NIKUDIR.RT, 0.01f, 0.4f);
            retwk[0] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnSts.setNowPos(new Vector3(300f + Fade.Lerp(0f, 5f, _t, Easing.QuadOut), enpos.y, enpos.z));
            },
            0.2f));
        }
        else
        {
            RingRope.Instance.ExtraRopeAnime(NIKUDIR.LT, 0.01f, 0.4f);
            retwk[0] = StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                EnSts.setNowPos(new Vector3(-300f + Fade.Lerp(0f, -5f, _t, Easing.QuadOut), enpos.y, enpos.z));
            },
            0.2f));
        }
        yield return this.WaitForFixedSeconds(0.2f);

        // 反動で揺れる
        if (enpos.x > mypos.x)
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(-20f, 20f, _t, Easing.QuadOut));
                },
                0.25f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(Fade.Lerp(300f, enpos.x + 32f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.25f));

            RingCamera.ZoomOUT(0.25f);

            yield return this.WaitForFixedSeconds(0.13f);

            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(-20f, 30f, _t, Easing.QuadOut));
                },
                0.1f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(Fade.Lerp(mypos.x, mypos.x + 32f, _t, Easing.QuadOut), mypos.y, mypos.z));
                },
                0.1f));
            retwk[4] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetBodyOffset(new Vector2(0f, Fade.Lerp(0f, 32f + 32f, _t, Easing.QuadOut)));
                },
                0.1f));
        }
        else
        {

            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(20f, -20f, _t, Easing.QuadOut));
                },
                0.25f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    EnSts.setNowPos(new Vector3(Fade.Lerp(-300f, enpos.x - 32f, _t, Easing.QuadOut), enpos.y, enpos.z));
                },
                0.25f));

            RingCamera.ZoomOUT(0.25f);

            yield return this.WaitForFixedSeconds(0.13f);

            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(20f, KUMO_ROT_MOVERT2Z, _t, Easing.Linear));
                },
                0.1f));
            retwk[3] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(Fade.Lerp(mypos.x, mypos.x - 32f, _t, Easing.Linear), mypos.y, mypos.z));
                },
                0.1f));
            retwk[4] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetBodyOffset(new Vector2(0f, Fade.Lerp(0f, 32f + 32f, _t, Easing.QuadOut)));
                },
                0.1f));
        }
        // Waits on all five recoil tweens, including the attacker's late-started ones.
        for (int ii = 0; ii < 5; ii++)
        {
            yield return retwk[ii];
        }
        // 表示
        if (ChkMyClientEnemy(EnSts.getChrid()))
        {
            EnLife.SetGuageDispON();
        }

        // ダメの表示
        SetCharaPat(G_SklHitID, DISPPAT.DMAGE);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34);

        // 跳ね返りをEffectにて表示する
        G_BoundEffect.SetBoundEx(40d, 0.5f, true, 15, false);


        // キャラサイズ分横にEffectを出す
        float tmpensize = (float)(EnSts.sizeH * GOUKARIN_BOMB_WAIT_TIME);
        Vector2 tmpefcpos;
        if (EnSts.nowpos.x < MySts.nowpos.x)
        {
            tmpefcpos = new Vector2(EnSts.nowpos.x + tmpensize, EnSts.nowpos.y);
        }
        else
        {
            tmpefcpos = new Vector2(EnSts.nowpos.x - tmpensize, EnSts.nowpos.y);
        }
        // Damage is computed in three steps: the weakness check, the base skill damage for that
        // result, then the total from ACTUAL_SP_UpdateDamageWithAddStatus, cut to int.
        var tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
        var tmpdmage = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
        var alldmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, tmpdmage);                    //ダメージ計算

        // When ChkCharaCom holds and HP is at or below zero after the damage, a non-boss target
        // gets flag 1024, while an isLBoss target sets _BossLastF, which skips the bounce jump and
        // its wait below.
        var _EnHp = ((ChrStatus)EnSts).getHitpoint();
        if (ChkCharaCom(G_SklHitID) && _EnHp <= 0 && !EnSts.isLBoss)
        {
            (EnSts as ChrStatus).setStatusFlag(1024ul);
        }
        var _BossLastF = false;
        if (ChkCharaCom(G_SklHitID) && ((ChrStatus)EnSts).getHitpoint() <= 0 && EnSts.isLBoss)
        {
            _BossLastF = true;
        }

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpefcpos, 0.25f, false, tmpweak, MySts);
        // The shown number is the new total minus the value getSklDmage returns; for example 500
        // against 200 shows 300.
        var _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage);
        // The particle follows the attacker's view and is rotated to the skill direction minus 90
        // degrees; tmpgo keeps it so it can be destroyed at the end.
        tmpgo = ParticleEffect.Instance.SetEffect(
            G_Ring.ChrList[G_SklUseID].nowpos.x,
            G_Ring.ChrList[G_SklUseID].nowpos.y,
            G_ChrBall[G_SklUseID].BallWidget,
            ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation =
            Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90));

        // 台詞上げ
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID);

        // 跳ね返りのアニメ待ち。
        yield return this.WaitForFixedSeconds(0.2f);

        // 単純に跳ね返らせる
        if (enpos.x > mypos.x)
        {
            // Bounce back: the attacker carries on from +32 to +64 relative to its saved x, and
            // its body offset drops from 64 to 0. The target jumps sizeH+32 further away unless it
            // is the last boss.
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(30f, 0f, _t, Easing.Linear));
                },
                0.1f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(Fade.Lerp(mypos.x + 32f, mypos.x + 64f, _t, Easing.Linear), mypos.y, mypos.z));
                },
                0.1f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetBodyOffset(new Vector2(0f, Fade.Lerp(32f + 32f, 0f, _t, Easing.QuadIn)));
                },
                0.1f));
            if (!_BossLastF)
            {
                EnBall.SetCommonJumpTurn(
                    EnSts.nowpos2,
                    new Vector2(EnSts.nowpos2.x + (EnSts.sizeH + 32), EnSts.nowpos2.y),
                    80f, 3f, 20f, KMO_TURN_ROT, 2);
            }
        }
        else
        {
            retwk[0] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(KUMO_ROT_MOVERT2Z, 0f, _t, Easing.Linear));
                },
                0.1f));
            retwk[1] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MySts.setNowPos(new Vector3(Fade.Lerp(mypos.x - 32f, mypos.x - 64f, _t, Easing.Linear), mypos.y, mypos.z));
                },
                0.1f));
            retwk[2] = StartCoroutine(Fade.FloatFade(
                (_t) =>
                {
                    MyBall.SetBodyOffset(new Vector2(0f, Fade.Lerp(32f + 32f, 0f, _t, Easing.QuadIn)));
                },
                0.1f));
            if (!_BossLastF)
            {
                EnBall.SetCommonJumpTurn(
                    EnSts.nowpos2,
                    new Vector2(EnSts.nowpos2.x - (EnSts.sizeH + 32), EnSts.nowpos2.y),
                    80f, 3f, -20f, -KMO_TURN_ROT, 2);
            }
        }
        for (int ii = 0; ii < 3; ii++)
        {
            yield return retwk[ii];
        }
        // Waits for the jump-turn to report CONF_READY; skipped for the last boss because no jump
        // was started.
        if (!_BossLastF)
        {
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        //ついでに他も動かす
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // ダメージ処理
        yield return StartCoroutine(spMobAnaStart(alldmg));

        // Only a target that is alive, not dead and not left returns to its wait pose and does an
        // in-place hop, 64 units times its character size high; the rotation argument differs by
        // side.
        if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
        {
            SetCharaPat(G_SklHitID, DISPPAT.WAIT);

            if (enpos.x > mypos.x)
            {
                EnBall.SetCommonJumpTurn(
                    EnSts.nowpos2,
                    EnSts.nowpos2,
                    64f * RingCashManager.GetCharaSize(EnSts.getChrid()), 5f, KMO_TURN_ROT, 0f, 0);
            }
            else
            {
                EnBall.SetCommonJumpTurn(
                    EnSts.nowpos2,
                    EnSts.nowpos2,
                    64f * RingCashManager.GetCharaSize(EnSts.getChrid()), 5f, 90f, 0f, 0);
            }
        }
        // Frees the particle created at impact.
        if (tmpgo != null)
        {
            GameObject.Destroy(tmpgo);
            tmpgo = null;
        }


        // Restores the camera and ends the turn.
        RingCamera.ZoomOUT(0.25f);
        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// Starts the bomber coroutine and returns at once.
    /// </summary>
    public void PhaseSP_QuarrelBomber()
    {
        StartCoroutine(_PhaseSP_QuarrelBomber());
    }

    /// <summary>
    /// Linear search of the first _hitctmax entries only, so the -1 filler past hitct is never
    /// compared; returns false when _hitctmax is 0.
    /// </summary>
    bool _QuarrelChkMoveID( int _chkid, int _hitctmax, int[] _hitidlist )
    {
        for ( int a = 0; a < _hitctmax; a++ )
        {
            if ( _hitidlist[ a ] == _chkid )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The character in G_SklHitID is launched in G_LastAtkDir. Each fixed frame after the pause,
    /// it hits any target character it overlaps, up to a rank-based count. Then every launched
    /// character moves, is clamped to the ring, and on wall contact takes damage and stops. The
    /// loop ends when nothing is still moving.
    /// </summary>
    public IEnumerator _PhaseSP_QuarrelBomber()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool move_f = true;
        int alldmg = 0;
        int dmage_sum = 0;
        float hitwait = 0;
        int hitctmax = 0;
        int hitct = 0;
        int[] hitidlist = null;
        bool tmpweak = false;

        // 攻撃者の位置補正
        G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd( 0 );

        // リーベのダメージモーション設定
        SetCharaPat( G_SklHitID, DISPPAT.DMAGE );

        // リーべ自体を吹っ飛ばす
        G_Ring.ChrList[ G_SklHitID ].setMoveDir( G_LastAtkDir );
        // Launch speed is the Range of the first entry of the normal speed table; the same value
        // is used for every chained hit.
        G_Ring.ChrList[ G_SklHitID ].setMoveSpd( NIKU_DATA.G_NomalSpeed2MovTbl[ 0 ].Range );

        // 吹っ飛ばした数
        int _rank = StageDataManager.Instance.GetCharaSkillRank1( G_Ring.G_PhaseID );
        // The skill rank indexes the table as rank-1, so the rank must be at least 1 and no larger
        // than the table length.
        hitctmax = QuarrelBombAtackCnt[ _rank - 1 ];
        // Twenty slots, one per roster entry, marked -1 as unused.
        hitidlist = new int[ 20 ];
        for ( int ii = 0; ii < 20; ii++ )
        {
            hitidlist[ ii ] = -1;
        }

        // 台詞あげ
        _StartSkillOnomatopoeia( G_Ring.G_PhaseID );

        // 最初にちょっと間を空けておく
        hitwait = 0.1f;

        // Each pass is one fixed frame. While hitwait is positive it only counts down by
        // fixedDeltaTime, so no collisions or movement are processed during the pause.
        while ( move_f )
        {
            if ( 0.0f < hitwait )
            {
                hitwait = hitwait - Time.fixedDeltaTime;
            }
            else
            {
                // Contacts are measured only from the first launched character; chained characters
                // do not hit others.
                var _myball = G_Ring.ChrList[ G_SklHitID ];

                for ( int id = 0; id < 20; ++id )
                {
                    var _othball = G_Ring.ChrList[ id ];

                    // 自分自身は除外する
                    if ( id == G_SklHitID )
                    {
                        continue;
                    }

                    // ターゲット表示キャラのみ対象とする。
                    if ( _othball.isTargetChr() == false )
                    {
                        continue;
                    }

                    // Once the hit limit is reached, the remaining IDs are skipped but the loop
                    // still runs to the end.
                    if ( hitct >= hitctmax )
                    {
                        continue;
                    }

                    //当たり判定チェック
                    // 吹っ飛ばし済みなら除外する
                    if ( _QuarrelChkMoveID( id, hitct, hitidlist ) )
                    {
                        continue;
                    }

                    // Circle overlap on centers. Example: dx=30, dy=40 gives dist=50; with sizes
                    // 20 and 25 the limit is 45, so there is no hit.
                    float dx = _othball.nowpos.x - _myball.nowpos.x;
                    float dy = _othball.nowpos.y - _myball.nowpos.y;
                    double dist = System.Math.Sqrt( dx * dx + dy * dy );
                    if ( dist > _myball.sizeH + _othball.sizeH )
                    {
                        continue;
                    }
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_20 );

                    G_Ring.ChrList[ id ].setMoveDir( G_LastAtkDir );
                    G_Ring.ChrList[ id ].setMoveSpd( NIKU_DATA.G_NomalSpeed2MovTbl[ 0 ].Range );
                    // ここで被害者を更新する
                    tmpweak = ChkHitWeak( id, G_Ring.G_PhaseID );
                    // 吹っ飛ばすためのダメージ
                    int skldmg = GetSkillDamageWeakCheck( id, tmpweak );
                    // Contact damage is taken from BKUP_SP_UpdateDmage with the skill hit count,
                    // and that full value is shown.
                    alldmg = (int)BKUP_SP_UpdateDmage( id, G_Ring.G_PhaseID, skldmg, (int)_GetSkillHitNum() );

                    SetHitDmagePos( id, G_Ring.G_PhaseID, alldmg );

                    // ダメージエフェクト
                    Vector2 medpos = NikuMath.GetMedPoint( _myball.nowpos2, _othball.nowpos2 );
                    _SetSkillHitEffect( G_Ring.G_PhaseID, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[ G_Ring.G_PhaseID ] );

                    // ダメージを設定しておく
                    G_ChrBall[ id ].ChgChrFace( DISPPAT.DMAGE );

                    // Starts another short pause before the next frame's processing; IDs later in
                    // this same pass can still be hit.
                    hitwait = 0.06626636f;

                    hitidlist[ hitct ] = id;
                    hitct++;
                }

                // 移動が無いとき、停止しているときは読まない
                move_f = false;

                for ( int id = 0; id < 20; ++id )
                {
                    _myball = G_Ring.ChrList[ id ];

                    // ターゲット化以外処理しない
                    if ( _myball.isTargetChr() == false )
                    {
                        continue;
                    }

                    // 対象者以外はここでは読まない
                    if ( id != G_SklHitID && _QuarrelChkMoveID( id, hitct, hitidlist ) == false )
                    {
                        continue;
                    }

                    // Stopped characters are skipped, so they never keep the loop alive.
                    if ( _myball.getMoveSpd() == 0f )
                        continue;

                    float px = _myball.nowpos.x;
                    float py = _myball.nowpos.y;
                    // The frame's displacement comes from getMoveSpd2Val and the move direction
                    // through GetAng2Vect.
                    double tmpspd = _myball.getMoveSpd2Val( 0, 0.0 );
                    double tmpdir = _myball.getMoveDir();
                    Vector2 tmpmov = NikuMath.GetAng2Vect( tmpspd, tmpdir );
                    float mx = tmpmov.x;
                    float my = tmpmov.y;

                    bool hit_x = false;
                    bool hit_y = false;
                    // Clamps the edge to x in (-300, 300) and y in (-260, 440), placing the center
                    // 2 units inside. Example: sizeH=20 and px=-285 gives -305 <= -300, so px
                    // becomes -278 and hit_x is set.
                    px += mx;
                    if ( ( px - _myball.sizeH ) <= -300 )
                    {
                        px = ( -300 + _myball.sizeH + 2f );
                        hit_x = true;
                    }
                    if ( ( px + _myball.sizeH ) >= +300 )
                    {
                        px = ( 300 - _myball.sizeH - 2f );
                        hit_x = true;
                    }
                    py += my;
                    if ( ( py - _myball.sizeH ) <= -260 )
                    {
                        py = ( -260 + _myball.sizeH + 2f );
                        hit_y = true;
                    }
                    if ( ( py + _myball.sizeH ) >= +440 - 0 )
                    {
                        py = ( 440 - _myball.sizeH - 2f );
                        hit_y = true;
                    }
                    // Speed is non-zero here because stopped characters were skipped above, so the
                    // rope is updated on every move.
                    if ( _myball.getMoveSpd() != 0.0 )
                    {
                        SetHitRope( px, py, hit_x, hit_y );
                    }
                    _myball.setNowPos(
                        new Vector3( px, py, _myball.nowpos.z ) );

                    // On a wall hit, damage comes from ACTUAL_SP_UpdateDmage and is shown as the
                    // increase over getSklDmage. The character stops and is knocked back, and its
                    // damage is added to dmage_sum.
                    if ( hit_y ||
                        hit_x )
                    {
                        tmpweak = ChkHitWeak( id, G_Ring.G_PhaseID );
                        int skldmg = GetSkillDamageWeakCheck( id, tmpweak );

                        _SetSkillHitEffect(
                             G_Ring.G_PhaseID, id, _myball.nowpos,
                             0.5f, false, tmpweak, _myball );
                        alldmg = (int)ACTUAL_SP_UpdateDmage( id, G_Ring.G_PhaseID, skldmg );
                        var _bkupDamage = G_Ring.ChrList[ id ].getSklDmage();
                        SetHitDmagePos( id, G_Ring.G_PhaseID, alldmg - _bkupDamage );

                        // 「ダン」で大きく跳ね返るように
                        // 跳ね返った可のアニメーションに一旦しておく
                        G_Ring.ChrList[ id ].setMoveSpd( 0 );
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_34 );
                        G_ChrBall[ id ].SetKnockBack();
                        dmage_sum += alldmg;
                    }
                    else
                    {
                        move_f = true;
                    }
                }
            }
            // Advances one fixed frame per pass.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ダメージ処理
        yield return StartCoroutine( spMobAnaStart( dmage_sum ) );

        // Used, living, not-left, non-summoned characters return to the wait pose with rotation
        // and speed cleared; the rest keep their state.
        for ( int id = 0; id < 20; ++id )
        {
            if ( !G_Ring.ChrList[ id ].chkUseChara() )           // 存在確認
                continue;
            if ( G_Ring.ChrList[ id ].chkDeadChara( false ) )
                continue;
            if ( !G_Ring.ChrList[ id ].chkAliveChara( false ) )
                continue;
            if ( G_Ring.ChrList[ id ].chkLeaveChara() )
                continue;
            if ( G_Ring.ChrList[ id ].chkSummonsChara() )
            {
                continue;
            }
            SetCharaPat( id, DISPPAT.WAIT );

            // 回り方をちゃんと直す
            G_ChrBall[ id ].SetOffsetRotZ( 0f );
            G_Ring.ChrList[ id ].setMoveSpd( 0 );
        }
        // Turns off the phase character's bottom fire before the turn ends.
        G_ChrBall[ G_Ring.G_PhaseID ].BottomFireOFF();

        SetPhaseSts( PHASE_STS.TURNEND );            // 終了に移行する
        yield break;
    }

    /// <summary>
    /// 貫通スキルの貫通位置更新
    /// </summary>
    public void PenetratSkillArrow(bool _firstFlag)
    {
        // 矢印更新
        _UpdateArea1(_firstFlag, 0, 0);
    }

    /// <summary>
    /// フェーズ貫通スキルの演出開始
    /// </summary>
    public void PhaseSkill02Start()
    {
        // The penetration effect type comes from the SP settings of G_SkillType1.
        NIKU_ENUMS.PENE_SP_TYPE _effect = SpClasses.GetSpSetting(G_SkillType1).GetPenetratSpType;
        _PhaseSkill02Start(_effect);
    }

    /// <summary>
    /// フェーズ貫通スキルの演出開始
    /// </summary>
    void _PhaseSkill02Start(NIKU_ENUMS.PENE_SP_TYPE _effect)
    {
        // Effect情報の初期化
        _Pnetmpgo = null;
        // Effect references are cleared before starting so the movement coroutine begins with no
        // carried-over effect objects.
        _Pnetmptrs = null;
        efcnum = string.Empty;
        efcspr = null;
        efcanm = null;

        // The phase character is also recorded as the skill user.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        // 自動で動かすのでここで登録
        G_ChrBall[G_Ring.G_PhaseID].BottomFireON();
        // Onomatopoeia shown with two extra arguments.
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 130f, 150f);

        // 進行方向の角度を求める。
        if ((G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0))
        {
            // 上方向を補完しておく。
            G_VectED = new Vector2(G_VectED.x, G_VectED.y - 1);
        }

        // 各パラメータを設定して、移動を確定しておく
        var tmpAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // The angle runs from G_VectED to G_VectST; the guard above shifts ED's y by -1 when both
        // points match, so a zero-length vector never reaches GetPoint2Ang.
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(tmpAng);
        // Skill power is fixed at 1.
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1);

        // 基本は1倍速
        float tmpPowSpd = RingCashManager.GetCharaBaseSpd(G_Ring.G_PhaseID, G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
        // Speed is the base speed times power 1 and rate 1, so it equals the base speed.
        double tmpVectSpd = tmpPowSpd * 1 /*力*/* 1 /*倍率*/;
        G_Ring.ChrList[G_Ring.G_PhaseID].setMoveSpd(tmpVectSpd);

        // 方向強制指定
        if (G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir(tmpAng))
        {
            // The displayed facing is updated only when setMoveDir returns true.
            G_ChrBall[G_Ring.G_PhaseID].ChgChrDir(G_Ring.ChrList[G_Ring.G_PhaseID].getDispDir());
        }
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK);

        // The view's rotation is the move direction plus 90 degrees; for example, a direction of 0
        // gives 90.
        var tmpRotZ = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getMoveDir() + 90f;
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(tmpRotZ, true);

        // データ的なものは解決しておいて、表示を消す必要があるもの、既存として扱われている分は対応する
        AnotherEffectsDispOnOff(false, new List<int>() { G_Ring.G_PhaseID });

        // フェーズ終わる前に動かないように、
        _chkFootGimmickHit();

        // フェイズを変更しておく。
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);    // 終了に移行する

        // 移動処理
        StartCoroutine(_PhaseSP_Penetrat(_effect));
    }
}
