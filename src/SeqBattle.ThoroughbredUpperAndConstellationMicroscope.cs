/*
 * Runs two special-skill sequences on the battle screen as chains of coroutines, plus two helpers
 * for a separate skill. Each public entry builds an info object from G_SklUseID and G_SklHitID,
 * then starts a coroutine that awaits step coroutines one after another. The steps move the
 * attacker and receiver balls, show effect objects and apply damage, then restore effects and set
 * the phase to TURNEND. Steps share state only through the info object, for example the
 * isRcvSpinning flag that one step sets and another clears, and through the class-level SortFlag.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Slides the attacker sideways from atkPos over 0.3s while a wave offset lifts it up to 200
    /// units. At the same time, the offset the ball already had decays linearly to zero.
    /// </summary>
    private IEnumerator PlayTogetherWithMeAtkReturnJump(PlayTogetherWithMeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.legEffect.SetActive(false);

        Vector3 stPos = _sklInfo.atkPos;
        // The direction is right when atkPos.x is at or below zero and left otherwise, and the
        // distance is twice rcvSize. For example, atkPos.x = -100 and rcvSize = 40 give an end x
        // of -20.
        Vector3 edPos = _sklInfo.atkPos + (_sklInfo.atkPos.x <= 0 ? Vector3.right : Vector3.left) * _sklInfo.rcvSize * 2f;

        Vector2 stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
        Vector2 edOffsetPos = Vector2.up * 200f;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                _t =>
                {
                    _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));

                    Vector2 jumpOffset = NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                    // This term starts at the ball's existing offset and reaches zero at _t = 1,
                    // so the offset left by an earlier move is removed during the same fade.
                    Vector2 returnOffset = NikuEase.Lerp(stOffsetPos, Vector2.zero, _t);

                    _sklInfo.atkBall.SetOffsetPos(jumpOffset + returnOffset);
                },
                0.3f));
    }

    /// <summary>
    /// Each id indexes both G_Ring.ChrList and G_ChrBall, so it must be valid in both. Turning on
    /// restarts back fire and shows the life gauge; turning off stops back fire and hides the
    /// gauge. An empty _ids changes nothing.
    /// </summary>
    private void PlayTogetherWithMeAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (int id in _ids)
        {
            ChrStatus chrStatus = this.G_Ring.ChrList[id];
            ChrBall chrBall = this.G_ChrBall[id];
            chrBall._DispBossFire(_b);
            if (_b)
            {
                chrStatus.ShowLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleON();
                chrBall.BackFireReStart();
            }
            else
            {
                chrStatus.HideLifeGaugeIfMyClientEnemy();
                chrBall.ChgChrIdleOFF();
                chrBall.BackFireStop();
            }
        }
    }

    /// <summary>
    /// Returns as soon as the coroutine is started; the sequence then runs on its own and ends the
    /// turn itself.
    /// </summary>
    public void PhaseSPThoroughbredUpper()
    {
        ThoroughbredUpperInfo info = new ThoroughbredUpperInfo();
        info.Initialize(this.G_SklUseID, this.G_SklHitID);
        StartCoroutine(_PhaseSPThoroughbredUpper(info));
    }

    private IEnumerator _PhaseSPThoroughbredUpper(ThoroughbredUpperInfo execInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);
        // Must run before any later step, because it fills isWeakPoint and skillDmg, which every
        // damage call below reads.
        _ThoroughbredUpper_Preparation(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        // 突撃開始
        execInfo.atkBall.SetCommonJumpTo(
            (execInfo.rcvStatus.nowpos2 + (new Vector2(execInfo.directionModifier, 0) * (execInfo.atkSize + execInfo.rcvSize))),
            100,
            2
            );

        // The jump above lands on the receiver's position, offset by directionModifier times the
        // summed sizes so the two bodies meet edge to edge. For example, receiver x = 100,
        // directionModifier = -1 and sizes 40 + 50 give x = 10. Waiting for ConfReady keeps the
        // zoom from starting mid-jump.
        yield return execInfo.atkBall.WaitForConfReady();
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);

        yield return this.WaitForFixedSeconds(0.3f);

        yield return _ThoroughbredUpper_Transform(execInfo);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartToEndCutinCo();

        yield return this.WaitForFixedSeconds(0.2f);

        yield return _ThoroughbredUpper_PunchCombo(execInfo);
        yield return _ThoroughbredUpper_Uppercut(execInfo);

        // The blood effect is built for both variants but is shown only for the black-zebra
        // variant; it is destroyed after the mob animation in either case. Its scale is chrScale ×
        // 0.56 × 0.7, and it is turned 180° about z.
        var bloodEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L");
        bloodEffect.localPosition = execInfo.rcvStatus.nowpos + Vector3.up * execInfo.rcvSize;
        bloodEffect.localScale = Vector3.one * execInfo.rcvStatus.chrScale * 0.56f * 0.7f;
        bloodEffect.localRotation = Quaternion.Euler(Vector3.forward * 180);

        if (execInfo.isBlackZebra)
        {
            bloodEffect.SetActive(true);
        }

        yield return this.WaitForFixedSeconds(0.2f);

        // The black-zebra variant adds a 0.8s pause, then drops an iron ball that starts 1.5
        // attacker sizes below the attacker. The sequence waits for the drop to finish before
        // destroying the ball.
        if (execInfo.isBlackZebra)
        {
            yield return this.WaitForFixedSeconds(0.8f);
            var ironBall = new SpSkillEffect<ThoroughbredIronBallObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "IronBall");
            ironBall.localPosition = execInfo.atkStatus.nowpos + Vector3.down * execInfo.atkSize * 1.5f;

            var ironBallScale = 0.56f * execInfo.atkStatus.chrScale;
            ironBall.localScale = Vector3.one * ironBallScale;
            ironBall.SetActive(true);

            // The first argument is divided by the ball's own scale; with chrScale 1 the scale is
            // 0.56, so the argument is 70 / 0.56 = 125.
            yield return ironBall.script.BallDrop(70 / (ironBallScale), 0.8f);
            ironBall.SafeDestroy();
        }

        // Per-hit damage was already shown by the punch and uppercut steps; this call passes zero
        // base damage and zero count, and its result only feeds the mob animation below.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        bloodEffect.SafeDestroy();

        // 突撃終了時処理
        execInfo.atkBall.SetCommonJumpTurnTo((Vector2)execInfo.atkInitialPos, 100, 2.5f, SD_ROT_RETURNJUMP, 1);
        // Returns the attacker to where it stood when the info was initialised, and waits for that
        // jump before cleanup restores effects.
        yield return execInfo.atkBall.WaitForConfReady();

        _ThoroughbredUpper_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// AtkEffectsParam is stored so that cleanup passes the same parameters when turning the
    /// attacker's effects back on. Back fire is excluded from that toggle and switched off here by
    /// its own call.
    /// </summary>
    private void _ThoroughbredUpper_Preparation(ThoroughbredUpperInfo execInfo)
    {
        execInfo.isWeakPoint = ChkHitWeak(this.G_SklHitID, this.G_SklUseID, -1);
        execInfo.skillDmg = GetSkillDamageWeakCheck(this.G_SklHitID, execInfo.isWeakPoint);

        execInfo.AtkEffectsParam = new ChrStatus.ToggleEffectsParam()
        {
            BackFire = false
        };

        execInfo.atkStatus.ToggleAllEffects(false, execInfo.AtkEffectsParam);
        execInfo.atkBall.BackFireOFF();

        execInfo.rcvStatus.ToggleAllEffects(false);
        execInfo.rcvLife.HideDamageAnime();
    }

    /// <summary>
    /// Init receives the variant before the transform object is activated, and activation is
    /// deferred to the end of the frame. The sequence then waits for the whole transform animation.
    /// </summary>
    private IEnumerator _ThoroughbredUpper_Transform(ThoroughbredUpperInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();

        execInfo.Henshin.script.Init(execInfo.isBlackZebra);

        yield return new WaitForEndOfFrame();
        execInfo.Henshin.SetActive(true);

        yield return execInfo.Henshin.script.HenshinAnimation(0.1f, 0.1f, 2f, execInfo.atkBall);
    }

    /// <summary>
    /// The combo coroutine calls the callback once per hit with a position _v. Each call plays the
    /// hit effect and sound at that position, puts the receiver into damage pose with knockback,
    /// and applies one hit of skillDmg.
    /// </summary>
    private IEnumerator _ThoroughbredUpper_PunchCombo(ThoroughbredUpperInfo execInfo)
    {
        execInfo.PunchCombo.SetActive(true);
        execInfo.PunchCombo.localPosition = execInfo.atkStatus.nowpos;

        yield return execInfo.PunchCombo.script.PunchCombo(execInfo.PunchCount, _v =>
        {
            _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, _v, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 0.5f, 0.5f);
            SoundManagerUI.Instance.PlaySE(SeId.SE_20);

            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            execInfo.rcvBall.ChgChrIdleOFF();
            execInfo.rcvBall.SetKnockBack();

            int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, true, false, true);
        }, execInfo.isBlackZebra);
    }

    /// <summary>
    /// The uppercut runs in stages. First, over 0.4s the attacker moves, tilts to 60° and scales
    /// the uppercut effect from 0 to 1. Next, once the receiver is ready, the uppercut animation is
    /// started without being awaited. Meanwhile the attacker tilts back over 0.1s, then rotates to
    /// KUMO_ROT_DOWNPC with a hop of up to 200 units over 0.3s.
    /// </summary>
    private IEnumerator _ThoroughbredUpper_Uppercut(ThoroughbredUpperInfo execInfo)
    {
        var startPos = execInfo.atkStatus.nowpos2;
        // The end point lies past the receiver by twice the attacker's size in the approach
        // direction; for example, receiver x = 100, directionModifier = 1 and atkSize = 40 give x
        // = 180.
        var endPos = execInfo.rcvStatus.nowpos2 + Vector2.right * execInfo.directionModifier * execInfo.atkSize * 2f;

        execInfo.Uppercut.script.Init(execInfo.isBlackZebra);

        execInfo.Uppercut.localScale = Vector3.zero;
        execInfo.Uppercut.SetActive(true);

        yield return NORVIRIX.Fade.FloatFade(
                _t =>
                {
                    var rot = NikuEase.Lerp(0f, 60f, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;

                    execInfo.atkBall.SetOffsetRotZ(rot);

                    var basePos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.QuadOut);
                    execInfo.atkStatus.setNowPos(basePos);
                    execInfo.atkBall.SetPos(basePos);

                    var scale = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.QuadOut);
                    // A negative directionModifier gives a negative X scale, which mirrors the
                    // effect to face the other way.
                    execInfo.Uppercut.localScale = new Vector3(scale * execInfo.directionModifier, scale);
                },
                0.4f);

        execInfo.rcvBall.StopDamagedAnim();
        // Waits until the receiver's damage animation is stopped before setting the damage pose
        // again, so the pose is not overwritten by that animation.
        yield return execInfo.rcvBall.WaitForConfReady();

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Because this coroutine is not yielded, the rotation fades below run alongside the
        // animation, and the animation decides when the hit callback fires.
        StartCoroutine(
            execInfo.Uppercut.script.UppercutAnimation(
                0.1f,
                () =>
                {
                    HitStop.Instance.SetHitStop(this.G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
                    _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus, 0.5f, 0.5f);
                    SoundManagerUI.Instance.PlaySE(SeId.SE_29);

                    execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                    execInfo.rcvBall.ChgChrIdleOFF();

                    StartCoroutine(_ThoroughbredUpper_Knockback(execInfo));

                    // Unlike the punch hits, this hit passes UppercutCount as the hit count in one
                    // damage call.
                    int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, execInfo.UppercutCount, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, true, false, true);
                }));
        yield return NORVIRIX.Fade.FloatFade(
                _t =>
                {
                    var rot = NikuEase.Lerp(60, 0, _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;

                    execInfo.atkBall.SetOffsetRotZ(rot);
                },
                0.1f);

        yield return NORVIRIX.Fade.FloatFade(
                _t =>
                {
                    var rot = NikuEase.Lerp(0, KUMO_ROT_DOWNPC, _t) * execInfo.directionModifier;

                    var offset = NikuEase.LerpWave(0, 200, _t, NikuEase.EASINGWAVE.QuadOutInWave);

                    execInfo.atkBall.SetOffsetRotZ(rot);
                    execInfo.atkBall.SetOffsetPos(Vector2.up * offset);
                },
                0.3f);

        execInfo.Uppercut.SetActive(false);

        yield return this.WaitForFixedSeconds(0.3f);

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Both branches start from rcvInitialPos rather than the receiver's current position, and move
    /// it opposite to the side the attacker stands on. The black-zebra branch moves 175 units over
    /// 0.5s with elastic rotation and a bouncing lift of up to 300. The other branch moves 50 units
    /// over 0.3s with a linear turn and a lift of up to 100.
    /// </summary>
    private IEnumerator _ThoroughbredUpper_Knockback(ThoroughbredUpperInfo execInfo)
    {
        if (execInfo.isBlackZebra)
        {
            var startPos = (Vector2)execInfo.rcvInitialPos;
            var endPos = startPos + Vector2.left * 175 * execInfo.directionModifier;

            bool BloodFlag = true;

            yield return NORVIRIX.Fade.FloatFade(
                    _t =>
                    {
                        var rot = NikuEase.Lerp(0, 90f, _t, NikuEase.EASING.ElasticOut) * execInfo.directionModifier;

                        execInfo.rcvBall.SetOffsetRotZ(rot);

                        var offset = NikuEase.LerpWave(0, 300, _t, NikuEase.EASING.QuadOut, NikuEase.EASING.BounceOut);

                        execInfo.rcvBall.SetOffsetPos(Vector2.up * offset);

                        var basePos = NikuEase.Lerp(startPos, endPos, _t);
                        execInfo.rcvStatus.setNowPos(basePos);
                        execInfo.rcvBall.SetPos(basePos);

                        if ((rot * execInfo.directionModifier) >= 45 && BloodFlag)
                        {
                            BloodFlag = false;
                        }
                    },
                    0.5f);
        }
        else
        {
            var startPos = (Vector2)execInfo.rcvInitialPos;
            var endPos = startPos + Vector2.left * 50 * execInfo.directionModifier;

            yield return NORVIRIX.Fade.FloatFade(
                    _t =>
                    {
                        var rot = NikuEase.Lerp(0, 90, _t) * execInfo.directionModifier;

                        execInfo.rcvBall.SetOffsetRotZ(rot);

                        var offset = NikuEase.LerpWave(0, 100, _t, NikuEase.EASINGWAVE.QuadOutInWave);

                        execInfo.rcvBall.SetOffsetPos(Vector2.up * offset);

                        var basePos = NikuEase.Lerp(startPos, endPos, _t);
                        execInfo.rcvStatus.setNowPos(basePos);
                        execInfo.rcvBall.SetPos(basePos);
                    },
                    0.3f);
        }
    }

    /// <summary>
    /// The receiver's rotation and effects are restored only while it is still alive; a defeated
    /// receiver keeps its final tilt.
    /// </summary>
    private void _ThoroughbredUpper_Cleanup(ThoroughbredUpperInfo execInfo)
    {
        execInfo.ClearEffects();

        execInfo.atkBall.SetBodyDispON();
        RingCamera.ZoomOUT(0.25f);

        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0);
            execInfo.rcvStatus.ToggleAllEffects(true);
        }
    }

    public void PhaseConstellationMicroscopeStart()
    {
        this._PhaseSP_ConstellationMicroscope_Start();
    }

    /// <summary>
    /// Preparation creates the effect and starts SP before the phase becomes SKLEXECWAIT. The
    /// coroutine then drives the rest and sets TURNEND when done.
    /// </summary>
    private void _PhaseSP_ConstellationMicroscope_Start()
    {
        var info = new ConstellationMicroscopeInfo();

        _ConstellationMicroscope_Preparation(info);

        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ConstellationMicroscope(info));
    }

    private IEnumerator _PhaseSP_ConstellationMicroscope(ConstellationMicroscopeInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return this.WaitForFixedSeconds(0.4f);

        yield return _ConstellationMicroscope_GetNear(execInfo);

        yield return _ConstellationMicroscope_ThrowEnemy(execInfo);
        yield return _ConstellationMicroscope_Jump(execInfo);

        yield return StartCoroutine(StartToEndCutinCo());

        yield return _ConstellationMicroscope_ToMicroscope(execInfo);
        yield return _ConstellationMicroscope_Scan(execInfo);
        yield return _ConstellationMicroscope_TurnBack(execInfo);

        // The return value is discarded here; the value passed to the mob animation is
        // totalDamage, which the scan step stored.
        ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // Priorities are reset only after the scan and damage steps, so the receiver stays layered
        // over the attacker for the whole microscope part.
        yield return _ConstellationMicroscope_ResetPriority(execInfo);

        yield return RingCamera.Instance.zoomOutCoroutine(0.25f);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        _ConstellationMicroscope_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _ConstellationMicroscope_Preparation(ConstellationMicroscopeInfo execInfo)
    {
        execInfo.Initialize(this.G_SklUseID, this.G_SklHitID);

        // The effect is created under the receiver's G_TransChrBase and is given both characters'
        // scales before it is shown.
        execInfo.skillEfc = new SpSkillEffect<ConstellationMicroscope>(execInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.skillEfc.script.SetTargetScale(execInfo.rcvStatus.chrScale);
        execInfo.skillEfc.script.SetUserScale(execInfo.atkStatus.chrScale);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);
    }

    /// <summary>
    /// Clears SortFlag, which only _ConstellationMicroscope_ResetPriority sets again. After one
    /// frame it gives 856 to the ball named as in front and 848 to the other.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_ChangePriority(bool _isAtkInFront, ConstellationMicroscopeInfo execInfo)
    {
        this.SortFlag = false;

        yield return new WaitForEndOfFrame();

        if (_isAtkInFront)
        {
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(848);
        }
        else
        {
            execInfo.atkBall.SetPriority(848);
            execInfo.rcvBall.SetPriority(856);
        }

        yield return new WaitForFixedUpdate();
    }

    private IEnumerator _ConstellationMicroscope_ResetPriority(ConstellationMicroscopeInfo execInfo)
    {
        this.SortFlag = true;

        // Clears the same status flag bit on both characters as part of undoing the layering
        // change.
        execInfo.atkStatus.clrStatusFlag(134217728UL);
        execInfo.rcvStatus.clrStatusFlag(134217728UL);

        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Moves the attacker over 0.2s to one receiver size from the receiver, on the attacker's side.
    /// For example, attacker x = 300, receiver x = 100 and rcvSize = 40 give a target x of 140.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_GetNear(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var curPos = execInfo.AtkPos;
        var targetPos = execInfo.RcvPos + ((execInfo.AtkPos.x > execInfo.RcvPos.x ? Vector3.right : Vector3.left) * execInfo.rcvSize);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);

        yield return NORVIRIX.Fade.FloatFade(
            _t =>
            {
                execInfo.atkStatus.nowpos = NikuEase.Lerp(curPos, targetPos, _t);
            },
            0.2f);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Lifts the receiver 200 units with QuadOut while moving it linearly to the attacker's x over
    /// 0.4s. With receiver x = 100 and attacker x = 140, it ends 40 units right and 200 up. The
    /// preliminary move and the spin run unawaited alongside this fade.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_ThrowEnemy(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        StartCoroutine(CommonOffsetJumpPreliminaryMove(execInfo.atkStatus));
        yield return this.WaitForFixedSeconds(0.1f);

        var curRcvPos = execInfo.RcvPos;
        float xTarget = execInfo.AtkPos.x - execInfo.RcvPos.x;
        float yTarget = 200;

        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.1f, 0, 0, 0, NORVIRIX.Easing.Linear));
        // The spin loops until _ConstellationMicroscope_Jump clears isRcvSpinning, so that step
        // must follow this one.
        StartCoroutine(_ConstellationMicroscope_EnemySpin(execInfo));

        yield return NORVIRIX.Fade.FloatFade(
            _t =>
            {
                var offsetPosVertical = Vector3.up * NikuEase.Lerp(0, yTarget, _t, NikuEase.EASING.QuadOut);
                var offsetPosHorizontal = Vector3.right * NikuEase.Lerp(0, xTarget, _t, NikuEase.EASING.Linear);

                var pos = curRcvPos + offsetPosVertical + offsetPosHorizontal;

                execInfo.rcvStatus.nowpos = pos;
                execInfo.rcvBall.SetPos(pos);
            },
            0.4f);
    }

    private IEnumerator _ConstellationMicroscope_Jump(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return _ConstellationMicroscope_ChangePriority(false, execInfo);

        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

        // The vertical offset equals the height difference between receiver and attacker, read
        // after the throw has raised the receiver.
        float yTarget = execInfo.RcvPos.y - execInfo.AtkPos.y;

        yield return NORVIRIX.Fade.FloatFade(
            _t =>
            {
                var offsetPosVertical = Vector3.up * NikuEase.Lerp(0, yTarget, _t, NikuEase.EASING.QuadOut);

                execInfo.atkBall.SetOffsetPos(offsetPosVertical);
            },
            0.2f);

        execInfo.isRcvSpinning = false;

        // After the flag is cleared, the spin coroutine exits at its next resume without writing a
        // rotation. Waiting one fixed update lets that happen, so the fixed 90° set next is not
        // overwritten.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.rcvBall.SetOffsetRotZ(90);

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.atkBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Rotates the receiver from 0 to SD_ROT_RETURNJUMP every 0.3s by wrapping elapsed. For
    /// example, an elapsed of 0.32 becomes 0.02 and the angle starts over.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_EnemySpin(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float spinTime = 0.3f;
        float elapsed = 0;

        execInfo.isRcvSpinning = true;
        while (execInfo.isRcvSpinning)
        {
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0, SD_ROT_RETURNJUMP, elapsed / spinTime, NikuEase.EASING.Linear));
            yield return YieldInstructionCache.WaitForFixedUpdate;

            elapsed += Time.deltaTime;
            if (elapsed > spinTime)
            {
                elapsed -= spinTime;
            }
        }
    }

    /// <summary>
    /// Hides the attacker's body and fire, then shows the microscope effect while the shadow grows
    /// to 3 / chrScale. The receiver is then lowered 130 units with QuadIn, followed by an impact
    /// bounce and both smoke effects.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_ToMicroscope(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.atkBall.BackFireStop();
        execInfo.atkBall._DispBossFire(false);

        execInfo.atkBall.SetBodyDispOFF();

        execInfo.skillEfc.SetActive(true);

        StartCoroutine(execInfo.atkBall.ShadowScale(0.7f, 3f / execInfo.atkStatus.chrScale));
        yield return execInfo.skillEfc.script.ToMicroscope();

        yield return this.WaitForFixedSeconds(0.3f);

        var curRcvPos = execInfo.RcvPos;
        float lowerDist = 130;

        yield return NORVIRIX.Fade.FloatFade(
            _t =>
            {
                var offsetPosVertical = Vector3.down * NikuEase.Lerp(0, lowerDist, _t, NikuEase.EASING.QuadIn);

                var pos = curRcvPos + offsetPosVertical;

                execInfo.rcvStatus.nowpos = pos;
                execInfo.rcvBall.SetPos(pos);
            },
            0.3f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_79);
        G_BoundEffect.SetBoundEx(5, 0.5f, false, 15, false);

        execInfo.atkBall.G_BossBottomSmoke.SetActive(true);
        execInfo.atkBall.G_BottomSmoke.SetActive(true);

        yield return this.WaitForFixedSeconds(0.4f);
    }

    /// <summary>
    /// The loop sound starts just before Scan and stops right after it, so it lasts exactly as long
    /// as the scan animation. Damage is applied only after the scan ends.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_Scan(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return execInfo.skillEfc.script.PrepareScan();

        yield return this.WaitForFixedSeconds(0.2f);

        this._StartSkillOnomatopoeia(execInfo.rcvId, 30, 150, true, 1, 1);
        SoundManagerUI.Instance.PlayLoopSE(SeId.SE_103);

        yield return execInfo.skillEfc.script.Scan();

        SoundManagerUI.Instance.StopLoopSE();

        _ConstellationMicroscope_ApplyDamage(execInfo);

        yield return this.WaitForFixedSeconds(0.5f);

        yield return _ConstellationMicroscope_ApplyWeakPointAnimation(execInfo);

        yield return this.WaitForFixedSeconds(0.6f);
    }

    /// <summary>
    /// Does nothing when the receiver is not a target character; totalDamage then keeps its earlier
    /// value for the mob animation.
    /// </summary>
    private void _ConstellationMicroscope_ApplyDamage(ConstellationMicroscopeInfo execInfo)
    {
        if (!execInfo.rcvStatus.isTargetChr())
        {
            return;
        }

        HitStop.Instance.SetHitStop(execInfo.rcvId, NIKU_ENUMS.HITTYPE.SKILL, true);
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeak, execInfo.atkStatus, 1f, 1f);

        // The popup shows dmg minus the stored total, and the total is then replaced by dmg. For
        // example, totalDamage 0 and dmg 500 show 500.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg - execInfo.totalDamage, false, false, true);

        execInfo.totalDamage = dmg;

        G_BoundEffect.SetBoundEx(75, 0.5f, true, 25, false);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    }

    /// <summary>
    /// Runs only for a living receiver that is a special or KKD ball in PvP mode, or a boss
    /// otherwise. It adds three extra weak points at offsets 2, 4 and 6 from the current weak id,
    /// 0.4s apart, and shows the weak marker after each one.
    /// </summary>
    private IEnumerator _ConstellationMicroscope_ApplyWeakPointAnimation(ConstellationMicroscopeInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!execInfo.rcvStatus.isEnemyAlive || (
                !(isPvpMode
                    ? (execInfo.rcvStatus.chkSpecialBall() ||
                        execInfo.rcvStatus.chkKKDBall())
                    : execInfo.rcvStatus.isBoss)))
        {
            yield break;
        }

        var curWeakId = execInfo.rcvStatus.GetWeakID();

        execInfo.rcvStatus.AddAdditionalWeak(3, curWeakId.Jump(2));
        execInfo.rcvBall.SetWeakON();

        yield return this.WaitForFixedSeconds(0.4f);

        execInfo.rcvStatus.AddAdditionalWeak(3, curWeakId.Jump(4));
        execInfo.rcvBall.SetWeakON();

        yield return this.WaitForFixedSeconds(0.4f);

        execInfo.rcvStatus.AddAdditionalWeak(3, curWeakId.Jump(6));
        execInfo.rcvBall.SetWeakON();

        yield return this.WaitForFixedSeconds(0.4f);
    }
}
