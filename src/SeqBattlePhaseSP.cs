/*
 * Stages three special-attack sequences in the battle, the curry-breath steps, the Kamehame lock
 * and the Bronco fist, as Unity coroutines that move characters, play effects and sound, and apply
 * skill damage. Each sequence keeps its state in an info object passed to every step, such as
 * positions, ids, weak-hit flags and damage totals. The Kamehame and Bronco entries start their
 * sequence, chain steps with yield return StartCoroutine, and set PHASE_STS.TURNEND only after the
 * final step. Some motions are started without being awaited, so they overlap later steps; the
 * curry-breath steps have no driver here and run in whatever order a caller uses.
 */
using System.Collections;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region SP_HotCurryBreath

    /// <summary>
    /// Tips the attacker back, throws the potato in an arc to the attacker, then shrinks it while
    /// the attacker hops. Both later fades are started without waiting and are only awaited at the
    /// end, so they overlap the fixed waits.
    /// </summary>
    private IEnumerator _SuperHotCurryBreath_EatPotato(SuperHotCurryBreathInfo execInfo)
    {
        // init
        var throwPrepPos = execInfo.HandPos + Vector3.down * PB_1ST_JUMP_HEIGHT;
        // The tilt pivots about a point sizeH below AtkPos. At angle 0, nowpos = atkPivot + up *
        // sizeH, which is exactly AtkPos, so the attacker starts from its own position.
        var atkPivot = execInfo.AtkPos + Vector3.down * execInfo.atkStatus.sizeH;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float t = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
            var pos = NikuEase.Lerp(execInfo.HandPos, throwPrepPos, t, NikuEase.EASING.QuadOut);
            // The tilt and the potato lift share one eased t, so the potato reaches throwPrepPos
            // as the tilt reaches 15 degrees.
            var angleZ = NikuEase.Lerp(0.0f, 15f, t, NikuEase.EASING.QuadOut);

            execInfo.potatoObj.transform.localPosition = pos;
            execInfo.atkStatus.nowpos = atkPivot + Vector3Extensions.GetZRotated(Vector3.up, angleZ) * execInfo.atkStatus.sizeH;
            execInfo.atkBall.SetOffsetRotZ(angleZ);
        }, 0.3f));

        // The arc height scales with the attacker's size: with sizeH 40, the potato rises by up to
        // 120 above the straight hand-to-attacker line.
        float throwHeight = execInfo.atkStatus.sizeH * 3f;
        var co = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float t = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
            // The height offset uses the waved t, while the travel on the next line uses raw _t,
            // so height and travel follow different curves.
            var yOfs = Vector3.up * NikuEase.Lerp(0f, throwHeight, t, NikuEase.EASING.QuadOut);
            var pos1 = NikuEase.Lerp(execInfo.HandPos, execInfo.AtkPos, _t, NikuEase.EASING.Linear);
            execInfo.potatoObj.transform.localPosition = pos1 + yOfs;
        }, 0.5f));

        // This 0.37 wait is shorter than the 0.5 throw, so the shrink and hop below begin before
        // the potato lands.
        yield return this.WaitForFixedSeconds(0.37f);

        var curAtkPos = execInfo.AtkPos;
        var jumpPos = curAtkPos + Vector3.up * execInfo.atkStatus.sizeH;
        var co2 = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            var t = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
            // Scale runs from one to zero on raw _t, so the potato is gone by the end of this 0.3
            // fade.
            var scl = NikuEase.Lerp(Vector3.one, Vector3.zero, _t, NikuEase.EASING.QuadOut);
            var pos1 = NikuEase.Lerp(curAtkPos, jumpPos, t, NikuEase.EASING.QuadOut);

            execInfo.potatoObj.transform.localScale = scl;
            execInfo.atkStatus.nowpos = pos1;
        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.15f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_162);

        // eat potato
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        _StartSkillOnomatopoeia(execInfo.atkId, 0f, 0f, false, 1f, 1f);

        // Awaiting both fades here keeps the caller from going on while the throw or the shrink is
        // still writing to the potato or to nowpos.
        yield return co;
        yield return co2;
    }

    /// <summary>
    /// Swaps the attacker's body for the red mini character while it plays forward. The body is
    /// hidden here and only shown again at the end of _SuperHotCurryBreath_FlameThrower.
    /// </summary>
    private IEnumerator _SuperHotCurryBreath_GettingRed(SuperHotCurryBreathInfo execInfo)
    {
        execInfo.redMiniCharaObj.SetActive(true);
        execInfo.atkBall.SetCharaVibe(1.0f);
        execInfo.redMiniCharaEff.AnimateForward();
        SoundManagerUI.Instance.PlaySE(SeId.SE_161);
        execInfo.atkBall.SetBodyDispOFF();

        yield return execInfo.redMiniCharaEff.WaitForAnimation();

        // The vibration is cleared only after the forward animation has been awaited, so it lasts
        // exactly as long as the effect.
        execInfo.atkBall.ClrCharaVibe();
        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Turns the attacker toward ArrowVector, places the flame in front of it, and plays the red
    /// effect in reverse while the targets show damage.
    /// </summary>
    private IEnumerator _SuperHotCurryBreath_FlameThrower(SuperHotCurryBreathInfo execInfo)
    {
        execInfo.atkBall.SetOffsetRotZ(ArrowVector.GetAngleZ() + 90f);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        yield return execInfo.redMiniCharaEff.SetSprite();
        yield return this.WaitForFixedSeconds(0.1f);

        // The flame is set two attacker heights along the normalized arrow from AtkPos, so a
        // larger attacker throws it farther out.
        execInfo.skillObj.transform.localPosition = execInfo.AtkPos + (Vector3)ArrowVector.normalized * execInfo.atkStatus.sizeH * 2;
        // The ball above uses the arrow angle plus 90 and the flame uses the arrow angle minus 90,
        // so the two sprites use rotation bases half a turn apart.
        execInfo.skillObj.transform.localRotation = Quaternion.AngleAxis(ArrowVector.GetAngleZ() - 90, Vector3.forward);
        execInfo.skillObj.SetActive(true);
        execInfo.redMiniCharaEff.AnimateReverse();
        execInfo.targetList.ForEach(_hi => {
            _hi.HitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        });
        SoundManagerUI.Instance.PlaySE(SeId.SE_126);

        // Waits the fixed feather time first and then the reverse animation, so the body comes
        // back no earlier than both.
        yield return this.WaitForFixedSeconds(GOUKARIN_FIRE_FEATHER_WAIT_TIME);
        yield return execInfo.redMiniCharaEff.WaitForAnimation();

        execInfo.atkBall.SetBodyDispON();
        execInfo.redMiniCharaObj.SetActive(false);
    }

    /// <summary>
    /// Applies damage to each target once and adds it to execInfo.totalDamage, which is not reset
    /// here, so calling this twice counts damage twice.
    /// </summary>
    private void _SuperHotCurryBreath_ApplyDamage(SuperHotCurryBreathInfo execInfo)
    {
        bool isPlayDamageSource = false;

        foreach (var _hi in execInfo.targetList)
        {
            // The hit sound plays only for the first target; with an empty targetList there is no
            // sound and totalDamage stays unchanged.
            if (!isPlayDamageSource)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_28);
                isPlayDamageSource = true;
            }

            bool isHpWeak = ChkHitWeak(_hi.HitId, execInfo.atkId);
            int hpDamage = GetSkillDamageWeakCheck(_hi.HitId, isHpWeak);
            // Passes -1 where the Kamehame hits pass 5 or 10; the result is cast to int for the
            // display and the total below.
            var damage = ACTUAL_SP_UpdateDamageWithAddStatus(_hi.HitId, execInfo.atkId, hpDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

            _hi.HitBall.SetKnockBack();
            _SetSkillHitEffect(execInfo.atkId, _hi.HitId, _hi.HitStatus.nowpos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
            SetHitDmagePos(_hi.HitId, execInfo.atkId, (int)damage, false, false, true);

            execInfo.totalDamage += (int)damage;
        }
    }

    /// <summary>
    /// Clears the execution info, then puts living targets and the attacker back to idle with
    /// rotation zero and their life gauges shown.
    /// </summary>
    private void _SuperHotCurryBreath_CleanUp(SuperHotCurryBreathInfo execInfo)
    {
        execInfo.CleanExecutionInfo();

        foreach (var _hi in execInfo.targetList)
        {
            // Targets with isEnemyAlive false are skipped, so a defeated target keeps its damage
            // pose and rotation.
            if (_hi.HitStatus.isEnemyAlive)
            {
                _hi.HitBall.SetOffsetRotZ(0f);
                _hi.HitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                _hi.HitBall.ChgChrIdleON();
                _hi.HitStatus.ShowLifeGaugeIfMyClientEnemy();
            }
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        _DispSpChrEffectDefaultChrId(true, execInfo.atkId);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }

    #endregion SP_HotCurryBreath

    #region SP_Kamehameha

    /// <summary>
    /// Public entry point: starts the lock sequence as a coroutine and returns at once; the turn
    /// only ends when that coroutine sets TURNEND.
    /// </summary>
    public void PhaseSP_KamehameLock()
    {
        StartCoroutine(_PhaseSP_KamehameLock());
    }

    private IEnumerator _PhaseSP_KamehameLock()
    {
        yield return this.WaitForFixedSeconds(0.5f);

        // Builds the skill info from the global user and hit ids; every later step reads and
        // writes this one object.
        var sklInfo = new KamehameLockInfo(G_SklUseID, G_SklHitID);
        KamehameLockSetUp(sklInfo);
        RingCamera.ZoomINCHR(sklInfo.rcvId, sklInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.25f);
        yield return StartCoroutine(KamehameLockFallDown(sklInfo));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(KamehameLockVibrationDamage(sklInfo));
        // allDamage is only set inside KamehameLockLastDamage, so that step must finish before
        // spMobAnaStart reads it.
        yield return StartCoroutine(KamehameLockLastDamage(sklInfo));

        yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

        yield return StartCoroutine(KamehameLockExit(sklInfo));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Works out the weak-hit flag and base damage before StartSP, then hides gauges and fire
    /// effects and stops idling on both characters.
    /// </summary>
    void KamehameLockSetUp(KamehameLockInfo _sklInfo)
    {
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectDefault(false);
        _sklInfo.atkBall.BackFireOFF();
        _sklInfo.atkBall._DispBossFire(false);
        _sklInfo.rcvBall._DispBossFire(false);
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Turns the attacker upright, restores its effects and gauge, clears the status flags set in
    /// KamehameLockFallDown, and resets a living receiver with a jump turn.
    /// </summary>
    IEnumerator KamehameLockExit(KamehameLockInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        var stAngle = _sklInfo.atkBall.GetOffsetRotZ();
        // Picks whichever upright angle is nearer: 90 eases back to 0, while 200 eases forward to
        // 360 instead of spinning back through 200 degrees.
        var edAngle = (stAngle <= 180f ? 0f : 360f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear));
        }, 0.2f));
        _DispSpChrEffectDefaultChrId(true, _sklInfo.atkId);
        _sklInfo.atkBall.BackFireReStart();
        _sklInfo.atkBall._DispBossFire(true);
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        _sklInfo.atkStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPPRI);
        // These clear the SPPRI and FSTOP flags set in KamehameLockFallDown; skipping this step
        // would leave both flags set after the turn.
        _sklInfo.rcvStatus.clrStatusFlag(ChrStatus.CHR_USESTS_FSTOP);

        // A defeated receiver skips the jump turn and keeps its effects hidden, but both
        // characters still return to idle below.
        if (isChrAlive(_sklInfo.rcvId))
        {
            SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
            _sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80f, 5f, stAngle);
            //ターン終了の汎用動作でジャンプを使ってるので終わるのを待つ
            yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
            _DispSpChrEffectDefaultChrId(true, _sklInfo.rcvId);
            _sklInfo.rcvBall._DispBossFire(true);
        }

        _sklInfo.atkBall.ChgChrIdleON();
        _sklInfo.rcvBall.ChgChrIdleON();

        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Places the attacker standWidth to the receiver's side, sets the flags cleared in
    /// KamehameLockExit, and tilts attacker then receiver by KMO_TURN_ROT.
    /// </summary>
    IEnumerator KamehameLockFallDown(KamehameLockInfo _sklInfo)
    {
        yield return this.WaitForFixedSeconds(0.2f);
        var standWidth = _sklInfo.standWidth * _sklInfo.sideDirection;
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.right * standWidth);
        _sklInfo.atkBall.SetPos(_sklInfo.atkPos);
        _sklInfo.atkStatus.setStatusFlag(ChrStatus.CHR_USESTS_SPPRI);
        _sklInfo.rcvStatus.setStatusFlag(ChrStatus.CHR_USESTS_FSTOP);
        // sideDirection sets the sign, so the same code mirrors the tilt when the attacker stands
        // on the other side.
        var rotAngle = KMO_TURN_ROT * _sklInfo.sideDirection;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, rotAngle, _t, NikuEase.EASING.Linear));
        }, 0.1f));
        _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, rotAngle, _t, NikuEase.EASING.Linear));
        }, 0.1f));
    }

    /// <summary>
    /// Lands two interim hits while the receiver shakes. Each hit is a quick lunge back toward the
    /// receiver, then a reset slightly farther out.
    /// </summary>
    IEnumerator KamehameLockVibrationDamage(KamehameLockInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        // The shake is started without waiting and is only awaited at the end, so it runs under
        // both hits.
        var cr = StartCoroutine(CommonVibrationTransform(AS_ANGLE_2ND, 8, 0.03f, 1.0f, _sklInfo.rcvBall.transform));
        var stPosX = _sklInfo.atkPos.x;
        // The lunge target is half the receiver's height back toward it; SinWave on the lerp
        // drives the x-only move between the two points.
        var edPosX = stPosX - (_sklInfo.rcvStatus.sizeH / 2) * _sklInfo.sideDirection;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(new Vector3(NikuMath.LerpWave(stPosX, edPosX, _t, NikuMath.EASINGWAVE.SinWave),
                                                     _sklInfo.atkPos.y, _sklInfo.atkPos.z));
        }, 0.15f));

        // The stand-off grows with each hit: with standWidth 100, sizeH 120 and sideDirection 1,
        // the attacker resets to 130 here, 140 after the second hit, and 160 after the last one.
        var standWidth = (_sklInfo.standWidth + _sklInfo.rcvStatus.sizeH / 4) * _sklInfo.sideDirection;
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.right * standWidth);
        _sklInfo.atkBall.SetPos(_sklInfo.atkPos);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        // The interim hits use BKUP_SP_UpdateDmage with 5, while the final hit uses
        // ACTUAL_SP_UpdateDamageWithAddStatus with 10.
        var dispDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_30);
        yield return this.WaitForFixedSeconds(0.4f);

        stPosX = _sklInfo.atkPos.x;
        edPosX = stPosX - (_sklInfo.rcvStatus.sizeH / 2) * _sklInfo.sideDirection;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(new Vector3(NikuMath.LerpWave(stPosX, edPosX, _t, NikuMath.EASINGWAVE.SinWave),
                                                     _sklInfo.atkPos.y, _sklInfo.atkPos.z));
        }, 0.15f));

        standWidth = (_sklInfo.standWidth + _sklInfo.rcvStatus.sizeH / 3) * _sklInfo.sideDirection;
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.right * standWidth);
        _sklInfo.atkBall.SetPos(_sklInfo.atkPos);
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        dispDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, dispDamage, true, false, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_30);

        yield return cr;
    }

    /// <summary>
    /// Delivers the final hit, records the total in allDamage, and, if the receiver survives, spins
    /// it through a hop.
    /// </summary>
    IEnumerator KamehameLockLastDamage(KamehameLockInfo _sklInfo)
    {
        yield return new WaitForFixedUpdate();
        var stPosX = _sklInfo.atkPos.x;
        var edPosX = stPosX - (_sklInfo.rcvStatus.sizeH / 2) * _sklInfo.sideDirection;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.atkStatus.setNowPos(new Vector3(NikuMath.LerpWave(stPosX, edPosX, _t, NikuMath.EASINGWAVE.SinWave),
                                                     _sklInfo.atkPos.y, _sklInfo.atkPos.z));
        }, 0.15f));

        var standWidth = (_sklInfo.standWidth + _sklInfo.rcvStatus.sizeH / 2) * _sklInfo.sideDirection;
        _sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + Vector3.right * standWidth);
        _sklInfo.atkBall.SetPos(_sklInfo.atkPos);

        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos2, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f);

        // Reads getSklDmage before the final update, so the number shown is allDamage minus that
        // value: 1000 after 400 shows 600, while the full 1000 goes to spMobAnaStart.
        var backupDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage - backupDamage);

        G_BoundEffect.SetBoundEx(25.0, 0.3f, false, 10);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // A defeated receiver gets no spin or hop; the sequence goes straight on to the exit step.
        if (!isChrAlive(_sklInfo.rcvId))
        {
            yield break;
        }

        var stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
        // 810 degrees is two and a quarter turns, signed by sideDirection. The hop rises along a
        // QuadWave up to 150 while the receiver slides half its height along Vector3.left times
        // sideDirection.
        var edAngle = 810f * _sklInfo.sideDirection;
        var stPos = _sklInfo.rcvPos;
        var edPos = stPos + Vector3.left * ((_sklInfo.rcvStatus.sizeH / 2) * _sklInfo.sideDirection);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.Linear));
            var y = NikuMath.LerpWave(0f, 150f, _t, NikuMath.EASINGWAVE.QuadWave);
            _sklInfo.rcvBall.SetOffsetPos(Vector2.up * y);
            _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
        }, 0.3f));
    }

    #endregion SP_Kamehameha

    #region SP_Bronco

    /// <summary>
    /// Public entry point for the Bronco fist; like the Kamehame entry it only starts the
    /// coroutine.
    /// </summary>
    public void PhaseSP_BroncoFist()
    {
        StartCoroutine(PhaseSPBroncoFist());
    }

    private IEnumerator PhaseSPBroncoFist()
    {
        var execInfo = new BroncoFistInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        var skillDamage         = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);

        _DispSpChrEffectDefault(false);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();


        // Moves the receiver to a point in front of the attacker, scaled by the attacker's
        // chrScale, so it stands where the fist will strike during the cut-in.
        var offsetPos = execInfo.frontVector * 70 * execInfo.atkStatus.chrScale * 1.5f;
        execInfo.rcvBall.SetCommonMoveTo(execInfo.atkStatus.nowpos + offsetPos, 4);

        yield return StartCoroutine((StartToEndCutinCo()));

        //攻撃
        yield return StartCoroutine(BroncoFistAttack(execInfo));

        //演出終了の設定
        _DispSpChrEffectDefault(true);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The analysis and the cleanup run together; both are awaited before the turn ends.
        // totalDamage was set inside BroncoFistAttack.
        var anaCo = StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        var cleanCo = StartCoroutine(BroncoFistCleanup(execInfo));
        yield return anaCo;
        yield return cleanCo;

        SetPhaseSts(PHASE_STS.TURNEND);
    }
    /// <summary>
    /// 発動者前面にクマのエフェクトを出現させる
    /// </summary>
    private void BroncoFistCreateFist(BroncoFistInfo execInfo)
    {
        // If GetSkillEffect returns null, nothing is created and fistEffectObj is left unassigned.
        GameObject effect = GetSkillEffect();
        if (effect != null)
        {
            GameObject obj = GameObject.Instantiate(effect) as GameObject;
            // The copy gets the attacker's layer and is parented beside G_BottomSmoke, so it moves
            // and renders with the attacker's body.
            NGUITools.SetLayer(obj, execInfo.atkBall.transform.gameObject.layer);
            obj.transform.parent = execInfo.atkBall.G_BottomSmoke.transform.parent;

            // Identify runs before the local rotation and position are set, so only those two
            // assignments decide where the copy sits.
            obj.transform.Identify();

            // 向きや座標調整
            obj.transform.localRotation = Quaternion.Euler(0f, execInfo.fistRotationY, 0f);
            obj.transform.localPosition = execInfo.frontVector * JRS_TRNS_INIT_TY;

            execInfo.fistEffectObj = obj;
            execInfo.fistEffectObj.SetActive(true);
        }
    }
    /// <summary>
    /// クマのエフェクトを削除する
    /// </summary>
    /// <param name="execInfo"></param>
    private void BroncoFistDestroyFist(BroncoFistInfo execInfo)
    {
        // Destroys only the stored object; fistEffectObj still holds the reference after this
        // call.
        GameObject.Destroy(execInfo.fistEffectObj);
    }

    /// <summary>
    /// Runs three jabs, a one-second wind-up that drops the fist while it spins, a snap forward,
    /// the hit and knock-back, and then the damage.
    /// </summary>
    private IEnumerator BroncoFistAttack(BroncoFistInfo execInfo)
    {
        //クマ出す
        BroncoFistCreateFist(execInfo);

        yield return new WaitForFixedUpdate();

        //左右からクマのラッシュ
        for (var i = 0; i < 3; i++)
        {
            // Only the first of the three jabs gets isFirst true.
            var isFirst = (i == 0);
            yield return StartCoroutine(BroncoFistJabMotion(execInfo, isFirst));
        }

        var atkInitPos = execInfo.atkStatus.nowpos;
        // The wind-up tilts the attacker to frontValue times AS_ANGLE_2ND and pulls it 48 back
        // along frontVector, while the fist moves from 0 to JRS_TRNS_INIT_TY.
        var swingCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0, execInfo.frontValue * AS_ANGLE_2ND, _t, NikuEase.EASING.QuadOut));
            execInfo.atkStatus.setNowPos(
                atkInitPos +
                execInfo.frontVector * NikuEase.Lerp(0, -48f, _t, NikuEase.EASING.QuadOut)
            );
            // Fist落下
            execInfo.fistEffectObj.transform.localPosition = execInfo.frontVector * NikuEase.Lerp(0, JRS_TRNS_INIT_TY, _t, NikuEase.EASING.QuadOut);
        }, 1.0f));

        // The fist spin is never awaited; it turns through -1080 degrees over KUMO_SPD_WAIT,
        // separately from the wind-up.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.fistEffectObj.transform.localRotation = Quaternion.Euler(0f, execInfo.fistRotationY, -1080f * _t);
        }, KUMO_SPD_WAIT));

        // The three sounds are 0.2 apart, so they all start within the first 0.6 of the one-second
        // wind-up.
        for (var i = 0; i < 3; i++)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_122);
            yield return this.WaitForFixedSeconds(0.2f);
        }

        yield return swingCo;

        // The snap forward is not awaited. Position goes from -48 to +48, so the attacker ends 48
        // ahead of atkInitPos, and the fist bounces from JRS_TRNS_INIT_TY to 20.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
          {
              // 元の位置に戻る
              execInfo.atkBall.SetOffsetRotZ(
                  NikuEase.Lerp(execInfo.frontValue * AS_ANGLE_2ND, 0, _t, NikuEase.EASING.QuadOut)
              );
              execInfo.atkStatus.setNowPos(
                  atkInitPos +
                  execInfo.frontVector * NikuEase.Lerp(-48f, 48f, _t, NikuEase.EASING.QuadOut)
              );

              // Fist落下
              execInfo.fistEffectObj.transform.localPosition = execInfo.frontVector * NikuEase.Lerp(JRS_TRNS_INIT_TY, 20, _t, NikuEase.EASING.BounceOut);
          }, 0.2f));


        // The hit lands 0.1 into the 0.2 snap, while the attacker is still moving forward.
        yield return this.WaitForFixedSeconds(0.1f);

        _StartSkillOnomatopoeia(execInfo.rcvId, 100f, 120f);


        //あたったらエフェクトを出す
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);
        //あたったらSE
        SoundManagerUI.Instance.PlaySE(SeId.SE_20);

        //あたったらターゲットを回転させて跳ばす
        var rcvPos = execInfo.rcvStatus.nowpos;
        // The receiver is knocked 120 along frontVector and spun -810 times frontValue, turning
        // opposite to the attacker's lean.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execInfo.rcvStatus.setNowPos(rcvPos + execInfo.frontVector * NikuEase.Lerp(0, 120, _t, NikuEase.EASING.CubicOut));
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, execInfo.frontValue * -810f, _t, NikuEase.EASING.QuadOut));
        }, 0.5f));

        // The fist is destroyed only after the knock-back finishes, so it stays on screen through
        // the hit.
        BroncoFistDestroyFist(execInfo);

        //ダメージ
        var skillDamage     = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
        // The base damage is computed again with the same weak flag, and the result is kept as
        // totalDamage for spMobAnaStart.
        var allDamage       = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage = allDamage;
        // Unlike the Kamehame final hit, getSklDmage is read after the update here; the shown
        // number is allDamage minus that value.
        var backupDamage    = execInfo.rcvStatus.getSklDmage();
        SetHitDmagePos(execInfo.rcvId, G_SklUseID, allDamage - backupDamage);

        yield return this.WaitForFixedSeconds(1.0f);
    }

    #endregion SP_Bronco
}
