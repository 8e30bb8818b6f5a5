/*
 * Plays special-move cutscenes in battle as Unity coroutines on the shared SeqBattle class: the
 * knock-down and cleanup steps of one move, a full throw sequence, and the opening part of a
 * belly-slam move. Each PhaseSP_ entry starts a main coroutine. That coroutine builds an info
 * object from G_SklUseID and G_SklHitID, runs setup, chains stages that tween positions, offsets
 * and Z rotations through Fade.FloatFade with NikuEase or NikuMath curves, applies damage at fixed
 * moments, restores flags and effects, and finally sets the phase to TURNEND. Stages share state
 * only through the info object (hit weakness, damage, totalDamage, loopStopF), so they must run in
 * the order the main coroutine gives. Setup hides gauges, idle motion and back fire, and exit
 * brings them back, for the receiver only if it is still alive.
 */
using System.Collections;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    // 地獄の交響曲
    private IEnumerator HellSymphonyEnemyDown(HellSymphonyInfo _spInfo)
    {
        yield return new WaitForFixedUpdate();
        // A receiver at positive x tips to 90 degrees and any other tips to KMO_TURN_ROT; QuadOut
        // front-loads most of the turn in the 0.15 s tween.
        var endRot = _spInfo.rcvPos.x > 0 ? 90f : KMO_TURN_ROT;
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, endRot, _t, NikuEase.EASING.QuadOut));
        }, 0.15f));
    }

    // 地獄の交響曲
    private IEnumerator HellSymphonyExit(HellSymphonyInfo _spInfo)
    {
        yield return new WaitForFixedUpdate();
        // The zoom-out is started here rather than awaited, so it runs alongside the cleanup
        // below; it is yielded at the end so this coroutine does not finish before the camera
        // does.
        var camera = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
        _spInfo.FootEffect.SafeDestroy();
        _spInfo.ShockWaveEffect.SafeDestroy();
        _spInfo.NoteEffect.SafeDestroy();
        _DispSpChrEffectDefault(true);
        // The attacker's effects are always restored; the receiver's are restored only in the
        // alive branch below.
        HellSymphonyAllEffectsOnOff(true, new[] {_spInfo.atkId});
        _spInfo.atkBall.SetOffsetRotZ(0.0f);

        // A dead receiver keeps its knocked-down rotation and pose.
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _spInfo.rcvBall.SetOffsetRotZ(0.0f);
            HellSymphonyAllEffectsOnOff(true, new[] {_spInfo.rcvId});
        }

        yield return camera;
    }

    // 寝技必殺 打撃感
    public void PhaseSP_JudoKillingMoveUchimatta()
    {
        // Fire-and-forget; the phase only advances when the coroutine itself calls SetPhaseSts at
        // its end.
        StartCoroutine(JudoKillingMoveUchimattaMain());
    }

    // 寝技必殺 打撃感
    private IEnumerator JudoKillingMoveUchimattaMain()
    {
        yield return new WaitForFixedUpdate();
        // The info object carries hit weakness, damage, totalDamage and the loop flag from one
        // stage to the next.
        var sklInfo = new JudoKillingMoveUchimattaInfo(G_SklUseID, G_SklHitID);
        JudoKillingMoveUchimattaSetup(sklInfo);
        yield return this.WaitForFixedSeconds(0.7f);
        yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(sklInfo.rcvId, sklInfo.atkId));
        yield return StartCoroutine(JudoKillingMoveUchimattaTomoe(sklInfo));
        yield return StartCoroutine(JudoKillingMoveUchimattaUchimatta(sklInfo));
        yield return this.WaitForFixedSeconds(1.0f);
        // Landing must start after the throw stage, because spMobAnaStart reads totalDamage, which
        // JudoKillingMoveUchimattaLastDamage fills in at the end of that stage; landing then runs
        // in parallel with it.
        var coStatus = StartCoroutine(JudoKillingMoveUchimattaLanding(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
        // Waits for the landing tween before exit resets rotations, so the two do not write the
        // attacker's offset at once.
        yield return coStatus;
        JudoKillingMoveUchimattaExit(sklInfo);
        // TURNEND is set only after Exit has cleared the SP flag and restored effects.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void JudoKillingMoveUchimattaSetup(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        // Weakness is computed first because the damage lookup on the next line depends on it.
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        // Marks the attacker as in a special move; JudoKillingMoveUchimattaExit clears the same
        // flag.
        _sklInfo.atkStatus.setStatusFlag((ulong)ChrStatus.StatusFlag.SEQBATTLE_SP);
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        // Hides gauges, idle motion and back fire for both fighters during the cutscene.
        JudoKillingMoveUchimattaEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);
    }

    private void JudoKillingMoveUchimattaExit(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        _sklInfo.atkStatus.clrStatusFlag((ulong)ChrStatus.StatusFlag.SEQBATTLE_SP);
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        // The attacker is restored unconditionally; the receiver only if alive, mirroring Setup.
        JudoKillingMoveUchimattaEffectChange(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0.0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            JudoKillingMoveUchimattaEffectChange(true, _sklInfo.rcvId);
        }
    }

    /// <summary>
    /// For each id, true shows the gauge, turns idle on and restarts back fire, while false does
    /// the reverse; boss fire is set to _b in both cases. The id indexes both G_Ring.ChrList and
    /// G_ChrBall, and an empty id list does nothing.
    /// </summary>
    private void JudoKillingMoveUchimattaEffectChange(bool _b, params int[] _ids)
    {
        foreach (var id in _ids)
        {
            var status = G_Ring.ChrList[id];
            var ball = G_ChrBall[id];

            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }

            ball._DispBossFire(_b);
        }
    }

    // 寝技必殺 打撃感 種
    private IEnumerator JudoKillingMoveUchimattaTomoe(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        var startLenX = _sklInfo.standLength * 0.4f;
        var startLenY = _sklInfo.standLength * 0.5f;
        // Puts the attacker below and beside the receiver: with standLength 100 and a left stand,
        // the offset is (-40, -50, 0).
        var atkStartPos = _sklInfo.rcvStatus.nowpos + new Vector3(_sklInfo.isLeftStand ? -startLenX : startLenX, -startLenY, 0);
        _sklInfo.atkStatus.setNowPos(atkStartPos);
        yield return this.WaitForFixedSeconds(0.2f);
        // The receiver stops idling and loses its shadow while it is lifted off the ground.
        _sklInfo.rcvBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.SetShadowOFF();
        var endAngle = _sklInfo.isLeftStand ? KMO_TURN_ROT : 90f;
        // The attacker's body sinks by 0.1 of standLength while the receiver rises by 0.3 of it;
        // atkEndPos is one unit above the receiver's ground position.
        var atkOffset = Vector2.up * (-_sklInfo.standLength * 0.1f);
        var rcvOffset = Vector2.up * (_sklInfo.standLength * 0.3f);
        var atkEndPos = _sklInfo.rcvStatus.nowpos + Vector3.up;

        // For 0.2 s both bodies rotate together by the same angle while the attacker slides under
        // the receiver.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            var angle = NikuEase.Lerp(0f, endAngle, _t, NikuEase.EASING.Linear);
            _sklInfo.atkBall.SetOffsetRotZ(angle);
            _sklInfo.rcvBall.SetOffsetRotZ(angle);
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, atkOffset, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, rcvOffset, _t, NikuEase.EASING.Linear));
        }, 0.2f));
        yield return this.WaitForFixedSeconds(0.1f);
        // Tilts the attacker further, to ±120 degrees, from endAngle over 0.1 s before the throw.
        var tomoeAngle = _sklInfo.isLeftStand ? -120f : 120f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(endAngle, tomoeAngle, _t, NikuEase.EASING.Linear));
        }, 0.1f));
        // The first hit lands here. The spin loop starts without being awaited and keeps turning
        // the receiver until loopStopF is set near the end of this stage.
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        JudoKillingMoveUchimattaOtherDamage(_sklInfo);
        StartCoroutine(JudoKillingMoveUchimatLoop(_sklInfo));
        // Throw height is 2.5 times standLength (250 for 100); SinIn makes the receiver accelerate
        // upward over 0.25 s.
        var throwOffset = Vector2.up * (_sklInfo.standLength * 2.5f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var offset = NikuEase.Lerp(rcvOffset, throwOffset, _t, NikuEase.EASING.SinIn);
            _sklInfo.rcvBall.SetOffsetPos(offset);
        }, 0.25f));
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(tomoeAngle, 0f, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(atkOffset, Vector2.zero, _t, NikuEase.EASING.Linear));
        }, 0.1f));
        // A short dip of 40% of the attacker's sizeH, played as a wave over TESLACOIL_STRETCH_MOVE
        // seconds, acts as a crouch before the jump.
        var downOffset = -_sklInfo.atkStatus.sizeH * 0.4f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkBall.SetOffsetPos(Vector2.up * NikuMath.LerpWave(0f, downOffset, _t, NikuMath.EASINGWAVE.LinearWave));
        }, TESLACOIL_STRETCH_MOVE));
        // atkOffset is reused as a meeting height of 1.5 times sizeH: the receiver falls from
        // throwOffset and the attacker rises from zero, and both reach that height.
        atkOffset = Vector2.up * (_sklInfo.atkStatus.sizeH * 1.5f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var offset = NikuEase.Lerp(throwOffset, atkOffset, _t, NikuEase.EASING.SinOut);
            _sklInfo.rcvBall.SetOffsetPos(offset);
            offset = NikuEase.Lerp(Vector2.zero, atkOffset, _t, NikuEase.EASING.Linear);
            _sklInfo.atkBall.SetOffsetPos(offset);
        }, 0.15f));
        _sklInfo.rcvBall.SetShadowON();
        // Stops the spin loop; once it sees the flag, the loop resets the receiver's rotation to
        // 0.
        _sklInfo.loopStopF = true;
        // Gives the spin loop a fixed step in which to see the flag before the next stage starts
        // setting rotations.
        yield return new WaitForFixedUpdate();
    }

    // 寝技必殺 打撃感 打撃
    private IEnumerator JudoKillingMoveUchimattaUchimatta(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.1f);
        // A left stand tilts the receiver to 30 degrees; otherwise KUMO_ROT_MOVERT2Z is used.
        var uchimataAngle = _sklInfo.isLeftStand ? 30f : KUMO_ROT_MOVERT2Z;
        var uchimataLenX = _sklInfo.standLength * 0.4f;
        var uchimataLenY = _sklInfo.standLength * 0.3f;
        // Matches the 1.5×sizeH meeting height left by the Tomoe stage, so the lift continues from
        // there without a jump.
        var jumpOffset = _sklInfo.atkStatus.sizeH * 1.5f;
        var rcvStartPos = _sklInfo.rcvStatus.nowpos;
        // Carries the receiver 0.4 of standLength toward the stand side along x.
        var rcvEndPos = rcvStartPos + (Vector3.right * (_sklInfo.isLeftStand ? uchimataLenX : -uchimataLenX));

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
            // Height is the base jumpOffset plus a QuadIn rise of up to 0.3 of standLength.
            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * (jumpOffset + NikuEase.Lerp(0, uchimataLenY, _t, NikuEase.EASING.QuadIn)));
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, uchimataAngle, _t, NikuEase.EASING.Linear));
        }, 0.1f));
        yield return StartCoroutine(StartToEndCutinCo());
        // Reads the offset actually reached, so the next tween starts exactly where this one
        // ended.
        var rcvOffset = _sklInfo.rcvBall.GetOffsetPos();
        var atkEndAngle = _sklInfo.isLeftStand ? 20f : -20f;
        var rcvEndHeight = Vector2.up * (rcvOffset.y + _sklInfo.atkStatus.sizeH * 0.4f);
        rcvStartPos = rcvEndPos;
        // rcvEndPos keeps accumulating: the receiver moves a further 0.4 of its own sizeH in the
        // same direction.
        rcvEndPos += Vector3.right * (_sklInfo.isLeftStand ? _sklInfo.rcvStatus.sizeH * 0.4f : -_sklInfo.rcvStatus.sizeH * 0.4f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
            var angle = NikuEase.Lerp(0f, atkEndAngle, _t, NikuEase.EASING.Linear);
            _sklInfo.atkBall.SetOffsetRotZ(angle);
            // The receiver's rotation is the attacker's angle plus uchimataAngle, so it starts
            // from the tilt reached in the previous tween.
            _sklInfo.rcvBall.SetOffsetRotZ(angle + uchimataAngle);
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(rcvOffset, rcvEndHeight, _t, NikuEase.EASING.Linear));
        }, 0.1f));
        yield return this.WaitForFixedSeconds(0.02f);
        var rcvStartAngle = uchimataAngle + atkEndAngle;
        var rcvEndAngle = _sklInfo.isLeftStand ? KMO_TURN_ROT : 90f;
        rcvStartPos = _sklInfo.rcvStatus.nowpos;
        // The landing x is standLength beyond the attacker on the far side, clamped to ±300 minus
        // the receiver's sizeH. Example: attacker x 250, right stand, standLength 100, sizeH 40
        // gives 350, clamped to 260.
        var rcvEndPosX = Mathf.Clamp(_sklInfo.atkStatus.nowpos.x + (_sklInfo.isLeftStand ? -_sklInfo.standLength : _sklInfo.standLength),
                -300f + _sklInfo.rcvStatus.sizeH, 300f - _sklInfo.rcvStatus.sizeH);
        rcvEndPos = new Vector3(rcvEndPosX, rcvStartPos.y, rcvStartPos.z);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(rcvStartAngle, rcvEndAngle, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(rcvEndHeight, Vector2.zero, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
        }, 0.12f));
        // The final hit is applied when the slam tween ends.
        JudoKillingMoveUchimattaLastDamage(_sklInfo);
    }

    // 寝技必殺 打撃感 着陸
    private IEnumerator JudoKillingMoveUchimattaLanding(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        // Starts from the attacker's current tilt and height, left by the throw stage, and eases
        // both to zero over 0.1 s.
        var atkEndAngle = _sklInfo.atkBall.GetOffsetRotZ();
        var jumpOffset = _sklInfo.atkBall.GetOffsetPos();

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(jumpOffset, Vector2.zero, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(atkEndAngle, 0f, _t, NikuEase.EASING.Linear));
        }, 0.1f));
    }

    // 寝技必殺 打撃感 ループ用
    private IEnumerator JudoKillingMoveUchimatLoop(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        // Each fixed step first applies the current angle and then adds ±32, so the first step
        // shows 0 degrees. The angle grows without wrapping until the flag stops the loop, and the
        // rotation is then reset to 0.
        var tmpAngle = 0f;
        var addAngle = _sklInfo.isLeftStand ? -32f : 32f;

        while (!_sklInfo.loopStopF)
        {
            yield return new WaitForFixedUpdate();
            _sklInfo.rcvBall.SetOffsetRotZ(tmpAngle);
            tmpAngle += addAngle;
        }

        _sklInfo.rcvBall.SetOffsetRotZ(0f);
    }

    // 寝技必殺 打撃感 共通ダメージ
    private void JudoKillingMoveUchimattaOtherDamage(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(_sklInfo.atkId,
            _sklInfo.rcvId,
            (Vector2)_sklInfo.rcvStatus.nowpos,
            0.25f,
            false,
            _sklInfo.hitWeak,
            _sklInfo.atkStatus);
        // The value returned by BKUP_SP_UpdateDmage is cast to int and shown as the hit number; 10
        // and HIT_COUNT_TYPE.LAST are passed through as given.
        var _BaseNum = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId,
            _sklInfo.atkId,
            _sklInfo.hitDamage,
            10,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _BaseNum, false, false, true);
    }

    // 寝技必殺 打撃感 最終ダメージ
    private void JudoKillingMoveUchimattaLastDamage(JudoKillingMoveUchimattaInfo _sklInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _SetSkillHitEffect(_sklInfo.atkId,
            _sklInfo.rcvId,
            (Vector2)_sklInfo.rcvStatus.nowpos,
            0.25f,
            false,
            _sklInfo.hitWeak,
            _sklInfo.atkStatus);
        // Leaves a crack gimmick at the receiver's ground position.
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvStatus.nowpos.x,
            _sklInfo.rcvStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5f);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 30f, 50f, false);
        G_BoundEffect.SetBoundEx(40, 0.5f, false, 15, false);
        // The returned total is cumulative, so the pre-hit damage is subtracted for display.
        // Example: pre 300, total 1000 shows 700. totalDamage then feeds spMobAnaStart in the main
        // coroutine.
        var preDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.totalDamage =
                (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId,
                    _sklInfo.atkId,
                    _sklInfo.hitDamage,
                    10,
                    NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - preDamage, false, false, true);
    }

    // 腹弾け
    public void PhaseSP_StomachCrush()
    {
        // Same pattern as the throw move: the phase advances only at the end of the coroutine.
        StartCoroutine(StomachCrushMain());
    }

    // 腹弾け メインコルーチン
    private IEnumerator StomachCrushMain()
    {
        yield return new WaitForFixedUpdate();
        var sklInfo = new StomachCrushInfo(G_SklUseID, G_SklHitID);
        // Setup is awaited as a coroutine here because it waits one fixed step before setting draw
        // priorities.
        yield return StartCoroutine(StomachCrushSetup(sklInfo));
        yield return StartCoroutine(StomachCrushKabutoWari(sklInfo));
        yield return StartCoroutine(StomachCrushJumpCorner(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(StomachCrushDiving(sklInfo));
        yield return this.WaitForFixedSeconds(1.0f);
        var coStatus = StartCoroutine(StomachCrushLanding(sklInfo));
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
        yield return coStatus;
        // Exit is awaited so flags and sorting are restored before TURNEND.
        yield return StartCoroutine(StomachCrushExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    // 腹弾け セットアップ
    private IEnumerator StomachCrushSetup(StomachCrushInfo _sklInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        // Records the receiver's damage before any hit of this move lands.
        _sklInfo.firstDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        _sklInfo.rcvStatus.chrLife.HideDamageAnime();
        // Sorting stays off while this move runs so the fixed priorities set below stay in place;
        // StomachCrushExit turns it back on.
        SortFlag = false;
        // Both fighters get CHR_NEAR for the duration; StomachCrushExit clears both.
        _sklInfo.atkStatus.setStatusFlag((ulong)ChrStatus.StatusFlag.CHR_NEAR);
        _sklInfo.rcvStatus.setStatusFlag((ulong)ChrStatus.StatusFlag.CHR_NEAR);
        yield return new WaitForFixedUpdate();
        // The attacker gets a higher priority value (856) than the receiver (852).
        _sklInfo.atkBall.SetPriority(856);
        _sklInfo.rcvBall.SetPriority(852);
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        CommonAllHpOnOff(false);
        StomachCrushEffectChange(false, _sklInfo.atkId, _sklInfo.rcvId);
        // Creates the main effect object on the ParticleEffect instance and places it at the ring
        // centre.
        _sklInfo.bombObject = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject,
            SpSkillEffectPrefabType.Main);
        _sklInfo.bombObject.localPosition = NIKU.RING_CENTER_POS3;
    }

    // 腹弾け 終了処理
    private IEnumerator StomachCrushExit(StomachCrushInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        SortFlag = true;
        _sklInfo.atkStatus.clrStatusFlag((ulong)ChrStatus.StatusFlag.CHR_NEAR);
        _sklInfo.rcvStatus.clrStatusFlag((ulong)ChrStatus.StatusFlag.CHR_NEAR);
        _DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
        StomachCrushEffectChange(true, _sklInfo.atkId);

        if (isChrAlive(_sklInfo.rcvId))
        {
            _sklInfo.rcvBall.SetOffsetRotZ(0.0f);
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            StomachCrushEffectChange(true, _sklInfo.rcvId);
        }
    }

    // 腹弾け 演出切り替え
    private void StomachCrushEffectChange(bool _b, params int[] _ids)
    {
        // Works like the throw move's toggle, but also sets the weak-status display and, only in
        // PVP battles, the aura effect.
        foreach (var id in _ids)
        {
            var status = G_Ring.ChrList[id];
            var ball = G_ChrBall[id];

            if (_b)
            {
                status.ShowLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleON();
                ball.BackFireReStart();
            }
            else
            {
                status.HideLifeGaugeIfMyClientEnemy();
                ball.ChgChrIdleOFF();
                ball.BackFireStop();
            }
            ball.SetWeakStatus(_b);
            ball._DispBossFire(_b);

            if (GetBattleMode() == SessionMode.PVP)
            {
                ball.SetSpKkdAuraEffect(_b);
            }
        }
    }

    // 腹弾け 兜割
    private IEnumerator StomachCrushKabutoWari(StomachCrushInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return this.WaitForFixedSeconds(0.7f);
        var rcvStartPos = _sklInfo.rcvStatus.nowpos;
        var atkStartPos = _sklInfo.atkStatus.nowpos;
        var rcvEndPos = NIKU.RING_CENTER_POS3;
        // Both fighters hop to the ring centre with a sine-wave peak of 100; the attacker stops
        // standLength away toward the stand side.
        var atkEndPos = rcvEndPos + Vector3.right * (_sklInfo.isLeftStand ? -_sklInfo.standLength : _sklInfo.standLength);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
            var offset = Vector2.up * NikuMath.LerpWave(0f, 100f, _t, NikuMath.EASINGWAVE.SinWave);
            _sklInfo.atkBall.SetOffsetPos(offset);
            _sklInfo.rcvBall.SetOffsetPos(offset);
        }, 0.2f));
        yield return this.WaitForFixedSeconds(0.1f);
        // The attacker draws back by twice its sizeH, and the wave brings it back to atkEndPos.
        var BackLength = _sklInfo.isLeftStand ? -_sklInfo.atkStatus.sizeH * 2f : _sklInfo.atkStatus.sizeH * 2f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var offset = Vector2.right * NikuMath.LerpWave(0f, BackLength, _t, NikuMath.EASINGWAVE.SinWave);
            _sklInfo.atkStatus.setNowPos(atkEndPos + (Vector3)offset);
        }, 0.15f));
        atkStartPos = atkEndPos;
        atkEndPos = NIKU.RING_CENTER_POS3;

        // A 0.075 s QuadOut dash puts the attacker on the ring centre, where the receiver stands,
        // for the first hit.
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut));
        }, 0.075f));
        StomachCrushDamage(_sklInfo, 3);
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        rcvStartPos = rcvEndPos;
        // The receiver is knocked out to x = ±300 (300 for a left stand) at height 85.
        rcvEndPos = new Vector3(_sklInfo.isLeftStand ? 300f : -300f, 85f, 0);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
        }, 0.25f));
        atkStartPos = atkEndPos;
        // The attacker returns to standLength on the other side of centre and the receiver to
        // twice that, so the receiver ends beyond the attacker.
        atkEndPos = NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.isLeftStand ? _sklInfo.standLength : -_sklInfo.standLength);
        rcvStartPos = rcvEndPos;
        rcvEndPos = NIKU.RING_CENTER_POS3 + Vector3.right * (_sklInfo.isLeftStand ? _sklInfo.standLength * 2f : -_sklInfo.standLength * 2f);

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear));
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear));
        }, 0.175f));
        yield return this.WaitForFixedSeconds(0.1f);
        var tomoeAngle = _sklInfo.isLeftStand ? 180f : -180f;
        var startAngle = _sklInfo.isLeftStand ? 0 : 180f;
        var endAngle = _sklInfo.isLeftStand ? 180f : 0f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var offset = Vector2.up * NikuMath.LerpWave(0f, 100f, _t, NikuMath.EASINGWAVE.SinWave);
            _sklInfo.atkBall.SetOffsetPos(offset);
            var bodyAngle = NikuEase.Lerp(0f, tomoeAngle, _t, NikuEase.EASING.Linear);
            _sklInfo.atkBall.SetOffsetRotZ(bodyAngle);
            // The vector from GetAng2Vect for standLength and the lerped angle drives the swing:
            // its x places the receiver relative to the attacker and its y is added to the shared
            // hop height.
            var swingOffset = NikuMath.GetAng2Vect(_sklInfo.standLength, NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.Linear));
            var rcvPos = _sklInfo.atkStatus.nowpos + (Vector3.right * (swingOffset.x));
            _sklInfo.rcvStatus.setNowPos(rcvPos);
            // Sets the ball's position as well as the status so the receiver's drawn body follows
            // the swing inside the tween.
            _sklInfo.rcvBall.SetPos(rcvPos);
            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * (offset.y + swingOffset.y));
            _sklInfo.rcvBall.SetOffsetRotZ(bodyAngle);
        }, 0.2f));
        G_BoundEffect.SetBoundEx(30, 0.1f, false, 15, false);
        // After the slam the receiver is sunk by 20% of its sizeH and its head display is set to
        // 0.55 before the second hit.
        _sklInfo.rcvBall.SetOffsetPos(Vector2.up * -_sklInfo.rcvStatus.sizeH * 0.2f);
        _sklInfo.rcvBall.SetHeadPartDisp(0.55f);
        StomachCrushDamage(_sklInfo, 3);
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        // Ends the bounce started after the swing, once the wait has passed.
        G_BoundEffect.SetBoundFinish();
    }
}
