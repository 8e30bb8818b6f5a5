/*
 * Coroutine steps and helpers for a throw-and-drop skill animation between an attacker ball and a
 * receiver ball, all reading and writing one shared AchuraIjunaOtochiInfo. ThrownOff first folds
 * the attacker's offset into its real position, then flips the attacker away from the receiver in
 * two shrinking hops that bounce off the ring ropes, while a parallel tween rotates the receiver.
 * Cry swaps to the ball character image and shakes it while the effect cries. SuccessDrop chains
 * VerticalDrop, which lands both balls and calls DropDamage at impact, and Finishing. DropDamage
 * scales damage and effects by IsSuccess, and CleanUp restores idle display, for the receiver only
 * while it is alive.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
    private IEnumerator _AchuraIjunaOtochi_ThrownOff(AchuraIjunaOtochiInfo execInfo)
    {
        // Moves the attacker's visual offset into its absolute position and zeroes the offset, so
        // the tweens below start from offset zero; nowpos and the ball position are set together
        // so logic and display agree.
        Vector3 atkNewPos = execInfo.AtkPos + (Vector3)execInfo.AtkOffsetPos;
        execInfo.atkStatus.nowpos = atkNewPos;
        execInfo.atkBall.SetPos(atkNewPos);
        execInfo.atkBall.SetOffsetPos(Vector2.zero);
        execInfo.skillEfc.script.StopSweat();

        // One fixed update lets the new position take effect before the throw tweens begin reading
        // AtkPos.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Every value here mirrors on the receiver's initial side: with the receiver on the right,
        // the attacker is thrown left and rotates through positive angles, otherwise right with
        // negated angles.
        float nearMidAngle = execInfo.IsInitialRcvOnRight ? 45.0f : -45.0f;
        Vector3 thrownDir = execInfo.IsInitialRcvOnRight ? Vector3.left : Vector3.right;
        float firstDropAngle = execInfo.IsInitialRcvOnRight ? 180.0f : -180.0f;
        // The landing point sits 1.5 combined half-widths past the receiver, e.g. sizeH 40 and 60
        // give 150 units; the second hop adds one more attacker half-width.
        Vector3 firstThrownPos = execInfo.RcvPos + thrownDir * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 1.5f;
        float secondDropAngle = execInfo.IsInitialRcvOnRight ? 450.0f : -450.0f;
        Vector3 secondThrownPos = firstThrownPos + thrownDir * execInfo.atkStatus.sizeH;
        // Gives the receiver a start angle opposite the attacker's mid angle: 45 becomes -135 and
        // -45 becomes 135.
        float rcvStartAngleOffset = nearMidAngle - Mathf.Sign(nearMidAngle) * 180.0f;
        float rcvFinalAngleOffset = execInfo.IsInitialRcvOnRight ? KMO_TURN_ROT : 90.0f;

        // The receiver's 0.2 s rotation runs in parallel with the attacker's hops; its handle is
        // awaited only after both hops.
        Coroutine rcvCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                float rot = NikuEase.Lerp(rcvStartAngleOffset, rcvFinalAngleOffset, _t, NikuEase.EASING.Linear);
                execInfo.rcvBall.SetOffsetRotZ(rot, false);
            },
            0.2f));
        // Rope limits are the ring edge at ±300 pulled in by the attacker's half-width, e.g. sizeH
        // 40 gives -260 and 260.
        float leftRope = -300.0f + execInfo.atkStatus.sizeH;
        float rightRope = 300.0f - execInfo.atkStatus.sizeH;
        Vector3 atkPos = execInfo.AtkPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                Vector3 mypos = NikuEase.Lerp(atkPos, firstThrownPos, _t, NikuEase.EASING.Linear);
                // Vertical hop offset up to 100 units, shaped by the wave easing, added on top of
                // the linear ground travel.
                Vector3 offset = NikuEase.LerpWave(Vector2.zero, Vector2.up * 100.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                float rot = NikuEase.Lerp(nearMidAngle, firstDropAngle, _t, NikuEase.EASING.Linear);

                if (execInfo.IsInitialRcvOnRight)
                {
                    // Only the rope on the throw side is checked; a position past it is mirrored
                    // back, e.g. -280 against -260 becomes -240, and the rotation sign flips so
                    // the spin reverses as if bouncing off the rope.
                    if (mypos.x < leftRope)
                    {
                        mypos.x = leftRope + Mathf.Abs(leftRope - mypos.x);
                        rot *= -1.0f;
                    }
                }
                else
                {
                    if (mypos.x > rightRope)
                    {
                        mypos.x = rightRope - Mathf.Abs(rightRope - mypos.x);
                        rot *= -1.0f;
                    }
                }
                execInfo.atkStatus.nowpos = mypos;
                execInfo.atkBall.SetPos(mypos);
                execInfo.atkBall.SetOffsetPos(offset);
                execInfo.atkBall.SetOffsetRotZ(rot, false);
            },
            0.5f));

        // Second, smaller hop: half the height over 0.3 s, continuing the spin from the first drop
        // angle to 450 (270 more degrees), with the same rope reflection.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                Vector3 mypos = NikuEase.Lerp(firstThrownPos, secondThrownPos, _t, NikuEase.EASING.Linear);
                Vector3 offset = NikuEase.LerpWave(Vector2.zero, Vector2.up * 50.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                float rot = NikuEase.Lerp(firstDropAngle, secondDropAngle, _t, NikuEase.EASING.Linear);

                if (execInfo.IsInitialRcvOnRight)
                {
                    if (mypos.x < leftRope)
                    {
                        mypos.x = leftRope + Mathf.Abs(leftRope - mypos.x);
                        rot *= -1.0f;
                    }
                }
                else
                {
                    if (mypos.x > rightRope)
                    {
                        mypos.x = rightRope - Mathf.Abs(rightRope - mypos.x);
                        rot *= -1.0f;
                    }
                }
                execInfo.atkStatus.nowpos = mypos;
                execInfo.atkBall.SetPos(mypos);
                execInfo.atkBall.SetOffsetPos(offset);
                execInfo.atkBall.SetOffsetRotZ(rot, false);
            },
            0.3f));

        // Normally already finished, since the receiver tween is shorter than the hops, but
        // awaiting it guarantees the final angle is set.
        yield return rcvCo;

        yield return this.WaitForFixedSeconds(0.4f);
    }

    private IEnumerator _AchuraIJunaOtochi_Cry(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Shows the ball character and hides the effect sprite before jumping and crying.
        yield return StartCoroutine(_AchuraIjunaOtochi_SwapImage(execInfo, true));

        // Clears the leftover spin from the throw so the wait jump starts upright.
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        execInfo.atkBall.SetWaitJump();
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // Crying effect and character vibration run together for one second and are stopped in the
        // same order they started.
        execInfo.skillEfc.script.StartCrying();
        execInfo.atkBall.SetCharaVibe(0.2f);
        yield return this.WaitForFixedSeconds(1.0f);
        execInfo.atkBall.ClrCharaVibe();
        execInfo.skillEfc.script.StopCrying();
    }

    private IEnumerator _AchuraIjunaOtochi_SwapImage(AchuraIjunaOtochiInfo execInfo, bool _showMiniChar)
    {
        // Fixed-update waits on both sides of the switch keep the display change separate from the
        // surrounding motion.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_showMiniChar)
        {
            // true shows the ball character and hides the effect sprite; false does the reverse,
            // so the two images are never both switched on by this method.
            execInfo.atkBall.SetCharaDispON();
            execInfo.skillEfc.script.HideSprite();
        }
        else
        {
            execInfo.skillEfc.script.ShowSprite();
            execInfo.atkBall.SetCharaDispOFF();
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private IEnumerator _AchuraIjunaOtochi_SuccessDrop(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return StartCoroutine(_AchuraIjunaOtochi_VerticalDrop(execInfo));
        yield return StartCoroutine(_AchuraIjunaOtochi_Finishing(execInfo));
    }

    private IEnumerator _AchuraIjunaOtochi_VerticalDrop(AchuraIjunaOtochiInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Combined half-heights, used to keep the attacker stacked directly above the receiver
        // during the fall.
        float atkRcvDist = execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH;
        Vector3 rcvStartOffset = execInfo.RcvOffsetPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                // CubicIn accelerates the receiver's offset from its starting height to zero, like
                // a fall; the attacker follows the same offset raised by atkRcvDist.
                Vector3 curRcvOffset = NikuEase.Lerp(rcvStartOffset, Vector3.zero, _t, NikuEase.EASING.CubicIn);
                execInfo.atkBall.SetOffsetPos(curRcvOffset + Vector3.up * atkRcvDist);
                execInfo.rcvBall.SetOffsetPos(curRcvOffset);
            },
            0.3f));
        // Damage fires once the fall tween completes, i.e. at impact, then a short wait lets the
        // hit read.
        _AchuraIjunaOtochi_DropDamage(execInfo);
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
    }

    private IEnumerator _AchuraIjunaOtochi_Finishing(AchuraIjunaOtochiInfo execInfo)
    {
        // Same commit of offset into absolute position as at the start of ThrownOff, so the jump
        // below starts from the real landing spot.
        Vector3 atkNewPos = execInfo.AtkPos + (Vector3)execInfo.AtkOffsetPos;
        execInfo.atkStatus.nowpos = atkNewPos;
        execInfo.atkBall.SetPos(atkNewPos);
        execInfo.atkBall.SetOffsetPos(Vector2.zero);

        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.3f);

        Vector3 thrownDir = execInfo.IsInitialRcvOnRight ? Vector3.left : Vector3.right;
        Vector3 jumpPos = execInfo.RcvPos + thrownDir * (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 1.5f;
        // The jump target is clamped to the full ±300 ring width, not the rope limits used by the
        // throw hops.
        jumpPos.x = Mathf.Clamp(jumpPos.x, -300.0f, 300.0f);

        // The receiver rotates from ±180 to the same final angles used in ThrownOff, in parallel
        // with the attacker's jump.
        float rcvStartAngleOffset = execInfo.IsInitialRcvOnRight ? -180.0f : 180.0f;
        float rcvFinalAngleOffset = execInfo.IsInitialRcvOnRight ? KMO_TURN_ROT : 90.0f;
        Coroutine rcvCo = StartCoroutine(NORVIRIX.Fade.FloatFade(
            (_t) =>
            {
                float rot = NikuEase.Lerp(rcvStartAngleOffset, rcvFinalAngleOffset, _t, NikuEase.EASING.Linear);
                execInfo.rcvBall.SetOffsetRotZ(rot, false);
            },
            0.2f));

        // The last argument is 2 or -2 by the receiver's initial side, matching the throw
        // direction.
        execInfo.atkBall.SetCommonJumpTurnTo(jumpPos, 150.0f, 3.0f, 0.0f, (execInfo.IsInitialRcvOnRight ? 2 : -2));

        // The jump is waited out before the rotation handle; both must end before the hops.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        yield return rcvCo;

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        // Three hops of attacker half-width height, 0.5 s each, 1.5 s in total.
        for (int curCycle = 0; curCycle < 3; ++curCycle)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
                (_t) =>
                {
                    Vector3 offset = NikuEase.LerpWave(Vector2.zero, Vector2.up * execInfo.atkStatus.sizeH, _t, NikuEase.EASINGWAVE.QuadOutInWave);
                    execInfo.atkBall.SetOffsetPos(offset);
                },
                0.5f));
        }
    }

    private void _AchuraIjunaOtochi_DropDamage(AchuraIjunaOtochiInfo execInfo)
    {
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Successful drops deal 1.5 times oneHitDamage, e.g. 200 becomes 300; the cast below
        // truncates any fraction.
        float dmgAmount = execInfo.oneHitDamage * (execInfo.IsSuccess ? 1.5f : 1.0f);
        // The value returned by the damage update, not dmgAmount, is what is shown as the hit
        // number.
        int addDmg = (int)BKUP_SP_UpdateDmage(
            execInfo.rcvId, execInfo.atkId,
            (int)dmgAmount, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, addDmg, true, false, true);

        G_BoundEffect.SetBoundEx(100.0f, 0.5f, false, 15, false);

        // Crack and hit effect sizes use 1.0 on success and 0.5 otherwise, so a failed drop looks
        // half as heavy.
        GimicManager.Instance.SetGimicPrefab(
            execInfo.RcvPos.x, execInfo.RcvPos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f, execInfo.IsSuccess ? 1.0f : 0.5f, execInfo.IsSuccess ? 1.0f : 0.5f);

        _SetSkillHitEffect(
            execInfo.atkId, execInfo.rcvId,
            execInfo.RcvPos,
            0.25f,
            false, execInfo.isHitWeak, execInfo.atkStatus,
            execInfo.IsSuccess ? 1.0f : 0.5f, execInfo.IsSuccess ? 1.0f : 0.5f, false);

        HitStop.Instance.SetHitStop(execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true);

        // Success and failure play different sound effects.
        if (execInfo.IsSuccess)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        }
        else
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_29);
        }

        _StartSkillOnomatopoeia(execInfo.rcvId, 30.0f, 50.0f);
    }

    private void _AchuraIjunaOtochi_ApplyDamage(AchuraIjunaOtochiInfo execInfo)
    {
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // Damage update with zero amounts and the last-hit count type; damage itself is applied in
        // DropDamage.
        ACTUAL_SP_UpdateDamageWithAddStatus(
            execInfo.rcvId, execInfo.atkId,
            0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0);
    }

    private void _AchuraIjunaOtochi_CleanUp(AchuraIjunaOtochiInfo execInfo)
    {
        // Clears the execution info before restoring display; the fields read below are still used
        // afterwards.
        execInfo.CleanExecutionInfo();

        // The receiver's pose, gauge and effects are restored only while it is alive; the attacker
        // is always restored.
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0.0f, false);
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvBall._DispBossFire(true);
        }

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0.0f, false);
        _DispSpChrEffectJump(true, execInfo.atkId);
        execInfo.atkBall._DispBossFire(true);
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();
    }
}
