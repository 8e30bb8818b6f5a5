/*
 * Runs the timed animation and damage steps of several battle skills as Unity coroutines on
 * SeqBattle. Each step finds the attacker and the target through the shared indices G_SklUseID and
 * G_SklHitID. These indices select the ChrBall view in G_ChrBall and the ChrStatus in
 * G_Ring.ChrList. A skill's main coroutine runs its step coroutines one after another with yield
 * return StartCoroutine, so each step starts from the positions the previous one left, and the
 * sequence ends by setting the phase status to TURNEND. The magnet helpers work on a
 * MagnetPowerInfo instead, and its IsPlayingOnomatopeia flag connects the start and the stop of a
 * repeating sound-word loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region phaseSkill_MagnetPower
    /// <summary>
    /// Plays the hit of a magnet skill: a sound, a hit effect at the receiver, then after 0.1 s a
    /// damage number from SkillHitDamage. The cast to int drops any fraction. Next, every
    /// character's move speed is set to 0, the effect object is destroyed and its reference
    /// cleared, and a final 0.1 s wait runs before the caller continues.
    /// </summary>
    private IEnumerator _MagnetPowerDamageMotion(MagnetPowerInfo _execInfo)
    {
        // The receiver's life gauge is switched on only when isMyClientEnemy is true. Otherwise
        // its visibility stays as it was.
        if (_execInfo.rcvStatus.isMyClientEnemy == true)
        {
            _execInfo.rcvStatus.chrLife.SetGuageDispON();
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        _SetSkillHitEffect(
            G_SklUseID, G_SklHitID,
            _execInfo.rcvStatus.nowpos,
            0.25f, false,
            false, _execInfo.atkStatus);

        yield return this.WaitForFixedSeconds(0.1f);

        // The damage number uses the shared G_SklHitID and G_SklUseID, while the hit effect above
        // takes its position from the receiver in _execInfo.
        SetHitDmagePos(
            G_SklHitID, G_SklUseID, (int)_execInfo.SkillHitDamage,
            false, false, true);

        // Stops movement for every character in the ring, not only the two in the skill.
        G_Ring.ChrList.ForEach(aChrStatus =>
        {
            aChrStatus.setMoveSpd(0);
        });

        // Unity's bool test on a GameObject is false for null and for destroyed objects, so this
        // block is skipped when no effect is present. The field is then cleared, so a later call
        // finds nothing to destroy.
        if (_execInfo.effectObj)
        {
            GameObject.Destroy(_execInfo.effectObj);
            _execInfo.effectObj = null;
        }
        yield return this.WaitForFixedSeconds(0.1f);
    }
    /// <summary>
    /// Puts the characters back to idle after a magnet skill. The jump cut-in for G_SklHitID, the
    /// receiver's rotation reset and its idle state happen only while isEnemyAlive is true. The
    /// attacker always returns to idle and the camera zooms out over 0.25 s.
    /// </summary>
    private void _MagnetPowerRestore(MagnetPowerInfo _execInfo)
    {
        if (_execInfo.rcvStatus.isEnemyAlive == true)
        {
            _DispSpChrEffectJump(true, G_SklHitID);
            _execInfo.rcvBall.SetOffsetRotZ(0);
            _execInfo.rcvBall.ChgChrIdleON();
        }

        _execInfo.atkBall.ChgChrIdleON();
        RingCamera.ZoomOUT(0.25f);
    }
    /// <summary>
    /// Places a sound word every 0.5 s until _StopMagnetPowerOnomatopeia clears
    /// IsPlayingOnomatopeia. The flag is set to true here, so a stop made before this coroutine
    /// starts is overwritten. A stop made during a wait ends the loop at the next check, without
    /// placing another word.
    /// </summary>
    private IEnumerator _StartMagnetPowerOnomatopeia(MagnetPowerInfo _execInfo)
    {
        _execInfo.IsPlayingOnomatopeia = true;

        while (_execInfo.IsPlayingOnomatopeia == true)
        {
            // Takes 30% of the vector from attacker to receiver. For example, an attacker at (0,0)
            // and a receiver at (200,100) give (60,30) before the jitter.
            Vector3 pos = (_execInfo.rcvStatus.nowpos - _execInfo.atkStatus.nowpos) * 0.3f;
            // Adds random jitter: x between JRS_RCVSTAND_X and 100, and y from the int overload of
            // Random.Range, so y is a whole number from -20 up to 79.
            pos += new Vector3(UnityEngine.Random.Range(JRS_RCVSTAND_X, 100f), UnityEngine.Random.Range(-20, 80));

            _StartSkillOnomatopoeia(
                G_SklUseID, pos.x, pos.y, false);

            yield return this.WaitForFixedSeconds(0.5f);
        }
    }
    /// <summary>
    /// Only clears the flag; the loop above notices it at its next check.
    /// </summary>
    private void _StopMagnetPowerOnomatopeia(MagnetPowerInfo _execInfo)
    {
        _execInfo.IsPlayingOnomatopeia = false;
    }
    #endregion

    #region phaseSkill_AshuraKagyokuDan
    /// <summary>
    /// アシュラ演技弾
    /// </summary>
    public void PhaseAshuraKagyokuDanStart()
    {
        _PhaseAshuraKagyokuDanStart();
    }

    /// <summary>
    /// skillで決定画面での矢印の初期化
    /// </summary>
    /// <param name="_firstFlag"></param>
    public void AshuraKagyokuDanSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// アシュラ演拳弾スタート処理
    /// </summary>
    private void _PhaseAshuraKagyokuDanStart()
    {
        // The user is the character whose phase it is. G_SklHitID is not set here, so it must
        // already point at the target before the coroutine reads it.
        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);

        // Marks the phase as waiting on the skill; the coroutine sets TURNEND when the whole
        // sequence is done.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        // Started without waiting, so this method returns at once while the animation runs over
        // later frames.
        StartCoroutine(_PhaseSP_AshuraKagyokuDan());
    }

    /// <summary>
    /// アシュラ演拳弾
    /// </summary>
    /// <returns></returns>
    private IEnumerator _PhaseSP_AshuraKagyokuDan()
    {
        // Yields one fixed update, so the lookups below read state from the next physics step.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        // The skill rank sets the effect scale in _impulse_AshuraKagyokuDan and picks the hit
        // radius in _damage_AshuraKagyokuDan.
        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        // This effect object lives for the whole skill. _impulse_AshuraKagyokuDan places and shows
        // it, _cleanup_AshuraKagyokuDan destroys it, and both skip it when it is null.
        GameObject _sp_effect = ParticleEffect.Instance.SetOhertEffect(GetSkillEffect());

        #region preparation
        _preparation_AshuraKagyokuDan();
        #endregion

        #region sideRope_Jump
        // Filled in by the callback at the end of the side-rope jump, then handed to the reset
        // jump so the turn back starts from the same angle.
        float _zang = 0f;
        yield return StartCoroutine(
            _sideRopeJump_AshuraKagyokuDan(MyBall, MySts, EnSts, (float _result) => { _zang = _result; })
        );
        #endregion

        #region shot
        yield return StartCoroutine(
            _shot_AshuraKagyokuDan(MyBall, MySts, EnSts)
        );
        #endregion

        #region knock back

        // Display update and hit sound happen in the frame the dash reaches the target.
        charaDispUpdate();

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        _StartSkillOnomatopoeia(
            G_SklUseID, 30, 50, false);

        // The knock-back runs in parallel. Its handle is kept so the impulse effect and the screen
        // bound start in the same frame, and the handle is awaited afterwards.
        var cr = StartCoroutine(
            _knockBack_AshuraKagyokuDan(EnBall, EnSts)
        );


        #endregion

        #region Impulse
        _impulse_AshuraKagyokuDan(_rank, _sp_effect);

        G_BoundEffect.SetBoundEx(40, 0.3f, false, 15, false);
        // Waits for the knock-back to finish before damage is applied.
        yield return cr;

        yield return this.WaitForFixedSeconds(0.1f);

        #endregion

        #region damage

        // The total from the surround damage is kept until after the reset jump, when
        // spMobAnaStart shows it.
        int dmage_sum = _damage_AshuraKagyokuDan(_rank, MySts);

        #endregion

        #region resetJump
        // A 0.25 s pause after the damage before the user jumps back.
        yield return this.WaitForFixedSeconds(0.25f);

        yield return StartCoroutine(
            _resetJump_AshuraKagyokuDan(MyBall, MySts, _zang)
        );
        #endregion

        //ジャンプ終了後にダメージとスキル名称ボイス
        yield return StartCoroutine(
            spMobAnaStart(dmage_sum)
        );

        #region enemy_reset

        // The target is walked back inside the ring only if it is still alive after the damage.
        if (isChrAlive(G_SklHitID))
        {
            yield return StartCoroutine(
                _enemy_reset_AshuraKagyokuDan(EnBall, EnSts)
            );
        }
        #endregion

        #region cleanup

        _cleanup_AshuraKagyokuDan(_sp_effect);
        #endregion

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 事前処理
    /// </summary>
    private void _preparation_AshuraKagyokuDan()
    {
        // Hides the user's life gauge during the move only when ChkMyClientEnemy is true for the
        // user. _cleanup_AshuraKagyokuDan shows it again under the same check.
        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }

        // Hides the face cut-in; the cleanup passes true to bring it back.
        _disp_AshuraKagyokuDan_SpChrEffect(false);

        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
    }

    /// <summary>
    /// アシュラ演拳弾SP顔カットインの描画
    /// </summary>
    /// <param name="_flag"></param>
    private void _disp_AshuraKagyokuDan_SpChrEffect(bool _flag)
    {
        _DispSpChrEffectDefault(_flag);
    }

    #region _sideRopeJump_AshuraKagyokuDan
    /// <summary>
    /// Jumps the user to the rope on the side away from the target, pushes into that rope, and
    /// reports the turn angle. The sign of the target's x decides the side. When x &gt; 0, it picks
    /// the LT rope, a landing point of (-300, 85) and a push of -15. When x is 0 or less, it picks
    /// RT, (300, 85) and +15. The callback gets the angle only at the very end, after every wait.
    /// </summary>
    private IEnumerator _sideRopeJump_AshuraKagyokuDan(ChrBall MyBall, ChrStatus MySts, ChrStatus EnSts, Action<float> _callback)
    {
        Vector3 _targetPos = EnSts.nowpos;

        Singleton<SoundManagerUI>.Instance.PlaySE(
            SeId.SE_58);

        #region jump_right
        Vector2 _stPos = MySts.nowpos2;
        NIKU_ENUMS.NIKUDIR _ropeSide;
        float _sink;
        Vector2 _edPos;

        if (_targetPos.x > 0)
        {
            //敵が右
            _ropeSide = NIKU_ENUMS.NIKUDIR.LT;
            _sink = -15;
            _edPos = new Vector2(-300, 85f);
        }
        else
        {
            //敵が左
            _ropeSide = NIKU_ENUMS.NIKUDIR.RT;
            _sink = 15;
            _edPos = new Vector2(300, 85f);
        }

        //敵座標とジャンプ先座標の方向角度を取得
        //回転完了-360度で回転停止する為
        //度数法の角度値+270度すれば良い
        float _zang = (float)NikuMath.GetPoint2Ang(_edPos, _targetPos);
        // Adds 270 degrees to the direction from the landing point to the target.
        _zang = _zang + 270f;
        // Reduces the angle modulo SD_ROT_RETURNJUMP only when it has reached that value; smaller
        // angles pass unchanged.
        if (SD_ROT_RETURNJUMP <= _zang)
        {
            _zang %= SD_ROT_RETURNJUMP;
        }

        // The last two arguments run from 0 to _zang here and from _zang back to 0 in the reset
        // jump. The other numbers are passed as given.
        MyBall.SetCommonJumpTurn(_stPos, _edPos, 60, 4, 0, _zang);

        // Polls each fixed update until the ball reports CONF_READY, which is when the jump is
        // taken as finished.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        MyBall.ChgChrIdleOFF();

        // Stretches the rope on the chosen side as the user lands against it.
        RingRope.Instance.StretchRopeAnime(_ropeSide, 0.2f);

        Singleton<SoundManagerUI>.Instance.PlaySE(
            SeId.SE_39);

        yield return this.WaitForFixedSeconds(0.2f);
        #endregion

        #region move
        // The landing point becomes the start, and the end moves _sink along x, deeper into the
        // rope. For example, (-300,85) goes to (-315,85).
        _stPos = _edPos;
        _edPos = new Vector2(_stPos.x + _sink, _stPos.y);

        // FloatFade calls the lambda with progress _t over 0.25 s. The ball and the character
        // position are both set at each step, so the two stay matched.
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetPos(NORVIRIX.Fade.Lerp(_stPos, _edPos, _t));
                SetCharaPosi(MyBall.G_ObjIndex, NORVIRIX.Fade.Lerp(_stPos, _edPos, _t));
            }, 0.25f, false)
        );

        #endregion
        MyBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.4f);

        // The angle reaches the caller only after the push and the 0.4 s wait.
        _callback(_zang);
    }
    #endregion
    /// <summary>
    /// Dashes the user in 0.15 s to a point sizeH short of the target's centre, on the side facing
    /// x = 0. A target at x = 200 with sizeH 40 gives x = 160; at x = -200 it gives -160; at x = 0
    /// it gives +40. Only x is offset.
    /// </summary>
    private IEnumerator _shot_AshuraKagyokuDan(ChrBall MyBall, ChrStatus MySts, ChrStatus EnSts)
    {
        Vector2 _stPos = MySts.nowpos2;
        Vector2 _edpos = EnSts.nowpos2;

        // Uses the same side test as the rope jump, so the rope shot matches the rope the user
        // pushed off.
        if (_edpos.x > 0)
        {
            RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.LT);
            _edpos.Set(_edpos.x - EnSts.sizeH, _edpos.y);
        }
        else
        {
            RingRope.Instance.ShootStretchRopeAnime(NIKU_ENUMS.NIKUDIR.RT);
            _edpos.Set(_edpos.x + EnSts.sizeH, _edpos.y);
        }

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetPos(NORVIRIX.Fade.Lerp(_stPos, _edpos, _t));
                SetCharaPosi(MyBall.G_ObjIndex, NORVIRIX.Fade.Lerp(_stPos, _edpos, _t));
            }, 0.15f, false)
        );

        MyBall.ChgChrIdleOFF();

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    /// <summary>
    /// Pushes the target 70 units further out along x with a quad-out ease over 0.2 s. For example,
    /// x = 120 becomes 190 and x = -120 becomes -190. At x = 0 the target counts as being on the
    /// left and moves to -70. Only x changes.
    /// </summary>
    private IEnumerator _knockBack_AshuraKagyokuDan(ChrBall EnBall, ChrStatus EnSts)
    {
        EnBall.ChgChrIdleOFF();

        Vector3 _nowPos = EnSts.nowpos;
        Vector3 _edpos = _nowPos;

        if (_nowPos.x > 0)
        {
            _edpos.Set(_edpos.x + 70, _edpos.y, _edpos.z);
        }
        else
        {
            _edpos.Set(_edpos.x - 70, _edpos.y, _edpos.z);
        }

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetPos(NORVIRIX.Fade.Lerp(_nowPos, _edpos, _t, NORVIRIX.Easing.QuadOut));
                SetCharaPosi(EnBall.G_ObjIndex, NORVIRIX.Fade.Lerp(_nowPos, _edpos, _t, NORVIRIX.Easing.QuadOut));
            }, 0.2f, false)
        );
        EnBall.ChgChrIdleOFF();
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    /// <summary>
    /// Scales and places the effect at the user's position, then shows it. The scale is 0.9 plus
    /// rank divided by PB_1ST_JUMP_HEIGHT, computed as a float division. It is used for both x and
    /// y, with z fixed at 1.
    /// </summary>
    private void _impulse_AshuraKagyokuDan(int _rank, GameObject _sp_effect)
    {
        if (_sp_effect != null)
        {
            float _posY = 0.9f + (float)_rank / PB_1ST_JUMP_HEIGHT;
            _sp_effect.transform.localScale = new Vector3(_posY, _posY, 1);
            _sp_effect.transform.localPosition = G_Ring.ChrList[G_SklUseID].nowpos;
            _sp_effect.SetActive(true);
        }
    }
    /// <summary>
    /// Applies the direct hit and the splash around it, and returns the total. The weakness check
    /// feeds both the base damage lookup and the hit effect. The result of ACTUAL_SP_UpdateDmage is
    /// cast to int and shown. GetSpAroundDamage then spreads that damage within the radius for this
    /// rank.
    /// </summary>
    private int _damage_AshuraKagyokuDan(int _rank, ChrStatus _MySts)
    {
        bool _isWeek = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        var _dmage = GetSkillDamageWeakCheck(G_SklHitID, _isWeek);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        _SetSkillHitEffect(
            G_SklUseID, G_SklHitID,
            G_Ring.ChrList[G_SklHitID].nowpos,
            0.25f, false,
            _isWeek, _MySts);

        int _dmagePower = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, _dmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(G_SklHitID, G_SklUseID, _dmagePower, false, false, true);

        float _hitArea = 70f;

        // Ranks missing from _AshuraKagyokuDanHitArea keep the default radius of 70.
        if (_AshuraKagyokuDanHitArea.ContainsKey(_rank))
        {
            _hitArea = _AshuraKagyokuDanHitArea[_rank];
        }

        int dmage_sum = GetSpAroundDamage(_hitArea, _MySts, _dmagePower, 3);
        return dmage_sum;
    }

    /// <summary>
    /// Jumps in place, with start and end both at the current position, while turning from _zang
    /// back to 0. It then waits for CONF_READY and one more fixed update.
    /// </summary>
    private IEnumerator _resetJump_AshuraKagyokuDan(ChrBall MyBall, ChrStatus MySts, float _zang)
    {
        Vector3 _myPos = MySts.nowpos;
        MyBall.SetCommonJumpTurn(
            _myPos, _myPos, 80, 4, _zang, 0);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    /// <summary>
    /// Walks the target back inside the ring. Only x is clamped, so that the body, sizeH to each
    /// side of its centre, stays within -300..300. With sizeH 40, x = 330 becomes 260 and x = -100
    /// is unchanged. The end of the move is detected through G_ConfState here, not GetConf().
    /// </summary>
    private IEnumerator _enemy_reset_AshuraKagyokuDan(ChrBall EnBall, ChrStatus EnSts)
    {
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

        Vector3 startPos = EnSts.nowpos;
        Vector3 endPos = EnSts.nowpos;

        endPos.x = Mathf.Clamp(endPos.x,
                               -300 + EnSts.sizeH,
                               300 - EnSts.sizeH);

        EnBall.SetCommonMove(startPos, endPos, 14);

        while (EnBall.G_ConfState != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        EnBall.ChgChrIdleON();

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
    /// <summary>
    /// Undoes the preparation in this order: shows the gauge under the same check, destroys the
    /// effect, brings the cut-in back, stops every character's movement, and returns the user to
    /// idle.
    /// </summary>
    private void _cleanup_AshuraKagyokuDan(GameObject _sp_effect)
    {
        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispON();
        }

        if (_sp_effect != null)
        {
            GameObject.Destroy(_sp_effect);
        }

        _disp_AshuraKagyokuDan_SpChrEffect(true);

        foreach (ChrStatus ch in G_Ring.ChrList)
        {
            ch.setMoveSpd(0);
        }

        G_ChrBall[G_SklUseID].ChgChrIdleON();
    }
    #endregion

    #region phaseSkill_MakkinriOroshi

    public void PhaseSP_MakkinriOroshi()
    {
        // Returns at once. Neither index nor the phase status is set before the coroutine runs, so
        // G_SklUseID and G_SklHitID must already name the user and the target.
        StartCoroutine(_PhaseSP_MakkinriOroshi());
    }

    private IEnumerator _PhaseSP_MakkinriOroshi()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_SklUseID];

        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];

        #region Preparation impact arrow
        bool tmpweak;
        int skldmg;
        // Weakness and base damage are decided once, before any motion. tmpweak drives the hit
        // effects, and skldmg feeds both the backup damage update and the final damage call.
        tmpweak = _Mankkmri_Preparation(out skldmg);
        #endregion

        #region approach_A
        yield return StartCoroutine(
            _Makkinri_Approach(MySts, EnSts)
        );
        #endregion

        #region stretching_A
        yield return StartCoroutine(
            _Makkinri_Stretching(MySts, EnSts, MyBall, EnBall)
        );
        #endregion

        #region throw_A
        yield return StartCoroutine(
            _Makkinri_Throw(MySts, MyBall, EnBall)
        );
        #endregion

        #region jump_1
        yield return StartCoroutine(
            _Makkinri_Jump(MySts, MyBall)
        );
        #endregion

        #region cutin
        // The cut-in plays while both fighters are raised, before the drop.
        yield return StartCoroutine(
            StartToEndCutinCo()
        );
        #endregion

        #region Drop_E
        yield return StartCoroutine(
            _Makkinri_Drop(MyBall, EnSts, EnBall)
        );
        #endregion

        #region Crush_E
        yield return StartCoroutine(
            _Makkinri_Crush(EnSts, EnBall, tmpweak)
        );
        #endregion

        #region BP update and pos
        int firsthit_dmg = 0;

        // firsthit_dmg receives the target's skill damage from before the backup update.
        int alldmg = _Makkinri_BackUpDamage(EnSts, skldmg, out firsthit_dmg);
        #endregion

        #region Return jump_E
        yield return StartCoroutine(
            _Makkinri_ReturnJump(MyBall, EnSts, EnBall)
        );
        #endregion

        #region Turn_R
        yield return StartCoroutine(
            _Makkinri_TurnRight(MySts, MyBall, EnSts, EnBall)
        );
        #endregion

        #region Drop_E_second
        yield return StartCoroutine(
            _Makkinri_DropSecond(MyBall, EnSts, EnBall, tmpweak)
        );
        #endregion

        // The stun icon is set before the damage is finalised; 2 and 0 are passed as given.
        EnBall.SetBatStatusEffect(
            NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0);

        #region damage

        // alldmg is passed by ref, so the total that later reaches spMobAnaStart can be changed
        // here. The returned flag goes to the final crush step.
        bool _BossLastF = _Makkinri_Damage(
            EnSts,
            (int)skldmg,
            (int)firsthit_dmg,
            ref alldmg);

        #endregion

        #region Crush
        yield return StartCoroutine(
            _Makkinri_Crush_Ruturn(_BossLastF, MyBall, EnBall)
        );
        #endregion

        //ジャンプ終了後にダメージとスキル名称ボイス
        yield return StartCoroutine(
            spMobAnaStart(alldmg));

        // Cleanup runs only after the damage announcement coroutine has finished.
        _Makkinri_Cleanup();

        //Phase End
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// makkinriOroshi_preparation
    /// </summary>
    /// <param name="_skillDmg"></param>
    /// <returns></returns>
    private bool _Mankkmri_Preparation(out int _skillDmg)
    {
        // Decides weakness and base damage, then starts the special mode as 1-vs-1 with the extra
        // flag set to true. The damage leaves through _skillDmg, and the weakness flag is
        // returned.
        bool _isWeek = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        var _dmage = GetSkillDamageWeakCheck(G_SklHitID, _isWeek);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        _skillDmg = _dmage;
        return _isWeek;
    }

    /// <summary>
    /// makkinriOroshi_approach_A
    /// </summary>
    /// <param name="MySts"></param>
    /// <param name="EnSts"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Approach(ChrStatus MySts, ChrStatus EnSts)
    {
        //敵キャラと自キャラの角度取得
        double tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);

        // Both positions are copied once before the fade, so every step measures from the starting
        // points.
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);

        //絶妙な距離まで更に接近する
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                // The gap shrinks from touching, the sum of both sizeH values, to 70% of that. It
                // is measured from the target along the angle found before the fade. For example,
                // sizes 40 and 30 give a gap from 70 down to 49.
                float _stDis = MySts.sizeH + EnSts.sizeH;
                float _edDis = _stDis * 0.7f;
                float _targetDis = NORVIRIX.Fade.Lerp(_stDis, _edDis, _t, NORVIRIX.Easing.Linear);

                Vector2 _targetVector = NikuMath.GetAng2Vect(_targetDis, tmpdir);

                // Only the user's status position moves here, and it keeps the user's own z.
                MySts.setNowPos(
                    new Vector3(enpos.x + _targetVector.x,
                         enpos.y + _targetVector.y, mypos.z));

            }, 0.1f, false));

        yield return this.WaitForFixedSeconds(0.4f);
    }

    /// <summary>
    /// makkinriOroshi_stretching_A
    /// </summary>
    /// <param name="MySts"></param>
    /// <param name="EnSts"></param>
    /// <param name="MyBall"></param>
    /// <param name="EnBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Stretching(ChrStatus MySts, ChrStatus EnSts, ChrBall MyBall, ChrBall EnBall)
    {
        // Both fighters squat together. They shrink to 75% height and sink 17 units over 0.1 s,
        // then rise back, with y on a quad-in ease, to the copied start positions.
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

                MySts.setNowPos(
                    new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0, 17, _t, NORVIRIX.Easing.QuadOut), mypos.z)
                );

                EnBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

                EnSts.setNowPos(
                    new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0, 17, _t, NORVIRIX.Easing.QuadOut), enpos.z)
                );

            }, 0.1f, false));


        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));

                MySts.setNowPos(
                    new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17, 0, _t, NORVIRIX.Easing.QuadIn), mypos.z)
                );

                EnBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));

                EnSts.setNowPos(
                    new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17, 0, _t, NORVIRIX.Easing.QuadIn), enpos.z)
                );

            }, 0.1f, false));
    }

    /// <summary>
    /// makkinriOroshi_throw_A
    /// </summary>
    /// <param name="MySts"></param>
    /// <param name="MyBall"></param>
    /// <param name="EnBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Throw(ChrStatus MySts, ChrBall MyBall, ChrBall EnBall)
    {
        // Lifts the target with an offset move from KMO_FALL_OFFSET_STPOS to
        // KMO_FALL_OFFSET_EDPOS, with 3 as the last argument. Its gauge (under the client check)
        // and its jump cut-in are hidden, and its shadow scales out.
        EnBall.ChgChrIdleOFF();
        EnBall.SetOffsetMove(KMO_FALL_OFFSET_STPOS, KMO_FALL_OFFSET_EDPOS, 3f);

        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
        }

        _DispSpChrEffectJump(false, G_SklHitID);

        StartCoroutine(
            EnBall.ShadowScaleOut(0.15f, 0.0f, 0.0f));

        // The flip to 180 degrees runs alongside the user's hop and the 0.3 s wait. It is awaited
        // last, so this step ends only when both have finished.
        var cr = StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0.0f, 180, _t, NORVIRIX.Easing.Linear));
            }, 0.1f, false));


        MyBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28, 6);

        yield return this.WaitForFixedSeconds(0.3f);

        yield return cr;
    }

    /// <summary>
    /// makkinriOroshi_1度目のJump_A
    /// </summary>
    /// <param name="MySts"></param>
    /// <param name="MyBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Jump(ChrStatus MySts, ChrBall MyBall)
    {
        // Same squat as the stretching step, this time for the user alone, before the jump.
        Vector3 mypos = MySts.nowpos;

        //屈伸
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

                MySts.setNowPos(
                    new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0, 17, _t, NORVIRIX.Easing.QuadOut), mypos.z)
                );
            }, 0.1f, false));

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));

                MySts.setNowPos(
                    new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17, 0, _t, NORVIRIX.Easing.QuadIn), mypos.z)
                );

            }, 0.1f, false));


        Singleton<SoundManagerUI>.Instance.PlaySE(
            SeId.SE_58);

        MyBall.ChgChrIdleOFF();
        // The same offset move as the target's throw, but with 4 as the last argument. The drop
        // later runs it in reverse.
        MyBall.SetOffsetMove(KMO_FALL_OFFSET_STPOS, KMO_FALL_OFFSET_EDPOS, 4f);

        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        _DispSpChrEffectJump(false, G_SklUseID);

        StartCoroutine(
            MyBall.ShadowScaleOut(0.15f, 0.0f, 0.0f));

        // Waits until the user's rise reports CONF_READY.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// makkinriOroshi_Drop_E
    /// </summary>
    /// <param name="MyBall"></param>
    /// <param name="EnSts"></param>
    /// <param name="EnBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Drop(ChrBall MyBall, ChrStatus EnSts, ChrBall EnBall)
    {
        // Reverses the rise for both fighters: offsets go from KMO_FALL_OFFSET_EDPOS back to
        // STPOS, and the shadows scale back in.
        MyBall.SetOffsetMove(KMO_FALL_OFFSET_EDPOS, KMO_FALL_OFFSET_STPOS, 4f);

        StartCoroutine(
            MyBall.ShadowScaleIn(0.1f, 0.0f, 0.0f));

        // Sets the target's rotation to the 180 degrees left by the throw, passing true, before it
        // falls.
        EnBall.SetOffsetRotZ(180, true);
        EnBall.SetOffsetMove(KMO_FALL_OFFSET_EDPOS, KMO_FALL_OFFSET_STPOS, 4f);

        StartCoroutine(
            EnBall.ShadowScaleIn(0.1f, 0.0f, 0.0f));

        // Keeps waiting while either ball is still moving.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
               EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // On landing, these fire in the same frame: screen bound, crack gimmick at the target, hit
        // stop, sound and damage pose.
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);

        GimicManager.Instance.SetGimicPrefab(
            EnSts.nowpos.x, EnSts.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
    }

    /// <summary>
    /// makkinriOroshi_Crush_E
    /// </summary>
    /// <param name="EnSts"></param>
    /// <param name="EnBall"></param>
    /// <param name="tmpweak"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_Crush(ChrStatus EnSts, ChrBall EnBall, bool tmpweak)
    {
        // Squashes the target by the same 75% height and 17 units, and plays the hit effect in the
        // same frame.
        Vector3 enpos = EnSts.nowpos;

        var cr = StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetBodyScale(
                    new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));

                EnSts.setNowPos(
                    new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0, 17, _t, NORVIRIX.Easing.QuadOut), enpos.z)
                );
            }, 0.1f, false));


        _SetSkillHitEffect(
            G_SklUseID, G_SklHitID,
            EnSts.nowpos,
            0.25f, false,
            tmpweak, G_Ring.ChrList[G_SklUseID]);

        yield return cr;
    }

    /// <summary>
    /// makkinriOroshi_BP pos
    /// </summary>
    /// <param name="EnSts"></param>
    /// <param name="skldmg"></param>
    /// <param name="_firsthit_dmg"></param>
    /// <returns></returns>
    private int _Makkinri_BackUpDamage(ChrStatus EnSts, int skldmg, out int _firsthit_dmg)
    {
        // Reads the target's skill damage before BKUP_SP_UpdateDmage runs. The number shown is the
        // new total minus this value, so it shows only what this update added. For example, 120
        // before and 300 after shows 180.
        _firsthit_dmg = EnSts.getSklDmage();

        int alldmg = (int)BKUP_SP_UpdateDmage(
            G_SklHitID, G_SklUseID, skldmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(
            G_SklHitID, G_SklUseID, alldmg - _firsthit_dmg, false, false, true);

        return alldmg;
    }

    /// <summary>
    /// makkinriOroshi_ReturnJump_E
    /// </summary>
    /// <param name="MyBall"></param>
    /// <param name="EnSts"></param>
    /// <param name="EnBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_ReturnJump(ChrBall MyBall, ChrStatus EnSts, ChrBall EnBall)
    {
        // The target first stands back up from the 17-unit sink the crush left, then both fighters
        // rise again with 3 as the last argument.
        Vector3 enpos = EnSts.nowpos;

        yield return this.WaitForFixedSeconds(0.2f);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                EnBall.SetBodyScale(
                new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));

                EnSts.setNowPos(
                    new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17, 0, _t, NORVIRIX.Easing.QuadIn), enpos.z)
                );

            }, 0.1f, false));

        Singleton<SoundManagerUI>.Instance.PlaySE(
            SeId.SE_58);

        MyBall.SetOffsetMove(KMO_FALL_OFFSET_STPOS, KMO_FALL_OFFSET_EDPOS, 3f);
        EnBall.SetOffsetMove(KMO_FALL_OFFSET_STPOS, KMO_FALL_OFFSET_EDPOS, 3f);

        StartCoroutine(
            MyBall.ShadowScaleOut(0.15f, 0.0f, 0.0f));

        StartCoroutine(
            EnBall.ShadowScaleOut(0.15f, 0.0f, 0.0f));

        // Continues only when both rises report CONF_READY.
        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY ||
               EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// makkinriOroshi_TurnRight
    /// </summary>
    /// <param name="MySts"></param>
    /// <param name="MyBall"></param>
    /// <param name="EnSts"></param>
    /// <param name="EnBall"></param>
    /// <returns></returns>
    private IEnumerator _Makkinri_TurnRight(ChrStatus MySts, ChrBall MyBall, ChrStatus EnSts, ChrBall EnBall)
    {
        // Both balls turn from 0 to KMO_TURN_ROT together over 0.1 s. After that, the user's
        // status position is set sizeH above the target's current position.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetOffsetRotZ(
                    NORVIRIX.Fade.Lerp(0, KMO_TURN_ROT, _t, NORVIRIX.Easing.Linear));

                EnBall.SetOffsetRotZ(
                    NORVIRIX.Fade.Lerp(0, KMO_TURN_ROT, _t, NORVIRIX.Easing.Linear));
            }, 0.1f, false));

        MySts.setNowPos(
            EnSts.nowpos + Vector3.up * EnSts.sizeH);
    }

    #endregion
}
