/*
 * Runs three special-skill sequences inside the battle screen as coroutine chains: a shell
 * leap-and-slam with area damage, a position swap between attacker and receiver, and an all-target
 * bomber whose movement, effects and damage are delegated to helper routines. Each turtle step
 * takes one TurtleKillShellInfo and each swap step one ChronosChangeInfo, so positions, hit lists,
 * effect objects and the shell carry over between calls through that object. Shared battle fields
 * such as G_SklUseID, G_SklHitID, G_Ring.ChrList and G_BoundEffect supply the user, target and
 * character list. Each public start call sets the phase to SKLEXECWAIT and its chain ends by
 * setting TURNEND; every cleanup restores poses, camera and gauges and destroys the spawned
 * effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    #region サブフェーズ TurtleKillShell ================================================================================
    private IEnumerator _TurtleKillShell_Jump(TurtleKillShellInfo execInfo)
    {
        // Waits for the ball's WaitForConfReady coroutine before the position and height are
        // sampled, so the squash starts from the values read after it finishes.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // Squash over 0.1s: the body's vertical scale eases from 1 to 0.7 while it sinks by 0.7 of
        // its height, e.g. sizeH 60 lowers it by 42 units.
        Vector3 startPos = execInfo.atkStatus.nowpos;
        float atkSizeH = execInfo.atkStatus.sizeH;
        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                execInfo.atkBall.SetBodyScale(new Vector2(1.0f, Fade.Lerp(1f, 0.7f, t, Easing.QuadOut)));
                execInfo.atkStatus.setNowPos(new Vector3(startPos.x, startPos.y - atkSizeH * Fade.Lerp(0f, 0.7f, t, Easing.QuadOut)));
            }, 0.1f
        ));

        // The shadow is hidden for the leap; _TurtleKillShell_Cleanup turns it back on.
        execInfo.atkBall.SetShadowOFF();
        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                // t2 runs four times faster and is capped at 1, so the stretch back to full height
                // is done in the first quarter (0.125s) while the 1000-unit rise spans the full
                // 0.5s.
                float t2 = Mathf.Min(4f * t, 1f);
                execInfo.atkBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.7f, 1f, t2, Easing.QuadOut)));
                execInfo.atkStatus.setNowPos(new Vector3(startPos.x, startPos.y + Fade.Lerp(0f, 1000f, t, Easing.QuadOut)));
            }, 0.5f
        ));
    }

    private IEnumerator _TurtleKillShell_Drop(TurtleKillShellInfo execInfo)
    {
        // Drop from above: the attacker falls onto the receiver's current position, marks a crack,
        // collects everyone inside a radius and damages them, then bobs in place.
        _TurtleKillShell_ShowSkillEffect(execInfo);

        ChrStatus atkStatus = execInfo.atkStatus;
        ChrBall atkBall = atkStatus.chrBall;
        Vector3 initialPos = atkStatus.nowpos;

        ChrStatus rcvStatus = execInfo.rcvStatus;
        Vector3 destinationPos = rcvStatus.nowpos;

        // Scaling x by HorizontalModifier mirrors the shell toward the facing side; the 90 degree
        // offset tips it for the fall.
        execInfo.TurtleShell.SetScale(new Vector3(execInfo.HorizontalModifier * 1, 1));
        execInfo.TurtleShell.SetOffsetRotation(90f);

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                // QuadIn easing makes the fall accelerate into the impact over 0.5s.
                atkStatus.setNowPos(Fade.Lerp(initialPos, destinationPos, t, Easing.QuadIn));
            }, 0.5f));

        if (execInfo.shockwaveObject != null)
        {
            execInfo.shockwaveObject.transform.localPosition = destinationPos;
            execInfo.shockwaveObject.SetActive(true);
            Debug.Log("Test");
        }

        // Impact feedback: bound effect plus a crack gimmick at the landing point, both fired
        // before the hit check.
        SetBoundEffect(150, 0.5f);
        GimicManager.Instance.SetGimicPrefab(
            destinationPos.x,
            destinationPos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK,
            5f,
            1f,
            1f
        );

        // Scans character ids 0 to 19, so G_Ring.ChrList must hold at least 20 entries or the
        // indexing throws.
        for (int checkId = 0; checkId < 20; checkId++)
        {
            // The skill user is never added to its own hit list.
            if (checkId == G_SklUseID) continue;

            ChrStatus checkStatus = G_Ring.ChrList[checkId];
            if (!checkStatus.isTargetChr())
                continue;

            double distance = Vector3.Distance(checkStatus.nowpos, destinationPos);
            // Hit test against the target's edge: skillScale 1 gives a 70-unit radius, so a target
            // 100 units away with sizeH 40 hits because 100 - 40 = 60 <= 70.
            if (distance - checkStatus.sizeH <= execInfo.skillScale * 70f)
            {
                execInfo.HitTargets.Add(checkId);
            }
        }

        // Damage is applied right after collection with a hit count of 3, before the 0.6s bob
        // below.
        _TurtleKillShell_DealAreaDamage(execInfo, 3);

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                // Post-impact bob: the attacker sinks up to 22.5 units (45 * 0.5) over 0.3s and
                // the next fade lifts it back to the impact point.
                atkStatus.setNowPos(new Vector3(destinationPos.x, destinationPos.y - 45f * Fade.Lerp(0f, 0.5f, t, Easing.QuadOut)));
            }, 0.3f));

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                atkStatus.setNowPos(new Vector3(destinationPos.x, destinationPos.y - 45f * Fade.Lerp(0.5f, 0f, t, Easing.QuadOut)));
            }, 0.3f));
    }

    /// <summary>
    /// Applies damage, knockback, sound and hit effect to every id collected in HitTargets; nothing
    /// here clears that list, so an id added twice is hit twice.
    /// </summary>
    private void _TurtleKillShell_DealAreaDamage(TurtleKillShellInfo execInfo, int hitCount)
    {
        execInfo.HitTargets.ForEach(checkId =>
            {
                ChrStatus checkStatus = G_Ring.ChrList[checkId];

                SetCharaPat(checkId, NIKU_ENUMS.DISPPAT.DMAGE);
                checkStatus.chrBall.SetKnockBack();
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                _SetSkillHitEffect(
                    execInfo.atkId,
                    checkId,
                    checkStatus.nowpos2,
                    0.25f,
                    false,
                    false,
                    execInfo.atkStatus);

                // Damage comes from GetSkillDmage for the target, passed through
                // BKUP_SP_UpdateDmage with the skill user as attacker and the given hit count,
                // then truncated to int for the damage display.
                int totalDamage = (int)BKUP_SP_UpdateDmage(checkId, G_SklUseID, (int)GetSkillDmage(checkId), hitCount, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(checkId, execInfo.atkId, totalDamage, false, false, true);
            });
    }

    /// <summary>
    /// Somersault strike: over 1s the attacker crosses JRS_ATKSTAND1_X in its facing direction with
    /// a 100-unit hop, the shell spins, and the receiver slides 150 units and tilts, taking one hit
    /// partway through.
    /// </summary>
    private IEnumerator _TurtleKillShell_Sommersault(TurtleKillShellInfo execInfo)
    {
        Vector3 atkInitialPos = execInfo.atkStatus.nowpos;
        float initialX = atkInitialPos.x;
        float destinationX = initialX + execInfo.HorizontalModifier * JRS_ATKSTAND1_X;

        float baseY = atkInitialPos.y;
        float jumpHeight = 100f;

        ChrStatus rcvStatus = execInfo.rcvStatus;
        Vector3 rcvInitialPos = rcvStatus.nowpos;
        Vector3 rcvDestinationPos = rcvInitialPos + new Vector3(execInfo.HorizontalModifier * 150f, 0f);

        // Guards the per-frame lambda so the hit below lands once even though the callback runs
        // every frame.
        bool damageDone = false;

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                // The spin follows an exponential ease-out from -270 to about 679 degrees, so most
                // of the rotation happens early.
                float shellAngle = Fade.Lerp(-270f, 680f, _TurtleKillShell_EaseOutExpo(t), Easing.Linear);
                execInfo.TurtleShell.SetOffsetRotation(shellAngle);

                float atkPosX = Fade.Lerp(initialX, destinationX, t, Easing.QuadIn);
                float atkPosY = baseY + NikuMath.LerpWave(0f, jumpHeight, t, NikuMath.EASINGWAVE.QuadWave);
                execInfo.atkStatus.setNowPos(new Vector3(atkPosX, atkPosY));

                Vector3 rcvPos = Fade.Lerp(rcvInitialPos, rcvDestinationPos, t, Easing.QuadOut);
                execInfo.rcvStatus.setNowPos(rcvPos);

                float rcvAngle = NikuMath.LerpWave(0f, execInfo.HorizontalModifier * KUMO_ROT_MOVERT2Z, t, NikuMath.EASINGWAVE.QuadWave);
                execInfo.rcvBall.SetOffsetRotZ(rcvAngle);

                // The angle reaches 20 degrees once the ease passes 290/950, about 0.31, which is
                // near t = 0.05, so the hit lands roughly 0.05s into the move.
                if (!damageDone && shellAngle >= 20f)
                {
                    SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.DMAGE);
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
                    _SetSkillHitEffect(
                        execInfo.atkId,
                        execInfo.rcvId,
                        execInfo.rcvStatus.nowpos2,
                        0.25f,
                        false,
                        false,
                        execInfo.atkStatus);

                    int totalDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, G_SklUseID, (int)GetSkillDmage(execInfo.rcvId), 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                    SetHitDmagePos(execInfo.rcvId, execInfo.atkId, totalDamage, false, false, true);

                    G_BoundEffect.SetBoundEx(100, 0.01f, true, 2);
                    damageDone = true;
                }
            }, 1f));
    }

    /// <summary>
    /// Exponential ease-out: t = 0 gives 0, t = 0.5 gives about 0.969, and t = 1 gives 1 - 1/1024,
    /// so the end value is just short of 1.
    /// </summary>
    private float _TurtleKillShell_EaseOutExpo(float t)
    {
        return -Mathf.Pow(2f, -10f * t) + 1f;
    }

    /// <summary>
    /// Finisher dash: zooms onto the receiver, drives the attacker to it in 0.2s, lands a hit with
    /// hit stop, then launches the receiver while the attacker jumps back.
    /// </summary>
    private IEnumerator _TurtleKillShell_Finisher(TurtleKillShellInfo execInfo)
    {
        Vector3 initialPos = execInfo.atkStatus.nowpos;
        Vector3 destinationPos = execInfo.rcvStatus.nowpos;
        RingCamera.ZoomInFree(destinationPos.x, destinationPos.y, 0.25f);

        // The x scale is the negative of the one set in _TurtleKillShell_Drop, facing the shell
        // the other way for the dash.
        execInfo.TurtleShell.SetScale(new Vector3(execInfo.HorizontalModifier * -1, 1));

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                execInfo.TurtleShell.SetOffsetRotation(
                    Fade.Lerp(KUMO_POS_MOVERT2X, 0, t, Easing.Linear)
                );
                execInfo.atkStatus.setNowPos(
                    Fade.Lerp(initialPos, destinationPos, t, Easing.CircuOut)
                );
            }, 0.2f));

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);
        _SetSkillHitEffect(
            execInfo.atkId,
            execInfo.rcvId,
            execInfo.rcvStatus.nowpos2,
            0.25f,
            false,
            false,
            execInfo.atkStatus);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        _StartSkillOnomatopoeia(G_SklHitID);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Unlike the earlier hits this one passes execInfo.atkId as the attacker and uses a hit
        // count of 4.
        int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int)GetSkillDmage(execInfo.rcvId), 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

        G_BoundEffect.SetBoundEx(150, 0.01f, true, 3);

        // Started without waiting, so the knockback plays at the same time as the return jump.
        StartCoroutine(_TurtleKillShell_PowerfulKnockback(execInfo.rcvStatus, execInfo.HorizontalModifier * 150f, 0.5f));
        yield return StartCoroutine(_TurtleKillShell_Resolve(execInfo, 100f, 0.7f, 2));
    }

    /// <summary>
    /// Return jump: moves the attacker in a straight line from its current spot to
    /// execInfo.rcvInitialPos while an offset arc rises to height and falls back, spinning
    /// rotationCount times the SD_ROT_RETURNJUMP angle.
    /// </summary>
    private IEnumerator _TurtleKillShell_Resolve(
        TurtleKillShellInfo execInfo,
        float height,
        float duration,
        int rotationCount = 1)
    {
        Vector2 landingPos = execInfo.rcvInitialPos;

        // A negative HorizontalModifier counts as clockwise and flips the sign of the end angle.
        bool isClockWise = (execInfo.HorizontalModifier < 0);

        ChrStatus jumperStatus = execInfo.atkStatus;
        ChrBall jumperBall = jumperStatus.chrBall;

        Vector2 startPos = jumperStatus.nowpos2;

        float startAngle = jumperBall.GetOffsetRotZ();
        int cwMod = isClockWise ? -1 : 1;
        float endAngle = SD_ROT_RETURNJUMP * rotationCount * cwMod;

        bool hasReturnedForm = false;
        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                Vector3 interpolatedPos = Fade.Lerp(startPos, landingPos, t, Easing.Linear);
                jumperStatus.setNowPos(interpolatedPos);

                float jumpHeight = 0;

                // The arc is symmetric: both branches give full height at t = 0.5 and the second
                // reaches 0 at t = 1, so the offset ends flat.
                if (t <= 0.5f)
                {
                    jumpHeight = Fade.Lerp(0, height, t / 0.5f, Easing.QuadOut);
                }
                else
                {
                    jumpHeight = Fade.Lerp(0, height, (1f - t) / 0.5f, Easing.QuadOut);

                    // The skill effect is hidden once, on the first frame of the descending half.
                    if (!hasReturnedForm)
                    {
                        _TurtleKillShell_HideSkillEffect(execInfo);
                        hasReturnedForm = true;
                    }
                }
                jumperBall.SetOffsetPos(new Vector2(0f, jumpHeight));

                float angle = Fade.Lerp(startAngle, endAngle, t, Easing.Linear);
                jumperBall.SetOffsetRotZ(angle);
            }, duration));

        execInfo.rcvBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// Slides the target by horizontalOffset over duration while spinning it 810 degrees (2.25
    /// turns), negative for a non-negative offset, so the spin follows the push direction.
    /// </summary>
    private IEnumerator _TurtleKillShell_PowerfulKnockback(
        ChrStatus targetStatus,
        float horizontalOffset,
        float duration)
    {
        ChrBall targetBall = targetStatus.chrBall;
        Vector3 startPos = targetStatus.nowpos;
        Vector3 endPos = startPos + Vector3.right * horizontalOffset;

        float endAngle = horizontalOffset >= 0 ? -810f : 810f;

        yield return StartCoroutine(Fade.FloatFade(
            t =>
            {
                Vector3 newPos = Fade.Lerp(startPos, endPos, t, Easing.QuadOut);
                targetStatus.setNowPos(newPos);

                float angle = Fade.Lerp(0f, endAngle, t, Easing.QuadInOut);
                targetBall.SetOffsetRotZ(angle);
            }, duration));
    }

    /// <summary>
    /// Restores attacker pose, idle, shadow and rotation, clears status flag bit 0x08000000, resets
    /// the receiver only while it is alive, and destroys the shell and shockwave objects.
    /// </summary>
    private void _TurtleKillShell_Cleanup(TurtleKillShellInfo execInfo)
    {
        RingCamera.ZoomOUT(0.25f);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleON();
        execInfo.TurtleShellObject.SetActive(false);

        execInfo.atkBall.SetShadowON();
        execInfo.atkStatus.clrStatusFlag(0x08000000ul);
        execInfo.atkBall.SetOffsetRotZ(0f);

        _DispSpChrEffectJump(true, new[] { execInfo.atkId });
        // A defeated receiver keeps its current pose and rotation; only a living one is put back
        // to wait and idle, with its gauge shown again for PVE computer characters.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            SetCharaPat(execInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            _DispSpChrEffectJump(true, new[] { execInfo.rcvId });
            if (execInfo.rcvStatus.isPVEComChara)
            {
                execInfo.rcvLife.SetGuageDispON();
            }
        }

        // References are nulled after Destroy so later reads of execInfo find no shell or
        // shockwave.
        execInfo.TurtleShell = null;
        Destroy(execInfo.TurtleShellObject);
        execInfo.TurtleShellObject = null;

        Destroy(execInfo.shockwaveObject);
        execInfo.shockwaveObject = null;
    }
    #endregion

    #region サブフェーズ PHASE_CHRONOS_CHANGE ================================================================================
    /// <summary>
    /// Public entry for the swap skill; the work happens in _PhaseChronosChangeStart.
    /// </summary>
    public void PhaseChronosChangeStart()
    {
        _PhaseChronosChangeStart();
    }

    /// <summary>
    /// Target arrow update for this skill, passing the first-call flag through.
    /// </summary>
    public void ChronosChangeSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// Builds the info for the current user and target, attaches the feather particles to the
    /// attacker's base transform, enters one-on-one skill mode and starts the sequence.
    /// </summary>
    private void _PhaseChronosChangeStart()
    {
        ChronosChangeInfo exeInfo = new ChronosChangeInfo();
        exeInfo.Initialize(G_SklUseID, G_SklHitID);

        exeInfo.feather = new SpSkillEffect<ParticleSystemAdapter>(exeInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Feather");
        exeInfo.feather.SetActive(true);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		_DispSpChrEffectDefault(false);

        // Life gauges are hidden for both sides here and shown again in ChronosChangeCleanup.
        exeInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        exeInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        StartCoroutine(_PhaseSPChronosChange(exeInfo));
    }

    /// <summary>
    /// Timeline: 0.4s pause, zoom and stars, 0.5s, onomatopoeia 150 units above the attacker, 1s,
    /// swap, hide stars, 0.5s, sound, 0.2s, then the hit and damage, 1s, zoom out and the mob
    /// reaction.
    /// </summary>
    private IEnumerator _PhaseSPChronosChange(ChronosChangeInfo execInfo)
    {
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0);

        yield return this.WaitForFixedSeconds(0.4f);

        ChronosChangeCameraZoom(execInfo);
        ChronosChangeShowStarEffect(execInfo);

        yield return this.WaitForFixedSeconds(0.5f);

        Vector2 atkOnoPos = Vector2.up * 150.0f;
        _StartSkillOnomatopoeia(execInfo.atkId, atkOnoPos.x, atkOnoPos.y);
        yield return this.WaitForFixedSeconds(1.0f);

        // ポジションスワップ処理
        yield return StartCoroutine(ChronosChangeSwapPosition(execInfo));

        ChronosChangeHideStarEffect(execInfo);
        yield return this.WaitForFixedSeconds(0.5f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

        yield return this.WaitForFixedSeconds(0.2f);

        // SP技ダメージ取得
        int skillDamage = (int)GetSkillDmage(G_SklHitID);

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos, 0.25f, false, false, execInfo.atkStatus);
        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.ATACK, true);
        yield return this.WaitForFixedSeconds(0.1f);
        // The hit effect and hit stop play 0.1s before the damage is committed through
        // ACTUAL_SP_UpdateDmage and displayed.
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(G_SklHitID, G_SklUseID, execInfo.totalDamage, false, false, true);
        execInfo.rcvBall.SetKnockBack();

        yield return this.WaitForFixedSeconds(1.0f);
        RingCamera.ZoomOUT(0.25f);
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        ChronosChangeCleanup(execInfo);
        // Every character's move speed is zeroed before the turn is ended.
        G_Ring.ChrList.ForEach(aStatus => { aStatus.setMoveSpd(0); });
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Zooms to the point halfway between attacker and receiver, shifted 100 units down, with
    /// closer pairs zoomed further in.
    /// </summary>
    private void ChronosChangeCameraZoom(ChronosChangeInfo execInfo)
    {
        Vector2 dir = execInfo.rcvBall.GetPos() - execInfo.atkBall.GetPos();
        float hitDist = Vector2.Distance(execInfo.atkBall.GetPos(), execInfo.rcvBall.GetPos());

        Vector2 zoomPos = (Vector2)execInfo.atkBall.GetPos() + (dir.normalized * hitDist * 0.5f);
        zoomPos += (Vector2.down * 100.0f);


        // The reference length is the plain distance between the two corner points, about 922
        // units.
        float sqrMax = Vector2.Distance(new Vector2(-300.0f, 440.0f), new Vector2(300.0f, -260.0f));
        float rate = hitDist / sqrMax;
		// zoomSize = 1.7 - 1.7 * rate clamped to [1.0, 1.4]: distances up to about 163 units give
		// 1.4, beyond about 380 give 1.0, and 270 units gives rate 0.29 and size 1.2.
		float zoomSize = Mathf.Clamp(1.7f - 1.7f * rate, 1.0f, 1.4f);
        RingCamera.ZoomInFree(zoomPos.x, zoomPos.y, 0.25f, true, zoomSize);
    }

    /// <summary>
    /// Swap in four steps: both balls fade out while stretching to (0.5, 2), star effects travel
    /// between them, the stored positions are exchanged, then both fade back in.
    /// </summary>
    private IEnumerator ChronosChangeSwapPosition(ChronosChangeInfo execInfo)
    {
        float dispTime = 0.30f;

        // 位置交換 開始
        {
            execInfo.atkBall.BackFireOFF();
            execInfo.rcvBall.BackFireOFF();

            // Integer Random.Range excludes its upper bound, so this burst emits 10 to 12
            // feathers.
            StartCoroutine(ChronosChangeplayFeatherParticle(execInfo, 0.15f, 10, 13));

            StartCoroutine(execInfo.atkBall.ShadowScaleOut(dispTime, 0.5f, 1.0f, 1.0f, Easing.CubicOut));
            StartCoroutine(execInfo.rcvBall.ShadowScaleOut(dispTime, 0.5f, 1.0f, 1.0f, Easing.CubicOut));

            yield return StartCoroutine(Fade.FloatFade(t =>
            {
                float alphaRate = Fade.Lerp(1.0f, 0f, t, Easing.CubicOut);
                Vector2 bodyScaleRate = Fade.Lerp(Vector2.one, new Vector2(0.5f, 2.0f), t, Easing.CubicOut);

                execInfo.atkBall.alpha = alphaRate;
                execInfo.atkBall.SetBodyScale(bodyScaleRate);
                // Shadow alpha follows the body fade but never exceeds 0.5.
                execInfo.atkBall.shadowSprite.alpha = Mathf.Clamp(alphaRate, 0f, 0.5f);

                execInfo.rcvBall.alpha = alphaRate;
                execInfo.rcvBall.SetBodyScale(bodyScaleRate);
                execInfo.rcvBall.shadowSprite.alpha = Mathf.Clamp(alphaRate, 0f, 0.5f);
            }, dispTime));

            execInfo.atkBall.SetShadowOFF();
            execInfo.rcvBall.SetShadowOFF();
        }

        // 伸びる過程
        {
            //効果音・パーティクル演出
            for (float feathertime = 0.25f; feathertime >= DEVIL_WAIT_TIME; feathertime -= 0.025f)
            {
                // Schedules a single-particle star-feather emit every 0.025s from 0.25 down to
                // DEVIL_WAIT_TIME; if that value is above 0.25 none are scheduled. The
                // five-argument overload emits from feather_star, and Range(1, 2) always yields 1.
                StartCoroutine(ChronosChangeplayFeatherParticle(execInfo, feathertime, 1, 2, 0f));
            }

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_64, 1f);

            yield return StartCoroutine(ChronosChangeMoveStarEffect(execInfo));
            yield return this.WaitForFixedSeconds(0.2f);
        }

        // 位置のスワップ
        ChronosChangeClearPosStarEffect(execInfo);
        {
            // Exchange through a temporary; the star positions are cleared first, then the stored
            // positions swap.
            Vector3 tempPos = execInfo.atkStatus.nowpos;
            execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
            execInfo.rcvStatus.nowpos = tempPos;
        }

        // 位置交換 終了
        {
            StartCoroutine(execInfo.atkBall.ShadowScaleOut(dispTime, 1.0f, 1.0f, 1.0f, Easing.CubicIn));
            StartCoroutine(execInfo.rcvBall.ShadowScaleOut(dispTime, 1.0f, 1.0f, 1.0f, Easing.CubicIn));

            yield return StartCoroutine(Fade.FloatFade(t =>
            {
                float alphaRate = Fade.Lerp(0f, 1.0f, t, Easing.CubicIn);
                Vector2 bodyScaleRate = Fade.Lerp(new Vector2(0.5f, 2.0f), Vector2.one, t, Easing.CubicIn);

                execInfo.atkBall.alpha = alphaRate;
                execInfo.atkBall.SetBodyScale(bodyScaleRate);
                execInfo.atkBall.shadowSprite.alpha = Mathf.Clamp(alphaRate, 0f, 0.5f);

                execInfo.rcvBall.alpha = alphaRate;
                execInfo.rcvBall.SetBodyScale(bodyScaleRate);
                execInfo.rcvBall.shadowSprite.alpha = Mathf.Clamp(alphaRate, 0f, 0.5f);
            }, dispTime));

            execInfo.atkBall.SetShadowON();
            execInfo.rcvBall.SetShadowON();
            // Only the attacker's aura is turned back on after the fade-in.
            execInfo.atkBall._BackFireON(ChrBall.AURA_STS.SKLATACK, Niku.Models.Data.ComboData.Type.RushAttack, HeroAttribute.Fire);
        }
    }

    private void ChronosChangeShowStarEffect(ChronosChangeInfo _execInfo)
    {
        // The order matters: index 0 belongs to the attacker and index 1 to the receiver, which
        // ChronosChangeMoveStarEffect relies on.
        List<ChrStatus> statusList = new List<ChrStatus>()
        {
            _execInfo.atkStatus,
            _execInfo.rcvStatus
        };

        statusList.ForEach(aChrStatus =>
        {
            var aPrefab = _GetSpEffectPrefab(1);
            // A fresh star effect is spawned from prefab 1 for each character, moved to the bullet
            // manager's layer and parented under that character's ball.
            GameObject aEffectObj = UnityEngine.Object.Instantiate(aPrefab) as GameObject;
            if (aEffectObj != null)
            {
                NGUITools.SetLayer(aEffectObj, BulletManager.Instance.gameObject.layer);

                aEffectObj.SetParent(aChrStatus.chrBall);
                aEffectObj.transform.Identify();
            }

            _execInfo.starEffectList.Add(
                aEffectObj.SafeGetComponent<ChronosChangeStarEffect>()
            );
        });

        // The star feathers hang off the attacker's star effect, so they travel with it during the
        // swap.
        _execInfo.feather_star = new SpSkillEffect<ParticleSystemAdapter>(
            _execInfo.starEffectList[0].gameObject,
            SpSkillEffectPrefabType.Other,
            "Feather"
        );
        _execInfo.feather_star.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26, 1f);
    }
    /// <summary>
    /// Each star moves by the vector to the other character over 0.3s, and the routine waits until
    /// both moves have finished.
    /// </summary>
    private IEnumerator ChronosChangeMoveStarEffect(ChronosChangeInfo _execInfo)
    {
        List<Coroutine> coList = new List<Coroutine>();

        Vector2 atkToRcv = _execInfo.rcvStatus.nowpos2 - _execInfo.atkStatus.nowpos2;
        coList.Add(
            StartCoroutine(
                _execInfo.starEffectList[0].Move(atkToRcv, 0.3f)
            )
        );

        Vector2 rcvToAtk = _execInfo.atkStatus.nowpos2 - _execInfo.rcvStatus.nowpos2;
        coList.Add(
            StartCoroutine(
                _execInfo.starEffectList[1].Move(rcvToAtk, 0.3f)
            )
        );

        yield return this.WaitForCoroutineGroup(coList);
    }
    private void ChronosChangeClearPosStarEffect(ChronosChangeInfo _execInfo)
    {
        _execInfo.starEffectList.ForEach(aStarEffect =>
        {
            aStarEffect.ClearPos();
        });
    }
    /// <summary>
    /// Hide coroutines are started but not awaited; _PhaseSPChronosChange pauses 0.5s afterward.
    /// </summary>
    private void ChronosChangeHideStarEffect(ChronosChangeInfo _execInfo)
    {
        _execInfo.starEffectList.ForEach(aStarEffect =>
        {
            StartCoroutine(aStarEffect.Hide());
        });
    }
    /// <summary>
    /// Emits a random burst of feathers from the attacker's feather system after delay seconds.
    /// </summary>
    private IEnumerator ChronosChangeplayFeatherParticle(ChronosChangeInfo execInfo, float delay, int min, int max)
    {
        yield return this.WaitForFixedSeconds(delay);
        execInfo.feather.script[0].Emit(UnityEngine.Random.Range(min, max));
    }
    private IEnumerator ChronosChangeplayFeatherParticle(ChronosChangeInfo execInfo, float delay, int min, int max, float StartSpeed)
    {
        yield return this.WaitForFixedSeconds(delay);
        // Slow, small, short-lived settings with light gravity are written to the star feather
        // system before each emit.
        execInfo.feather_star.script[0].startSpeed = 0.1f;
        execInfo.feather_star.script[0].startSize = 0.08f;
        execInfo.feather_star.script[0].startLifetime = 1f;
        execInfo.feather_star.script[0].gravityModifier = 0.01f;

        execInfo.feather_star.script[0].Emit(UnityEngine.Random.Range(min, max));
    }

    /// <summary>
    /// Restores pose, effects, camera and the attacker's gauge; the receiver's gauge returns only
    /// while it is alive. Both feather effects are destroyed and the star list emptied.
    /// </summary>
    private void ChronosChangeCleanup(ChronosChangeInfo execInfo)
    {
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

		_DispSpChrEffectDefault (true);
		RingCamera.ZoomOUT (0.25f);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        execInfo.feather.Destroy();
        execInfo.feather_star.Destroy();
        execInfo.starEffectList.Clear();
    }
    #endregion
    
    #region サブフェーズ LonelyCrossBomber ================================================================================
    /// <summary>
    /// Public entry for the bomber skill; the work happens in _PhaseLonelyCrossBomberStart.
    /// </summary>
    public void PhaseLonelyCrossBomberStart()
    {
        _PhaseLonelyCrossBomberStart();
    }

    public void LonelyCrossBomberSkillArrow(bool _firstFlag)
    {
        // This skill updates the post arrow rather than the target arrow used by the swap skill.
        _UpdatePostArrow(_firstFlag);
    }

    private void _PhaseLonelyCrossBomberStart()
    {
        // Starts in one-against-all mode, unlike the one-on-one swap skill.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseLonelyCrossBomber());
    }

    private IEnumerator _PhaseLonelyCrossBomber()
    {
        // Waits one fixed update before loading the particle prefab and building the skill info.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        GameObject otherEffectObj = _GetSpOtherEffectPrefab("Particle", "1");

        LonelyCrossBomberInfo sklInfo = new LonelyCrossBomberInfo(G_SklUseID);
        LonelyCrossBomberSetUp(sklInfo);

        // カメラズーム
        RingCamera.ZoomInFree(sklInfo.atkPostPos.x, sklInfo.atkPostPos.y, 0.25f);
        yield return this.WaitForFixedSeconds(0.25f);

        // 移動処理
        List<int> hitIDList = new List<int>();
        // The callback replaces the empty list with the ids collected during movement.
        yield return StartCoroutine(LonelyCrossBomberAllMove(sklInfo, (_t) => { hitIDList = _t; }));

        // 効果音・補正参照
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        G_BoundEffect.SetBoundEx(40, 0.5f, true, 15);

        // ライン・パーティクルを生成して監視する
        GameObject lineEffect = null;
        GameObject particleEffect = null;
        // Line and particle effects run at the same time; each hands its object back through a
        // callback and both are awaited before damage.
        List<Coroutine> coroutineList = new List<Coroutine>();
        {
            coroutineList.Add(
                StartCoroutine(
                    LonelyCorssBomberStartLineEffect(sklInfo, (_t) => { lineEffect = _t; })
                )
            );
            coroutineList.Add(
                StartCoroutine(
                    LonelyCorssBomberStartParticleEffect(sklInfo, otherEffectObj, (_t) => { particleEffect = _t; })
                )
            );
        }
        yield return this.WaitForCoroutineGroup(coroutineList);

        // ダメージ処理
        int alldamage = LonelyCrossBomberDamage(sklInfo, hitIDList);
        yield return StartCoroutine(spMobAnaStart(alldamage));

        // 終了処理
        yield return StartCoroutine(_LonelyCrossBomberExecIdle(lineEffect, particleEffect, sklInfo, hitIDList));
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    #endregion
}
