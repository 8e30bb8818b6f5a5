/*
 * Runs three special-skill sequences for the battle board as Unity coroutines: a paired dive
 * attack, a new red rain tail attack, and an atonement awl launch. Each sequence takes its
 * characters from shared fields. G_SklUseID and G_TagRunID form the attacking pair, with
 * G_SkillType2 deciding which of them leads. G_SklHitID is the target. Steps run in a fixed order,
 * and most of them are awaited before the next one starts. Damage is a direct hit on one character
 * plus an area sweep over ring slots 0–19, and the summed value goes to spMobAnaStart or to a
 * callback. The dive and awl sequences end by setting the phase to TURNEND.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
    #region トッコー用
    /// <summary>
    /// フェイズ：トッコーアタック
    /// </summary>
    private System.Collections.IEnumerator _PhaseSP_TokkoAttack()
    {
        // Waits one fixed update before reading any positions, so the sequence begins on the
        // physics step after it was started.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall _MainBall, _SubBall;
        ChrStatus _MainSts, _SubSts;
        // When the skill type is TokkoAttackMain, the skill user leads and the tag partner
        // follows. Otherwise the roles swap. Balls and statuses are indexed by the same ID, so
        // each pair stays matched.
        if (G_SkillType2 == TagSpecialData.Type.TokkoAttackMain)
        {
            _MainBall = G_ChrBall[G_SklUseID];
            _SubBall = G_ChrBall[G_TagRunID];
            _MainSts = G_Ring.ChrList[G_SklUseID];
            _SubSts = G_Ring.ChrList[G_TagRunID];
        }
        else
        {
            _MainBall = G_ChrBall[G_TagRunID];
            _SubBall = G_ChrBall[G_SklUseID];
            _MainSts = G_Ring.ChrList[G_TagRunID];
            _SubSts = G_Ring.ChrList[G_SklUseID];
        }

        // These start positions are kept for _TokkoAttack_ReturnJump, which jumps each character
        // back to where it stood before the attack.
        Vector2 _startposMain = _MainSts.nowpos2;
        Vector2 _startposSub = _SubSts.nowpos2;
        _MainBall.ChgChrIdleOFF();
        _SubBall.ChgChrIdleOFF();

        // The rank comes from the skill user, not the main role. It is sent to the explosion
        // effect and picks the splash radius in _TokkoAttack_Damage.
        int _rank = StageDataManager.Instance.GetCharaSkillRank2(this.G_SklUseID);


        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
        // メイン、サブのスペシャルチャージ演出表示・非表示
        _disp_TokkoAttack_SpChrEffect(false);

        // ジャンプ前の動き
        yield return StartCoroutine(_TokkoAttack_Jump(_MainSts, _MainBall, _SubSts, _SubBall));
        // Called with true for the main ball here and with false once the explosion wait ends. The
        // two calls bracket the cutin, camera, glide and explosion steps.
        _4d_killPriority(true, new[] { _MainBall.G_ObjIndex });

        //カットイン演出
        yield return StartCoroutine(StartToEndCutinCo());

        //カメラ移動
        yield return StartCoroutine(_TokkoAttack_CameraMove());

        //整列演出
        GameObject _spObj = _TokkoAttack_MorphologyChange(_MainBall, _SubBall);

        //滑空演出
        yield return StartCoroutine(_TokkoAttack_GlideMove(_MainBall, _SubBall, _spObj));

        //出撃音
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        //出撃ラッシュ
        _StartSkillOnomatopoeia(G_SklUseID, 30f, 50f, false, 1f, 1f);

        //バウンド演出
        G_BoundEffect.SetBoundEx(45.0, 0.4f, false, 15, false);

        //爆発演出
        if (_spObj != null)
        {
            _spObj.SendMessage("BombAnimetionPlay", _rank);
        }

        //ダメージ演出
        charaDispUpdate();

        _MainBall.ChgChrIdleOFF();
        _SubBall.ChgChrIdleOFF();

        // 総ダメージ
        int dmage_sum = _TokkoAttack_Damage(_rank, _MainSts);

        //爆発演出終了
        if (_spObj != null)
        {
            // Waits until the effect deactivates itself, with a cap. The counter is tested before
            // it is decremented, so with a starting value N the loop yields at most N fixed
            // updates, then breaks when the counter reaches 0.
            int _cnt = KIZUNA_DROPITEM_ROTVAL;
            while (_spObj.activeSelf)
            {
                if (_cnt-- <= 0)
                {
                    break;
                }
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Closes the bracket opened after the jump, using the same main ball index.
        _4d_killPriority(false, new[] { _MainBall.G_ObjIndex });

        // 戻りジャンプ 
        Coroutine cr = StartCoroutine(_TokkoAttack_ReturnJump(_MainSts, _MainBall, _startposMain, _SubSts, _SubBall, _startposSub));
        // After 0.15 s, spMobAnaStart receives the total from _TokkoAttack_Damage. Yielding cr
        // afterwards makes sure the return jump has finished before the effect is destroyed and
        // the idle state is restored.
        yield return this.WaitForFixedSeconds(0.15f);
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        yield return cr;
        
        if (_spObj != null)
        {
            Destroy(_spObj);
        }

        // Gauges are shown again only under the same ChkMyClientEnemy check that hid them in
        // _TokkoAttack_Jump.
        if (ChkMyClientEnemy(_MainBall.G_ObjIndex))
        {
            G_ChrLife[_MainBall.G_ObjIndex].SetGuageDispON();
            G_ChrLife[_SubBall.G_ObjIndex].SetGuageDispON();
        }
        _disp_TokkoAttack_SpChrEffect(true);

        // Clears the move speed of every ring slot from 0 to 19, which assumes ChrList holds at
        // least 20 entries.
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0f);
        }
        _MainBall.ChgChrIdleON();
        _SubBall.ChgChrIdleON();
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    // メイン、サブのスペシャルチャージ演出表示・非表示
    private void _disp_TokkoAttack_SpChrEffect(bool _flag)
    {
        // Toggles the charge effect for the skill user and the tag partner by ID, whichever of
        // them holds the main role.
        _DispSpChrEffectJump(_flag, new[] { G_SklUseID, G_TagRunID });
    }
    /// <summary>
    /// トッコー 落下ジャンプ
    /// </summary>
    private System.Collections.IEnumerator _TokkoAttack_Jump(ChrStatus _MainSts, ChrBall _MainBall, ChrStatus _SubSts, ChrBall _SubBall)
    {
        //落下バウンド
        Coroutine[] retwk = new Coroutine[2];
        // Positions are captured once, and every fade frame offsets from these values. Each frame
        // therefore sets an absolute position instead of adding to the last one.
        Vector3 _Mainpos = _MainSts.nowpos;
        Vector3 _Subpos = _SubSts.nowpos;
        // Two 0.1 s fades run together. One squashes body height from 1 to 0.75, and the other
        // sinks both characters 17 units, with QuadOut easing. Yielding each Coroutine in turn
        // waits until both have finished.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                _MainBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
                _SubBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            },
            0.1f, false));
        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                _MainSts.setNowPos(new Vector3(_Mainpos.x, _Mainpos.y - NORVIRIX.Fade.Lerp(0, 17f, _t, NORVIRIX.Easing.QuadOut), _Mainpos.z));
                _SubSts.setNowPos(new Vector3(_Subpos.x, _Subpos.y - NORVIRIX.Fade.Lerp(0, 17f, _t, NORVIRIX.Easing.QuadOut), _Subpos.z));
            },
            0.1f, false));
        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }

        //落下
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                _MainBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
                _SubBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
            },
            0.1f, false));
        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                _MainSts.setNowPos(new Vector3(_Mainpos.x, _Mainpos.y - NORVIRIX.Fade.Lerp(17f, 0, _t, NORVIRIX.Easing.QuadIn), _Mainpos.z));
                _SubSts.setNowPos(new Vector3(_Subpos.x, _Subpos.y - NORVIRIX.Fade.Lerp(17f, 0, _t, NORVIRIX.Easing.QuadIn), _Subpos.z));
            },
            0.1f, false));
        foreach (Coroutine cr in retwk)
        {
            yield return cr;
        }

        //ジャンプSE
        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        // Both balls get the same offset move, from no offset up to _TokkoAttackJumpHeight. Later
        // steps start the glide from that same height.
        Vector2 _stpos1 = new Vector2(0, 0f);
        Vector2 _edpos1 = new Vector2(0, _TokkoAttackJumpHeight);
        _MainBall.ChgChrIdleOFF();
        _MainBall.SetOffsetMove(_stpos1, _edpos1, 4f);
        _SubBall.ChgChrIdleOFF();
        _SubBall.SetOffsetMove(_stpos1, _edpos1, 4f);

        //影縮小演出
        if (ChkMyClientEnemy(_MainBall.G_ObjIndex))
        {
            G_ChrLife[_MainBall.G_ObjIndex].SetGuageDispOFF();
            G_ChrLife[_SubBall.G_ObjIndex].SetGuageDispOFF();
        }
        // The shadow shrink is started without being awaited. The loop below waits on the balls'
        // CONF_READY state instead.
        StartCoroutine(_MainBall.ShadowScaleOut(0.15f, 0, 0, 0));
        StartCoroutine(_SubBall.ShadowScaleOut(0.15f, 0, 0, 0));
        // Loops until both balls report CONF_READY after their offset move. If either one never
        // reaches that state, the loop does not end.
        while (!(_MainBall.GetConf() == ChrBall.CONF_STS.CONF_READY && _SubBall.GetConf() == ChrBall.CONF_STS.CONF_READY))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The main ball hides its body and the sub hides its whole character.
        // _TokkoAttack_ReturnJump undoes this with the matching ON calls, and it also switches the
        // sub's shadow back on.
        _MainBall.BackFireOFF();
        _MainBall.SetBodyDispOFF();
        _MainBall._DispBossFire(false);
        _SubBall.BackFireOFF();
        _SubBall.SetCharaDispOFF();
        _SubBall._DispBossFire(false);
    }
    /// <summary>
    /// トッコー カメラ移動
    /// </summary>
    private System.Collections.IEnumerator _TokkoAttack_CameraMove()
    {
        // The camera moves vertically only when the target's y is above 85. For example, y 120
        // gives ZoomInFree(0, 120, 0.15), while y 60 leaves the vertical move at 0.
        float _targetY = G_Ring.ChrList[G_SklHitID].nowpos2.y;
        float _camera_move = 0f;
        if (_targetY > 85.0f)
        {
            _camera_move = _targetY;
        }
        RingCamera.ZoomInFree(0f, _camera_move, 0.15f);
        // The 0.20 s wait outlasts the 0.15 s zoom, so the next step starts after the camera has
        // settled.
        yield return this.WaitForFixedSeconds(0.20f);
    }
    /// <summary>
    /// トッコー 整列演出
    /// </summary>
    private GameObject _TokkoAttack_MorphologyChange(ChrBall _MainBall, ChrBall _SubBall)
    {
        // メイン、サブを敵の横に移動させる
        Vector3 _TargetPos = G_Ring.ChrList[G_SklHitID].nowpos;
        // Both characters are placed at the same point, on the opposite side from the target's x
        // sign and at the target's y. With the target at x > 0 and a main sizeH of 40, x becomes
        // -340. Otherwise it becomes 340. Only the main character's size is used.
        bool _check_flag = _TargetPos.x > 0f;
        int _main_id = _MainBall.G_ObjIndex;
        int _sub_id = _SubBall.G_ObjIndex;
        float move_x ;
        if( _check_flag ) { // プラス
            move_x = -300f - G_Ring.ChrList[_main_id].sizeH;
        }
        else
        { // マイナス
            move_x = 300f + G_Ring.ChrList[_main_id].sizeH;
        }
        Vector3 _MainPos = new Vector3(move_x, _TargetPos.y, 0f);
        Vector3 _SubPo = new Vector3(move_x, _TargetPos.y, 0f);
        SetCharaPosi(_main_id, _MainPos);
        SetCharaPosi(_sub_id, _SubPo);
        _MainBall.ChgChrIdleOFF();
        _SubBall.ChgChrIdleOFF();

        // スペシャルチャージ演出
        Vector2 _stpos1 = new Vector2(0f, _TokkoAttackJumpHeight);
        // The angle runs from the main character's position, raised by the jump height, to the
        // target. After adding 90 it is wrapped when it reaches 360 or more; for example, 300 + 90
        // = 390 wraps to 30.
        double _zang = NikuMath.GetPoint2Ang(G_Ring.ChrList[_main_id].nowpos2 + _stpos1, _TargetPos);
        _zang = _zang + 90.00; //画面上の角度になっているので整合性をあわせるため。
        if (_zang >= 360.00)
        {
            _zang %= 360.00;
        }
        return _GetTokkoAttack_SpEffect(_MainBall, _zang, _stpos1);
    }
    /// <summary>
    /// トッコー スペシャルチャージ演出
    /// </summary>
    private GameObject _GetTokkoAttack_SpEffect(ChrBall MyBall, double _zang, Vector2 _offset)
    {
        // The `as` cast gives null when the instantiated object is not a GameObject. That null is
        // returned, and every caller checks for it.
        GameObject _speffect = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_speffect != null)
        {
            // The effect stays inactive while its layer, parent and local transform are set. Any
            // component enabled on activation therefore starts at its final placement under the
            // ball.
            _speffect.SetActive(false);
            NGUITools.SetLayer(_speffect, MyBall.gameObject.layer);
            _speffect.transform.parent = MyBall.transform;
            _speffect.transform.localScale = Vector3.one;
            _speffect.transform.localPosition = new Vector3(_offset.x, _offset.y, 0f);
            _speffect.transform.localRotation = Quaternion.Euler(0, 0, (float)_zang);
            _speffect.SetActive(true);
        }
        return _speffect;
    }
    /// <summary>
    /// トッコー 滑空移動
    /// </summary>
    private System.Collections.IEnumerator _TokkoAttack_GlideMove(ChrBall _MainBall, ChrBall _SubBall, GameObject _spObj)
    {
        Vector3 _targetPos = G_Ring.ChrList[G_SklHitID].nowpos;
        // The effect is mirrored horizontally when the target is on the right. This matches
        // _TokkoAttack_MorphologyChange, which places the pair on the left in that case.
        if( _spObj != null && _targetPos.x > 0f ) {
            _spObj.transform.localScale = new Vector3(-1, 1, 1);
        }
        int _MainId = _MainBall.G_ObjIndex;
        int _SubId = _SubBall.G_ObjIndex;
        Vector3 _stGlideMainPos = G_Ring.ChrList[_MainId].nowpos;
        Vector3 _stGlideSubPos = G_Ring.ChrList[_SubId].nowpos;
        Vector2 _edOffsetPos = new Vector2(0f, _TokkoAttackJumpHeight);
        // Over 0.5 s with QuadIn easing, both balls and their ring positions move from their
        // current spots to the target's position. Their offsets drop from jump height to zero, and
        // the effect's local position follows the same offset curve.
        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                _MainBall.SetPos(NORVIRIX.Fade.Lerp(_stGlideMainPos, _targetPos, t, NORVIRIX.Easing.QuadIn));
                SetCharaPosi(_MainId, NORVIRIX.Fade.Lerp(_stGlideMainPos, _targetPos, t, NORVIRIX.Easing.QuadIn));
                _MainBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_edOffsetPos, Vector2.zero, t, NORVIRIX.Easing.QuadIn));
                _SubBall.SetPos(NORVIRIX.Fade.Lerp(_stGlideSubPos, _targetPos, t, NORVIRIX.Easing.QuadIn));
                SetCharaPosi(_SubId, NORVIRIX.Fade.Lerp(_stGlideSubPos, _targetPos, t, NORVIRIX.Easing.QuadIn));
                _SubBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_edOffsetPos, Vector2.zero, t, NORVIRIX.Easing.QuadIn));
                if (_spObj != null)
                {
                    _spObj.transform.localPosition = NORVIRIX.Fade.Lerp(_edOffsetPos, Vector2.zero, t, NORVIRIX.Easing.QuadIn);
                }
            },
            0.5f, false));
        _MainBall.ChgChrIdleOFF();
        _SubBall.ChgChrIdleOFF();
        // Only the main ball's shadow is scaled back in during the glide.
        StartCoroutine(_MainBall.ShadowScaleIn(0.5f, 0, 0, 0));
        // The fade is already running, so waiting 0.30 s and then yielding cr ends when the 0.5 s
        // glide completes.
        yield return this.WaitForFixedSeconds(0.30f);
        yield return cr;
    }
    /// <summary>
    /// トッコー ダメージ演出
    /// </summary>
    private int _TokkoAttack_Damage(int _rank, ChrStatus _MainSts)
    {

        // The target takes one hit with a weakness check, passing -1 and HIT_COUNT_TYPE.LAST.
        // Splash hits in GetAroundDamage pass false for weakness and 3 instead of -1.
        bool wkweakflag = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, wkweakflag);
        G_ChrBall[G_SklHitID].SetKnockBack();
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, wkweakflag, _MainSts, 1f, 1f);
        int dmg_once_sp = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(G_SklHitID, G_SklUseID, dmg_once_sp);

        // The splash radius is looked up by rank in _TokkoAttackHitArea and falls back to 70 when
        // the rank has no entry.
        float _hit_area = 70f;
        if (_TokkoAttackHitArea.ContainsKey(_rank))
        {
            _hit_area = _TokkoAttackHitArea[_rank];
        }

        // The returned total starts from the target's hit and adds every splash hit to it.
        return this.GetAroundDamage(_hit_area, _MainSts, dmg_once_sp);
    }
    /// <summary>
    /// 中心の周りのダメージ
    /// </summary>
    private int GetAroundDamage(float _hitarea, ChrStatus _MainSts, int dmage_sum)
    {
        // The sweep is centred on the main character, which the glide left at the target's
        // position. The target is skipped because _TokkoAttack_Damage has already hit it. Each
        // character's radius is the base plus 1.5 times its sizeH; for example, 70 + 1.5 × 40 =
        // 130.
        for (int i = 0; i < 20; i++)
        {
            // 攻撃したのと同じキャラであれば、スキップ
            if (i == G_SklHitID)
            {
                continue;
            }
            // 攻撃対象でなければスキップ
            if (!isTargetChr(i))
            {
                continue;
            }
            ChrStatus _targetSts = G_Ring.ChrList[i];
            Vector3 _medpos = _targetSts.nowpos;
            float _area = _hitarea + (G_Ring.ChrList[i].sizeH * 1.5f);
            if (NikuMath.ChkHitPosition(_MainSts.nowpos.x, _MainSts.nowpos.y, _medpos.x, _medpos.y, _area))
            {
                _SetSkillHitEffect(G_SklUseID, i, G_Ring.ChrList[i].nowpos, 0.25f, false, false, _MainSts, 1f, 1f);
                G_ChrBall[i].SetKnockBack();
                int skldmg = (int)GetSkillDmage(i);
                int dmg_once_sp = (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, skldmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(i, G_SklUseID, dmg_once_sp);
                dmage_sum += (int)dmg_once_sp;
            }
        }
        return dmage_sum;
    }
    /// <summary>
    /// トッコー 待機位置に戻る
    /// </summary>
    private System.Collections.IEnumerator _TokkoAttack_ReturnJump(ChrStatus _MainSts, ChrBall _MainBall, Vector2 _startposMain, ChrStatus _SubSts, ChrBall _SubBall, Vector2 _startposSub)
    {
        // Re-shows exactly what _TokkoAttack_Jump hid, using the matching ON call for each ball.
        _MainBall.SetBodyDispON();
        _MainBall._DispBossFire(true);
        _SubBall.SetCharaDispON();
        _SubBall.SetShadowON();
        _SubBall._DispBossFire(true);

        // 中心から飛び出す演出
        Vector2 _MinPos = _MainSts.nowpos2;
        Vector2 _SubPos = _SubSts.nowpos2;
        // The burst effects are placed at the characters' current positions, where the attack
        // landed, before the jumps back to the saved start positions begin.
        ParticleEffect.Instance.SetEffect(_MinPos.x, _MinPos.y, _MainBall.BallWidget, ParticleEffect.EFCNO.FIREBOMBCHARA, true, 0.8f, _MainBall.gameObject);
        ParticleEffect.Instance.SetEffect(_SubPos.x, _SubPos.y, _SubBall.BallWidget, ParticleEffect.EFCNO.FIREBOMBCHARA, true, 0.8f, _SubBall.gameObject);
        _MainBall.SetCommonJumpTurn(_MinPos, _startposMain, 200f, PHANTOM_FALL_SCALE, 0f, 0f, 2);
        _SubBall.SetCommonJumpTurn(_SubPos, _startposSub, 200f, PHANTOM_FALL_SCALE, 0f, 0f, 2);
        RingCamera.ZoomOUT(0.25f);
        // Ends only when both jump-turns report CONF_READY. _PhaseSP_TokkoAttack yields this
        // coroutine before its cleanup.
        while (!(_MainBall.GetConf() == ChrBall.CONF_STS.CONF_READY && _SubBall.GetConf() == ChrBall.CONF_STS.CONF_READY))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        _MainBall.ChgChrIdleOFF();
        _SubBall.ChgChrIdleOFF();
    }
    #endregion

    /// <summary>
    /// ニューレッドレインテール用のコルーチンを呼ぶ
    /// </summary>
    public void PhaseNewRainTailStart()
    {
        _PhaseNewRainTailStart();
    }
    /// <summary>
    /// バトル演出用 矢印表示
    /// </summary>
    public void NewRedRainTailArrowSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }
    /// <summary>
    /// ニューレッドレインテール用コルーチン
    /// </summary>
    private void _PhaseNewRainTailStart()
    {
        // G_SklUseID is overwritten with the phase character before StartSP and any lookups. Later
        // steps that use G_Ring.G_PhaseID and G_SklUseID therefore refer to the same character.
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
        // The phase is set to SKLEXECWAIT before the coroutine starts. The coroutine waits one
        // fixed update before it runs any steps.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_NewRainTail());
    }
    public System.Collections.IEnumerator _PhaseSP_NewRainTail()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // IsMain() decides the roles the same way as in the awl preparation: the skill user leads
        // when it is true, and the tag partner leads otherwise.
        var isMain = G_SkillType2.IsMain();
        int MainID = isMain ? G_SklUseID : G_TagRunID;
        int TagID = isMain ? G_TagRunID : G_SklUseID;

        // mainStartpos is handed to _RainTailExit for the trip home, and tagStartpos to
        // _RainTailAttackHit.
        Vector2 mainStartpos = G_Ring.ChrList[MainID].nowpos2;
        Vector2 tagStartpos = G_Ring.ChrList[TagID].nowpos2;

        //依るの基礎部分の設定
        _RainTailStartup();
        //爆発エフェクトの設定
        GameObject bombobj = SetupBombEffect();
        //飛行中に掴む火エフェクト用
        GameObject fireobj = null;
        //タゲの元に飛ぶ
        yield return StartCoroutine(_RainTailAttackJump(MainID, TagID, ret => fireobj = ret));

        //カットイン演出
        yield return StartCoroutine(StartToEndCutinCo());

        //タゲに憑依
        yield return StartCoroutine(_RainTailAttackHit(MainID, TagID, fireobj, tagStartpos));
        //ダメージ処理
        int alldmg = 0;
        yield return StartCoroutine(_NewRainTailDamage(MainID, bombobj, ret => { alldmg = ret; }));
        //元の定位置に戻る
        yield return StartCoroutine(_RainTailExit(MainID, mainStartpos, alldmg));
    }
    /// <summary>
    /// 爆発エフェクトの初期設定
    /// </summary>
    private GameObject SetupBombEffect()
    {
        // The effect is created at the target's position. The scale follows the rank clamped to
        // 1–4, as 1 + 0.1 × (rank − 1): rank 1 gives 1.0 and rank 4 gives 1.3, and rank 0 clamps
        // to 1.0. It stays inactive until _NewRainTailDamage turns it on.
        GameObject returnobj = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, G_ChrBall[G_SklHitID].BallWidget, ParticleEffect.EFCNO.CNT);
        if (returnobj != null)
        {
            var RankNum = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank2(this.G_SklUseID), 1, 4);
            var size = 1f + (0.1f * (RankNum - 1));
            returnobj.transform.localScale = new Vector3(size, size, 1f);
            returnobj.SetActive(false);
        }
        return returnobj;
    }
    /// <summary>
    /// ニューレッドレインテールのダメージ処理
    /// </summary>
    private System.Collections.IEnumerator _NewRainTailDamage(int _MainID, GameObject _BombObj, Action<int> callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int dmg_once = 0;
        int dmg_sum = 0;
        //オノマト
        _StartSkillOnomatopoeia(G_SklUseID, 30f, 50f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);  // ヒット

        int skillrank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank2(this.G_SklUseID), 1, 4);

        //爆発演出
        if (_BombObj != null)
        {
            _BombObj.SetActive(true);
        }


        List<int> hitList = new List<int>();
        ChrStatus MySts = G_Ring.ChrList[_MainID];
        // The radius is looked up by rank in _circlea_hit_area and falls back to 70. The rank is
        // clamped to 1–4 before the lookup.
        float _hitarea = 70f;
        if (_circlea_hit_area.ContainsKey(skillrank))
        {
            _hitarea = _circlea_hit_area[skillrank];
        }
        // The sweep is centred on the main character and skips only that character, so the target
        // is hit only when it lies inside its own radius. Each radius is the base plus 1.5 times
        // that character's sizeH.
        for (int id = 0; id < 20; id++)
        {
            if (id == _MainID)
            {
                continue;
            }
            if (!isTargetChr(id))
            {
                continue;
            }
            Vector3 medpos = G_Ring.ChrList[id].nowpos;
            float _area = _hitarea + (G_Ring.ChrList[id].sizeH * 1.5f);
            if (NikuMath.ChkHitPosition(MySts.nowpos.x, MySts.nowpos.y, G_Ring.ChrList[id].nowpos.x, G_Ring.ChrList[id].nowpos.y, _area))
            {
                // Weakness and the hit effect use G_Ring.G_PhaseID as the attacker, while damage
                // is credited to G_SklUseID. _PhaseNewRainTailStart sets these two to the same
                // value.
                bool tmpweak = ChkHitWeak(id, G_Ring.G_PhaseID, -1, true);
                var skldmg = GetSkillDamageWeakCheck(id, tmpweak);
                _SetSkillHitEffect(G_Ring.G_PhaseID, id, medpos, 0.2f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID], 1f, 1f);
                G_ChrBall[id].SetKnockBack();
                // The skill target takes the hit with -1 and every other character in range with
                // 3. Both use HIT_COUNT_TYPE.LAST.
                if (id == G_SklHitID)
                {
                    dmg_once = (int)ACTUAL_SP_UpdateDmage(id, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                }
                else {
                    dmg_once = (int)ACTUAL_SP_UpdateDmage(id, G_SklUseID, skldmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST); //ダメージ表示
                }
                SetHitDmagePos(id, G_SklUseID, dmg_once);
                dmg_sum += dmg_once;
                // Each character that is hit is switched to its damage pattern and put back into
                // idle.
                SetCharaPat(id, NIKU_ENUMS.DISPPAT.DMAGE);
                G_ChrBall[id].ChgChrIdleON();
                hitList.Add(id);
            }

        }
        // Reports the sum of all hits, which is 0 when no target is in range.
        callback.Invoke(dmg_sum);
    }


    #region アトーンメントアウルプロパティ

    /// <summary>
    /// アトーンメントアウルをフェーズ上で列配するメソッドを開始
    /// </summary>
    public void PhaseAtonementAwlStart()
    {
        _PhaseAtonementAwlStart();
    }

    /// <summary>
    /// アトーンメントアウルの矢印表示を生成します
    /// </summary>
    /// <param name="_firstFlag">初回呼び出しか否かを指定します</param>
    public void AtonementAwlArrowSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    #endregion

    #region アトーンメントアウルメソッド

    /// <summary>
    /// フェーズ上でアトーンメントアウルを列配するコルーチンを呼び出します
    /// </summary>
    private void _PhaseAtonementAwlStart()
    {
        // The phase is set to SKLEXECWAIT before the coroutine starts, as in
        // _PhaseNewRainTailStart.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_AtonementAwl());
    }

    /// <summary>
    /// アトーンメントアウルを列配するコルーチン
    /// </summary>
    private IEnumerator _PhaseSP_AtonementAwl ()
    {
        // メソッド開始を1フレーム遅延
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // メソッド引数を生成
        AtonementAwlExecutionData execData = new AtonementAwlExecutionData();

        // アトーンメントアウルの列配準備
        _AtonementAwl_Preparation(execData);

        // 主体者キャラクターの表示情報を調整
        yield return StartCoroutine(_AtonementAwl_AdjustDisplay(execData));

        // 画面中央にバトル盤を移動
        RingCamera.ZoomINCHR(execData.subUseId, execData.mainUseId, 0.25f);

        // 主体者キャラクターをサブキャラクターの上に浮かせる
        yield return StartCoroutine(_AtonementAwl_JumpToPartner(execData));

        // 主体者キャラクターをサブキャラクターとスライド同化させる
        yield return StartCoroutine(_AtonementAwl_SinkToPartner(execData));

        // カットイン演出を表示
        // この演出の表示中はスロー再生になるため、
        // 必ず他のトゥイーン演出を終えた後にする
        yield return StartCoroutine(StartToEndCutinCo());

        // 主体者キャラクターを回転させる
        // カメラを受け手キャラに向ける
        _AtonementAwl_StartSpin(execData);
        // The camera is shifted toward the receiver during the 0.2 s spin wait that comes before
        // the launch.
        RingCamera.ShiftInToChr(execData.receiverId, execData.mainUseId, 0.4f);
        yield return this.WaitForFixedSeconds(0.2f);

        // 主体者キャラクターが受け手キャラクターに発射される
        yield return StartCoroutine(_AtonementAwl_Launch(execData));

        // 受け手キャラクターの位置で爆発エフェクトを再生
        // 主体者キャラクターの回転を停止
        _AtonementAwl_StartExplosion(execData);
        _AtonementAwl_StopSpin(execData);
        yield return this.WaitForFixedSeconds(0.4f);

        // 受け手キャラクターにダメージ量を適用
        _AtonementAwl_ApplyDamage(execData);
        yield return this.WaitForFixedSeconds(0.2f);

        // 主体者キャラクターを初期位置へ戻す
        StartCoroutine(_AtonementAwl_ReturnToPosition(execData));

        // カメラを初期位置へ戻す
        RingCamera.ZoomOUT(0.25f);

        // 経過アナライズ
        yield return StartCoroutine(spMobAnaStart(execData.totalDamage));

        // 数秒間待機したのち
        // 変更したキャラクター表示情報を元に戻す
        // 主体キャラクターのスキルエフェクトをクリア
        yield return StartCoroutine(_AtonementAwl_AdjustDisplay(execData, true));
        _AtonementAwl_CleanUp(execData);

        // スキル列配演出終了
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// アトーンメントアウルで扱う各種数値を設定する
    /// バトルフェーズ背面に表示される主体用スキルエフェクトと、
    /// 爆発用エフェクトを生成します
    /// </summary>
    private void _AtonementAwl_Preparation (AtonementAwlExecutionData execData)
    {
        // バトル盤フェーズのキャラクター インデックスを、主体者キャラクター インデックスに設定
        execData.initiatorId = G_Ring.G_PhaseID;
        // The initiator is the board's phase character, stored separately from the main and sub
        // roles chosen below.
        execData.initiatorStatus = G_Ring.ChrList[execData.initiatorId];

        // バトル盤フェーズのキャラクターを加味せずに、
        // メインキャラスキル、またはタグチェンジキャラクター スキルを、主体キャラクターに設定
        // 主体キャラクターが従来するキャラクターをサブキャラに設定
        execData.mainUseId = G_SkillType2.IsMain() ? G_SklUseID : G_TagRunID;
        execData.subUseId = G_SkillType2.IsMain() ? G_TagRunID : G_SklUseID;

        // フォーカスステータスから各ステータスを決定
        // 受け手をフォーカスキャラに、主体者をメイン用使用キャラに、サブ主体者をサブ用使用キャラに設定
        execData.receiverId = G_SklHitID;
        execData.receiverStatus = G_Ring.ChrList[execData.receiverId];
        execData.mainUseStatus = G_Ring.ChrList[execData.mainUseId];
        // The starting positions are kept so the return step can bring the characters back to
        // them.
        execData.mainUseStartingPosition = execData.mainUseStatus.nowpos2;
        execData.subUseStatus = G_Ring.ChrList[execData.subUseId];
        execData.subUseStartingPosition = execData.subUseStatus.nowpos2;

        // 主体キャラのスキルランクに基づき、爆発エフェクトの小さい ランク0～3を、大きいランク1～4に上昇
        execData.skillRank = StageDataManager.Instance.GetCharaSkillRank2(execData.mainUseId);
        execData.skillRank = Mathf.Clamp(execData.skillRank, 1, 4);

        // スキル演出の演出中は、主体者が従来側の様子を隠すために挟まれるので、
        // 各コンポーネントのワールド親を、主体者キャラクター、
        // ローカル親を主体者から見て従来側にあたるキャラクターに設定
        _AtonementAwl_PrepareSkillAnimation(execData);

        // 爆発演出の拡大率を、ランクに小 対応する値でリサイズする
        _AtonementAwl_PrepareExplosion(execData);

        // SP封印、主体キャラクターをタゲイン前の状態に設定
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
        SetCharaPat(execData.mainUseId, NIKU_ENUMS.DISPPAT.WAIT);
        execData.mainUseStatus.chrBall.SetOffsetRotZ(0f);
        execData.subUseStatus.chrBall.SetOffsetRotZ(0f);

        // 主体キャラクターのチャージ演出を非表示
        _DispSpChrEffectJump(false, new[] { execData.mainUseId });
        _DispSpChrEffectDefaultChrId(false, new[] { execData.subUseId });

        // ゲージ不受けキャラクターの場合は
        // (一時的に流用しているので、平常は他キャラクター)表示用拡張ステータスのキャラクターの
        // ゲージを非表示に
        if (ChkMyClientEnemy(execData.mainUseId))
        {
            execData.mainUseStatus.chrLife.SetGuageDispOFF();
            execData.subUseStatus.chrLife.SetGuageDispOFF();
        }

        // 主体キャラクターの、自走停止のフラグを逆にする
        execData.mainUseStatus.chrBall.ChgChrIdleOFF();
        execData.subUseStatus.chrBall.ChgChrIdleOFF();

        // サブキャラクターをフォーカスキャラクターへ向く
        SetCharaPat(execData.subUseId, NIKU_ENUMS.DISPPAT.WAIT);

        // Clears the move speed of every ring slot from 0 to 19, which assumes ChrList holds at
        // least 20 entries.
        for (int i = 0; i < 20; i++)
        {
            G_Ring.ChrList[i].setMoveSpd(0);
        }
    }

    /// <summary>
    /// 主体用エフェクトを複製し、属性を上書き、非表示状態に設定
    /// スキルエフェクトで指定されたアニメーション再生コンポーネントを、
    /// アニメーションを再生開始させずに有効化
    /// </summary>
    private void _AtonementAwl_PrepareSkillAnimation(AtonementAwlExecutionData execData)
    {
        // エフェクト生成
        GameObject loadedEffect = GetSkillEffect();
        // When no prefab is found or the instantiated object is not a GameObject, this returns
        // early and leaves skillObject and skillAnimation unset.
        if (loadedEffect == null)
        {
            return;
        }

        execData.skillObject = Instantiate(loadedEffect, Vector2.zero,
            Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (execData.skillObject == null)
        {
            return;
        }

        // 属性上書き
        NGUITools.SetLayer(execData.skillObject, execData.mainUseStatus.chrBall.gameObject.layer);
        // The effect is attached to the main ball's G_TransChrBase, so it moves with that
        // character during the spin and launch.
        execData.skillObject.transform.parent = execData.mainUseStatus.chrBall.G_TransChrBase;
        execData.skillObject.transform.Identify();

        // アニメーションコンポーネントを取得
        execData.skillAnimation = execData.skillObject.GetComponent<FrameByFrameAnimation>();

        // 非表示設定
        execData.skillObject.SetActive(false);
    }

    /// <summary>
    /// 爆発用のエフェクト演出を生成、属性を上書き、非表示状態に設定
    /// </summary>
    private void _AtonementAwl_PrepareExplosion(AtonementAwlExecutionData execData)
    {
        execData.explosionObject =
            Instantiate(_GetSpOtherEffectPrefab("Explosion", "1"), Vector3.zero,
                Quaternion.LookRotation(Vector3.forward)) as GameObject;

        if (execData.explosionObject != null)
        {
            //終了後主体とするキャラの上に乗る
            NGUITools.SetLayer(execData.explosionObject, execData.mainUseStatus.chrBall.gameObject.layer);
            execData.explosionObject.transform.parent = execData.mainUseStatus.chrBall.transform;
            execData.explosionObject.transform.Identify();

            // The explosion prefab must have a child named base, because its gameObject is read
            // with no null check. That child's scale comes from RankToExplosionScale at the
            // clamped rank.
            GameObject obj = execData.explosionObject.transform.FindChild("base").gameObject;
            obj.transform.localScale = Vector3.one * AtonementAwlExecutionData.RankToExplosionScale[execData.skillRank];

            // 非表示設定
            execData.explosionObject.SetActive(false);
        }
    }

    /// <summary>
    /// 主体キャラのステータスが背面に描かれるように変更、表示
    /// </summary>
    private IEnumerator _AtonementAwl_AdjustDisplay(AtonementAwlExecutionData execData, bool isCleanUp = false)
    {
        // For setup, SortFlag is switched off and the method waits for the end of the frame before
        // setting fixed priorities: 852 for the sub and 856 for the main character.
        if (!isCleanUp)
        {
            SortFlag = false;
            yield return YieldInstructionCache.WaitForEndOfFrame;
            execData.subUseStatus.chrBall.SetPriority(852);
            execData.mainUseStatus.chrBall.SetPriority(856);
        }
        else
        {
            // For cleanup, SortFlag is switched back on and a single-bit mask, bit 27, is cleared
            // from both characters' status flags.
            SortFlag = true;
            execData.mainUseStatus.clrStatusFlag(134217728ul);
            execData.subUseStatus.clrStatusFlag(134217728ul);
        }

        // Both branches end by waiting one fixed update, so callers resume on the next physics
        // step.
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    #endregion
}
