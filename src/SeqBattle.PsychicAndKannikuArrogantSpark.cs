/*
 * Stages two special attacks on the battle scene as chains of coroutines. The Psychic steps pull
 * targets into a book effect, close the book to deal damage, return the attacker and drop the
 * targets back in. The KannikuArrogantSpark steps follow one sequence: approach, power-up, grab,
 * bounce the target, slam it down, announce the damage, then hurt the user. Each step gets the
 * shared execution-info object and reads or changes its positions, balls, statuses and running
 * damage total. Each step yields until its animation ends, so the next step starts from the
 * positions the previous one left behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region Private Methods

    /// <summary>
    /// Over one second a circle grows from the book effect, its radius going linearly from 0 to
    /// MafuubaMaxScale.x * 130. Each receiver whose edge (centre distance minus sizeH) comes inside
    /// the circle gets its own pull-in coroutine. The method then waits for all of those coroutines
    /// to finish. For example, with MafuubaMaxScale.x = 2 the radius ends at 260, and a receiver
    /// 200 away with sizeH 40 is caught once the radius reaches 160, near t = 0.62. A receiver
    /// whose edge stays outside the final radius is never pulled.
    /// </summary>
    private IEnumerator _Psychic_PullIn(SeqBattle.PsychicInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var spinTime = 0.8f;
        execInfo.mafuubaEff.script.ChangeSpinTime(spinTime);
        var speedUpTiming = 0.4f;
        _StartSkillOnomatopoeia(G_SklUseID, execInfo.atkStatus.sizeH + 100f, 0f, true, 1f, 1f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_126);
        // The fade callback runs every frame, so pullSet ensures each receiver's pull coroutine is
        // started only once.
        var pullSet = new HashSet<ChrStatus>();
        var pullList = new List<Coroutine>();
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var radius = NikuEase.Lerp(0f, execInfo.MafuubaMaxScale.x * 130f, t, NikuEase.EASING.Linear);
            execInfo.rcvList.ForEach(_tup =>
            {
                var rcvStatus = _tup.Item1;
                if (pullSet.Contains(rcvStatus))
                    return;
                var dist = Vector2.Distance(
                        (Vector2)rcvStatus.nowpos, (Vector2)execInfo.bookEff.localPosition);
                if (dist - rcvStatus.sizeH > radius)
                    return;
                pullSet.Add(rcvStatus);
                pullList.Add(StartCoroutine(_Psychic_PullIn_Single(execInfo, rcvStatus)));
            });
            // The spin speeds up in steps. The spin time starts at 0.8, drops to 0.6 once t passes
            // 0.4 and to 0.4 once t passes 0.8. Only one step can happen per callback.
            if (t > speedUpTiming) {
                spinTime -= 0.2f;
                execInfo.mafuubaEff.script.ChangeSpinTime(spinTime);
                speedUpTiming += 0.4f;
            }
        }, 1.0f);
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, pullList);
    }

    /// <summary>
    /// Animates one receiver in two phases. First it stretches for 0.5s: the body wobbles between 8
    /// units left and right, grows to 1.5 times its height and narrows to 0.3 times its width. Then
    /// it spirals into the book effect and is hidden.
    /// </summary>
    private IEnumerator _Psychic_PullIn_Single(SeqBattle.PsychicInfo execInfo, ChrStatus _chrStatus)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _chrStatus.chrBall.ClrCharaVibe();
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var xOffset = NikuEase.LerpWave(
                Vector3.left * 8f, Vector3.right * 8f, t,
                NikuEase.EASINGWAVE.LinearWave, 5f, 0f);
            var yScale = NikuEase.Lerp(1f, 1.5f, t, NikuEase.EASING.Linear);
            var xScale = NikuEase.Lerp(1f, 0.3f, t, NikuEase.EASING.Linear);
            // Raises the body by its extra height. At the end yScale is 1.5, so the body is raised
            // by half of sizeH.
            var deltaY = (yScale - 1f) * _chrStatus.sizeH;
            var deltaOffsetPos = (Vector3)(xOffset + Vector3.up * deltaY);
            _chrStatus.chrBall.SetOffsetPos(deltaOffsetPos);
            _chrStatus.chrBall.SetBodyScale(new Vector2(xScale, yScale));
        }, 0.5f);
        _chrStatus.chrBall.SetShadowScale(Vector3.zero);
        // The stretch offset is cleared here, so nowpos is nudged up by 1.5 and the spiral starts
        // from near where the stretched body stood.
        _chrStatus.nowpos = _chrStatus.nowpos + Vector3.up * 1.5f;
        _chrStatus.chrBall.SetOffsetPos(Vector3.zero);

        var radius = Vector2.Distance((Vector2)_chrStatus.nowpos, (Vector2)execInfo.bookEff.localPosition);
        // The spiral scales with distance. At radius 260 the ratio is 2, so the body turns 720
        // degrees over 0.6s while the distance shrinks linearly to 0.
        var ratio = radius / 130f;
        var startAngle = NikuMath.GetPoint2AngF((Vector2)execInfo.bookEff.localPosition, (Vector2)_chrStatus.nowpos);
        var endAngle = startAngle + 360f * ratio;
        var suckInTime = ratio * 0.3f;
        var startScale = _chrStatus.chrBall.GetBodyScale();
        // Scales the body down to 0.2 divided by chrScale of its starting size. The body scale is
        // set back to one after the body is hidden, so the receiver is normal-sized when it is
        // shown again.
        var scaleDownRatio = 0.2f / _chrStatus.chrScale;
        var endScale = startScale * scaleDownRatio;
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var ang = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.Linear);
            var dist = NikuEase.Lerp(radius, 0, t, NikuEase.EASING.Linear);
            var scale = (Vector3)NikuEase.Lerp(startScale, endScale, t, NikuEase.EASING.Linear);
            var endPos = execInfo.bookEff.localPosition + Vector3Extensions.GetZRotated(Vector3.right, ang) * dist;
            _chrStatus.nowpos = endPos;
            _chrStatus.chrBall.SetOffsetRotZ(ang);
            _chrStatus.chrBall.SetBodyScale(scale);
        }, suckInTime);
        SoundManagerUI.Instance.PlaySE(SeId.SE_129);
        _chrStatus.chrBall.SetBodyDispOFF();
        _chrStatus.chrBall.SetBodyScale(Vector3.one);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Shrinks the seal effect to zero with QuadOut over 0.3s, then closes the book, hides the
    /// mince effect, shows the attacker again and shakes the screen. If rcvList is null or empty,
    /// it plays one SP hit effect at the book. Otherwise each receiver gets a hit effect and a
    /// damage value. That value comes from GetSkillDmage, passes through BKUP_SP_UpdateDmage as the
    /// last hit, and is added to totalDamage.
    /// </summary>
    private IEnumerator _Psychic_CloseBook(SeqBattle.PsychicInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            execInfo.mafuubaEff.localScale = NikuEase.Lerp(
                execInfo.MafuubaMaxScale, Vector3.zero, t, NikuEase.EASING.QuadOut);
        }, 0.3f);
        execInfo.bookEff.script.CloseBook();

        execInfo.minceEff.SetActive(false);
        execInfo.atkBall.SetBodyDispON();
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(30, 0.5f, false, 15);
        if (execInfo.rcvList.IsNullOrEmpty()) {
            HitEffectManager.Instance.SetHitEffectPos(
                HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP,
                execInfo.bookEff.localPosition.x, execInfo.bookEff.localPosition.y,
                0.5f, 0f, 0f, 1f, 1f);
        } else {
            execInfo.rcvList.ForEach(_tup =>
            {
                var rcvStatus = _tup.Item1;
                _SetSkillHitEffect(execInfo.atkId, rcvStatus.chrid,
                    (Vector2)rcvStatus.nowpos, 0.5f, false, false,
                    execInfo.atkStatus, 1f, 1f, false);
                int dmg = (int) GetSkillDmage(rcvStatus.chrid);
                dmg = (int) BKUP_SP_UpdateDmage(rcvStatus.chrid, execInfo.atkId, dmg,
                    (int) _GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                execInfo.totalDamage += dmg;
            });
        }
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
    }

    /// <summary>
    /// Moves the attacker linearly from atkPos back to atkInitialPos over 0.3s. Then, over another
    /// 0.3s, it shrinks the book to zero while its BookPos follows a wave toward
    /// PB_1ST_JUMP_HEIGHT. It then holds for 0.3s.
    /// </summary>
    private IEnumerator _Psychic_TakeBook(SeqBattle.PsychicInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startpos = execInfo.atkPos;
        var endPos = execInfo.atkInitialPos;
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            execInfo.atkStatus.nowpos = NikuEase.Lerp(startpos, endPos, t, NikuEase.EASING.Linear);
        }, 0.3f);
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            execInfo.bookEff.localScale = NikuEase.Lerp(
                Vector3.one, Vector3.zero, t, NikuEase.EASING.QuadOut);
            execInfo.bookEff.script.BookPos = NikuEase.LerpWave(
                Vector3.zero, Vector3.up * PB_1ST_JUMP_HEIGHT, t,
                NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
        }, 0.3f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }

    /// <summary>
    /// Starts one drop coroutine per receiver, in list order and 0.2s apart, playing SE_57 at each
    /// start. It then waits until every drop has finished.
    /// </summary>
    private IEnumerator _Psychic_DropEnemy(SeqBattle.PsychicInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var routines = new List<Coroutine>();
        for (var i = 0; i < execInfo.rcvList.Count; ++i) {
            var rcvStatus = execInfo.rcvList[i].Item1;
            var r = StartCoroutine(_Psychic_DropEnemy_Single(rcvStatus));
            routines.Add(r);
            SoundManagerUI.Instance.PlaySE(SeId.SE_57);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        };
        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, routines);
    }

    /// <summary>
    /// Drops one receiver from an offset of 1000 above its position down to zero over 0.3s. During
    /// the fall it turns one full turn, starting at -90 or 90 chosen at random. It then does a
    /// short bounce whose height shrinks from sizeH to 0 over 0.2s.
    /// </summary>
    private IEnumerator _Psychic_DropEnemy_Single(ChrStatus _cs)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float DropStartAngle = (NikuMath.GetRandBool() ? -90f : 90f);
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            _cs.chrBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector3.up * 1000f, Vector3.zero, t,
                    NikuEase.EASING.Linear));
            _cs.chrBall.SetOffsetRotZ(NikuEase.Lerp(DropStartAngle, DropStartAngle + 360f,
                t, NikuEase.EASING.Linear));
        }, 0.3f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_57);
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var lerpH = NikuEase.Lerp(_cs.sizeH, 0f, t, NikuEase.EASING.Linear);
            _cs.chrBall.SetOffsetPos((Vector2)NikuEase.LerpWave(
                    Vector3.zero, Vector3.up * lerpH, t,
                    NikuEase.EASINGWAVE.QuadOutInWave, 2f, 0f));
        }, 0.2f);
    }

    /// <summary>
    /// Resets the execution info, then restores each receiver that is still alive: wait pattern,
    /// idling, cleared rotation, weak marker on, and effects turned back on with subParam. The
    /// attacker is restored in the same way with mainParam. Defeated receivers are left as they
    /// are.
    /// </summary>
    private void _Psychic_CleanUp(SeqBattle.PsychicInfo execInfo)
    {
        execInfo.CleanExecutionInfo();
        execInfo.rcvList.ForEach(_tup =>
        {
            var rcvStatus = _tup.Item1;
            if (!rcvStatus.isEnemyAlive)
                return;
            rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            rcvStatus.chrBall.ControlCharacterIdling(true);
            rcvStatus.chrBall.ClearOffsetRotZ();
            rcvStatus.chrBall.SetWeakON();
            rcvStatus.ToggleAllEffects(true, execInfo.subParam);
        });
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ControlCharacterIdling(true);
        execInfo.atkBall.ClearOffsetRotZ();
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.mainParam);
    }

    #endregion

    #region Public Methods

    #region SP

    /// <summary>
    /// Builds the execution info from the current user and target IDs and starts a one-on-one SP.
    /// It sets the phase to SKLEXECWAIT and hands control to the sequence coroutine, which sets
    /// TURNEND when it finishes.
    /// </summary>
    public void PhaseSP_KannikuArrogantSpark()
    {
        SeqBattle.KannikuArrogantSparkInfo execInfo = new KannikuArrogantSparkInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_KannikuArrogantSpark(execInfo));
    }

    /// <summary>
    /// Runs the stages strictly in order: each one yields until its animation is done. Damage is
    /// shown per hit during the grab and the slam. Only the value from
    /// ACTUAL_SP_UpdateDamageWithAddStatus is added to totalDamage, and that total is what
    /// spMobAnaStart announces.
    /// </summary>
    private IEnumerator _PhaseSP_KannikuArrogantSpark(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        // Preparation
        _KannikuArrogantSpark_Preparation(execInfo);
        // Hides the attacker's body and shows the power-up effect in its place for the whole
        // attack.
        _KannikuArrogantSpark_ShowEffect(execInfo);

        // Stage 1
        yield return _KannikuArrogantSpark_Approach(execInfo);

        // Stage 2
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f, 2f / execInfo.atkStatus.chrScale);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        // The power-up animation plays on the effect that stands in for the hidden attacker body.
        yield return execInfo.PowerUpEffect.script.StartPowerUpAnimation();

        // Stage 3
        yield return _KannikuArrogantSpark_GrabEnemy(execInfo);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        // Stage 4
        yield return _KannikuArrogantSpark_Bridges(execInfo);      
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        // Stage 5
        yield return StartToEndSubCutinCo(1);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
        yield return _KannikuArrogantSpark_ExecuteEarth(execInfo);
        // Adds the return value to totalDamage, passing 0 as the damage argument.
        execInfo.totalDamage += (int) ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);      
        RingCamera.ZoomOUT(0.25f);

        // Cleanup
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300f, 2.5f, 0f, 1);
        // Shows the attacker's body again and hides the power-up effect while the attacker jumps
        // back to atkInitialPos.
        _KannikuArrogantSpark_ShowEffect(execInfo, false);
        yield return spMobAnaStart(execInfo.totalDamage);  // ダメージアナウンス

        // Waits for the return jump to finish before hiding the target's damage animation and
        // starting the self-damage part.
        yield return execInfo.atkBall.WaitForConfReady();
        execInfo.rcvLife.HideDamageAnime();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.0f);
        yield return _KannikuArrogantSpark_SelfDamageAnimation(execInfo);
        _KannikuArrogantSpark_Cleanup(execInfo);   // 必殺技の後始末(ステータス等)
        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);  // 終了
    }

    /// <summary>
    /// Fixes every number the attack needs before any animation runs. The self damage is taken from
    /// the user's HP as it is now. The weak-point flag chooses which skill damage is used, and that
    /// damage is then scaled by DamageRate. Both fighters' effects are switched off for the
    /// duration of the attack.
    /// </summary>
    private void _KannikuArrogantSpark_Preparation(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        execInfo.SelfDamage = _KannikuArrogantSpark_SelfDamage(execInfo);
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        execInfo.skillDmg = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isWeakPoint);
        execInfo.skillDmg = (int) NikuMath.MulIntFloat(execInfo.skillDmg, execInfo.DamageRate);
        execInfo.atkStatus.ToggleAllEffects(false);
        execInfo.rcvStatus.ToggleAllEffects(false);
    }

    /// <summary>
    /// With isShown true, the attacker's body is hidden and the power-up effect is initialized
    /// before it is activated. With false, the body is shown and the effect is deactivated.
    /// </summary>
    private void _KannikuArrogantSpark_ShowEffect(SeqBattle.KannikuArrogantSparkInfo execInfo, bool isShown = true)
    {
        if (isShown) {
            execInfo.atkBall.SetBodyDispOFF();
            execInfo.PowerUpEffect.script.Init();
            execInfo.PowerUpEffect.SetActive(true);
        } else {
            execInfo.atkBall.SetBodyDispON();
            execInfo.PowerUpEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the attacker with QuadOut over 0.2s to a point beside the target, offset by the two
    /// sizes added together, so their edges meet. With sizes 40 and 60 and a DirectionModifier of
    /// 1, the attacker stops 100 units to the target's left. With -1, it stops 100 units to the
    /// right.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_Approach(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        var distance = execInfo.atkSize + execInfo.rcvSize;
        var atkStartPos = execInfo.atkStatus.nowpos2;
        var atkEndPos = execInfo.rcvStatus.nowpos2 + Vector2.left * distance * execInfo.DirectionModifier;
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var moveVal = (Vector2) NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.QuadOut);
            execInfo.atkStatus.setNowPos(moveVal);
        }, 0.2f);
    }

    /// <summary>
    /// Moves the camera in, stops the aura, then applies the first hit: a hit effect, the damage
    /// pattern, idle off, and skillDmg applied as the last hit with count 5 and shown on screen.
    /// Over 0.25s the target then slides onto the attacker's position. Both fighters rotate from 0
    /// to 90 times DirectionModifier, and the target is lifted by up to atkSize with SinOut.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_GrabEnemy(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        RingCamera.ShiftInToChr(execInfo.atkId, execInfo.atkId, 0.25f, 1f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        execInfo.PowerUpEffect.script.StopAuraAnimation();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2,
            0.5f, false, execInfo.isWeakPoint, execInfo.rcvStatus, 1f, 1f, true);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        // This damage is only displayed and is not added to totalDamage.
        var dmg = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg,
            5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

        var rcvStartPos = execInfo.rcvStatus.nowpos2;
        var atkPos = execInfo.atkStatus.nowpos2;
        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var rcvNewPos = (Vector2) NikuEase.Lerp(rcvStartPos, atkPos, t, NikuEase.EASING.Linear);
            execInfo.rcvStatus.setNowPos(rcvNewPos);
            var rcvRot = NikuEase.Lerp(0f, 90f, t, NikuEase.EASING.Linear) * execInfo.DirectionModifier;
            execInfo.rcvBall.SetOffsetRotZ(rcvRot);
            execInfo.atkBall.SetOffsetRotZ(rcvRot);
            var liftUp = NikuEase.Lerp(0f, execInfo.atkSize, t, NikuEase.EASING.SinOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * liftUp);
        }, 0.25f);
    }

    /// <summary>
    /// The attacker crouches for 0.1s, squashing to 0.75 of its height and dropping 17 units, then
    /// springs back over another 0.1s. The target jumps onto connectPos, which is atkSize plus
    /// rcvSize above where it started, and the pair then bounce together three times. At the end
    /// the attacker's shadow fades out, its rotation is cleared and it jumps off the top of the
    /// screen.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_Bridges(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();

        var atkStartPos = execInfo.atkStatus.nowpos2;
        var rcvStartPos = execInfo.rcvStatus.nowpos2;
        var connectSize = execInfo.atkSize + execInfo.rcvSize;
        var connectPos = rcvStartPos + Vector2.up * connectSize;
        var crList = new List<Coroutine>();

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => { // atk clench
            execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, t, NORVIRIX.Easing.QuadOut)));
            execInfo.atkStatus.setNowPos(atkStartPos + Vector2.down *
                                         NORVIRIX.Fade.Lerp(0f, 17f, t, NORVIRIX.Easing.QuadOut));
        }, 0.1f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => { // atk open
            execInfo.atkBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, t, NORVIRIX.Easing.QuadOut)));
            execInfo.atkStatus.setNowPos(atkStartPos + Vector2.down *
                                         NORVIRIX.Fade.Lerp(17f, 0f, t, NORVIRIX.Easing.QuadIn));
        }, 0.1f));

        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        execInfo.atkBall.SetCommonJump(atkStartPos, atkStartPos, 20f, 4f);
        execInfo.rcvBall.SetCommonJump(rcvStartPos, connectPos, 140f, 2.4f);
        execInfo.rcvBall.SetShadowOFF();

        // The three bounces start only after the target has landed on top of the attacker.
        yield return execInfo.rcvBall.WaitForConfReady();
        // In each bounce the attacker hops in place. The target bounces on connectPos in the first
        // two, and in the third it flies 1000 units up. The first two bounces wait for the
        // target's jump to end; the last one waits for the attacker's.
        for (var bridge = 0; bridge < 3; bridge++) {
            execInfo.atkBall.SetCommonJump(atkStartPos, atkStartPos, 80f, 3.4f);
            if (bridge < 2) {
                execInfo.rcvBall.SetCommonJump(connectPos, connectPos, 300f, 1.4f);
            } else {
                execInfo.rcvBall.SetCommonJump(connectPos, connectPos + Vector2.up * 1000, 0f, 2.8f); // last jump out of screen
            }

            SoundManagerUI.Instance.PlaySE(SeId.SE_25);
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2,
                0.25f, false, false, execInfo.atkStatus, 0.3f, 0.3f, true);

            if (bridge < 2) {
                yield return execInfo.rcvBall.WaitForConfReady();
            }
            else {
                yield return execInfo.atkBall.WaitForConfReady();
            }
        }

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

        execInfo.atkBall.SetOffsetRotZ(0f);

        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
    }

    /// <summary>
    /// Both fighters start with an offset of 1000 above. The target is placed back at its initial
    /// position, and the attacker is stacked above it, rotated by 90 times DirectionModifier. Their
    /// shadows scale in, and both fall together with QuadIn over 0.3s. The impact then applies
    /// skillDmg as the last hit with count 10, plus a screen bound, a crack, a hit effect, hit
    /// stop, sound, onomatopoeia and a cut-in.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_ExecuteEarth(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        var initialOffset = Vector2.up * 1000;

        execInfo.atkBall.SetOffsetRotZ(90f * execInfo.DirectionModifier);

        execInfo.atkBall.SetOffsetPos(initialOffset);
        execInfo.rcvBall.SetOffsetPos(initialOffset);

        // The offsets are already set when this frame passes, so the jump to the new positions
        // happens while both are drawn 1000 units up.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.rcvStatus.setNowPos(execInfo.rcvInitialPos);
        execInfo.rcvBall.SetPos(execInfo.rcvInitialPos);

        // Places the attacker half the combined size above the target. With sizes 40 and 60, it is
        // 50 units above.
        execInfo.atkStatus.setNowPos(execInfo.rcvInitialPos + (Vector3.up * (execInfo.atkSize + execInfo.rcvSize)/2));
        execInfo.atkBall.SetPos(execInfo.rcvInitialPos + (Vector3.up * (execInfo.atkSize + execInfo.rcvSize)/2));

        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var xPos = NikuEase.Lerp(initialOffset, Vector2.zero, t, NikuEase.EASING.QuadIn);
            execInfo.rcvBall.SetOffsetPos(xPos);
            execInfo.atkBall.SetOffsetPos(xPos);
        }, 0.3f));

        var dmg = BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg,
            10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, (int) dmg, false, false, true);

        G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);

        // Places the crack half the target's height below rcvPos.
        var crackPos = execInfo.rcvPos + (Vector3.down * execInfo.rcvStatus.sizeH/2);
        GimicManager.Instance.SetGimicPrefab(crackPos.x, crackPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5);

        var hitEffPos = execInfo.rcvPos + (Vector3.down * execInfo.rcvStatus.sizeH);
        // Places the hit effect at the target's edge that faces the attacker, rcvSize toward it
        // given DirectionModifier.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + Vector2.left * execInfo.rcvSize * execInfo.DirectionModifier,
            0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 1f, 1f, false);
        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f);

        yield return StartToEndCutinCo();
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f); 
        yield return execInfo.PowerUpEffect.script.ReturnToNormalColor(0.5f);
    }

    /// <summary>
    /// Plays the cost of the attack on the user. If the target is alive its effects are switched
    /// off. The attacker is set to the damage pattern and shakes between -3 and 3 for 1s. The crack
    /// effect then plays, and its callback drives the sound and a knockback. The head drop is
    /// started without being awaited. After that, the self damage is applied and shown, and the HP
    /// bar is kicked; the head offset is cleared after 0.8s.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_SelfDamageAnimation(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        if (execInfo.rcvStatus.isEnemyAlive)
            execInfo.rcvStatus.ToggleAllEffects(false);

        var duration = 0.2f;
        
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return NORVIRIX.Fade.FloatFade((t) =>
        {
            var xOffset = NikuEase.LerpWave(-3f, 3f, t, NikuEase.EASINGWAVE.LinearWave, 25f, 0.25f);
            execInfo.atkBall.SetOffsetPos(Vector2.right * xOffset);
        }, 1f);

        // Crack Graphic Animation here
        execInfo.CrackEffect.script.Init();
        execInfo.CrackEffect.SetActive(true);
        // Play passes a crack position to the callback, and the attacker is pushed away from that
        // point.
        yield return execInfo.CrackEffect.script.Play((Vector2 crackPos) =>
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
            _KannikuArrogantSpark_Knockback(execInfo, crackPos);
        });
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            // The head sinks by up to half of atkSize, with BounceOut, over KUMO_SPD_WAIT.
            var ratioYOffset = NikuEase.Lerp(0f, execInfo.atkSize/2, t, NikuEase.EASING.BounceOut);
            execInfo.atkBall.SetHeadOnlyOffset(Vector2.down * ratioYOffset);
        }, KUMO_SPD_WAIT));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        _SetSkillHitEffect(execInfo.atkId, execInfo.atkId, execInfo.atkPos,
            0.5f, false, false, execInfo.atkStatus, 0.5f, 0.5f, false);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        // Applies the SelfDamage fixed during preparation to the user itself, as a single simple
        // hit.
        UpdateDmage(execInfo.atkId, execInfo.atkId, execInfo.SelfDamage,
            true, 1, 0, 0,
            NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);
        StartCoroutine(_KannikuArrogantSpark_KickHpBarAnime());
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.8f);

        execInfo.atkBall.SetHeadOnlyOffset(Vector2.zero);
    }

    /// <summary>
    /// Nudges the attacker up to 3 units along the negated unit vector of crackPos and back over
    /// 0.2s, without waiting. If crackPos is zero, its normalized vector is zero and the attacker
    /// does not move.
    /// </summary>
    private void _KannikuArrogantSpark_Knockback(SeqBattle.KannikuArrogantSparkInfo execInfo, Vector2 crackPos)
    {
        var direction = crackPos.normalized * (-1);

        StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            var xOffset = NikuEase.LerpWave(0f, 3f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(direction * xOffset);
        }, 0.2f));
    }

    private int _KannikuArrogantSpark_SelfDamage(SeqBattle.KannikuArrogantSparkInfo execInfo)
    {
        var hpLoss = KannikuArrogantSparkGetHpDiminution();
        return hpLoss;
    }

    /// <summary>
    /// Picks the HP source that fits the mode. Either way the cost is half of the current HP,
    /// truncated: 1235 HP gives 617.
    /// </summary>
    private int KannikuArrogantSparkGetHpDiminution()
    {
        if (isNotPvpMode)
            return KannikuArrogantSparkGetHpDiminutionPvE();
        else
            return KannikuArrogantSparkGetHpDiminutionPvP();
    }

    private int KannikuArrogantSparkGetHpDiminutionPvE()
    {
        // Uses the HP stored in ChrList when ChkCharaCom is true, and the ring life value
        // otherwise.
        var nowHp = ChkCharaCom(G_SklUseID)
            ? G_Ring.ChrList[G_SklUseID].getHitpoint()
            : (int)RingStatus.GetLifeVal();
        var dmg = (int)(nowHp * 0.5);
        return dmg;
    }

    private int KannikuArrogantSparkGetHpDiminutionPvP()
    {
        // A user on the other team reads its HP from the PvP enemy life value, and a user on the
        // client's team reads it from the ring life value.
        var nowHp = GetCharaTeam(G_SklUseID) != GetMyClientTeam()
            ? (int)RingStatus.GetLifeValPvPEN()
            : (int)RingStatus.GetLifeVal();
        var dmg = (int) (nowHp * 0.5);
        return dmg;
    }

    /// <summary>
    /// After one fixed update, starts the HP bar animation for the current mode and waits 0.1s. It
    /// then yields one fixed update at a time while endHpBarAnime() returns true. The wait is
    /// capped at KIZUNA_DROPITEM_ROTVAL updates, because the counter is decremented only after
    /// endHpBarAnime() returns true.
    /// </summary>
    private IEnumerator _KannikuArrogantSpark_KickHpBarAnime()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isNotPvpMode)
            _KannikuArrogantSpark_KickHpBarAnimePvE();
        else
            _KannikuArrogantSpark_KickHpBarAnimePvP();

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        var wait = KIZUNA_DROPITEM_ROTVAL;

        while (endHpBarAnime() && wait-- > 0) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }    
    }

    #endregion

    #endregion
}
