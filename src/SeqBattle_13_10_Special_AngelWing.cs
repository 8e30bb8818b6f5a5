/*
 * Scripts several special-move animations of the battle sequence as Unity coroutines. Each public
 * PhaseSP_ entry starts a private coroutine that moves character balls and status positions, shows
 * a cut-in, applies damage through shared helpers, passes the damage total to spMobAnaStart and
 * finally sets the phase to TURNEND. The coroutines share the attacker and target slots G_SklUseID
 * and G_SklHitID and index the G_ChrBall, G_Ring.ChrList and G_ChrLife arrays with them. They pace
 * themselves by polling a ball's GetConf until it reports CONF_READY. The spin-hold move keeps its
 * per-move settings in a SpinDoubleArmSaltInfo object built at its start.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region  天使の翼
    /// <summary>
    /// Drops character _id from 1000 units above onto _resetpos. The offset is raised first, so the
    /// ball is already in the air when its real position jumps to _resetpos. It then animates down,
    /// waits for the landing and ends with a hit stop and a screen shake.
    /// </summary>
    private IEnumerator _AngelWingDownMove(int _id, Vector3 _resetpos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Start and end of the fall are offsets from the ball's position, not ring coordinates, so
        // the same values work wherever _resetpos lies.
        Vector3 _stpos1 = (Vector3)new Vector2(0, +1000);
        Vector3 _edpos1 = (Vector3)new Vector2(0, 0);

        //上空にオフセットを付ける
        G_ChrBall[_id].SetOffsetPos((Vector2)_stpos1);

        // This fixed step lets the raised offset take effect before setNowPos moves the character,
        // so the ball is not drawn at _resetpos on the ground for a frame.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        G_Ring.ChrList[_id].setNowPos(_resetpos, false);

        //spに落ちてくるキャラを落ちる位置を更新する前に落ちる動きを見せる
        G_ChrBall[_id].SetOffsetMove((Vector2)_stpos1, (Vector2)_edpos1, 2f);

        //落ちる時は縦に回転しているように見せる
        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            G_ChrBall[_id].SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, 180, _t), false);
        }, 0.5f));

        //影表示
        StartCoroutine(G_ChrBall[_id].ShadowScaleIn(0.1f, 0, 0, 0));

        // Only the 0.5 s rotation is awaited here; the shadow coroutine runs on its own, and the
        // landing is awaited separately below.
        yield return cr;

        //着地待ち
        while (G_ChrBall[_id].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            // SetOffsetMove runs at speed 2, so the landing usually comes well after the rotation
            // has finished.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //ヒットストップ
        HitStop.Instance.SetHitStop(_id, NIKU_ENUMS.HITTYPE.SKILL, true);

        //画面揺らす
        G_BoundEffect.SetBoundEx(40f, 1f * 0.2f, false);
    }

    /// <summary>
    /// Sums the skill damage over every id in _id_list and shows the hit on each one. Per target it
    /// checks the weak point, gets the weak-adjusted skill damage, passes it through
    /// ACTUAL_SP_UpdateDmage with the skill user and truncates the result to int before adding it.
    /// For example, targets taking 120 and 80 give 200. An empty list returns 0 and plays no sound.
    /// </summary>
    private int _AngelWingUpdateDamage(List<int> _id_list)
    {
        int _damage = 0;
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];

        // Makes SE_29 play once per call, on the first target, instead of once per target.
        bool _flg = false;
        foreach (int id in _id_list)
        {
            // The weak check uses G_Ring.G_PhaseID as the attacker, while the damage update and
            // hit effect use G_SklUseID.
            bool _checkWeak = ChkHitWeak(id, G_Ring.G_PhaseID);
            int tmpdmage = GetSkillDamageWeakCheck(id, _checkWeak);
            tmpdmage = (int)ACTUAL_SP_UpdateDmage(id, G_SklUseID, tmpdmage);

            _damage += tmpdmage;

            SetCharaPat(id, NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(G_SklUseID, id, G_Ring.ChrList[id].nowpos, 0.25f, false, _checkWeak, MySts);

            SetHitDmagePos(id, -1, tmpdmage, false, false, true);

            if (!_flg)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_29);
                _flg = true;
            }

            // Only characters that ChkMyClientEnemy reports for this client get their life gauge
            // shown again.
            if (ChkMyClientEnemy(id))
            {
                G_ChrLife[id].SetGuageDispON();
            }
        }

        return _damage;
    }
    #endregion  // 天使の翼

    #region  筋衝撃
    /// <summary>
    /// Public entry for the muscle-impact special; the whole move runs in the coroutine below.
    /// </summary>
    public void PhaseSP_MuscleImpact()
    {
        this.StartCoroutine(_PhaseSP_MuscleImpact());
    }

    /// <summary>
    /// Dashes the attacker under the target, squashes both in a short hop, launches both off screen
    /// and shows the cut-in. Both then drop back with the attacker above the target, a shockwave
    /// damages the target and nearby characters, and everything is restored before TURNEND.
    /// </summary>
    private IEnumerator _PhaseSP_MuscleImpact()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        GameObject tmpgo = null;

        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

        Vector2 jumpOffset = new Vector2(EnSts.sizeH * 1.5f, 0f);
        if(MySts.nowpos.x > 0f) {
            jumpOffset = -jumpOffset;
        }

        //スキルダメージ
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
        // Damage is computed up front but applied only after the landing, in
        // MuscleImpactCollisionDetection.
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID,tmpweak);

        Vector3 firstHitStartPos = MySts.nowpos;
        // The dash ends 0.8 × target height below the target's centre; with sizeH 50 that is 40
        // units below.
        Vector3 firstHitEndPos = EnSts.nowpos - Vector3.up * (EnSts.sizeH * 0.8f);

        //筋衝撃
        yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                Vector3 posi = NORVIRIX.Fade.Lerp(firstHitStartPos, firstHitEndPos, _t);
                MySts.setNowPos(posi, false);
                SetCharaPosi(G_SklUseID, posi);
            }, 0.15f));

        // Positions are captured after the dash; the hop lambdas below offset from these fixed
        // values, so both characters end exactly where they started.
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        //相手ズーム
        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);

        if(ChkMyClientEnemy(G_SklHitID)) { G_ChrLife[G_SklHitID].SetGuageDispOFF(); }
        if(ChkMyClientEnemy(G_SklUseID)) { G_ChrLife[G_SklUseID].SetGuageDispOFF(); }

        EnBall.ChgChrIdleOFF();

        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID, G_SklHitID }, true, false);

        yield return this.WaitForFixedSeconds(0.35f);

        // Automatic sorting is switched off and fixed priorities are given to both balls; SortFlag
        // is set back to true near the end.
        SortFlag = false;
        MyBall.SetPriority(852);
        EnBall.SetPriority(812);
        // The same flag value is set on both characters here and cleared on both just before
        // TURNEND; a change in one place needs the same change in the other.
        MySts.setStatusFlag(134217728ul);
        EnSts.setStatusFlag(134217728ul);

        // Four parallel tweens. They are awaited in order, so the loop continues only after all
        // four have finished.
        Coroutine[] retwk = new Coroutine[4];

        #region  2人ともジャンプ
        retwk[0] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            MyBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(1, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Dips 17 units over 0.1 s with QuadOut while the body squashes to 0.75 in height; the
            // fall block reverses both, easing the position with QuadIn.
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
        }, 0.1f));
        retwk[2] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            EnBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(1, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));
        retwk[3] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z), false);
        }, 0.1f));

        for (int ii = 0; ii < 4; ii++)
        {
            yield return retwk[ii];
        }
        #endregion  // 2人ともジャンプ

        #region  2人とも落下
        retwk[0] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            MyBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(0.75f, 1, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
        }, 0.1f));
        retwk[2] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            EnBall.SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(0.75f, 1, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));
        retwk[3] = this.StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0, _t, NORVIRIX.Easing.QuadIn), enpos.z), false);
        }, 0.1f));

        for (int ii = 0; ii < 4; ii++)
        {
            yield return retwk[ii];
        }
        #endregion  // 2人とも落下


        #region  ボール回転
        // Both balls are sent from offset 0 to 1000 units up at speed 3, which carries them off
        // screen for the cut-in.
        Vector3 _stpos3 = new Vector2(0, 0);
        Vector3 _edpos3 = new Vector2(0, 1000);

        // 二人とも上に飛ばす
        EnBall.ChgChrIdleOFF();
        EnBall.SetOffsetMove(_stpos3, _edpos3, 3f);

        MyBall.ChgChrIdleOFF();
        MyBall.SetOffsetMove(_stpos3, _edpos3, 3f);

        //影下げる
        StartCoroutine(EnBall.ShadowScaleOut(0.15f, 0, 0, 0));
        StartCoroutine(MyBall.ShadowScaleOut(0.15f, 0, 0, 0));

        //画像回転
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t=>{
            // Only the target's image is turned 180 degrees during the launch.
            EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, 180, _t), false);
        }, 0.1f));
        #endregion  // ボール回転

        //移動終了待ち
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY
            || EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            // The || keeps waiting until both balls report CONF_READY.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //自分を相手の頭の上にもってくる
        Vector3 tmpMyPos = MySts.nowpos + Vector3.up * (EnSts.sizeH * 1.5f);
        // The attacker is placed 1.5 × target height above its own current position; with sizeH 40
        // that is 60 units higher. The inverse move near the end undoes this.
        MyBall.SetPos(tmpMyPos);

        //立ち絵も一緒に
        SetCharaPosi(G_SklUseID, tmpMyPos);

        // _StartCutin is retried on each fixed step until it returns true; only then is the end of
        // the cut-in polled.
        while (!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //カットイン終了待ち
        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //画像消す
        MyBall.SetBodyDispOFF();
        EnBall.SetBodyDispOFF();

        // The particle effect is parented to the attacker's character transform and its local
        // transform reset, so it follows the ball during the fall.
        tmpgo = ParticleEffect.Instance.SetEffect(MySts.nowpos.x, MySts.nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0, null, 1);

        if (tmpgo)
        {
            tmpgo.transform.parent = MyBall.G_TransChara.transform;

            tmpgo.transform.FindChild("base").localScale = Vector3.one;

            tmpgo.transform.localEulerAngles = Vector3.zero;
            tmpgo.transform.localPosition = Vector3.zero;
        }

        // Both balls restart 1000 units up and fall to offset zero at speed 4. The target keeps
        // the 180-degree rotation set just below.
        Vector3 airPos = (Vector3)new Vector2(0, +1000);
        //上に表示しておいといて
        MyBall.SetOffsetMove(airPos, Vector2.zero, 4f);
        //影表示しておいといて
        StartCoroutine(MyBall.ShadowScaleIn(0.1f, 0, 0, 0));

        EnBall.SetOffsetRotZ(180, true);
        EnBall.SetOffsetMove(airPos, Vector2.zero, 4f);

        //影表示しておいといて
        StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0, 0, 0));

        //落ちた時に
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY
            && EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        MyBall.SetShadowOFF();

        yield return this.WaitForFixedSeconds(0.1f);

        //エフェクト消す
        if (tmpgo != null)
        {
            // The effect is destroyed 0.1 s after the landing wait ends, once the bodies are shown
            // again.
            Destroy(tmpgo);
            tmpgo = null;
        }

        //画像出す
        MyBall.SetBodyDispON();
        EnBall.SetBodyDispON();

        if (ChkMyClientEnemy(G_SklHitID)) { G_ChrLife[G_SklHitID].SetGuageDispON(); }

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        //やられた
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, MySts);

        //効果音
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30, 50);

        //画面揺らす
        G_BoundEffect.SetBoundEx(40f, 1f * 0.5f, false);

        // The attacker's skill rank selects both the shockwave scale and the splash radius.
        int denryoku_rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        MuscleImpactCreateShockwaveEffect(denryoku_rank);

        //衝撃波の強さで衝撃波距離を伸ばす
        int dmage_sum = MuscleImpactCollisionDetection(MySts, EnSts, denryoku_rank, skldmg);

        yield return this.WaitForFixedSeconds(0.5f);

        // The target bounces only while it is alive and has neither died nor left.
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            EnBall.SetCommonJumpTurn(EnSts.nowpos, EnSts.nowpos, 125, 3.5f, 0, 90);
        }

        EnBall.ChgChrIdleOFF();
        EnBall.SetShadowON();

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        //画面更新
        charaDispUpdate();

        yield return this.WaitForFixedSeconds(1f);
        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        //自分を下に
        Vector2 _nowpos2 = MySts.nowpos;
        // Reverses the 1.5 × target-height lift made before the cut-in.
        Vector2 endMyPos = MySts.nowpos - Vector3.up * (EnSts.sizeH * 1.5f);
        MyBall.SetCommonJump(_nowpos2, endMyPos, 100f, 4f);

        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.2f);

        MyBall.ChgChrIdleON();
        MyBall.SetShadowON();
        // Every trigger slot's move speed is zeroed before spMobAnaStart runs.
        for (int ii = 0; ii < (int)NIKU_ENUMS.TRGSLOT_NO.TRGSLOT_NO_MAX; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // The total includes the splash damage dealt to nearby characters, not only the main
        // target's.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        // A target that died or left is not waited for, turned upright or returned to its idle
        // pose.
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }
            EnBall.SetOffsetRotZ(0, false);

            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID, G_SklHitID }, true, false);

        SortFlag = true;

        // Clears the flag set on both characters before the jump.
        G_Ring.ChrList[G_SklUseID].clrStatusFlag(134217728ul);
        G_Ring.ChrList[G_SklHitID].clrStatusFlag(134217728ul);

        //ターン戻る
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Spawns the shockwave at the target. The effect name comes from stage data for the phase
    /// character and its break state, the prefab from _GetSpOtherEffectPrefab, and the scale from
    /// _circlea_scale by rank. The object is destroyed after 5 seconds.
    /// </summary>
    private void MuscleImpactCreateShockwaveEffect(int _rank)
    {
        //circlea_sub
        bool _breakOn = G_Ring.ChrList[G_SklUseID].isBreakOn;
        string _effectName = StageDataManager.Instance.GetSkillEffectName(G_Ring.G_PhaseID, _breakOn);

        GameObject circlea_sub_object = _GetSpOtherEffectPrefab(_circlea_sub_effect_name, _effectName);
        Vector3 circlea_sub_scale = Vector3.one;

        // A rank with no entry keeps the unit scale.
        if (_circlea_scale.ContainsKey(_rank))
        {
            circlea_sub_scale = _circlea_scale[_rank];
        }

        GameObject circlea_sub = ParticleEffect.Instance.SetOhertEffect(circlea_sub_object, 0f);
        if (circlea_sub_object)
        {
            circlea_sub.transform.localScale = circlea_sub_scale;
            circlea_sub.transform.localPosition = G_Ring.ChrList[G_SklHitID].nowpos;
            circlea_sub.SetActive(true);

            Destroy(circlea_sub, 5.0f);
        }
    }

    /// <summary>
    /// Applies the main target's damage, then hits every other target character near it. The splash
    /// radius is hitWaveWidth (70 unless MuscleImpactCircleaHitArea has the rank) plus 1.5 × that
    /// character's height; with width 70 and height 40 it is 130. Returns the sum of all damage
    /// dealt.
    /// </summary>
    private int MuscleImpactCollisionDetection(ChrStatus MySts, ChrStatus EnSts, int _rank, int skldmg)
    {
        int _damage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);

        //スキルダメージ格納値取得
        int tmp_dmage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        // The number shown is the damage minus the stored skill damage, but the sum keeps the full
        // amount. With 300 computed and 100 stored, 200 is shown and 300 is counted.
        SetHitDmagePos(G_SklHitID, G_SklUseID, _damage - tmp_dmage, false, false, true);
        int dmage_sum = _damage;

        float hitWaveWidth = 70;
        if (MuscleImpactCircleaHitArea.ContainsKey(_rank))
        {
            hitWaveWidth = MuscleImpactCircleaHitArea[_rank];
        }

        for (int ii = 0; ii < (int)NIKU_ENUMS.TRGSLOT_NO.TRGSLOT_NO_MAX; ii++)
        {
            // The attacker and the main target are skipped; the main target was already damaged
            // above.
            if (ii == G_SklUseID || ii == G_SklHitID)
            {
                continue;
            }

            if (!isTargetChr(ii))
            {
                continue;
            }

            ChrStatus MySts_En = G_Ring.ChrList[ii];
            float oknbkp = hitWaveWidth + G_Ring.ChrList[ii].sizeH * 1.5f;

            // NikuMath.ChkHitPosition gets the target's and this character's coordinates and the
            // radius; characters for which it returns false take no splash.
            if (!NikuMath.ChkHitPosition(EnSts.nowpos.x, EnSts.nowpos.y, MySts_En.nowpos.x, MySts_En.nowpos.y, oknbkp))
            {
                continue;
            }

            _SetSkillHitEffect(G_SklUseID, ii, MySts_En.nowpos, 0.25f, false, false, MySts);

            G_ChrBall[ii].SetKnockBack();

            int tmpdmage = (int)GetSkillDmage(ii);
            // Splash damage starts from GetSkillDmage without a weak check and passes 3 as an
            // extra argument; this call's result is what is shown and summed.
            _damage = (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, tmpdmage, 3);

            SetHitDmagePos(ii, G_SklUseID, _damage, false, false, true);

            dmage_sum += _damage;
        }

        return dmage_sum;
    }
    #endregion  // 筋衝撃

    #region  背負い投げ
    /// <summary>
    /// Public entry for the throw special; the whole move runs in the coroutine below.
    /// </summary>
    public void PhaseSP_BackDrop()
    {
        this.StartCoroutine(_PhaseSP_BackDrop());
    }

    /// <summary>
    /// Tilts the attacker by throwDir × 90 degrees at speed 12, holds for DEVIL_WAIT_TIME and turns
    /// back. It uses scaled WaitForSeconds and is started without being awaited; the main coroutine
    /// waits on this ball's CONF_READY later.
    /// </summary>
    private IEnumerator BackDropAnim(ChrBall MyBall, float throwDir)
    {
        yield return new WaitForSeconds(0.15f);
        MyBall.SetCommonRot(0, throwDir * 90, 12);
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }
        yield return new WaitForSeconds(DEVIL_WAIT_TIME);
        MyBall.SetCommonRot(throwDir * 90, 0, 12);
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }
        yield return new WaitForSeconds(0.25f);
    }

    private IEnumerator _PhaseSP_BackDrop()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        GameObject tmpgo = null;
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

        // Puts the attacker half a target height to the side and one height below the target. A
        // target at x > 0 is grabbed from its left with throwDir 1; one at x <= 0 from its right
        // with throwDir -1.
        Vector3 grabOffset = new Vector3(-EnSts.sizeH * 0.5f, -EnSts.sizeH);
        float throwDir = 1.0f;
        if (EnSts.nowpos.x <= 0.0f)
        {
            grabOffset = new Vector3(EnSts.sizeH * 0.5f, -EnSts.sizeH);
            throwDir = -1.0f;
        }

        int alldmg = 0;
        //スキルダメージ
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        MyBall.BackFireStop();

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID, G_SklHitID }, true, false);

        if (ChkMyClientEnemy(G_SklUseID)) { G_ChrLife[G_SklUseID].SetGuageDispOFF(); }
        if (ChkMyClientEnemy(G_SklHitID)) { G_ChrLife[G_SklHitID].SetGuageDispOFF(); }

        Vector3 enpos = EnSts.nowpos + grabOffset;

        MySts.setNowPos(enpos, true);

        //カメラズームかつけカットイン表示
        while (!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //カットイン終了待ち
        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        enpos = EnSts.nowpos;
        EnBall.SetShadowOFF();
        EnBall.ChgChrIdleOFF();
        //ボールを向かせる
        StartCoroutine(BackDropAnim(MyBall, throwDir));

        yield return this.WaitForFixedSeconds(0.15f);

        // The first arc throws the target to x = (300 − half its height) × −throwDir and 40 units
        // higher. With throwDir 1 and sizeH 40 it lands at x −280, spinning to 100 degrees.
        EnBall.SetCommonJumpTurn(enpos, new Vector2((300f - EnSts.sizeH * 0.5f) * -throwDir, enpos.y + 40.0f), 70f, 5f, 0, throwDir * 100.0f);

        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        SoundManagerUI.Instance.PlaySE(SeId.SE_25);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0, null, 1);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);

        //効果音
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30, 50);

        //画面揺らす
        G_BoundEffect.SetBoundEx(40f, 1f * 0.5f, false);

        // Turns the contact effect to the attacker's skill direction minus 90 degrees.
        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90));

        yield return new WaitForSeconds(0.5f);

        // The second arc carries the target from the throw point to x = 300 × −throwDir × 0.65,
        // −195 for throwDir 1, at its original height.
        EnBall.SetCommonJumpTurn(new Vector2((300f - EnSts.sizeH * 0.5f) * -throwDir, enpos.y + 40.0f), new Vector2(300.0f * -throwDir * 0.65f, enpos.y), 70f, 3f, throwDir * 100.0f, -throwDir * 90);

        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        EnBall.ChgChrIdleON();
        EnBall.SetShadowON();

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        //画面更新
        charaDispUpdate();

        if (ChkMyClientEnemy(G_SklHitID)) { G_ChrLife[G_SklHitID].SetGuageDispON(); }

        // Damage is applied only after both arcs have landed; as in the muscle impact, the stored
        // skill damage is subtracted from the shown number.
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);

        //スキルダメージ格納値取得
        int tmp_dmage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - tmp_dmage, false, false, true);

        yield return this.WaitForFixedSeconds(1f);
        while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        yield return this.WaitForFixedSeconds(0.1f);

        if (ChkMyClientEnemy(G_SklUseID)) { G_ChrLife[G_SklUseID].SetGuageDispON(); }

        MyBall.ChgChrIdleON();
        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.1f);

        for (int ii = 0; ii < (int)NIKU_ENUMS.TRGSLOT_NO.TRGSLOT_NO_MAX; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        yield return StartCoroutine(spMobAnaStart(alldmg));

        // The contact effect is destroyed only after spMobAnaStart finishes.
        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }

        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) { yield return YieldInstructionCache.WaitForFixedUpdate; }
            EnBall.SetOffsetRotZ(0, false);

            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }
        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID, G_SklHitID }, true, false);

        //ターン戻る
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion  // 背負い投げ

    #region 上下逆さ固め/牛車固め
    /// <summary>
    /// Public entry for the spin-hold special; the whole move runs in the coroutine below.
    /// </summary>
    public void PhaseSP_SpinDoubleArmSalt()
    {
        this.StartCoroutine(_PhaseSP_SpinDoubleArmSalt());
    }

    /// <summary>
    /// Builds a GabizanKuzushiInfo when G_SkillType1 is GabizanKuzushi and a plain
    /// SpinDoubleArmSaltInfo otherwise. It then runs the setup, cut-in, camera, swing, drop, damage
    /// and restore steps in order, awaiting each coroutine before the next.
    /// </summary>
    private IEnumerator _PhaseSP_SpinDoubleArmSalt()
    {
        // G_SklUseID is reset to the phase character before Initialize reads it.
        G_SklUseID = G_Ring.G_PhaseID;

        SpinDoubleArmSaltInfo execInfo = null;

        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.GabizanKuzushi)
        {
            execInfo = new GabizanKuzushiInfo();
        }
        else
        {
            execInfo = new SpinDoubleArmSaltInfo();
        }

        execInfo.Initialize(G_SklUseID, G_SklHitID);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        //弱点判定
        execInfo.CheckWeakPointHit();

        //初期セットアップ
        SpinDoubleArmSaltInitialize(execInfo);

        //カットイン表示
        Action middleAction = () => { SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.ATACK); };
        // middleAction switches the target to its attack pose and is handed to the cut-in
        // coroutine as its middle action.
        yield return StartCoroutine(StartToEndCutinCo(null, null, middleAction));

        //カメラ移動
        yield return StartCoroutine(SpinDoubleArmSaltCameraMoveMotion(execInfo));

        //やられた相手回転しながら落ちる（相手をぐるぐる振り回している演出）
        yield return StartCoroutine(SpinDoubleArmSaltSwingMotion(execInfo));
        //相手の姿勢を戻す
        SpinDoubleArmSaltSwingRestore(execInfo);

        //頭掴んで落とす
        yield return StartCoroutine(SpinDoubleArmSaltDropMotion(execInfo));

        //ダメージ反映
        SpinDoubleArmSaltUpdateDamage(execInfo);

        //画面を引く
        yield return StartCoroutine(SpinDoubleArmSaltEnemyRestoreMotion(execInfo));
        // Receives the TotalDamage that SpinDoubleArmSaltUpdateDamage has stored in execInfo.
        yield return StartCoroutine(spMobAnaStart(execInfo.TotalDamage));

        //あとしまつ
        yield return StartCoroutine(SpinDoubleArmSaltRestoreMotion(execInfo));

        //ターン戻る
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Sets the hold pose from values in the info object. EnStartAngle is 0 when the enemy is to
    /// the right and 180 otherwise. The attacker's head scale is saved before being multiplied by
    /// MyHoldHeadScale. The attacker is offset by MyHoldOffset and rotated to EnStartAngle + 90 +
    /// MyHoldOffsetAngle, the target is rotated to EnStartAngle − 90, and the target is moved to
    /// the attacker's position plus the GetAng2Vect result for 2.4 × attacker height at
    /// EnStartAngle.
    /// </summary>
    private void SpinDoubleArmSaltInitialize(SpinDoubleArmSaltInfo _execInfo)
    {
        _execInfo.atkBall.ChgChrIdleOFF();
        _execInfo.rcvBall.ChgChrIdleOFF();
        _execInfo.rcvBall.SetShadowOFF();

        _execInfo.EnStartAngle = _execInfo.IsEnemyRight ? 0f : 180f;
        _execInfo.MyOriginalHeadScale = _execInfo.atkBall.G_BallHeadTrn.localScale;

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
        _execInfo.atkBall.G_BallHeadTrn.localScale *= _execInfo.MyHoldHeadScale;
        _execInfo.atkBall.SetOffsetPos(Vector2.right * -_execInfo.MyHoldOffset);

        float atkBallHoldAngle = (float)(_execInfo.EnStartAngle + 90f + _execInfo.MyHoldOffsetAngle);
        _execInfo.atkBall.SetOffsetRotZ(atkBallHoldAngle, false);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.ATACK);
        _execInfo.rcvBall.SetOffsetRotZ((float)(_execInfo.EnStartAngle - 90f), false);

        _execInfo.EnemyOffset = NikuMath.GetAng2Vect(_execInfo.atkStatus.sizeH * 2.4f, _execInfo.EnStartAngle);
        _execInfo.rcvStatus.setNowPos(_execInfo.atkStatus.nowpos + _execInfo.EnemyOffset, true);
    }

    /// <summary>
    /// Zooms the camera on the attacker, starts the special in all-targets mode and hides the life
    /// gauges of both characters that are the local client's enemies. It then waits 0.25 s so the
    /// zoom can run before the swing starts.
    /// </summary>
    private IEnumerator SpinDoubleArmSaltCameraMoveMotion(SpinDoubleArmSaltInfo _execInfo)
    {
        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        if (_execInfo.rcvStatus.isMyClientEnemy) { _execInfo.rcvLife.SetGuageDispOFF(); }
        if (_execInfo.atkStatus.isMyClientEnemy) { _execInfo.atkLife.SetGuageDispOFF(); }

        yield return this.WaitForFixedSeconds(0.25f);
    }
    #endregion 上下逆さ固め/牛車固め
}
