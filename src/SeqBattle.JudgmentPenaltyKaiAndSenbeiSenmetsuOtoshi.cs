/*
 * Runs the coroutine-driven animation and damage steps of battle skills on this partial SeqBattle:
 * the closing steps of JudgmentPenaltyKai, all of SenbeiSenmetsuOtoshi, and the entry point of
 * FrozenCrusher. Each skill creates one info object and passes it to every step. Through it the
 * steps share the attacker's and receiver's ids, balls, statuses and running damage, and flags
 * such as spinEnemy and DirectionMod. The ball offsets and rotations written by one step are the
 * starting point of the next. So the order of the yields in _PhaseSPSenbeiSenmetsuOtoshi matters,
 * and it ends by setting the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Stacks the attacker one unit above the receiver's initial position and lifts both by 800.
    /// The attacker is lifted by an extra attackWidth so it stays on top. Over 0.2s both offsets
    /// drop: with attackWidth 100 the attacker goes from 900 to 100 and the receiver from 800 to 0.
    /// </summary>
    private IEnumerator JudgmentPenaltyKaiFallRing(JudgmentPenaltyKaiInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var rcvPos = _spInfo.rcvInitialPos;
        var atkPos = _spInfo.rcvInitialPos + Vector3.up;

        var jumpOffset = Vector2.up * 800f;
        var atkOffset = Vector2.up * _spInfo.attackWidth;
        var atkStartOffset = jumpOffset + atkOffset;

        _spInfo.atkBall.SetOffsetPos(atkStartOffset);
        _spInfo.rcvBall.SetOffsetPos(jumpOffset);
        // The status position and the ball position are both set, so the battle logic and the
        // drawn sprite start at the same point.
        _spInfo.atkStatus.setNowPos(atkPos);
        _spInfo.rcvStatus.setNowPos(rcvPos);
        _spInfo.atkBall.SetPos(atkPos);
        _spInfo.rcvBall.SetPos(rcvPos);

        // The shadow scale-ins are started without waiting on them, so they run alongside the 0.2s
        // drop below.
        StartCoroutine(_spInfo.atkBall.ShadowScaleIn(0.2f));
        StartCoroutine(_spInfo.rcvBall.ShadowScaleIn(0.2f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            t =>
            {
                _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp((Vector3) atkStartOffset, (Vector3) atkOffset, t));
                _spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp((Vector3) jumpOffset, (Vector3) Vector2.zero, t));
            }, 0.2f));
    }

    /// <summary>
    /// Applies the landing hit in one frame: sound, onomatopoeia, a crack gimmick, bound, hit and
    /// ground-crack effects. It then updates the damage and shows only the new part of it.
    /// </summary>
    private void JudgmentPenaltyKaiDamage(JudgmentPenaltyKaiInfo _spInfo)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(_spInfo.atkId, 70f, 100f);
        GimicManager.Instance.SetGimicPrefab(_spInfo.rcvPos.x, _spInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
        G_BoundEffect.SetBoundEx(70f, 0.5f, false);
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.isHitWeak, _spInfo.atkStatus);
        ShowCommonCrackInTheGroundEffect(_spInfo, _spInfo.rcvPos, 150f, PHANTOM_JUMP_MOVE, 3, new List<int> { _spInfo.rcvId });
        _spInfo.atkLife.DispDamageAnime(true);
        _spInfo.rcvLife.DispDamageAnime(true);

        // Read before the update so the shown number is the increase. If getSklDmage returns 300
        // and the update gives 450, the number shown is 150.
        var getDmg = _spInfo.rcvStatus.getSklDmage();
        _spInfo.totalDamage = (int) ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId,
            _spInfo.atkId,
            _spInfo.oneHitSkillDamage,
            -1,
            HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId,
            _spInfo.atkId,
            _spInfo.totalDamage - getDmg);

        // A defeated receiver loses its hand object. JudgmentPenaltyKaiPoseChange checks the same
        // alive state, so HandOut is never run on this hidden object.
        if (isChrAlive(_spInfo.rcvId) == false)
        {
            _spInfo.handRcvObject.SetActive(false);
        }
    }

    /// <summary>
    /// For a living receiver, waits for the hand-out to finish before the receiver and attacker
    /// pose coroutines start together. For a defeated receiver, only the attacker pose runs. It
    /// then waits for every started coroutine in coList.
    /// </summary>
    private IEnumerator JudgmentPenaltyKaiPoseChange(JudgmentPenaltyKaiInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var coList = new List<Coroutine>();
        if (isChrAlive(_spInfo.rcvId))
        {
            yield return StartCoroutine(_spInfo.handRcvObject.script.HandOut());
            coList.Add(StartCoroutine(JudgmentPenaltyKaiPoseChangeRcv(_spInfo)));
        }

        coList.Add(StartCoroutine(JudgmentPenaltyKaiPoseChangeAtk(_spInfo)));

        yield return this.WaitForCoroutineGroup(coList);
    }

    private IEnumerator JudgmentPenaltyKaiPoseChangeAtk(JudgmentPenaltyKaiInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The attacker steps 1.5 attackWidth toward the ring's x = 0 side. With attackWidth 100 at
        // x = -50 it moves right and ends at x = 100. At exactly x = 0 it also moves right.
        var standWidth = _spInfo.attackWidth * 1.5f;
        var startPos = _spInfo.atkPos;
        var endPos = startPos + (startPos.x <= 0 ? Vector3.right : Vector3.left) * standWidth;

        var JumpOffset = Vector2.up * 150;
        var StartOffset = Vector2.up * _spInfo.attackWidth;

        _spInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        _spInfo.atkBall.ChgChrIdleOFF();
        // Sets 180 first so the sprite already matches the start of the 180-to-720 lerp below,
        // which is a turn of 540 degrees (one and a half spins).
        _spInfo.atkBall.SetOffsetRotZ(180);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            t =>
            {
                _spInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, t));
                // The stacked offset shrinks from attackWidth to zero. A LerpWave term between
                // zero and 150 is added on top as the jump arc.
                _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp((Vector3) StartOffset, (Vector3) Vector2.zero, t) + NikuEase.LerpWave((Vector3) Vector2.zero, (Vector3) JumpOffset, t, NikuEase.EASINGWAVE.LinearWave));
                _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(180, 720, t));
            }, 0.2f));
    }

    private IEnumerator JudgmentPenaltyKaiPoseChangeRcv(JudgmentPenaltyKaiInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            t =>
            {
                // The receiver turns a quarter turn, from 180 to 270 degrees, over 0.2s.
                _spInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(180, 270, t));
            }, 0.2f));
    }

    #region 自部千りゅうの落とし
    /// <summary>
    /// Builds the per-use info from the current user and target ids and fixes the weakness flag and
    /// skill damage before the animation starts. It then enters SP mode against all and sets
    /// SKLEXECWAIT. The phase stays there until the coroutine sets TURNEND.
    /// </summary>
    public void PhaseSPSenbeiSenmetsuOtoshi()
    {
        var execInfo = new SenbeiSenmetsuOtoshiInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        execInfo.isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID);
        execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);
        StartSP(SP_STARTMODE.MODE1VSALL, true);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSPSenbeiSenmetsuOtoshi(execInfo));
    }

    private IEnumerator _PhaseSPSenbeiSenmetsuOtoshi(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Order matters: ShowBG activates the background that EnterBG plays in, and RevertBG must
        // run before Fall returns both characters to the ring.
        SenbeiSenmetsuOtoshi_Preparation(execInfo);
        yield return SenbeiSenmetsuOtoshi_SendFlying(execInfo);
        yield return SenbeiSenmetsuOtoshi_LiftOff(execInfo);
        yield return SenbeiSenmetsuOtoshi_ShowBG(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return SenbeiSenmetsuOtoshi_EnterBG(execInfo);
        yield return StartToEndCutinCo();
        yield return this.WaitForFixedSeconds(0.3f);
        yield return SenbeiSenmetsuOtoshi_ExitBG(execInfo);
        yield return SenbeiSenmetsuOtoshi_RevertBG(execInfo);
        yield return SenbeiSenmetsuOtoshi_Fall(execInfo);
        yield return this.WaitForFixedSeconds(1f);
        yield return SenbeiSenmetsuOtoshi_LetGo(execInfo);

        // After the final landing, every living enemy inside shockWaveRadius gets SpAddStatus,
        // except the main target. The target's own status comes through the damage update below.
        GetAllEnemyInRange(execInfo.rcvPos, execInfo.shockWaveRadius).ForEach(checkId =>
        {
            if (checkId == execInfo.rcvId)
            {
                return;
            }

            if (G_Ring.ChrList[checkId].isEnemyAlive)
            {
                SpAddStatus(checkId, execInfo.atkId);
            }
        });

        // Adds the result of an update with zero damage and zero hit count to the running total.
        // The 0 passed to SetHitDmagePos shows no new number, and spMobAnaStart receives the full
        // total.
        execInfo.totalDamage += (int) ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId,
            execInfo.atkId,
            _skldmage: 0,
            _hitcnt: 0,
            _hitCntType: HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId,
            execInfo.atkId,
            0);
        yield return spMobAnaStart(execInfo.totalDamage);

        RingCamera.ZoomOUT(0.25f);
        execInfo.atkBall.SetBodyDispON();
        execInfo.BodyEfc.SetActive(false);
        // The attacker jumps back to its initial position. Finish runs only once WaitForConfReady
        // returns, so the effects are restored after the attacker has landed.
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 200f, 2.5f, 0, 1);
        yield return execInfo.atkBall.WaitForConfReady();
        SenbeiSenmetsuOtoshi_Finish(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void SenbeiSenmetsuOtoshi_Preparation(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Effects of both fighters are hidden for the whole move. SenbeiSenmetsuOtoshi_Finish
        // turns them back on, for the receiver only if it is still alive.
        execInfo.atkStatus.ToggleAllEffects(false);
        execInfo.rcvStatus.ToggleAllEffects(false);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_SendFlying(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // The knockback direction comes from the initial positions, attacker to receiver. The
        // receiver takes on the attacker's speed and the attacker is stopped, so only the receiver
        // travels.
        Vector2 direction = (execInfo.rcvInitialPos - execInfo.atkInitialPos).normalized;
        execInfo.rcvStatus.setMoveDir(direction.GetAngle());
        execInfo.rcvStatus.setMoveSpd(execInfo.atkStatus.getMoveSpd());
        execInfo.atkStatus.setMoveSpd(0);

        var moveInfo = new SPMovementInfo();
        moveInfo.ExecInfo = execInfo;
        moveInfo.MovingChrStatus = execInfo.rcvStatus;
        // Almost every ring interaction is switched off, so the flight is plain travel: no
        // friction, items, objects, rope damage or damage on collision with another character.
        moveInfo.IsAffectedByRingFriction = false;
        moveInfo.IsAffectedByStopAbility = false;
        moveInfo.CanGetItem = false;
        moveInfo.CanGetSpBall = false;
        moveInfo.IsDamagedByPunishmentX = false;
        moveInfo.IsComConsidered = false;
        moveInfo.IsAffectedBySlowdownExObject = false;
        moveInfo.IsAffectedByDamageExObject = false;
        moveInfo.isAffectedByBoundExObject = false;
        moveInfo.isAffectedByStopExObject = false;
        moveInfo.isAffectedByKizunaExObject = false;
        moveInfo.isAffectedByWarpExObject = false;
        moveInfo.isAffectedByPlayerDamageExObject = false;
        moveInfo.IsDamagedByRope = false;
        moveInfo.IsImageDirectionChanged = false;
        moveInfo.IsApplyStatusWithDamage = false;

        moveInfo.UsedAttackType = AttackType.Normal;
        moveInfo.IsReceiveDamageOnChrImpact = false;
        moveInfo.isIgnoreUkemi = true;

        execInfo.rcvBall.NormalShotTrail();
        execInfo.rcvBall.StopDamagedAnim();

        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        // Checks SpinCo so at most one roll coroutine runs per use. It keeps running after
        // _SPMovement returns and stops only when LiftOff clears spinEnemy.
        if (execInfo.SpinCo == null)
            execInfo.SpinCo = StartCoroutine(SenbeiSenmetsuOtoshi_Roll(execInfo));

        yield return _SPMovement(moveInfo);
        execInfo.rcvBall.BottomFireOFF();
    }

    /// <summary>
    /// Spins the flying receiver by 45 degrees each fixed update, so eight updates make one full
    /// turn. The sign follows horizontal travel: moving right or standing still gives -45, moving
    /// left gives +45.
    /// </summary>
    private IEnumerator SenbeiSenmetsuOtoshi_Roll(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        execInfo.spinEnemy = true;
        var angle = execInfo.rcvBall.GetOffsetRotZ();
        var prevPos = execInfo.rcvStatus.nowpos2;

        while (execInfo.spinEnemy)
        {
            var curPos = execInfo.rcvStatus.nowpos2;
            var distance = Vector2.Distance(prevPos, curPos);

            // 올바른 회전 방향을 위한 기준값
            var mod = prevPos.x <= curPos.x ? -1 : 1;

            var deltaAngle = 45f * mod;

            angle += deltaAngle;
            execInfo.rcvBall.SetOffsetRotZ(angle);
            prevPos = curPos;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private IEnumerator SenbeiSenmetsuOtoshi_LiftOff(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Keeps the receiver and attacker in front and drops every other character back so the
        // close-up shows only the pair.
        var mainStatus = new List<ChrStatus>();
        mainStatus.Add(execInfo.rcvStatus);
        mainStatus.Add(execInfo.atkStatus);
        CommonDropOtherToFilterBack(execInfo, mainStatus);

        // DirectionMod is +1 when the receiver is right of the attacker or at the same x, and -1
        // otherwise. Later steps multiply rotations and sideways offsets by it to mirror the move.
        execInfo.DirectionMod = execInfo.rcvPos.x >= execInfo.atkPos.x ? 1 : -1;

        float jumpScale = 0.7f;
        float startDistance = execInfo.rcvSize + execInfo.atkSize;
        // With jumpScale 0.7 the attacker term is atkSize times 0.4. For rcvSize 50 and atkSize
        // 60, startDistance is 110 and endDistance is 74.
        float endDistance = execInfo.rcvSize + (execInfo.atkSize * (1f - (1f - jumpScale) * 2f));
        // Places the attacker startDistance away from the receiver, on the attacker's side, so the
        // two bodies just touch when it lands.
        var atkJumpPos = (Vector2) execInfo.rcvPos + (Vector2.left * execInfo.DirectionMod * startDistance);

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        execInfo.atkBall.SetCommonJumpTurnTo(atkJumpPos, 250f, 2.5f, -359f * execInfo.DirectionMod, 1);
        yield return execInfo.atkBall.WaitForConfReady();

        // Clears the flag and waits one fixed update so the Roll loop sees false and exits.
        // Without the wait, the loop could write one more angle after the reset to 0.
        if (execInfo.SpinCo != null)
        {
            execInfo.spinEnemy = false;
            yield return YieldInstructionCache.WaitForFixedUpdate;
            execInfo.rcvBall.SetOffsetRotZ(0);
        }

        // footOffset and centerOffset cancel at zero rotation. Rotating only centerOffset pivots
        // the attacker's body around its feet instead of its centre.
        var footOffset = Vector2.down * execInfo.atkSize;
        var centerOffset = Vector2.up * execInfo.atkSize;

        // lift off
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var headRot = NikuEase.Lerp(0, -45f, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            execInfo.atkBall.SetOffsetRotZ(headRot);
            execInfo.atkBall.SetOffsetPos(footOffset + centerOffset.GetRotated(headRot));
        }, 0.2f);
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(0.2f));

        // The attacker's head comes back upright while its body squashes to 0.7 height. The
        // receiver swings 90 degrees around atkJumpPos while its distance shrinks from
        // startDistance to endDistance. DirectionMod appears in both the angle and the scale, so
        // the swing is mirrored for either side.
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var headRot = NikuEase.Lerp(-45f, 0f, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            execInfo.atkBall.SetOffsetRotZ(headRot);

            var headScaleY = NikuEase.Lerp(1f, jumpScale, t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(footOffset + centerOffset.GetRotated(headRot) * headScaleY);
            execInfo.atkBall.SetBodyScale(new Vector2(1, headScaleY));

            var rcvRot = NikuEase.Lerp(0, 90f * 1, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            var distance = NikuEase.Lerp(startDistance, endDistance, t, NikuEase.EASING.QuadOut);
            var newRcvPos = atkJumpPos + Vector2.right.GetRotated(rcvRot) * execInfo.DirectionMod * distance;

            execInfo.rcvBall.SetPos(newRcvPos);
            execInfo.rcvBall.SetOffsetRotZ(rcvRot);
            execInfo.rcvStatus.setNowPos(newRcvPos);
        }, 0.2f);
        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.rcvLife.HideDamageAnime();
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.QuadOut));
        // The pair rises by up to 1000 offset over 0.4s. Scale and distance take t * 2, so they
        // return to 1 and startDistance twice as fast as the rise. The receiver stays straight
        // above atkJumpPos.
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var headScaleY = NikuEase.Lerp(jumpScale, 1f, t * 2f, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetBodyScale(new Vector2(1, headScaleY));

            var jumpMoveY = NikuEase.Lerp(0, 1000f, t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(footOffset + centerOffset + Vector2.up * jumpMoveY);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * jumpMoveY);

            var distance = NikuEase.Lerp(endDistance, startDistance, t * 2f, NikuEase.EASING.QuadOut);
            var newRcvPos = atkJumpPos + Vector2.up * distance;

            execInfo.rcvBall.SetPos(newRcvPos);
            execInfo.rcvStatus.setNowPos(newRcvPos);
        }, 0.4f);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_ShowBG(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        execInfo.Background.script.Init();
        execInfo.Background.obj.SetActive(true);

        // The callback given to ChangeBG zooms the camera out almost instantly, undoing the
        // close-up from LiftOff.
        yield return execInfo.Background.script.ChangeBG(() =>
            {
                RingCamera.ZoomOUT(0.01f);
            });
    }

    private IEnumerator SenbeiSenmetsuOtoshi_EnterBG(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Inside the background both are placed at the ring centre, the receiver above it by
        // rcvSize and the attacker below it by atkSize, so they stay stacked.
        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS2 + Vector2.up * execInfo.rcvSize);
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS2 + Vector2.down * execInfo.atkSize);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            // Both offsets go from -1000 to 0, so the pair rises into view from below.
            var engY = NikuEase.Lerp(-1000f, 0f, t, NikuEase.EASING.QuadOut);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * engY);
            execInfo.atkBall.SetOffsetPos(Vector2.up * engY);
        }, 0.4f);
        yield return this.WaitForFixedSeconds(0.2f);

        execInfo.BodyEfc.SetActive(true);
        yield return execInfo.BodyEfc.script.Glow(1f);
        G_BoundEffect.SetBoundEx(80f, 0.1f, true, 10);
        SoundManagerUI.Instance.PlaySE(SeId.SE_159);
        yield return this.WaitForFixedSeconds(1f);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_ExitBG(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Copied once before the lerp, so the pivot stays fixed while the receiver moves.
        var atkPos = (Vector2)execInfo.atkPos;
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            // The receiver tilts 45 degrees around the attacker while sinking onto it. With
            // atkSize 60 and rcvSize 45 the height goes from 105 to 75. The extra 90 degrees on
            // the sprite keeps it lying across the attacker.
            var height = NikuEase.Lerp(execInfo.atkSize + execInfo.rcvSize, execInfo.atkSize + execInfo.rcvSize / 3f, t);
            var rcvRot = NikuEase.Lerp(0, 45f, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            var newRcvPos = atkPos + Vector2.up.GetRotated(rcvRot) * height;

            execInfo.rcvStatus.setNowPos(newRcvPos);
            execInfo.rcvBall.SetPos(newRcvPos);
            execInfo.rcvBall.SetOffsetRotZ(rcvRot + 90 * execInfo.DirectionMod);
        }, 0.3f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            // The same value is used for x and y, so the shake runs along a diagonal and both
            // bodies move together.
            var xRange = NikuEase.LerpWave(0, 5, t, NikuEase.EASINGWAVE.QuadOutInWave, 15f);
            var yRange = NikuEase.LerpWave(0, 5, t, NikuEase.EASINGWAVE.QuadOutInWave, 15f);
            execInfo.atkBall.SetOffsetPos(new Vector2(xRange, yRange));
            execInfo.rcvBall.SetOffsetPos(new Vector2(xRange, yRange));
        }, 0.8f));

        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var bodyRotZ = NikuEase.Lerp(0f, 30f, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            // Head and body bend by opposite angles of up to 30 degrees, which reads as the
            // receiver being bent over the attacker.
            execInfo.rcvBall.SetHeadOnlyAngle(bodyRotZ);
            execInfo.rcvBall.SetBodyOnlyAngle(-bodyRotZ);
        }, 0.2f);

        G_BoundEffect.SetBoundEx(100f, 0.1f, true, 15);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        // The hit effect is placed at the drawn position, status position plus ball offset,
        // because the pair is still shown away from its status position here.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus, 1f, 1, true);
        int BackBreakerDmg = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, BackBreakerDmg);

        yield return this.WaitForFixedSeconds(1.2f);
        execInfo.rcvLife.HideDamageAnime();

        // Both slide down out of view with QuadIn. The offset ends at -800, and Fall later
        // animates from 1000, the opposite side.
        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var engY = NikuEase.Lerp(0f, -800f, t, NikuEase.EASING.QuadIn);
            execInfo.atkBall.SetOffsetPos(Vector2.up * engY);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * engY);
        }, 0.4f);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_RevertBG(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_Fall(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.QuadIn));
        // Sorting is turned on, and the drop-back below runs only after the end of frame.
        SortFlag = true;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // Characters outside the shockwave circle are dropped back, so only those inside stay in
        // front for the landing.
        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.rcvStatus.nowpos2, execInfo.shockWaveRadius);

        yield return NORVIRIX.Fade.FloatFade(
            t =>
            {
                // Both share one offset from 1000 to 0 with QuadIn, so the pair falls together and
                // speeds up into the impact.
                var atkHeight = NikuEase.Lerp(1000, 0, t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(Vector2.up * atkHeight);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * atkHeight);
            }, 0.4f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        G_BoundEffect.SetBoundEx(120f, 0.5f, false);
        _StartSkillOnomatopoeia(execInfo.rcvId, 0f, 0f);
        ShowCommonShockWaveEffect(execInfo, execInfo.atkPos, execInfo.shockWaveRadius);
        execInfo.BodyEfc.script.PlaySparkleBlastParticle();
        // The shockwave hit check uses rcvPos while the visual shockwave and crack use atkPos.
        // Both are passed the same shockWaveRadius.
        ShockWaveHitCheckAndDamageVs1(execInfo, execInfo.rcvPos, execInfo.shockWaveRadius, 5);

        GimicManager.Instance.SetGimicPrefab(execInfo.atkPos.x, execInfo.atkPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
        HitStop.Instance.SetHitStop(execInfo.atkId, HITTYPE.SKILL, true, 0);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakHit, G_Ring.ChrList[execInfo.atkId]);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

        // This landing hit uses hit count 10, and the back-breaker hit in ExitBG uses 5. Both use
        // the same skillDamage, and the shown number is the value returned.
        int dmg = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 10, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg);
    }

    private IEnumerator SenbeiSenmetsuOtoshi_LetGo(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        Vector2 rcvStartPos = execInfo.rcvPos;
        // The end point is one combined size from the attacker on the side opposite DirectionMod
        // and lowered by atkSize. When the receiver started on the right it is thrown to the
        // attacker's left.
        Vector2 rcvEndPos = (Vector2) execInfo.atkPos + new Vector2(-(execInfo.atkSize + execInfo.rcvSize) * execInfo.DirectionMod, -execInfo.atkSize);
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f));

        yield return NORVIRIX.Fade.FloatFade(t =>
        {
            var height = NikuEase.LerpWave(0f, 100f, t, NikuEase.EASINGWAVE.LinearWave);
            execInfo.rcvBall.SetOffsetPos(Vector2.up * height);

            var bodyRotZ = NikuEase.Lerp(30f, 0, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            execInfo.rcvBall.SetHeadOnlyAngle(bodyRotZ);
            execInfo.rcvBall.SetBodyOnlyAngle(-bodyRotZ);
            // The receiver spins from 135 to 630 degrees, 495 degrees in all, while the bend from
            // ExitBG eases back to zero.
            var rcvRot = NikuEase.Lerp(135, 630, t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
            execInfo.rcvBall.SetOffsetRotZ(rcvRot);

            var rcvPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, t);
            execInfo.rcvBall.SetPos(rcvPos);
            execInfo.rcvStatus.setNowPos(rcvPos);
        }, 0.3f);

        yield return this.WaitForFixedSeconds(0.2f);

        // After each 0.4s pause the receiver twitches vertically for 0.3s, twice in all, before
        // the entry coroutine applies the splash status.
        for (int i = 0; i < 2; i++)
        {
            yield return this.WaitForFixedSeconds(0.4f);

            yield return NORVIRIX.Fade.FloatFade(t =>
            {
                var headScaleY = NikuEase.Lerp(0, 1, t, NikuEase.EASING.QuadOut);
                var height = NikuEase.LerpWave(-5f, 5f, headScaleY, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 2f, (1f - Mathf.Sqrt(0.5f)) / 2f);

                execInfo.rcvBall.SetOffsetPos(Vector2.down * height);
            }, 0.3f);
        }
    }

    private void SenbeiSenmetsuOtoshi_Finish(SenbeiSenmetsuOtoshiInfo execInfo)
    {
        // Removes the skill's own effects first, then restores the fighters' normal effects that
        // Preparation hid. A defeated receiver keeps its effects off and its offsets as they are.
        execInfo.ClearEffects();

        execInfo.atkStatus.ToggleAllEffects(true);

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ToggleAllEffects(true);
            execInfo.rcvBall.ClrOffsetPos();
            execInfo.rcvBall.ClearOffsetRotZ();
        }
    }
    #endregion

    #region 冷凍クラッシャー

    /// <summary>
    /// Builds the info and starts the coroutine directly. Unlike PhaseSPSenbeiSenmetsuOtoshi, this
    /// entry point sets no phase status and calls no StartSP.
    /// </summary>
    public void PhaseSPFrozenCrusher()
    {
        var execInfo = new FrozenCrusherInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartCoroutine(_PhaseSPFrozenCrusher(execInfo));
    }

    #endregion
}
