/*
 * Runs special-skill battle phases as coroutines that advance on fixed-update steps. Each phase
 * moves the skill user and the target through jump, spin and offset animations, and polls
 * ChrBall.GetConf until CONF_READY before each next step. Around those steps it plays cut-ins,
 * effects and sounds. Damage comes in two stages: BKUP_SP_UpdateDmage first, then
 * ACTUAL_SP_UpdateDmage, and the shown figure is the total minus getSklDmage. After spMobAnaStart,
 * a surviving target is put back to its wait pose and the phase ends with SetPhaseSts(TURNEND).
 * The phases share G_SklUseID, G_SklHitID, G_Ring.G_PhaseID, G_ChrBall and G_ChrLife, and the
 * public entry methods only start the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region 未来人スキル
    #region Phase
    /// <summary>
    /// フェーズ:未来人スキル(相手を1回転して投げる）
    /// </summary>
    private IEnumerator _PhaseSP_HAMBURG()
    {
        // Yields one fixed-update step before doing any work, so the phase begins on the next
        // physics tick after the coroutine is started.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The prefab is looked up once here and only instantiated after the spin jump finishes.
        GameObject _common_effect = _GetSpCommonEffectPrefab(_blood_effect_name);
        GameObject tmpgo = null;

        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        // The user's status comes from G_PhaseID, while the animation calls below index the user
        // by G_SklUseID.
        ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];
        // Records the user's position before any jump, so the return jump at the end can land back
        // on it.
        Vector3 startPos = MySts.nowpos;

        // Weakness is checked once, up front; tmpweak feeds both hit effects and skldmg feeds both
        // damage stages.
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
  
        // The other characters' effects are switched off for user and target here and switched
        // back on near the end of the phase.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        AnotherEffectsDispOnOff(false, new List<int> { G_SklUseID, G_SklHitID }, true);

        //　足をふんばる
        Vector3 headStandHeight = new Vector3(0, EnSts.sizeH * 2, 0);
        // Jumps the user onto a point two target heights above the target; for example, with sizeH
        // 40 the landing point is 80 above the target's position.
        G_ChrBall[G_SklUseID].SetCommonJump(G_Ring.ChrList[G_SklUseID].nowpos, G_Ring.ChrList[G_SklHitID].nowpos + headStandHeight, 200, 4);
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);

        //待機
        while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            // This poll loop is the pattern used throughout: a ChrBall animation reports it has
            // finished by returning CONF_READY from GetConf.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // カットインのスタートするまで待機
        while (!_StartCutin(0))
        {
            // _StartCutin is retried every step until it reports the cut-in has started; only then
            // is _WaitCutinEnd polled.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // カットインが終わるまで待機
        while (!_WaitCutinEnd())
        {
            // Idle is turned off again on every step of the cut-in, so neither character drifts
            // back into its idle motion while it plays.
            G_ChrBall[G_SklUseID].ChgChrIdleOFF();
            G_ChrBall[G_SklHitID].ChgChrIdleOFF();
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Spin direction is 1 when the user is at or right of the target and -1 when the user is
        // left of it; for example, user x -50 and target x 20 gives -1.
        float ropeHitDirection = 1;
        if ( G_Ring.ChrList[G_SklUseID].nowpos.x < G_Ring.ChrList[G_SklHitID].nowpos.x )
        {
            ropeHitDirection = -ropeHitDirection;
        }
        float jumpAttackHeight = 150; //少しジャンプ
        // The user jumps in place (same start and end position), with the spin sign chosen above.
        G_ChrBall[G_SklUseID].SetCommonJumpTurn( //演出は3回転しているが攻撃は一回
            G_Ring.ChrList[G_SklUseID].nowpos, 
            G_Ring.ChrList[G_SklUseID].nowpos, 
            jumpAttackHeight, 
            4*0.75f, //重心は演出の75%
            0,
            ropeHitDirection * SD_ROT_RETURNJUMP, 
            3);

        //待機
        while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The effect is created at the origin and then reparented under the target ball's parent,
        // so its localPosition lives in the same space as nowpos. It sits two target heights above
        // the target and is destroyed after 2 seconds.
        GameObject _b_obj = Instantiate(_common_effect, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_b_obj != null)
        {
            _b_obj.transform.parent = EnBall.transform.parent;
            _b_obj.transform.localScale = Vector3.one;
            _b_obj.transform.localPosition = G_Ring.ChrList[G_SklHitID].nowpos + new Vector3(0, G_Ring.ChrList[G_SklHitID].sizeH * 2, 0);
            _b_obj.SetActive(true); // アクティブにする
            Destroy(_b_obj, 2.0f);
        }

        G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleOFF();
        // The gauge is hidden before the bound effect and shown again after it, both only when
        // ChkMyClientEnemy holds for the phase character.
        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispOFF();
        }

        G_BoundEffect.SetBoundEx(20f, 0.25f, false, 15);

        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
        }

        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50f);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25); //痛みる
        // エフェクト表示
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID]);

        // ダメージ設定
        int alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 5);
        RingCamera.ZoomOUT(0.25f);

        // Throw distance is 300 minus the target's height, with the sign flipped when the target
        // is right of centre. For example, sizeH 40 at x 120 gives -260, and at x 0 it gives +260.
        float HitEndPosX = 300 - G_Ring.ChrList[G_SklHitID].sizeH;
        if ( G_Ring.ChrList[G_SklHitID].nowpos.x > 0)
        {
            HitEndPosX = -HitEndPosX;
        }

        //待機
        G_ChrBall[G_SklHitID].SetCommonJumpTurn(
            G_Ring.ChrList[G_SklHitID].nowpos, 
            new Vector3(HitEndPosX, G_Ring.ChrList[G_SklHitID].nowpos.y, G_Ring.ChrList[G_SklHitID].nowpos.z),
            0.1f,
            4 * 0.75f,
            0,
            SD_ROT_RETURNJUMP,
            3);

        // The user jumps back to startPos with no spin; only the target's throw is awaited below,
        // so the user may still be in the air.
        G_ChrBall[G_SklUseID].SetCommonJumpTurn(
            G_Ring.ChrList[G_SklUseID].nowpos,
            startPos, 
            160, 
            4,
            0,
            0,
            0);
        while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // This bound is twice the strength and duration of the first one, to mark the landing of
        // the throw.
        G_BoundEffect.SetBoundEx(40f, 0.5f, false, 15);

        // Second damage stage. For the popup, for example, alldmg 120 with getSklDmage 20 shows
        // 100.
        alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 5);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage, false, false, true);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22); //脱臼
        // The particle is attached to the target's widget and rotated by the user's skill
        // direction minus 90 degrees, so direction 90 gives no rotation. It is destroyed only
        // after spMobAnaStart.
        tmpgo = ParticleEffect.Instance.SetEffect(
            G_Ring.ChrList[G_SklHitID].nowpos.x,
            G_Ring.ChrList[G_SklHitID].nowpos.y,
            G_ChrBall[G_SklHitID].BallWidget,
            ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0f));

        // Waits for the spMobAnaStart coroutine, given the total damage, before restoring the
        // target's display.
        yield return StartCoroutine(spMobAnaStart(alldmg));

        // まだ生きて居たら　表示変更
        if (G_Ring.ChrList[G_SklHitID].chkAliveChara() && !G_Ring.ChrList[G_SklHitID].chkDeadChara() && !G_Ring.ChrList[G_SklHitID].chkLeaveChara())
        {
            G_ChrBall[G_SklHitID].SetOffsetRotZ(0.0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            G_ChrBall[G_SklHitID].ChgChrIdleON();
        }

        // Turns back on the other characters' effects that were hidden at the start.
        AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID, G_SklHitID }, true);
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();

        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    #endregion Phase
    #endregion 未来人スキル

    #region 未来人スキル
    #region Phase
    /// <summary>
    /// フェーズ:未来人スキル(彗星装置 マッスル・リベンジャー)
    /// </summary>
    public void PhaseSP_MuscleRevenger()
    {
        // Starts the coroutine and returns at once; the phase reports its end through SetPhaseSts.
        StartCoroutine(_PhaseSP_MuscleRevenger());
    }
    /// <summary>
    /// フェーズ:未来人スキル(彗星装置 マッスル・リベンジャー)
    /// </summary>
    private IEnumerator _PhaseSP_MuscleRevenger()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Binds the user ID to the phase character, so every G_SklUseID lookup below refers to the
        // acting character.
        G_SklUseID = G_Ring.G_PhaseID;
        GameObject tmpgo = null;
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

        Vector3 _nowpos = MySts.nowpos;
        Vector3 _startPos = _nowpos;
        // The target's starting x and y are kept to choose the landing corner after the launch.
        float tmpdx = G_Ring.ChrList[G_SklHitID].nowpos.x;
        float tmpdy = G_Ring.ChrList[G_SklHitID].nowpos.y;
        int alldmg = 0;

        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        SetCharaPosi(G_SklUseID, _nowpos);//サイズ調整始まるまでに正しい位置に戻す

        // スキル対象者の素早さアップ
        AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID, G_SklHitID }, true);
        yield return this.WaitForFixedSeconds(0.2f);

        //飛びかかりスタート始点
        Vector3 jumpEndPos = new Vector3(0.0f, -10.0f, 0.0f);
        // The user leaps from its ball position to 10 units below the target's ball position.
        MyBall.SetCommonJump(MyBall.GetPos(), EnBall.GetPos() + jumpEndPos, 40, 6);
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds(0.2f);

        //飛び蹴りつけた後　隙間が0っぽい
        Coroutine[] retwk = new Coroutine[4];
        // These snapshots anchor all later offsets, so they reflect positions before the squash
        // and the headbutts.
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;
        // The combined height puts the target on top of the user. For example, heights 30 and 40
        // place connectPos 70 above the target.
        float connectSize = MySts.sizeH + EnSts.sizeH;
        Vector3 connectPos = enpos + new Vector3(0.0f, connectSize, 0.0f);

        // Squash-and-crouch: the body's y scale eases from 1 to 0.75 while the user sinks 17 units
        // over 0.1 seconds.
        retwk[0] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MyBall.SetBodyScale( new Vector2( 1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut)) ); }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), mypos.z)); }, 0.1f));
        if (retwk != null)
        {
            for (int ii = 0; ii < 2; ii++)
            {
                if (retwk[ii] != null)
                {
                    yield return retwk[ii];
                }
            }
        }

        // Reverses the squash, bringing the scale back to 1 and the position back to mypos.
        retwk[0] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MyBall.SetBodyScale( new Vector2( 1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut)) ); }, 0.1f));
        retwk[2] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), mypos.z)); }, 0.1f));
        if (retwk != null)
        {
            for (int ii = 0; ii < 2; ii++)
            {
                if (retwk[ii] != null)
                {
                    yield return retwk[ii];
                }
            }
        }

        //IDLE止める
        if (ChkMyClientEnemy(G_SklUseID))
        {
            // Both life gauges are hidden during the lift and the headbutts; the target's returns
            // after the impact and the user's after the return jump.
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();

        }

        MyBall.SetCommonJump(mypos, mypos, 20, 4);
        // The target is carried up to connectPos with its shadow off while the user hops in place
        // beneath it.
        EnBall.SetCommonJumpTurn(enpos, connectPos, 140, 3 * 0.8f, 180, 0, 0);
        EnBall.SetShadowOFF();

        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        int headbutt = 0;
        // Three headbutts follow. The first two bounce the target at connectPos; the third
        // launches it 600 units upward. Each one adds BKUP damage to alldmg.
        while (headbutt < 3)
        {
            MyBall.SetCommonJump(mypos, mypos, 80, 3.4f);
            
            if (headbutt < 2)
            {
                // On the first two headbutts the target bounces in place at connectPos, using
                // GOUKARIN_BOMB_WAIT_TIME.
                EnBall.SetCommonJumpTurn(connectPos, connectPos, 300, GOUKARIN_BOMB_WAIT_TIME, 180, 180, 0);
            }
            else
            {
                // On the third headbutt the target flies from connectPos to 600 units above it.
                EnBall.SetCommonJumpTurn(connectPos, connectPos + new Vector3( 0.0f, 600, 0.0f), 0, 2.8f, 180, 180, 0);
            }

            alldmg += (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 3);

            // The hit effect is placed one user height above the target's current position.
            _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos + new Vector3(0.0f, MySts.sizeH, 0.0f), 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_38); //肉がぶつかる音
            if (headbutt < 2)
            {
                // The first two headbutts wait on the target's bounce; the last one waits on the
                // user, so the target can still be flying upward.
                while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            else
            {
                while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }
            
            headbutt++;   
        }

        //ぶつけて撮影
        float cornerPostOffset = -50.0f;
        Vector2 _stpos1 = new Vector2(0.0f, 0.0f); //ぶつけた位置
        // Corner offsets stack the user above the target. For example, with sizeH 40 the user's
        // offset is 30 and the target's is -10.
        Vector2 _connectposMyBall = new Vector2(0.0f, EnSts.sizeH * 2 + cornerPostOffset); //コーナー位置のオフセット
        Vector2 _connectposEnBall = new Vector2(0.0f, EnSts.sizeH + cornerPostOffset); //コーナー位置のオフセット
        Vector2 _edpos1 = new Vector2(0.0f, 1000.0f); //衝突位置

        //下準備
        MyBall.ChgChrIdleOFF();
        // Both shadows are scaled out before the two characters leave the screen upward.
        StartCoroutine(MyBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));
        StartCoroutine(EnBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));

        //ぶつける準備
        retwk[0] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MyBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1.0f, 0.75f, _t, Easing.QuadOut))); }, 0.1f));
        // The crouch here sinks in 0.025 seconds instead of 0.1, so the launch starts sooner.
        retwk[1] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0.0f, 17.0f, _t, Easing.QuadOut), mypos.z)); }, 0.025f));
        if (retwk != null)
        {
            for (int ii = 0; ii < 2; ii++)
            {
                if (retwk[ii] != null)
                {
                    yield return retwk[ii];
                }
            }
        }

        retwk[0] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MyBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(0.75f, 1.0f, _t, Easing.QuadOut))); }, 0.1f));
        retwk[2] = StartCoroutine(Fade.FloatFade(delegate (float _t) { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17.0f, 0.0f, _t, Easing.QuadIn), mypos.z)); }, 0.025f));
        if (retwk != null)
        {
            for (int ii = 0; ii < 2; ii++)
            {
                if (retwk[ii] != null)
                {
                    yield return retwk[ii];
                }
            }
        }

        //ぶつける（強引移動）始点を　移動
        MyBall.SetOffsetMove(_stpos1, _edpos1, 4);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58); //コロコロ音

        yield return this.WaitForFixedSeconds(0.1f);
        EnBall.SetOffsetMove(_stpos1, _edpos1, 4);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        RingCamera.ZoomOUT(0.25f);

        // カットインのスタートするまで待機
        while (!_StartCutin(0))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // カットインが終わるまで待機
        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }


        //四隅に移動
        Vector3 landingPos = new Vector3(-315.0f, -240.0f, 0.0f);
        Vector3 cornerFallPos = Vector3.zero;

        // The landing x takes the sign of the target's starting x, and y is 470 when the starting
        // y was above 85, otherwise -240. For example, a start of (100, 50) gives (315, -240), and
        // x ≤ 0 with y ≤ 85 keeps the default.
        if (tmpdx > 0 && tmpdy > 85.0f )
        {
            //左上
            landingPos = new Vector3(315.0f, 470.0f, 0.0f);
        }
        else if (tmpdx <= 0 && tmpdy > 85.0f)
        {
            //右上
            landingPos = new Vector3(-315.0f, 470.0f, 0.0f);
        }
        else if (tmpdx > 0 && tmpdy <= 85.0f)
        {
            //左下
            landingPos = new Vector3(315.0f, -240.0f, 0.0f);
        }

        //位置リフレッシュ
        SetCharaPosi(G_SklUseID, landingPos);
        SetCharaPosi(G_SklHitID, landingPos);
        // The scaled corner point is used both as the camera focus and as the target's later fall
        // destination.
        cornerFallPos = landingPos * KUMO_SPD_WAIT;

        RingCamera.ZoomInFree(cornerFallPos.x, cornerFallPos.y, 0.25f);
        // Both characters drop from the 1000 offset onto their stacked corner offsets.
        MyBall.SetOffsetMove(_edpos1, _connectposMyBall, 4);
        EnBall.SetOffsetMove(_edpos1, _connectposEnBall, 4);

        // Only the user's shadow is scaled back in here; the target's shadow is switched on at the
        // impact.
        StartCoroutine(MyBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));

        while (G_ChrBall[G_SklUseID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //ダメージ演出は一応ここから
        EnBall.ChgChrIdleOFF();

        GimicManager.Instance.SetGimicPrefab(
            G_Ring.ChrList[G_SklHitID].nowpos.x,
            G_Ring.ChrList[G_SklHitID].nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5.0f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29); //着弾音
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        // Refreshes the user's position after landing, so the return jump starts from the corner.
        _nowpos = MySts.nowpos;
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);

        EnBall.ChgChrIdleOFF();
        EnBall.SetShadowON();
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30.0f, 50f);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The particle follows the user's widget and is destroyed after spMobAnaStart.
        tmpgo = ParticleEffect.Instance.SetEffect(
        G_Ring.ChrList[G_SklUseID].nowpos.x,
        G_Ring.ChrList[G_SklUseID].nowpos.y,
        MyBall.BallWidget,
        ParticleEffect.EFCNO.CNT);

        G_BoundEffect.SetBoundEx(40f, 0.5f, false, 15);
        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0f));

        charaDispUpdate();

        //IDLE戻す
        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }

        //ダメージ処理をここにぶち込むぞ
        alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 10);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage, false, false, true);

        //ダメージ表示1秒後にリベンジャー開始
        yield return this.WaitForFixedSeconds(1.0f);


        //帰り道
        MyBall.SetCommonJumpTurn(_nowpos, _startPos, 200, MIXER_SCA_UP_MOVE, 180, 0, 2);

        //戻るラッシュ
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            // Only a target that is still alive, not dead and not gone falls toward the scaled
            // corner point.
            EnBall.SetCommonJumpTurn(EnBall.GetPos(), cornerFallPos, 30, 4, 180, 90, 0);
        }

        while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds(0.2f);
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.2f);

        if (ChkMyClientEnemy(G_SklUseID))
        {

            G_ChrLife[G_SklUseID].SetGuageDispON();
        }

        MyBall.ChgChrIdleON();

        //合わせて素早さ関連0に
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

        // かいしんの
        yield return StartCoroutine(spMobAnaStart(alldmg));
    
        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }
        // Waits for the user's return jump to finish before the target's pose is restored.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // まだ生きて居たら　表示変更
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            // A surviving target finishes its fall before its rotation and wait pose are reset.
            while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            EnBall.SetOffsetRotZ(0.0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }

        // スキル対象者の素早さ戻しておく
        AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID, G_SklHitID }, true);
        
        SetPhaseSts(PHASE_STS.TURNEND);
    
    }
    #endregion Phase
    #endregion 未来人スキル
    #region フェノメノン
    /// <summary>
    /// フェノメノン
    /// </summary>
    public void PhaseSP_TRIANGLE()
    {
        // Starts the coroutine and returns at once.
        StartCoroutine(_PhaseSP_TRIANGLE());
    }
    #endregion フェノメノン
}
