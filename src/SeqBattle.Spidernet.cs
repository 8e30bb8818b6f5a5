/*
 * Plays the spider-thread special move as a Unity coroutine. The skill user (index G_SklUseID) and
 * the hit target (G_SklHitID) first hop up. The user then visits the top, bottom, right and left
 * ring ropes in turn. At each rope it grabs, swings with the KumoRope stretched to itself, then
 * snaps the rope to the target, which bounces against that wall. Next it lands, jumps, runs a
 * cut-in, strikes the target, applies damage, effects and an optional stun, and then undoes every
 * display change before setting the phase to TURNEND. Each step yields until its FloatFade
 * finishes, so the motions play strictly in order, and mypos is re-read from MySts before most
 * fades because their lambdas interpolate from it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models;
using static NIKU_ENUMS;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    //ＳＰ：蜘蛛の糸
    public IEnumerator _PhaseSP_Spidernet()
    {
        // Wait one fixed update before reading ball, status and life entries for the two indices.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Holds handles of the target's wobble fades; they are started without yield so they play
        // while the user's next move begins.
        UnityEngine.Coroutine[] retwk = new UnityEngine.Coroutine[2];

        // "My" objects belong to the skill user and "En" objects to the hit target, all taken from
        // the shared arrays by the two current skill indices.
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrLife EnLife = G_ChrLife[G_SklHitID];
        // Starting positions; enpos is refreshed only once, after the opening jump, and every rope
        // snap aims at that value.
        Vector3 mypos = MySts.nowpos;
        Vector3 enpos = EnSts.nowpos;
        Transform kumobase = null;
        GameObject kumoropeobj = null;
        KumoRope kumorope = null;

        yield return this.WaitForFixedSeconds(0.2f);

        // Weakness is checked once here; tmpweak and skldmg are kept and reused at the final hit
        // and its hit effect.
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        // Finds the ring base layer and creates the rope object; the body reaches break on its
        // first pass.
        while (true)
        {
            if (kumobase == null) //リング下地
            {
                kumobase = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
                if (kumobase == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            if (kumoropeobj == null) //くもの糸
            {
                // The rope prefab is instantiated at the origin facing forward, then reparented
                // below.
                kumoropeobj =
                    (GameObject)Instantiate(
                        ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.KUMOROPE),
                        Vector3.zero, Quaternion.LookRotation(Vector3.forward));
                if (kumoropeobj == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            // Parenting under the ring base with local position zero and scale one puts the rope
            // at the base's origin in its own coordinates.
            kumorope = kumoropeobj.GetComponent<KumoRope>();
            kumorope.transform.parent = kumobase;
            kumorope.transform.localScale = Vector3.one;
            kumorope.transform.localPosition = new Vector3(0f, 0f, 0f);
            kumorope.transform.gameObject.SetActive(true);

            // NGUITools.SetLayer gives the rope and its children the base's layer so it draws with
            // the ring graphics.
            NGUITools.SetLayer(kumoropeobj, kumobase.gameObject.layer);

            break;
        }

        // Setup runs only after the rope is parented and active.
        kumorope.SetupKumoRope();

        //ＳＰ開始
        StartSP(SP_STARTMODE.MODE1VS1, true);

        //回転値仕込み
        MyBall.SetOffsetRotZ(0f, false);
        // Both rotation offsets start at 0 so the later LerpWave rotations begin from a neutral
        // pose.
        EnBall.SetOffsetRotZ(0f, false);

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();
        _dispSpiderNetSpChrEffect(false);
        _SetSingleTargetAimOFF();

        // The target's gauge is hidden only when ChkMyClientEnemy is true; it is shown again under
        // the same test before the strike.
        if (ChkMyClientEnemy(EnSts.getChrid()) == true)
        {
            EnLife.SetGuageDispOFF(); //相手のゲージを非表示に
        }

        //フロートして糸を掴む
        //------------------------------------------------------------
        Vector3 tmppos = new Vector2(0f + ((MySts.sizeH + EnSts.sizeH) * 0.8f),
                                    85f);
        // The user jumps to x = (MySts.sizeH + EnSts.sizeH) * 0.8, y = 85, for example (50 + 30) *
        // 0.8 = 64, with height 64 over KUMO_TIM_JUMP1ST; the target jumps to (0, 85). The Vector2
        // converts to a Vector3 with z = 0.
        MyBall.SetCommonJump(mypos, tmppos, 64f, KUMO_TIM_JUMP1ST);
        tmppos = new Vector2(0f,
                                    85f);
        EnBall.SetCommonJump(enpos, tmppos, 64f, KUMO_TIM_JUMP1ST);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both common jumps must report CONF_READY before positions are re-read, otherwise mypos
        // and enpos would hold mid-jump values.
        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY || MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        mypos = MySts.nowpos;
        enpos = EnSts.nowpos;
        // Climb toward the top rope: x goes from mypos.x to 0 with a -80 LerpWave sway added, y
        // goes to 440, and z stays at mypos.z.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 0f, _t, NORVIRIX.Easing.Linear) + NikuMath.LerpWave(0f, -80f, _t, NikuMath.EASINGWAVE.SinWave),
                    NORVIRIX.Fade.Lerp(mypos.y, 440f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);
                // Vertical hop drawn as a ball offset, separate from the logical position set just
                // above.
                MyBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 80f, _t, NikuMath.EASINGWAVE.SinWave)));
            }, 0.18f));
        //糸を掴む
        RingRope.Instance.SetRopeDisp(NIKUDIR.UP, false);
        mypos = MySts.nowpos;
        // Anchors the UP end of the spider rope at the user's current position before the grasp
        // pause.
        kumorope.PullKumoRope(NIKUDIR.UP, mypos);
        yield return this.WaitForFixedSeconds(KUMO_TIM_GRASP);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);
        //-------------
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                // Swing to (24, KUMO_POS_MOVEUP2Y) while tilting by a -20 rotation wave.
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 24f, _t, NORVIRIX.Easing.Linear) + NikuMath.LerpWave(0f, -80f, _t, NikuMath.EASINGWAVE.SinWave),
                    NORVIRIX.Fade.Lerp(mypos.y, KUMO_POS_MOVEUP2Y, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0f, -20f, _t, NikuMath.EASINGWAVE.SinWave), false);
                float h = NikuMath.LerpWave(0f, 80f, _t, NikuMath.EASINGWAVE.SinWave);
                MyBall.SetOffsetPos(new Vector2(0f, h));

                // The rope end follows the drawn ball, logical position plus hop h, so the thread
                // stays attached to what is shown.
                tmppos = new Vector3(tmppos.x, tmppos.y + h, tmppos.z);
                kumorope.PullKumoRope(NIKUDIR.UP, tmppos);

            }, 0.24f));
        
        //当ったら相手を引っ張る
        kumorope.PullKumoRope(NIKUDIR.UP, enpos);
        // After the rope snaps to the target, the target's wall bounce toward UP is checked before
        // its wobble starts.
        ChkWallBound(G_SklHitID, true, true, NIKUDIR.UP);
        // The target wobble (rotation 5, offset 8) is not awaited and overlaps the user's next
        // move.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                EnBall.SetOffsetRotZ(NikuMath.LerpWave(0f, 5f, _t, NikuMath.EASINGWAVE.SinWave), false);
                EnBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 8f, _t, NikuMath.EASINGWAVE.SinWave)));

            }, 0.15f));

        //下移動
        //------------------------------------------------------
        mypos = MySts.nowpos;
        // Drop toward the bottom rope: x to 0 with the same -80 sway, y to -260, over
        // KUMO_TIM_MOVEDW1.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 0f, _t, NORVIRIX.Easing.Linear) + NikuMath.LerpWave(0f, -80f, _t, NikuMath.EASINGWAVE.SinWave),
                    NORVIRIX.Fade.Lerp(mypos.y, -260f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);
                MyBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 80f, _t, NikuMath.EASINGWAVE.SinWave)));
            }, KUMO_TIM_MOVEDW1));
        //糸を掴む
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);
        // Same grasp sequence as the top rope, but for the bottom (DW) side, with the sound played
        // before and after the pause.
        RingRope.Instance.SetRopeDisp(NIKUDIR.DW, false);
        mypos = MySts.nowpos;
        kumorope.PullKumoRope(NIKUDIR.DW, mypos);
        yield return this.WaitForFixedSeconds(KUMO_TIM_GRASP);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);
        //-------------
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                // Second down swing has no x sway: x to 0, y to KUMO_POS_MOVEDW2Y, tilt wave 20.
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 0f, _t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(mypos.y, KUMO_POS_MOVEDW2Y, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                float h = NikuMath.LerpWave(0f, 80f, _t, NikuMath.EASINGWAVE.SinWave);
                MyBall.SetOffsetPos(new Vector2(0f, h));

                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0f, 20f, _t, NikuMath.EASINGWAVE.SinWave), false);

                tmppos = new Vector3(tmppos.x, tmppos.y + h, tmppos.z);
                kumorope.PullKumoRope(NIKUDIR.DW, tmppos);

            }, 0.18f));

        //当ったら相手を引っ張る
        kumorope.PullKumoRope(NIKUDIR.DW, enpos);
        // Bottom-wall bounce check, then a wobble mirrored downward (rotation -5, offset -8).
        ChkWallBound(G_SklHitID, true, true, NIKUDIR.DW);
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                EnBall.SetOffsetRotZ(NikuMath.LerpWave(0f, -5f, _t, NikuMath.EASINGWAVE.SinWave), false);
                EnBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, -8f, _t, NikuMath.EASINGWAVE.SinWave)));

            }, 0.15f));

        //右移動
        //------------------------------------------------------
        mypos = MySts.nowpos;
        // Cross to the right rope at (300, 85) over KUMO_TIM_MOVERT1.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 300f, _t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(mypos.y, 85f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                MyBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 80f, _t, NikuMath.EASINGWAVE.SinWave)));
            }, KUMO_TIM_MOVERT1));
        //糸を掴む
        RingRope.Instance.SetRopeDisp(NIKUDIR.RT, false);
        mypos = MySts.nowpos;
        kumorope.PullKumoRope(NIKUDIR.RT, mypos);
        yield return this.WaitForFixedSeconds(KUMO_TIM_GRASP);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);
        //-------------
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                // Swing to (KUMO_POS_MOVERT2X, 85) with a smaller 40 hop and a KUMO_ROT_MOVERT2Z
                // tilt.
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, KUMO_POS_MOVERT2X, _t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(mypos.y, 85f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                float h = NikuMath.LerpWave(0f, 40f, _t, NikuMath.EASINGWAVE.SinWave);
                MyBall.SetOffsetPos(new Vector2(0f, h));

                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0f, KUMO_ROT_MOVERT2Z, _t, NikuMath.EASINGWAVE.SinWave), false);

                tmppos = new Vector3(tmppos.x, tmppos.y + h, tmppos.z);
                kumorope.PullKumoRope(NIKUDIR.RT, tmppos);

            }, KUMO_TIM_MOVERT2));

        //当ったら相手を引っ張る
        kumorope.PullKumoRope(NIKUDIR.RT, enpos);
        // Right-wall bounce check and wobble.
        ChkWallBound(G_SklHitID, true, true, NIKUDIR.RT);
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                EnBall.SetOffsetRotZ(NikuMath.LerpWave(0f, -5f, _t, NikuMath.EASINGWAVE.SinWave), false);
                EnBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, -8f, _t, NikuMath.EASINGWAVE.SinWave)));

            }, 0.15f));

        //左移動
        //------------------------------------------------------
        mypos = MySts.nowpos;
        // Cross to the left rope at (-300, 85) over KUMO_TIM_MOVELT1.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, -300f, _t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(mypos.y, 85f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                MyBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, 40f, _t, NikuMath.EASINGWAVE.SinWave)));
            }, KUMO_TIM_MOVELT1));
        //糸を掴む
        RingRope.Instance.SetRopeDisp(NIKUDIR.LT, false);
        mypos = MySts.nowpos;
        kumorope.PullKumoRope(NIKUDIR.LT, mypos);
        yield return this.WaitForFixedSeconds(KUMO_TIM_GRASP);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5f);
        //-------------
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                // Final swing to (80, 85) with a 30 tilt wave over 0.12.
                tmppos = new Vector3(
                    NORVIRIX.Fade.Lerp(mypos.x, 80f, _t, NORVIRIX.Easing.Linear),
                    NORVIRIX.Fade.Lerp(mypos.y, 85f, _t, NORVIRIX.Easing.Linear),
                    mypos.z);
                MySts.setNowPos(tmppos, false);

                float h = NikuMath.LerpWave(0f, 40f, _t, NikuMath.EASINGWAVE.SinWave);
                MyBall.SetOffsetPos(new Vector2(0f, h));

                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0f, 30f, _t, NikuMath.EASINGWAVE.SinWave), false);

                tmppos = new Vector3(tmppos.x, tmppos.y + h, tmppos.z);
                kumorope.PullKumoRope(NIKUDIR.LT, tmppos);

            }, 0.12f));


        //当ったら相手を引っ張る
        kumorope.PullKumoRope(NIKUDIR.LT, enpos);
        // Left-wall bounce check and the last wobble; after this all four ring ropes are turned
        // off.
        ChkWallBound(G_SklHitID, true, true, NIKUDIR.LT);
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                EnBall.SetOffsetRotZ(NikuMath.LerpWave(0f, 5f, _t, NikuMath.EASINGWAVE.SinWave), false);
                EnBall.SetOffsetPos(new Vector2(0f, NikuMath.LerpWave(0f, -8f, _t, NikuMath.EASINGWAVE.SinWave)));

            }, 0.15f));

        //------------------
        //引っ張り終わったら降りる
        //------------------
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
        // Landing squash: the body Y scale goes from 1 to 0.75 while the user sinks 17 units over
        // 0.08, then both return over 0.10. mypos is not re-read between the two fades, so the
        // user ends exactly on it.
        mypos = MySts.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

                MySts.setNowPos(
                    new Vector3(
                        mypos.x,
                        mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut),
                        mypos.z), false);

            }, 0.08f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadIn)));

                MySts.setNowPos(
                    new Vector3(
                        mypos.x,
                        mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn),
                        mypos.z), false);

            }, 0.10f));

        //------------------
        //着地から跳躍する
        //------------------
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                // Take-off: drift 40 left while the offset rises to 200 and the tilt reaches 30
                // over KUMO_TIM_JUMP2.
                MySts.setNowPos(
                    new Vector3(
                        NORVIRIX.Fade.Lerp(mypos.x, mypos.x - 40f, _t, NORVIRIX.Easing.Linear),
                        mypos.y,
                        mypos.z), false);

                MyBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, 200f, _t, NORVIRIX.Easing.QuadOut)));
                MyBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 30f, _t, NORVIRIX.Easing.Linear), false);

            }, KUMO_TIM_JUMP2));

        //カットイン処理
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        //ジャンプ２
        mypos = MySts.nowpos;
        // After the cut-in, the offset falls from 200 to the contact height (MySts.sizeH +
        // EnSts.sizeH) * 0.8 while the tilt goes 30 to 70, setting up the body blow.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                MySts.setNowPos(
                    new Vector3(
                        NORVIRIX.Fade.Lerp(mypos.x, mypos.x - 20f, _t, NORVIRIX.Easing.Linear),
                        mypos.y,
                        mypos.z), false);

                MyBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(200f, (MySts.sizeH + EnSts.sizeH) * 0.8f, _t, NORVIRIX.Easing.Linear)));
                MyBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(30f, 70f, _t, NORVIRIX.Easing.Linear), false);

            }, 0.08f));

        // The gauge returns before damage so the hit shows on it.
        if (ChkMyClientEnemy(EnSts.getChrid()) == true)
        {
            EnLife.SetGuageDispON(); //相手のゲージを表示に
        }

        //ボールのパターン変更
        SetCharaPat(G_SklHitID, DISPPAT.DMAGE);

        //ボディブロー
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1.0f);
        // The bound effect plays with the body-blow sound.
        G_BoundEffect.SetBoundEx(40d, 0.5f, false, 15, false);

        //技エフェクト
        var tmpefcpos = new Vector2(EnSts.nowpos.x, EnSts.nowpos.y + EnSts.sizeH);
        // Final damage uses the skldmg computed at the start; the result is cast to int.
        int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, HIT_COUNT_TYPE.LAST);
        // HP is read after the damage call, so a value of 0 or below means this hit knocked the
        // target out.
        int _EnHp = EnSts.getHitpoint();
        //特殊な台詞設定
        if (ChkCharaCom(G_SklHitID) == true && _EnHp <= 0 && EnSts.isLBoss == false)
        {
            EnSts.setStatusFlag(1024);
        }
        bool _BossLastF = false;
        // _BossLastF marks the same knockout case for an isLBoss target; it skips the target's
        // turn jump and the wait for its CONF_READY below.
        if (ChkCharaCom(G_SklHitID) == true && _EnHp <= 0 && EnSts.isLBoss == true)
        {
            _BossLastF = true;
        }
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, tmpefcpos, 0.25f, false, tmpweak, MySts);
        // The popup shows alldmg minus the target's current getSklDmage, for example 500 - 120 =
        // 380.
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage, false, false, true);
        GameObject tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y,
            G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT);
        // The effect is rotated to getSklDir minus 90 degrees, so a direction of 180 becomes 90.
        tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90d));
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f, false);
        // Only SpiderNet2 adds anything here; other skill types go on with no status effect.
        switch (G_SkillType1)
        {
            case SpecialData.Type.SpiderNet2: //蜘蛛の糸２：スタン付与
                // Stun (3, 0) is applied only to a target that is alive, not dead and not leaving.
                if (EnSts.chkAliveChara() == true && EnSts.chkDeadChara() == false && EnSts.chkLeaveChara() == false)
                {
                    G_ChrBall[G_SklHitID].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN,
                        3,
                        0);
                }
                break;
        }
        yield return this.WaitForFixedSeconds(0.2f);
        //蜘蛛の糸にとまる
        kumorope.BoundKumoRope();
        // After the rope bounce, a target that is not the last boss knocked out does a turn jump
        // in place with rotation 0 to 90.
        if (_BossLastF == false) EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 96f, 2.5f, 0f, 90f, 2);
        mypos = MySts.nowpos;
        // Rebound: the user moves 32 right while the tilt goes 70 to 0 and the offset rises 50
        // above contact height.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                MySts.setNowPos(
                    new Vector3(
                        NORVIRIX.Fade.Lerp(mypos.x, mypos.x + 32f, _t, NORVIRIX.Easing.Linear),
                        mypos.y,
                        mypos.z), false);
                MyBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(70f, 0f, _t, NORVIRIX.Easing.Linear), false);
                MyBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp((MySts.sizeH + EnSts.sizeH) * 0.8f, (MySts.sizeH + EnSts.sizeH) * 0.8f + 50, _t, NORVIRIX.Easing.QuadOut)));
            }, 0.12f));
        mypos = MySts.nowpos;
        // Drop back: the offset falls to 0 while moving KUMO_OFS_DOWNPCX2 with a KUMO_ROT_DOWNPC
        // tilt, and the tilt is then zeroed.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (float _t) =>
            {
                MySts.setNowPos(
                    new Vector3(
                        NORVIRIX.Fade.Lerp(mypos.x, mypos.x + KUMO_OFS_DOWNPCX2, _t, NORVIRIX.Easing.Linear),
                        mypos.y,
                        mypos.z), false);
                MyBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, KUMO_ROT_DOWNPC, _t, NORVIRIX.Easing.Linear), false);
                MyBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp((MySts.sizeH + EnSts.sizeH) * 0.8f + 50, 0f, _t, NORVIRIX.Easing.QuadIn)));
            }, 0.24f));
        MyBall.SetOffsetRotZ(0f, false);
        if (_BossLastF == false)
        {
            // Waits for the target's turn jump started above; skipped when that jump was never
            // started.
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }
        // Sets move speed to 0 for entries 0 through 19 of ChrList.
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }
        //撃沈チェック
        yield return StartCoroutine(spMobAnaStart(alldmg));
        // After the knockout check, a target that is still alive goes back to WAIT and turns 90 to
        // 0 with a jump scaled by its chara size.
        if (EnSts.chkAliveChara() == true && EnSts.chkDeadChara() == false && EnSts.chkLeaveChara() == false)
        {
            SetCharaPat(G_SklHitID, DISPPAT.WAIT);
            EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64f * RingCashManager.GetCharaSize(EnSts.getChrid()), 5.0f, 90f, 0f, 0);
        }
        // EndSP runs before the rope object, ring ropes and hit effect are cleaned up.
        EndSP();
        if (kumorope != null) kumorope = null;
        if (kumoropeobj != null)
        {
            // Destroys the instantiated rope; kumorope was a component on it, so both references
            // are dropped.
            Destroy(kumoropeobj);
            kumoropeobj = null;
        }
        // Turns every ring rope back on, undoing the four hides made during the move.
        RingRope.Instance.SetRopeDisp(NIKUDIR.UP, true);
        RingRope.Instance.SetRopeDisp(NIKUDIR.DW, true);
        RingRope.Instance.SetRopeDisp(NIKUDIR.LT, true);
        RingRope.Instance.SetRopeDisp(NIKUDIR.RT, true);
        if (tmpgo != null)
        {
            // Removes the hit effect created at the strike.
            Destroy(tmpgo);
            tmpgo = null;
        }
        // Restores the user's idle and special effects, the reverse of the setup before the first
        // jump, and then ends the turn.
        MyBall.ChgChrIdleON();
        _dispSpiderNetSpChrEffect(true);
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// Turns special character effects on or off for both sides: the jump effect for the user and
    /// the default effect for the target. It is called with false before the first jump and true at
    /// cleanup.
    /// </summary>
    private void _dispSpiderNetSpChrEffect(bool _b)
    {
        _DispSpChrEffectJump(_b, G_SklUseID);
        _DispSpChrEffectDefaultChrId(_b, G_SklHitID);
    }

    /// <summary>
    /// Starts _PhaseSP_Avalancher as a coroutine on this component and returns at once, so the
    /// caller does not wait for it to finish.
    /// </summary>
    public void PhaseSP_Avalancher()
    {
        StartCoroutine(_PhaseSP_Avalancher());
    }
}
