/*
 * Runs one special skill in which the attacker lifts the target onto itself and shocks it, ending
 * the turn. After a short approach and the cut-in, the target is carried onto the attacker and
 * both bob together. The skill effect then plays for two seconds while a first damage value is
 * booked. The target jumps off, a second damage value is added and shown, and a player target
 * receives the electric status. _SetTeslaEffect builds the effect under the attacker; the caller
 * owns and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public partial class SeqBattle : UIBase
{

    //No.13テスラコイル
    public void PhaseSP_TeslaCoil()
    {
        // Fire-and-forget: the caller does not wait, and the turn ends from inside the coroutine.
        StartCoroutine(_PhaseSP_TeslaCoil());
    }

    private IEnumerator _PhaseSP_TeslaCoil()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Coroutine[] retwk = new Coroutine[4];
        GameObject tmpgo = null;

        // Overwritten here so every lookup and damage call below treats the phase character as the
        // user.
        G_SklUseID = G_Ring.G_PhaseID;

        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];

        int allDmg = 0;
        bool isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID);
        int sklDmg = GetSkillDamageWeakCheck(G_SklHitID, isWeakHit);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        // The attacker's status display and other characters' effects are hidden here and shown
        // again just before the turn ends.
        MyBall.SetBatStatusEffectBaseDisp(false);
        AnotherEffectsDispOnOff(false, new List<int>() { G_SklHitID }, true);

        // Direction from the two 2D positions, with the target passed first; the attacker is
        // placed along it.
        double tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);

        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);

        //スキル準備演出 自分(ユキ)が出てくるのを待つ
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The gap shrinks linearly from the summed heights to 70% of it; heights 40 and 60
            // give a gap going from 100 to 70. The attacker keeps its own z.
            float tmp = NORVIRIX.Fade.Lerp(MySts.sizeH + EnSts.sizeH, (MySts.sizeH + EnSts.sizeH) * 0.7f, _t, NORVIRIX.Easing.Linear);
            Vector2 distvect = NikuMath.GetAng2Vect(tmp, tmpdir);
            MySts.setNowPos(new Vector3(enpos.x + distvect.x, enpos.y + distvect.y, mypos.z));
        }, 0.1f));

        yield return this.WaitForFixedSeconds(0.4f);

        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;

        //カットイン終了まで待機
        while (!_StartCutin())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.1f);

        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();    //上に乗ったときに隠すHPバー
        }

        // The target's shadow stays off while it rides on the attacker and is restored before it
        // jumps down.
        EnBall.SetShadowOFF();
        Vector3 _tmppos;

        // When the target is right of the attacker it rolls to +90 and the attacker sways with
        // -40; otherwise both signs are mirrored.
        if (enpos.x > mypos.x)
        {
            retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, 90, _t, NORVIRIX.Easing.Linear));

                // The target moves to the attacker's x and 1.7 attacker heights above it; the ball
                // and the stored character position are set together.
                _tmppos = new Vector3(NORVIRIX.Fade.Lerp(enpos.x, mypos.x, _t, NORVIRIX.Easing.Linear), NORVIRIX.Fade.Lerp(enpos.y, mypos.y + (MySts.sizeH * 1.7f), _t, NORVIRIX.Easing.Linear), 0);
                EnBall.SetPos(_tmppos);
                SetCharaPosi(G_SklHitID, _tmppos);
            }, 0.15f));

            retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0, -40, _t, NikuMath.EASINGWAVE.LinearWave));

            }, 0.15f));

        }
        else
        {
            retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, -90, _t, NORVIRIX.Easing.Linear));

                _tmppos = new Vector3(NORVIRIX.Fade.Lerp(enpos.x, mypos.x, _t, NORVIRIX.Easing.Linear), NORVIRIX.Fade.Lerp(enpos.y, mypos.y + (MySts.sizeH * 1.7f), _t, NORVIRIX.Easing.Linear), 0);
                EnBall.SetPos(_tmppos);
                SetCharaPosi(G_SklHitID, _tmppos);
            }, 0.15f));

            retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetOffsetRotZ(NikuMath.LerpWave(0, 40, _t, NikuMath.EASINGWAVE.LinearWave));

            }, 0.15f));

        }

        // Only two slots are filled here; yielding a null slot just waits one frame.
        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;


        yield return this.WaitForFixedSeconds(0.1f);

        // Over TESLACOIL_STRETCH_MOVE the attacker squashes and sinks 17 while the target sinks
        // 15, so the stack moves as one.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, TESLACOIL_STRETCH_MOVE));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), mypos.z));

            float tmplerp = NORVIRIX.Fade.Lerp(enpos.y, enpos.y - 15.0f, _t, NORVIRIX.Easing.QuadOut);
            _tmppos = new Vector3(enpos.x, tmplerp, 0);
            EnBall.SetPos(_tmppos);
            SetCharaPosi(G_SklHitID, _tmppos);

        }, TESLACOIL_STRETCH_MOVE));

        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }

        // Mirror of the squash, returning both to their positions from before it.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, TESLACOIL_STRETCH_MOVE));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), mypos.z));

            float tmplerp = NORVIRIX.Fade.Lerp(enpos.y - 15.0f, enpos.y, _t, NORVIRIX.Easing.QuadOut);
            _tmppos = new Vector3(enpos.x, tmplerp, 0);
            EnBall.SetPos(_tmppos);
            SetCharaPosi(G_SklHitID, _tmppos);

        }, TESLACOIL_STRETCH_MOVE));

        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;

        //画面振動
        G_BoundEffect.SetBoundEx(40.0f, 0.5f, true, 20, false);

        //登場演出終了 ここからダメージ発生 メモリ相手に全力振動

        //尺を伸ばすため気を付ける
        tmpgo = _SetTeslaEffect();

        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f, false);
        // The target's electric animation runs alongside and is not waited on.
        StartCoroutine(EnBall._SetElectoricStatus());

        // This first value uses the hit count; the final damage call below adds to it.
        allDmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, sklDmg, (int)_GetSkillHitNum());

        yield return this.WaitForFixedSeconds(2.0f);

        //エフェクト終了

        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        yield return this.WaitForFixedSeconds(0.15f);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
        EnBall.SetShadowON();

        // When the attacker's x is negative the target jumps 1.5 attacker heights toward +x with a
        // -180 turn; otherwise it jumps the other way. It lands at the attacker ball's height.
        if(mypos.x < 0) {
            EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x + (MySts.sizeH * 1.5f), MyBall.GetPos().y), 120.0f, 2.5f, -180.0f, -90.0f, 2);
        }
        else {
            EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x - (MySts.sizeH * 1.5f), MyBall.GetPos().y), 120.0f, 2.5f, 180.0f, 90.0f, 2);
        }

        // Waits for the landing before showing the gauge and damage.
        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        EnBall.ChgChrIdleOFF();

        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }

        // The shown number is the sum minus the stored skill damage, as in the other skills.
        allDmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, sklDmg, 0);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, allDmg - _bkupDamage);

        yield return this.WaitForFixedSeconds(0.1f);

        // The first 20 status entries have their move speed zeroed.
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return StartCoroutine(spMobAnaStart(allDmg));
        AnotherEffectsDispOnOff(true, new List<int>() { G_SklHitID }, true);

        MyBall.ChgChrIdleON();

        //生きてて死んでなくてリリースしてもいなければ動かす 棄権中は動かさない
        if (EnSts.chkAliveChara() != false && EnSts.chkDeadChara() != true && EnSts.chkLeaveChara() != true)
        {
            // Only a player target gets the electric status icon.
            if (ChkCharaPlayer(G_SklHitID))
            {
                _SetElectoricStatus(EnBall);
            }

            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

            EnBall.SetOffsetRotZ(0);
            EnBall.ChgChrIdleON();
        }

        RingCamera.ZoomOUT(0.25f);
        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true);

        yield return this.WaitForFixedSeconds(0.2f);
        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    //テスラコイル生成(静的エフェクト)
    private GameObject _SetTeslaEffect()
    {
        //共通パラメータ
        Vector3 setpos = Vector3.zero;

        // Builds the skill effect under the attacker's ball and returns it to the caller.
        GameObject tmpgo = null;
        GameObject gcrObj = G_ChrBall[G_SklUseID].gameObject;
        Transform ttrans = G_ChrBall[G_SklUseID].transform;

        //自キャラエフェクトを作成
        tmpgo = GameObject.Instantiate(GetSkillEffect(), setpos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        // Kept inactive while its layer and parent are set and its local transform is reset, so it
        // first appears at the attacker's origin.
        tmpgo.SetActive(false);
        NGUITools.SetLayer(tmpgo, gcrObj.layer);
        tmpgo.transform.parent = ttrans;

        //座標補正を行う
        tmpgo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        tmpgo.transform.localPosition = Vector3.zero;
        tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        tmpgo.SetActive(true);

        return tmpgo;
    }

    //電撃ステータスの付与
    private void _SetElectoricStatus(ChrBall _chrBall)
    {
        // Adds the electric status icon, timed to the start of the current turn; the other
        // arguments are passed as they are.
        _chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, NIKU_ENUMS.STATUSEFFECT_TIMMING.NOW_TURN_START, 0, false, -1, -1);
    }
}
