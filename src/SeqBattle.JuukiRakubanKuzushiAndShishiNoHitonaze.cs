/*
 * Runs three special-skill battle sequences as chains of coroutines on SeqBattle. For 十輝烈盤殺し, the
 * main coroutine builds one info object from the current skill user and hit IDs and passes it to
 * every step. Setup creates hidden effect objects. The attacker then circles behind the receiver,
 * both are lifted off screen, a cut-in plays, both drop to ring center, and four out-and-back belt
 * runs strike the receiver. Interim damage is posted along the way, then the final total is read
 * and passed to spMobAnaStart, and Exit cleans up before the phase becomes TURNEND. 獅子の火の手 and the
 * skeleton skill are started by public methods that set SKLEXECWAIT and start their own coroutine;
 * the 獅子の火の手 coroutine sets TURNEND when done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region 十輝烈盤殺し没取固定値.

    /// <summary>
    /// 十輝烈盤殺し SP実行フェーズ.
    /// </summary>
    private System.Collections.IEnumerator JuukiRakubanKuzushiMain()
    {
        // The sequence begins one fixed update after it is started; the info object built next is
        // the only state shared by all later steps, which read and write its balls, statuses and
        // effect objects.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SeqBattle.JuukiRakubanKuzushiInfo sklInfo = new SeqBattle.JuukiRakubanKuzushiInfo(G_SklUseID, G_SklHitID);

        // Setup has to run before any movement step: it fills hitWeak and hitDamage, which the
        // hit-effect and damage calls read, and it creates the effect objects that Lift and
        // RunAttack only switch on and off, each behind a null check.
        this.JuukiRakubanKuzushiSetup(sklInfo);

        yield return this.WaitForFixedSeconds(0.5f);
        // Each step is awaited, so the steps run strictly in turn; the cut-in plays while both
        // characters sit 1000 units above their positions after Lift, and before Fall brings them
        // down.
        yield return StartCoroutine(this.JuukiRakubanKuzushiMoveBack(sklInfo));
        yield return StartCoroutine(this.JuukiRakubanKuzushiLift(sklInfo));
        yield return StartCoroutine(this.StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(this.JuukiRakubanKuzushiFall(sklInfo));

        // Posts an interim damage update with a hit count of 12 right after landing; each of the
        // four RunAttack passes posts another with a count of 2, so five interim updates appear
        // before the final total.
        this.JuukiRakubanKuzushiUpdateDamage(sklInfo, 12);
        yield return StartCoroutine(this.JuukiRakubanKuzushiRunAttack(sklInfo));

        // LastDamage re-shows the receiver's gauge and returns the accumulated damage, which is
        // then handed to spMobAnaStart.
        int allDamage = this.JuukiRakubanKuzushiLastDamage(sklInfo);

        // The attacker's return jump is started without waiting so it overlaps spMobAnaStart and
        // Exit; yielding the saved Coroutine afterwards keeps the turn from ending before that
        // jump is also done.
        UnityEngine.Coroutine tmpStatus = StartCoroutine(this.JuukiRakubanKuzushiAtkReturn(sklInfo));

        yield return StartCoroutine(spMobAnaStart(allDamage));
        yield return StartCoroutine(this.JuukiRakubanKuzushiExit(sklInfo));

        yield return tmpStatus;

        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// 十輝烈盤殺し 初期・固定値取得.
    /// </summary>
    private void JuukiRakubanKuzushiSetup(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // Starts the special in one-versus-one mode before anything is computed or shown.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        // The weakness result has to be known before the damage lookup, since hitDamage is chosen
        // from it and the hit effects reuse the same flag.
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // The skill effect is put on the attacker's layer and under the parent of its head
        // transform, then kept inactive until Lift shows it in place of the hidden attacker
        // sprite.
        GameObject juukiObjectPrefab = GetSkillEffect();
        if (juukiObjectPrefab != null)
        {
            _sklInfo.JuukiObject = UnityEngine.Object.Instantiate(juukiObjectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (_sklInfo.JuukiObject != null)
            {
                NGUITools.SetLayer(_sklInfo.JuukiObject, _sklInfo.atkBall.gameObject.layer);
                _sklInfo.JuukiObject.transform.parent = _sklInfo.atkBall.G_BallHeadTrn.parent;
                _sklInfo.JuukiObject.transform.Identify();

                _sklInfo.JuukiScript = _sklInfo.JuukiObject.GetComponent<JuukiRakubanKuzushi>();
                _sklInfo.JuukiObject.SetActive(false);
            }
        }

        // The "Trackbelt" effect goes under the receiver's head-transform parent, unlike the skill
        // effect, so its scale is corrected below.
        GameObject beltObjectPrefab = _GetSpOtherEffectPrefab("Trackbelt", "1");
        if (beltObjectPrefab != null)
        {
            _sklInfo.BeltObject = UnityEngine.Object.Instantiate(beltObjectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (_sklInfo.BeltObject != null)
            {
                NGUITools.SetLayer(_sklInfo.BeltObject, _sklInfo.rcvBall.gameObject.layer);
                _sklInfo.BeltObject.transform.parent = _sklInfo.rcvBall.G_BallHeadTrn.parent;
                _sklInfo.BeltObject.transform.Identify();

                //親の拡大を打ち消す
                float canlcelAtkScale = (1 / _sklInfo.rcvStatus.chrScale) * _sklInfo.atkStatus.chrScale;
                // Example: receiver chrScale 2.0 and attacker chrScale 1.0 give 0.5, so under a
                // parent scaled by 2 the belt appears at the attacker's scale of 1; Z is left at
                // 1.
                _sklInfo.BeltObject.transform.localScale = new Vector3(canlcelAtkScale, canlcelAtkScale, 1);

                _sklInfo.BeltScript = _sklInfo.BeltObject.GetComponent<JuukiRakubanKuzushiBelt>();
                _sklInfo.BeltObject.SetActive(false);
            }
        }

        // Passes false with both IDs; Exit passes true again for the attacker, and for the
        // receiver only when it is still alive.
        this._DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

        // Idle animation is turned off for both characters for the whole sequence; Exit turns it
        // back on.
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// 十輝烈盤殺し 終了処理.
    /// </summary>
    private System.Collections.IEnumerator JuukiRakubanKuzushiExit(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // Destroys both effect objects and clears every reference; the script fields are cleared
        // even when their object was never created.
        if (_sklInfo.JuukiObject != null)
        {
            UnityEngine.Object.Destroy(_sklInfo.JuukiObject);
            _sklInfo.JuukiObject = null;
        }

        _sklInfo.JuukiScript = null;

        if (_sklInfo.BeltObject != null)
        {
            UnityEngine.Object.Destroy(_sklInfo.BeltObject);
            _sklInfo.BeltObject = null;
        }

        _sklInfo.BeltScript = null;

        this._DispSpChrEffectJump(true, _sklInfo.atkId);

        // Mirrors MoveBack, which hid the attacker's gauge under the same ChkMyClientEnemy check;
        // the receiver's gauge was already restored in LastDamage.
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            G_ChrLife[_sklInfo.atkId].SetGuageDispON();
        }
        // Only a living receiver is set to WAIT and given a jump whose start and end are both its
        // current position; Exit waits for that jump before restoring its effect, while a dead
        // receiver stays as it fell.
        if (isChrAlive(_sklInfo.rcvId))
        {
            SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvStatus.nowpos2, _sklInfo.rcvStatus.nowpos2, 80.0f, 5.0f, 90.0f, 0.0f, 0);
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());

            this._DispSpChrEffectJump(true, _sklInfo.rcvId);
        }

        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        // Zooms the camera back out, then holds half a second before returning to the main
        // coroutine.
        RingCamera.ZoomOUT(0.25f);

        yield return this.WaitForFixedSeconds(0.5f);
        yield break;
    }

    private IEnumerator JuukiRakubanKuzushiMoveBack(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // Swings the attacker around the receiver on an arc whose angle runs from the current
        // bearing to 90 degrees and whose radius runs from the current distance to standWidth.
        Vector2 atkPos = _sklInfo.atkStatus.nowpos;
        Vector2 rcvPos = _sklInfo.rcvStatus.nowpos;

        float rotLen = (rcvPos - atkPos).magnitude;
        float startAng = (float)NikuMath.GetPoint2Ang(rcvPos, atkPos);
        // Duration depends on how far the starting angle is from 90 degrees. Example: startAng 0
        // gives 0.1 * 90 / 180 = 0.05 s, and startAng 90 gives 0, raised to the 1/30 s floor.
        float moveTime = Mathf.Max(0.1f * Mathf.Abs(90.0f - startAng) / 180.0f, 1.0f / 30.0f);

        // The shift by SD_ROT_RETURNJUMP changes only the interpolated angle; moveTime was already
        // computed from the unshifted value.
        if (startAng < KMO_TURN_ROT)
        {
            startAng += SD_ROT_RETURNJUMP;
        }

        // This status flag stays set through the lift and is cleared in Fall once both characters
        // are repositioned.
        _sklInfo.atkStatus.setStatusFlag(0x10000000);

        // Life gauges are hidden only for characters that pass ChkMyClientEnemy.
        if (ChkMyClientEnemy(_sklInfo.atkId))
        {
            _sklInfo.atkStatus.chrLife.SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.chrLife.SetGuageDispOFF();
        }

        // For t from 0 to 1, the attacker sits at the receiver's position plus a polar vector of
        // the lerped length and angle. Example: distance 300 and standWidth 100 give a radius of
        // 200 at t = 0.5.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            float nowang = NORVIRIX.Fade.Lerp(startAng, 90.0f, _t);
            float nowlen = NORVIRIX.Fade.Lerp(rotLen, _sklInfo.standWidth, _t);

            Vector2 nowpos = NikuMath.GetAng2Vect(nowlen, nowang);

            _sklInfo.atkStatus.setNowPos(rcvPos + nowpos, false);
        }, moveTime));
    }

    private IEnumerator JuukiRakubanKuzushiLift(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // The attacker sprite is hidden and the skill effect object shown in its place; Fall
        // reverses both.
        _sklInfo.atkBall.SetCharaDispOFF();

        if (_sklInfo.JuukiObject != null)
        {
            _sklInfo.JuukiObject.SetActive(true);
        }

        RingCamera.ZoomINCHR(_sklInfo.rcvId, _sklInfo.atkId, 0.50f);

        // Two waits give 0.6 s in total before the blade animation starts.
        yield return this.WaitForFixedSeconds(0.5f);
        yield return this.WaitForFixedSeconds(0.1f);

        if (_sklInfo.JuukiScript != null)
        {
            _sklInfo.JuukiScript.PlayBladeAnime();
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_40);

        // The receiver's shadow shrinks over the same 0.375 s as its offset rises from 0 to 1000.
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.375f, 0.0f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector3 moveUp = Vector3.up * NORVIRIX.Fade.Lerp(0.0f, +1000.0f, _t);

            _sklInfo.rcvBall.SetOffsetPos(moveUp);
        }, 0.375f));

        // Blocks until the blade animation reports it has finished; without a script, this wait is
        // skipped.
        if (_sklInfo.JuukiScript != null)
        {
            while (_sklInfo.JuukiScript.IsBladeAnime)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // Each frame subtracts the LerpWave value from the attacker's current nowpos rather than
        // from a fixed start, so the shifts accumulate over the 0.13 s.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector3 moveUp = Vector3.up * NikuMath.LerpWave(0, 16, _t, NikuMath.EASINGWAVE.QuadWave);

            _sklInfo.atkStatus.setNowPos(_sklInfo.atkStatus.nowpos - moveUp, false);
        }, 0.13f));

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);

        // The attacker then leaves upward the same way as the receiver: shadow out and offset 0 to
        // 1000 over 0.375 s.
        StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.375f, 0.0f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector3 moveUp = Vector3.up * NORVIRIX.Fade.Lerp(0.0f, +1000.0f, _t);

            _sklInfo.atkBall.SetOffsetPos(moveUp);
        }, 0.375f));
    }

    private System.Collections.IEnumerator JuukiRakubanKuzushiFall(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // Runs after the cut-in; the 0.25 s zoom-out is awaited before anything reappears.
        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.25f);

        _sklInfo.atkBall.SetCharaDispON();

        if (_sklInfo.JuukiObject != null)
        {
            _sklInfo.JuukiObject.SetActive(false);
        }

        // Both status and ball positions are set: the attacker standWidth above ring center, the
        // receiver at center, while their 1000-unit offsets still hold them out of view.
        _sklInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3 + Vector3.up * _sklInfo.standWidth);
        _sklInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3 + Vector3.up * _sklInfo.standWidth);

        _sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);
        _sklInfo.rcvBall.SetPos(NIKU.RING_CENTER_POS3);

        // Clears the flag that MoveBack set.
        _sklInfo.atkStatus.clrStatusFlag(0x10000000);

        // Attacker in attack pose upright; receiver in damage pose rotated 180 degrees, upside
        // down, under the attacker.
        SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.ATACK);
        _sklInfo.atkBall.SetOffsetRotZ(0);

        SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.SetOffsetRotZ(180);

        StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0.0f));
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0.0f));

        // Both offsets fall from 1000 to 0 over 0.3 s, matching the 0.3 s shadow scale-in started
        // just above.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector3 moveUp = Vector3.up * NORVIRIX.Fade.Lerp(+1000.0f, 0.0f, _t);

            _sklInfo.atkBall.SetOffsetPos(moveUp);
            _sklInfo.rcvBall.SetOffsetPos(moveUp);
        }, 0.3f));

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        // Landing hit effect at the receiver, using the weakness flag from Setup.
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        // The screen bound is made endless here; RunAttack later lowers it with SetBoundValue and
        // ends it with SetBoundFinish.
        G_BoundEffect.SetBoundEndless(10.0f);
    }

    private IEnumerator JuukiRakubanKuzushiRunAttack(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.4f);

        G_BoundEffect.SetBoundValue(3.0f);

        if (_sklInfo.BeltObject != null)
        {
            _sklInfo.BeltObject.SetActive(true);
        }

        _StartSkillOnomatopoeia(_sklInfo.atkId, 130, 150, false);

        SoundManagerUI.Instance.PlaySE(SeId.SE_119);

        // Captured once: each of the four passes starts and returns to this same point, so the
        // belt arms all grow from it.
        Vector3 startpos2 = _sklInfo.atkStatus.nowpos2;

        {
            // Left and right passes go to x of -300 and +300 at the same height in 0.15 s each
            // way; the up and down passes go to y of 464 and -236 in 0.2 s.
            float endrot = -90;
            Vector2 endpos = new Vector2(-300, startpos2.y);

            yield return StartCoroutine(JuukiRakubanKuzushiRunAttack_Sub(_sklInfo, startpos2, endpos, NIKU_ENUMS.NIKUDIR.LT, endrot, 0.15f));
        }

        {
            float endrot = 90;
            Vector2 endpos = new Vector2(+300, startpos2.y);

            yield return StartCoroutine(JuukiRakubanKuzushiRunAttack_Sub(_sklInfo, startpos2, endpos, NIKU_ENUMS.NIKUDIR.RT, endrot, 0.15f));
        }

        {
            float endrot = 180;
            Vector2 endpos = new Vector2(startpos2.x, +464);

            yield return StartCoroutine(JuukiRakubanKuzushiRunAttack_Sub(_sklInfo, startpos2, endpos, NIKU_ENUMS.NIKUDIR.UP, endrot, 0.2f));
        }

        {
            float endrot = 0;
            Vector2 endpos = new Vector2(startpos2.x, -236);

            yield return StartCoroutine(JuukiRakubanKuzushiRunAttack_Sub(_sklInfo, startpos2, endpos, NIKU_ENUMS.NIKUDIR.DW, endrot, 0.2f));
        }

        
        // After the last pass, the belt fades out and the sequence waits for it before ending the
        // bound effect.
        if(_sklInfo.BeltScript != null)
        {
            _sklInfo.BeltScript.SetFadeOut();

            while (_sklInfo.BeltScript.IsFadeAnime)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        G_BoundEffect.SetBoundFinish();

        yield break;
    }

    private IEnumerator JuukiRakubanKuzushiRunAttack_Sub(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo, Vector2 _stPos, Vector2 _edPos, NIKU_ENUMS.NIKUDIR _dir, float _angle, float _time)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Turns the attacker to face the outbound direction and shows the belt arm for that
        // direction.
        _sklInfo.atkBall.SetOffsetRotZ(_angle);

        if (_sklInfo.BeltScript != null)
        {
            _sklInfo.BeltScript.SetDisp(_dir, true);
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector2 updatepos = NORVIRIX.Fade.Lerp(_stPos, _edPos, _t);

            _sklInfo.atkStatus.setNowPos(updatepos, false);

            if (_sklInfo.BeltScript != null)
            {
                // Belt length is the distance moved from the start along the pass's axis: the y
                // gap when the x gap is exactly zero, otherwise the x gap. Example: start x 40 and
                // current x -60 give 100, and chrScale 2 sets size 50.
                Vector2 updatedist = _stPos - _sklInfo.atkStatus.nowpos2;
                float updatesize = (int)((updatedist.x == 0.0f) ? Mathf.Abs(updatedist.y) : Mathf.Abs(updatedist.x));
                _sklInfo.BeltScript.SetSize(_dir, (int)(updatesize / _sklInfo.atkStatus.chrScale));
            }
        }, _time));

        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_sklInfo.BeltScript != null)
        {
            // Sets the final size from the two end points rather than the last frame's position.
            // Example: from x 40 to -300 gives 340, which becomes 340 at chrScale 1.
            Vector2 lastdist = _stPos - _edPos;
            float lastsize = (int)((lastdist.x == 0.0f) ? Mathf.Abs(lastdist.y) : Mathf.Abs(lastdist.x));
            _sklInfo.BeltScript.SetSize(_dir, (int)(lastsize / _sklInfo.atkStatus.chrScale));
        }

        // Turns the attacker around for the return; the belt arm keeps its full size while the
        // attacker runs back.
        _sklInfo.atkBall.SetOffsetRotZ(_angle + 180.0f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            Vector2 updatepos = NORVIRIX.Fade.Lerp(_edPos, _stPos, _t);

            _sklInfo.atkStatus.setNowPos(updatepos, false);
        }, _time));

        // Each completed pass plays a hit sound and effect and posts a damage update with a hit
        // count of 2.
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        this.JuukiRakubanKuzushiUpdateDamage(_sklInfo, 2);
    }

    private System.Collections.IEnumerator JuukiRakubanKuzushiAtkReturn(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // Starts 0.2 s after the final tally, then jumps the attacker onto a point above the
        // receiver, raised by the sum of both sizeH values, and waits for the jump.
        yield return this.WaitForFixedSeconds(0.2f);

        SetCharaPat(_sklInfo.atkId, NIKU_ENUMS.DISPPAT.WAIT);
        _sklInfo.atkBall.SetCommonJumpTurn(_sklInfo.atkStatus.nowpos2, _sklInfo.rcvStatus.nowpos2 + Vector2.up * (_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH), 200.0f, 2.0f, 180.0f, 0.0f, 3);
        yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());

        yield break;
    }

    private void JuukiRakubanKuzushiUpdateDamage(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo, int _hitCount)
    {
        // Sends hitDamage and the given hit count through BKUP_SP_UpdateDmage with the LAST count
        // type, and shows the truncated result at the receiver.
        int updateDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _hitCount, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, updateDamage, true, false);
    }

    private int JuukiRakubanKuzushiLastDamage(SeqBattle.JuukiRakubanKuzushiInfo _sklInfo)
    {
        // The receiver's gauge comes back here, before the total is applied.
        if (ChkMyClientEnemy(_sklInfo.rcvId))
        {
            G_ChrLife[_sklInfo.rcvId].SetGuageDispON();
        }

        // Zero damage and zero hits are passed, so the returned value is taken as the total for
        // this skill.
        int allDamage = (int)ACTUAL_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // When the receiver is judged down and dead, a status flag is set on it before the total
        // is returned.
        if (isDownDead(_sklInfo.rcvId))
        {
            _sklInfo.rcvStatus.setStatusFlag(0x00000400);
        }

        return allDamage;
    }

    #endregion
    #region 獅子の火の手 固定値.

    /// <summary>
    /// Public entry; the private method does the setup and starts the coroutine.
    /// </summary>
    public void PhaseShishiNoHitonazeStart()
    {
        this._PhaseShishiNoHitonazeStart();
    }

    public void ShishiNoHitonazeSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    private void _PhaseShishiNoHitonazeStart()
    {
        // Built from the current skill user and hit IDs, then passed to every step of this
        // sequence.
        ShishiNoHitonazeInfo execInfo = new ShishiNoHitonazeInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f);

        // The phase stays SKLEXECWAIT until the coroutine sets TURNEND at its end.
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSPShishiNoHitonaze(execInfo));
    }

    private IEnumerator _PhaseSPShishiNoHitonaze(ShishiNoHitonazeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        this._DispSpChrEffectJump(false, execInfo.atkId);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        // Jumps to the top post nearest the attacker's position and waits for the landing before
        // turning idle off.
        Vector3 targetPostPos = NikuMath.GetNearestTopPostPos(execInfo.atkStatus.nowpos);
        execInfo.atkBall.SetCommonJumpTo(targetPostPos, 160f, 3f);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        execInfo.atkBall.ChgChrIdleOFF();

        yield return this.WaitForFixedSeconds(0.2f);

        // ポストへ移動直後相手の方向へ向く
        float angle = (execInfo.rcvStatus.nowpos2 - execInfo.atkStatus.nowpos2).GetAngle() + 90;
        execInfo.atkBall.SetOffsetRotZ(angle);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // カラスを生成
        ShishiNoHitonazeAttachCrow(execInfo);

        yield return this.WaitForFixedSeconds(0.5f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_58);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        // 相手の方へジャンプ
        Vector3 targetPos = execInfo.rcvStatus.nowpos + new Vector3(KUMO_ROT_MOVERT2Z, 80) * execInfo.atkStatus.chrScale;

        // Spin direction depends on the side: x below 0 gives -4, otherwise 4.
        int rotCount = (execInfo.atkStatus.nowpos.x < 0.0f) ? -4 : 4;
        execInfo.atkBall.SetCommonJumpTurnTo(targetPos, PHANTOM_JUMP_MOVE, 2, 0.0f, rotCount);
        // Switches to the attack pose 0.2 s into the jump while the jump keeps running.
        yield return this.WaitForFixedSeconds(0.2f);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // ジャンプ中は回転を戻す
        while (!execInfo.atkBall.IsConfReady())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            execInfo.atkBall.SetOffsetRotZ(0.0f);
        }


        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // カラスが首を突出し、攻撃します。
        execInfo.crowEffect.StartSting();

        // The shockwave's display and hit check both use the receiver's position and the radius
        // stored in the info; the check is given a count of 3.
        ShowCommonShockWaveEffect(execInfo, execInfo.rcvStatus.nowpos, execInfo.shockWaveRadius);
        ShockWaveHitCheckAndDamageVs1(execInfo, execInfo.rcvStatus.nowpos, execInfo.shockWaveRadius, 3);

        ShishiNoHitonazeStingHitEffect(execInfo);

        // Real damage and blood are applied here only while the gimmick is active; otherwise
        // totalDamage gets nothing added in this code.
        yield return this.WaitForFixedSeconds(1.0f);

        // ギミック「火責め」発動中なら実ダメージが入る前にスキルダメージ表示
        if(GimicManager.Instance.GimicActive)
        {
            ShishiNoHitonazeDamageAndBlood(execInfo);
        }

        yield return this.WaitForFixedSeconds(1.0f);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        // カラスを削除.
        ShishiNoHitonazeHideCrow(execInfo);

        // カラス攻撃を行った後に少しジャンプ.
        Vector2 offsetX = ((execInfo.atkInitialPos.x < 0.0f) ? +150 : -80) * Vector2.right;
        Vector2 offsetY = Vector2.up * -80f;
        Vector2 jumpTargetPos = execInfo.atkStatus.nowpos2 + offsetX + offsetY;

        // The spin direction is opposite in sign to the horizontal offset; when the target fails
        // the ring check, a plain jump along x only is used instead.
        if (NikuMath.IsAroundRing(jumpTargetPos, -execInfo.atkStatus.sizeH))
        {
            int jumpRotCount = (offsetX.x > 0.0f) ? -2 : 2;
            execInfo.atkBall.SetCommonJumpTurnTo(jumpTargetPos, 120f, 2, 0.0f, jumpRotCount);
        }
        else
        {
            // リングにめり込みそうな場合はジャンプで後退.
            Vector2 offsetBackX = ((execInfo.atkInitialPos.x < 0.0f) ? -80 : 150) * Vector2.right;
            jumpTargetPos = execInfo.atkStatus.nowpos2 + offsetBackX;
            execInfo.atkBall.SetCommonJumpTo(jumpTargetPos, 80f, 3f);
        }

        // The hop runs during this wait and during spMobAnaStart, and is awaited only after both.
        yield return this.WaitForFixedSeconds(1.5f);

        // ギミック被ダメージ.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // 全キャラの移動速度をリセットしておく.
        G_Ring.ChrList.ForEach(delegate (ChrStatus aChrStatus)
        {
            aChrStatus.setMoveSpd(0);
        });

        // Undoes the gauge hiding, effect hiding and idle change made at the start.
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        this._DispSpChrEffectJump(true, execInfo.atkId);

        execInfo.atkBall.ChgChrIdleON();

        this.SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }

    /// <summary>
    /// カラス付着(獅子の火の手).
    /// </summary>
    private void ShishiNoHitonazeAttachCrow(ShishiNoHitonazeInfo execInfo)
    {
        // The crow is put on this component's layer, not the attacker's, and under the attacker's
        // head-transform parent; crowEffect is filled only when the instance exists.
        GameObject crowEffectGameObject = this._GetSpOtherEffectPrefab("Crow", "1");

        GameObject crowGameObject = UnityEngine.Object.Instantiate(crowEffectGameObject) as GameObject;

        if (crowGameObject)
        {
            NGUITools.SetLayer(crowGameObject, gameObject.layer);

            crowGameObject.SetParent(execInfo.atkBall.G_BallHeadTrn.parent);
            crowGameObject.transform.Identify();
            execInfo.crowEffect = crowGameObject.SafeGetComponent<ShishiNoHitonazeCrowEffect>();
        }
    }

    /// <summary>
    /// カラスを削除(獅子の火の手).
    /// </summary>
    private void ShishiNoHitonazeHideCrow(ShishiNoHitonazeInfo _execInfo)
    {
        // Destroys the crow through the effect component stored in AttachCrow.
        UnityEngine.Object.Destroy(_execInfo.crowEffect.gameObject);
    }

    /// <summary>
    /// カラスから伸ばす嘴の攻撃演出(獅子の火の手)
    /// </summary>
    /// <param name="_execInfo">The execute information.</param>
    private void ShishiNoHitonazeStingHitEffect(ShishiNoHitonazeInfo _execInfo)
    {
        // The onomatopoeia appears 200 units above the receiver, together with a bound, a sound
        // and knockback.
        Vector2 onomatoEffectPos = _execInfo.rcvStatus.nowpos2 + Vector2.up * 200;
        _StartSkillOnomatopoeiaPosAssign(onomatoEffectPos.x, onomatoEffectPos.y, 0, 0, 1f, 1f);

        G_BoundEffect.SetBoundEx(60.0, 0.5f, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_33);
        _execInfo.rcvBall.SetKnockBack();
    }

    /// <summary>
    /// 被ダメージと同時に噴出される血をエフェクト、エフェクトに合わせてダメージ・ダメージ数の表示(獅子の火の手).
    /// </summary>
    private void ShishiNoHitonazeDamageAndBlood(ShishiNoHitonazeInfo _execInfo)
    {
        G_BoundEffect.SetBoundEx(40.0, 0.5f, false);//獅子の火の手のhit演出感を出す為だけにハードコードしてます

        SoundManagerUI.Instance.PlaySE(SeId.SE_33);
        // Blood particles appear at the receiver's position on its ball widget.
        GameObject instanceBlood = ParticleEffect.Instance.SetEffect(_execInfo.rcvStatus.nowpos.x, _execInfo.rcvStatus.nowpos.y, _execInfo.rcvStatus.chrBall.BallWidget, ParticleEffect.EFCNO.CNT, false);
        int attackDamage = (int)GetSkillDmage(_execInfo.rcvId);
        // The skill damage goes through ACTUAL_SP_UpdateDmage with a hit count of -1 and the LAST
        // type.
        int hitDamage = (int)ACTUAL_SP_UpdateDmage(_execInfo.rcvId, _execInfo.atkId, attackDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        _SetSkillHitEffect(_execInfo.atkId, _execInfo.rcvId, _execInfo.rcvStatus.nowpos, 0.25f, false, false, _execInfo.atkStatus);
        // Sets a stun status icon on the receiver with a value of 2.
        _execInfo.rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2);

        // ギミック「炎責め」中のときは真のダメージが入る前にスキルダメージを表示したいので差し引き
        int alreadyDamage = _execInfo.rcvStatus.getSklDmage();
        // Example: hitDamage 500 with 200 already recorded shows 300, while totalDamage grows by
        // the full 500.
        SetHitDmagePos(_execInfo.rcvId, _execInfo.atkId, hitDamage - alreadyDamage, false);
        _execInfo.totalDamage += hitDamage;
    }

    #endregion

    #region スケルトンブラッシュアンドジャウ

    /// <summary>
    /// Same pattern as 獅子の火の手: the phase is set to SKLEXECWAIT before its coroutine starts.
    /// </summary>
    public void PhaseSP_SkeletonBrushJaw()
    {
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SkeletonBrushJaw());
    }
    #endregion
}
