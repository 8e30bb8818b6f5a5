/*
 * Plays scripted battle special-move animations as coroutines on the battle sequence, moving
 * characters by writing status positions and ball offsets, rotations, scales and draw priorities
 * frame by frame inside timed tweens. A lift-and-swing helper, a tallest-of-three size picker and
 * a fixed priority setter serve one move. A two-versus-one move runs a chain of stage coroutines,
 * each awaited before the next, that share a single info object holding the balls, statuses, start
 * positions and spawned objects. Damage is applied at several hits inside the stages, then
 * totalled, cleaned up, and the phase is set to turn end. A further entry point builds its own
 * info object and starts its sequence coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle
{
    //──────────────────────────────────────────────────
    #region BuildingDemolitionDrop
    private IEnumerator _BuildingDemolitionDrop_DownLiftUp(BuildingDemolitionDropParames _parames)
    {
        // The damage pose is also reapplied inside every tween callback below, so it is held on
        // each frame of the sequence.
        _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Idle is switched off on all three balls before any scripted motion, since positions,
        // rotations and scales are driven directly from here on.
        _parames.rcvMainBall.ChgChrIdleOFF();
        _parames.atkMainBall.ChgChrIdleOFF();
        _parames.atkSubBall.ChgChrIdleOFF();

        // attacker closes in on the receiver
        Vector3 atkStartPos = _parames.atkMainStatus.nowpos;
        // The start is captured once, while the target is the receiver's current position read
        // each frame, so at _t 0.5 the attacker sits halfway between them; the approach lasts 0.12
        // s.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _parames.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(atkStartPos, _parames.rcvMainStatus.nowpos, _t, NORVIRIX.Easing.Linear));
        }, 0.12f));

        // Radius of the swing arc below, for example a receiver sizeH of 100 gives 155 units from
        // the attacker.
        float liftDistance = _parames.rcvMainStatus.sizeH * 1.55f;

        yield return new WaitForSeconds(0.11f);

        // tip the receiver over
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            // Tips the receiver onto its side, 0 to 90 degrees in 0.075 s; the swing later eases
            // it back from 90 to 0.
            _parames.rcvMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f, _t, NORVIRIX.Easing.Linear));
        }, 0.075f));

        _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // A 0.2 s hold whose only per-frame work is keeping the damage pose.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        }, 0.2f));

        _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // crouch down before lifting
        Vector3 atkCrouchPos = _parames.atkMainStatus.nowpos;
        // Squash and sink are driven by the same wave value, so they move together; at wave 1 the
        // body is 75% of its height and 17 units below the crouch start.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            float wave = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            float squash = NORVIRIX.Fade.Lerp(1f, 0.75f, wave, NORVIRIX.Easing.QuadOut);
            float sink = NORVIRIX.Fade.Lerp(0f, 17f, wave, NORVIRIX.Easing.QuadOut);
            _parames.atkMainBall.SetBodyScale(new Vector2(1f, squash));
            _parames.atkMainStatus.nowpos = atkCrouchPos - Vector3.up * sink;
        }, 0.2f));
        // Puts the attacker back at the captured position after the tween, so no sink left from
        // the last frame carries into the swing.
        _parames.atkMainStatus.nowpos = atkCrouchPos;

        // swing the receiver up over the attacker
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            _parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _parames.rcvMainBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90f, 0f, _t, NORVIRIX.Easing.QuadOut));
            // The offset length stays at liftDistance while its angle eases from 180 to 90, so the
            // receiver moves on a quarter arc around the attacker, with most of the travel early
            // because of QuadOut.
            Vector2 offset = NikuMath.GetAng2Vect(liftDistance, NORVIRIX.Fade.Lerp(180f, 90f, _t, NORVIRIX.Easing.QuadOut));
            _parames.rcvMainStatus.nowpos = _parames.atkMainStatus.nowpos + new Vector3(offset.x, offset.y, 0f);
        }, 0.17f));

        // The 0.15 s shadow fade is not awaited, so it is still running when the 0.1 s wait ends
        // and the coroutine returns.
        StartCoroutine(_parames.rcvMainBall.ShadowScaleOut(0.15f, 0f, 0f, 0f));
        yield return this.WaitForFixedSeconds(0.1f);
    }

    /// <summary>
    /// Returns the largest sizeH of the three characters and records which one in maxHeightChara;
    /// the checks use &gt;= in the order receiver, main, sub, so ties go to the earlier one, e.g.
    /// receiver 80, main 80, sub 60 gives Rcv and 80. If any size is NaN, the comparisons involving
    /// it are false; when no branch passes, the method returns 0 and leaves maxHeightChara
    /// unchanged.
    /// </summary>
    private float GetMaxSizeH(BuildingDemolitionDropParames _parames)
    {
        float rcvSize = _parames.rcvMainStatus.sizeH;
        float mainSize = _parames.atkMainStatus.sizeH;
        float subSize = _parames.atkSubStatus.sizeH;

        if (rcvSize >= mainSize && rcvSize >= subSize)
        {
            _parames.maxHeightChara = BuildingDemolitionDropParames.MaxHeightChara.Rcv;
            return rcvSize;
        }
        if (mainSize >= rcvSize && mainSize >= subSize)
        {
            _parames.maxHeightChara = BuildingDemolitionDropParames.MaxHeightChara.Main;
            return mainSize;
        }
        if (subSize >= mainSize && subSize >= rcvSize)
        {
            _parames.maxHeightChara = BuildingDemolitionDropParames.MaxHeightChara.Sub;
            return subSize;
        }
        return 0f;
    }

    private void BuildingDemolitionDropPriority(BuildingDemolitionDropParames _parames)
    {
        // Fixed priorities for this move: sub gets the highest value, the receiver the middle one
        // and the main attacker the lowest.
        _parames.atkSubBall.SetPriority(852);
        _parames.rcvMainBall.SetPriority(848);
        _parames.atkMainBall.SetPriority(844);
    }
    #endregion
    //──────────────────────────────────────────────────
    #region PhaseHellCombinationOmega
    /// <summary>
    /// Opens a portal to orange hell and rips away.
    /// </summary>
    public void PhaseHellCombinationOmegaStart()
    {
        // Builds the info from the global skill ids and resets the attackers' pose and rotation.
        // It sets the phase to skill-exec-wait, then starts the sequence coroutine and returns at
        // once; the coroutine itself sets turn end when it finishes.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);

        HellCombinationOmegaInfo execInfo = new HellCombinationOmegaInfo();
        execInfo.Initialize(this.G_SklUseID, this.G_TagRunID, this.G_SklHitID, this.G_SkillType2);
        // The weak-point result must be computed first because the skill damage on the next line
        // is derived from it.
        execInfo.isWeakPoint = ChkHitWeak(this.G_SklHitID, this.G_SklUseID);
        execInfo.skillDamage = this.GetSkillDamageWeakCheck(this.G_SklHitID, execInfo.isWeakPoint);

        // ChrBall management
        execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkMainBall.SetOffsetRotZ(0, false);
        execInfo.atkSubBall.SetOffsetRotZ(0, false);

        this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

        StartCoroutine(this.PhaseSPHellCombinationOmega(execInfo));
    }

    private IEnumerator PhaseSPHellCombinationOmega(HellCombinationOmegaInfo execInfo)
    {
        // Yields once to the end of the frame before the first stage runs.
        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Each stage is awaited, so they run strictly in this order. Later stages read positions
        // and poses that earlier ones left in execInfo's statuses and balls.
        yield return StartCoroutine(_HellCombinationOmega_Init(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_InitialAttack(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_ChangeBG(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_JumpInBG(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        // The cut-in plays after both characters have jumped into the alternate background and
        // before they fall back out of it.
        yield return StartCoroutine(this.StartToEndCutinCo());

        yield return StartCoroutine(_HellCombinationOmega_FallOutBG(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_RevertBG(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_Landing(execInfo));
        // The open animation here pairs with the close animation played inside the backdrop stage.
        yield return execInfo.Boltman.script.PlayOpenAnimation(0.2f);
        yield return StartCoroutine(_HellCombinationOmega_Backdrop(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_SpitOut(execInfo));
        yield return StartCoroutine(_HellCombinationOmega_Resolve(execInfo));

        // After all per-stage hits, the final total is read with zero amounts and the LAST hit
        // type, truncated to int and passed on to the analysis coroutine.
        int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvMainId, this.G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        this.SetHitDmagePos(execInfo.rcvMainId, this.G_SklUseID, 0, false, false, true);
        yield return StartCoroutine(this.spMobAnaStart(totalDamage));

        // Cleanup runs only after the analysis coroutine completes, and the turn-end status is set
        // last.
        _HellCombinationOmega_CleanUp(execInfo);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    private IEnumerator _HellCombinationOmega_Init(HellCombinationOmegaInfo execInfo)
    {
        ChrBall atkMainBall = execInfo.atkMainBall;
        ChrStatus atkMainStatus = execInfo.atkMainStatus;
        ChrBall atkSubBall = execInfo.atkSubBall;
        ChrStatus atkSubStatus = execInfo.atkSubStatus;
        ChrBall rcvMainBall = execInfo.rcvMainBall;
        ChrStatus rcvMainStatus = execInfo.rcvMainStatus;
        ChrLife rcvMainLife = execInfo.rcvMainLife;

        // ChrBall management
        rcvMainBall.StopDamagedAnim();
        // The receiver's damaged animation is stopped before the one-frame wait, so the scripted
        // pose set below starts from a stopped state.
        this.SortFlag = false;

        yield return YieldInstructionCache.WaitForEndOfFrame;

        // Power players
        atkMainBall.SetPriority(500);
        // Priorities rise from main (500) to sub (510) to receiver (520).
        atkMainBall.ChgChrIdleOFF();
        atkMainStatus.HideLifeGaugeIfMyClientEnemy();
        atkMainBall.BackFireOFF();

        atkSubBall.SetPriority(510);
        atkSubBall.ChgChrIdleOFF();
        atkSubStatus.HideLifeGaugeIfMyClientEnemy();
        atkSubBall.BackFireOFF();

        // Receive player
        rcvMainBall.SetPriority(520);
        rcvMainBall.ChgChrIdleOFF();
        rcvMainStatus.HideLifeGaugeIfMyClientEnemy();
        rcvMainLife.HideDamageAnime();
        rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // Passes false for all three ids; cleanup later passes true for the two attackers and for
        // the receiver only if it is still alive.
        _DispSpChrEffectJump(false, new int[] { execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId });
    }

    private IEnumerator _HellCombinationOmega_InitialAttack(HellCombinationOmegaInfo execInfo)
    {
        {
            ChrBall targetBall = execInfo.rcvMainBall;
            // The shadow fade uses the same duration as the launch tween below and is not awaited,
            // so both run together.
            StartCoroutine(targetBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f));
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            ChrBall targetBall = execInfo.rcvMainBall;

            // Over KUMO_SPD_WAIT, the receiver's offset rises to 1000 units and it spins 450
            // degrees (1.25 turns) times HorizontalModifier, whose sign and size set the spin's
            // direction and amount.
            float offsetUpPos = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
            float spinRot = NikuEase.Lerp(0f, 450f * execInfo.HorizontalModifier, _t, NikuEase.EASING.Linear);

            targetBall.SetOffsetPos(Vector2.up * offsetUpPos);
            targetBall.SetOffsetRotZ(spinRot);

        }, KUMO_SPD_WAIT));

        ChrBall subBall = execInfo.atkSubBall;
        ChrStatus subStatus = execInfo.atkSubStatus;
        float subSize = execInfo.atkSubStatus.sizeH;

        // The sub's jump off screen is awaited, so the background change starts only after it has
        // left.
        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);
        yield return CommonOffsetJumpOutOfScreen(subStatus);
    }

    private IEnumerator _HellCombinationOmega_ChangeBG(HellCombinationOmegaInfo execInfo)
    {
        // The background is activated before its change animation is awaited, and the main ball's
        // priority is dropped to 350 for this stretch.
        execInfo.Background.obj.SetActive(true);

        execInfo.atkMainBall.SetPriority(350);

        yield return execInfo.Background.script.ChangeBG();

        // move everyone out of the way while they change BG colour
        execInfo.ApplyToAll(chrSts => 
        {
            // Both the status position and the ball position are set, and the offset is cleared,
            // so every character held by the info ends 1000 units below the origin with no
            // leftover offset.
            chrSts.setNowPos(Vector3.down * 1000);
            var chrBall = chrSts.chrBall;
            chrBall.SetOffsetPos(Vector2.zero);            
            chrBall.SetPos(Vector2.down * 1000);
        });
    }

    private IEnumerator _HellCombinationOmega_JumpInBG(HellCombinationOmegaInfo execInfo)
    {
        execInfo.rcvMainBall.ChgChrIdleOFF();
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        float rcvSize = execInfo.rcvMainStatus.sizeH;
        float subSize = execInfo.atkSubStatus.sizeH;

        // The receiver enters from 1000 units above and the sub from 1000 below, each shifted
        // sideways by half its height. They end diagonally opposite about the ring centre, e.g.
        // sizes of 100 give centre+(50,50,0) and centre-(50,50,0).
        var rcvStartPos = Vector3.up * 1000 + Vector3.right * rcvSize / 2;
        var subStartPos = Vector3.down * 1000 + Vector3.left * subSize / 2;
        var rcvEndPos = NIKU.RING_CENTER_POS3 + (Vector3)Vector2.one*rcvSize/2;
        var subEndPos = NIKU.RING_CENTER_POS3 + (Vector3)Vector2.one*subSize/-2;

        // fan spin
        StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            var rot = NikuEase.Lerp(0f, 900f * execInfo.HorizontalModifier, _t, NikuEase.EASING.Linear);
            execInfo.rcvMainBall.SetOffsetRotZ(rot);
        }, 0.8f));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            var currRcvPos = NikuEase.Lerp(rcvStartPos, rcvEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.rcvMainStatus.setNowPos(currRcvPos);
        }, 0.3f));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            var currSubPos = NikuEase.Lerp(subStartPos, subEndPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkSubStatus.setNowPos(currSubPos);
        }, 0.3f));

        // The hit effect, sound and damage fire once the sub has arrived; the damage value is
        // truncated to int before it is displayed at the receiver.
        this._SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.skillUseStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);  // SUPLEX_TACKLE
        int suplexDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 3);
        this.SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, suplexDmg, false, false, true);
    }

    private IEnumerator _HellCombinationOmega_FallOutBG(HellCombinationOmegaInfo execInfo)
    {
        var rcvStartPos = execInfo.rcvMainStatus.nowpos;
        var subStartPos = execInfo.atkSubStatus.nowpos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Both characters drop 1000 units from wherever the jump-in left them, with QuadIn so
            // they speed up as they fall.
            Vector3 currRcvPos = NikuEase.Lerp(rcvStartPos, rcvStartPos + Vector3.down * 1000f, _t, NikuEase.EASING.QuadIn);
            execInfo.rcvMainStatus.setNowPos(currRcvPos);

            Vector3 currSubPos = NikuEase.Lerp(subStartPos, subStartPos + Vector3.down * 1000f, _t, NikuEase.EASING.QuadIn);
            execInfo.atkSubStatus.setNowPos(currSubPos);

        }, KUMO_SPD_WAIT));
    }

    private IEnumerator _HellCombinationOmega_RevertBG(HellCombinationOmegaInfo execInfo)
    {
        // take everyone out of the screen again
        execInfo.ApplyToAll(chrSts => 
        {
            // This mirrors the background change but sends everyone 1000 units up, so nobody is
            // visible during the revert.
            chrSts.setNowPos(Vector3.up * 1000);
            var chrBall = chrSts.chrBall;
            chrBall.SetOffsetPos(Vector2.zero);            
            chrBall.SetPos(Vector2.up * 1000);
        });

        // sneakily switch back to regular characters
        execInfo.atkMainStatus.setNowPos(execInfo.atkMainStartPos);
        // The main attacker is placed back at its start position with its body hidden while the
        // separate Boltman object is shown in its place.
        execInfo.atkMainBall.SetPos(execInfo.atkMainStartPos);
        execInfo.atkMainBall.SetBodyDispOFF();
        execInfo.Boltman.obj.SetActive(true);  // not attached to ball, clean up using Destroy
        // During the revert, Boltman and the main ball share priority 350; both are raised back to
        // 500 together once the background is hidden.
        execInfo.Boltman.script.SetPriority(350, false);
        execInfo.atkMainBall.SetPriority(350);
        execInfo.rcvMainLife.HideDamageAnime();

        // The background is only deactivated after its revert animation finishes.
        yield return execInfo.Background.script.RevertBG();

        // clean up
        execInfo.Background.obj.SetActive(false);

        execInfo.Boltman.script.SetPriority(500, false);
        execInfo.atkMainBall.SetPriority(500);
    }

    private IEnumerator _HellCombinationOmega_Landing(HellCombinationOmegaInfo execInfo)
    {
        // Sneak players in off-screen
        execInfo.atkSubStatus.setNowPos(execInfo.atkSubStartPos);
        // Both characters are placed at their start positions but carry a 1000-unit upward offset,
        // so they are still off screen until the tween below lowers it.
        execInfo.atkSubBall.SetPos(execInfo.atkSubStartPos);
        execInfo.atkSubBall.SetOffsetPos(Vector2.up * 1000);
        execInfo.rcvMainStatus.setNowPos(execInfo.rcvStartPos);
        execInfo.rcvMainBall.SetPos(execInfo.rcvStartPos);
        execInfo.rcvMainBall.SetOffsetPos(Vector2.up * 1000);

        StartCoroutine(execInfo.atkSubBall.ShadowScaleIn(KUMO_SPD_WAIT, 0f, 0f, 0f));
        
        // The offset goes from 1000 to 0 with QuadIn, so the fall speeds up until the landing hit.
        // Only the sub's shadow is scaled in here; the receiver's shadow returns during the
        // spit-out.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            float offsetDownPos = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);

            execInfo.atkSubBall.SetOffsetPos(Vector2.up * offsetDownPos);
            execInfo.rcvMainBall.SetOffsetPos(Vector2.up * offsetDownPos);
          
        }, KUMO_SPD_WAIT));

        // Screen bounce, hit effect, sound and damage all fire at the moment of landing.
        G_BoundEffect.SetBoundEx(150.0, DEVIL_WAIT_TIME, false, 4, false);

        this._SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.skillUseStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28); // DPFBU_FALL
        int dropDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 6);
        this.SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, dropDmg, false, false, true);
    }

    private IEnumerator _HellCombinationOmega_Backdrop(HellCombinationOmegaInfo execInfo)
    {
        var mainStatus = execInfo.atkMainStatus;
        var subStatus = execInfo.atkSubStatus;
        var rcvStatus = execInfo.rcvMainStatus;

        var mainBall = execInfo.atkMainBall;
        var subBall = execInfo.atkSubBall;
        var rcvBall = execInfo.rcvMainBall;

        float mainSize = mainStatus.sizeH;
        float subSize = subStatus.sizeH;
        float rcvSize = rcvStatus.sizeH;

        // The sub's foot point, one sizeH below its position, is the pivot for its tilt below.
        var subFootPos = subStatus.nowpos + Vector3.down * subSize;

        execInfo.rcvMainBall.SetWeakOFF();

        StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // sub controls the backdrop
            
            float subRotZ = NikuEase.Lerp(0f, 45f, _t, NikuEase.EASING.QuintIn);
            subBall.SetOffsetRotZ(subRotZ);

            // The body vector of length subSize is rotated about the foot, so at 0 degrees the sub
            // is exactly at its start and at 45 it leans over; QuintIn holds most of the motion
            // back to the end of the 0.4 s.
            var currSubPos = subFootPos + Vector3Extensions.GetZRotated(Vector3.up * subSize, subRotZ);
            subStatus.setNowPos(currSubPos);
            subBall.SetPos(currSubPos);
            
            // The receiver's offset is the vector (-rcvSubDistance, -rcvSubDistance) rotated by
            // rcvRotZ, so it stays rcvSubDistance times root two from the sub, e.g. 50 gives about
            // 70.7. It reads the sub position written just above, so the sub must be updated first
            // in this callback.
            float rcvRotZ = NikuEase.Lerp(180f, 270f, _t, NikuEase.EASING.QuintIn);
            rcvBall.SetOffsetRotZ(rcvRotZ);

            var currRcvPos = subStatus.nowpos +
                Vector3Extensions.GetZRotated(Vector3.left * execInfo.rcvSubDistance, rcvRotZ) +
                Vector3Extensions.GetZRotated(Vector3.down * execInfo.rcvSubDistance, rcvRotZ);
            rcvStatus.setNowPos(currRcvPos);
            
        }, 0.4f));

        // Only 0.2 s of the 0.4 s tween is waited here; the 0.2 s close animation below covers the
        // rest.
        yield return this.WaitForFixedSeconds(0.2f);

        StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Scaling only applies once _t passes 0.5, and the lerp still uses the full _t, so the
            // first value set is already part-way from 1 toward rcvScaleFactor.
            if (_t > 0.5f)
            {
                float currRcvScale = NikuEase.Lerp(1f, execInfo.rcvScaleFactor, _t, NikuEase.EASING.QuadOut);
                execInfo.rcvMainBall.SetBodyScale((Vector2)Vector3.one * currRcvScale);
            }
        }, 0.2f));

        yield return execInfo.Boltman.script.PlayCloseAnimation(0.2f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_29);  // suplex
        G_BoundEffect.SetBoundEx(80.0, DEVIL_WAIT_TIME, true, 5, false);
        
        // After the close, main and Boltman move to 520 and the sub to 530. The receiver is put
        // below and to the left of the main attacker, e.g. mainSize 100 gives an offset of
        // (-20,-50).
        execInfo.atkMainBall.SetPriority(520);
        execInfo.Boltman.script.SetPriority(520, true);
        execInfo.rcvMainStatus.setNowPos(execInfo.atkMainStatus.nowpos + Vector3.down*mainSize/2 + Vector3.left*mainSize/5);
        execInfo.atkSubBall.SetPriority(530);
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // The final scale is set outright because the 0.2 s scale tween runs alongside the 0.2 s
        // close animation and is not awaited.
        execInfo.rcvMainBall.SetBodyScale((Vector2)Vector2.one * execInfo.rcvScaleFactor);

        yield return this.WaitForFixedSeconds(0.2f);

        // Local offset is mainSize times 6 divided by the main attacker's chrScale, e.g. mainSize
        // 100 and chrScale 2 give (0,-300).
        execInfo.TeslaEffect.localPosition = Vector3.down * mainSize * 6 / execInfo.atkMainStatus.chrScale;
        execInfo.TeslaEffect.obj.SetActive(true);

        // The electric flicker is not awaited and lasts about as long as the 2-second shake below;
        // the effect is hidden only after the shake returns.
        StartCoroutine(_HellCombinationOmega_SetElectricAnim(execInfo.rcvMainStatus));

        this._StartSkillOnomatopoeia(this.G_SklHitID, 0.0f, 0.0f, false, 1, 1);
        int suplexDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 8);
        this.SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, suplexDmg, false, false, true);

        // Vibrate weak guy for a bit, and his body shaking stop
        yield return execInfo.Boltman.script.PlayShakeAnimation(2f, 20, 3f);

        execInfo.TeslaEffect.obj.SetActive(false);
    }

    private IEnumerator _HellCombinationOmega_SetElectricAnim(ChrStatus targetStatus)
    {
        const float WAIT_TIME = 2.0f;
        const NIKU_ENUMS.DISPPAT OFFSET_PAT = NIKU_ENUMS.DISPPAT.ELECTORIC;

        var targetBall = targetStatus.chrBall;

        // magic coupling
        Vector2 scale = targetBall.GetBodyScale();

        // The scale is captured before the pattern change, which per the comments below does not
        // keep the scale, so it can be re-applied on every cycle.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // set electoric can overwrite a lot of stuffs
        SoundManagerUI.Instance.PlaySE(SeId.SE_51);  // elec
        targetStatus.SetCharaPat(OFFSET_PAT);
        targetBall.SetCharaVibe(0.75f);
           
        // scale don't stick, need to reset it each cycle
        targetBall.SetBodyScale(scale); 

        // _time starts at 2.0 and drops by 0.1 per 0.1 s wait while it is at least 0, giving about
        // 20 to 21 passes. Float subtraction decides whether the last near-zero value still
        // passes.
        float _time = WAIT_TIME;
        while (_time >= 0.0f)
        {
            yield return this.WaitForFixedSeconds(0.1f);
            targetStatus.chrBall._UpdateChrDisp();
            targetBall.SetBodyScale(scale);
            _time -= 0.1f;
        }

        // Vibration is cleared and the damage pose is restored with the captured scale, so the
        // sequence ends in the same pose used elsewhere in the move.
        targetBall.ClrCharaVibe();
        targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        targetBall.SetBodyScale(scale);
    }

    private IEnumerator _HellCombinationOmega_SpitOut(HellCombinationOmegaInfo execInfo)
    {
        // toss enemy out.
        var targetStatus = execInfo.rcvMainStatus;
        // The receiver travels 100 left and 100 up, turns two full times starting from 90 degrees
        // and eases its scale back from rcvScaleFactor to 1.
        var targetBall = execInfo.rcvMainBall;

        var startPos = execInfo.rcvMainStatus.nowpos;
        var endPos = startPos + Vector3.left * 100 + Vector3.up * 100;

        G_BoundEffect.SetBoundEx(80.0, DEVIL_WAIT_TIME, true, 5, false);
        this._SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false, execInfo.isWeakPoint, execInfo.skillUseStatus);
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);  // SUPLEX_TACKLE
        int suplexDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDamage, 3);
        this.SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, suplexDmg, false, false, true);

        // Priority 490 is below the 520 and 530 set in the backdrop, so the receiver is drawn
        // beneath both attackers while thrown.
        execInfo.rcvMainBall.SetPriority(490);
        StartCoroutine(execInfo.rcvMainBall.ShadowScaleIn(KUMO_SPD_WAIT, 0f, 0f, 0f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            Vector3 currPos = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear);
            targetStatus.setNowPos(currPos);

            float offsetRotZ = NORVIRIX.Fade.Lerp(90f, 90f + 360f*2, _t, NORVIRIX.Easing.Linear);
            targetBall.SetOffsetRotZ(offsetRotZ);

            float newScale = NikuEase.Lerp(execInfo.rcvScaleFactor, 1.0f, _t, NikuEase.EASING.ExpoOut);
            targetBall.SetBodyScale((Vector2)Vector2.one * newScale);

            float ws = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            // The wave value drives a hop of up to 100 units on top of the straight path.
            float offsetUpPos = NikuEase.Lerp(0f, 100, ws, NikuEase.EASING.CubicOut);

            targetBall.SetOffsetPos(Vector2.up * offsetUpPos);

        }, KUMO_SPD_WAIT));
    }

    private IEnumerator _HellCombinationOmega_Resolve(HellCombinationOmegaInfo execInfo)
    {
        var mainStartPos = execInfo.atkMainStatus.nowpos;
        var subStartPos = execInfo.atkSubStatus.nowpos;

        // The flag makes the form swap run once, even though _t stays above 0.5 on many frames.
        bool hasReturnedForm = false;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) =>
        {
            // Regular positions
            Vector3 mainPos = NikuEase.Lerp(mainStartPos, execInfo.atkMainInitialPos, _t, NikuEase.EASING.Linear);
            // Both attackers return linearly to their initial positions while each spins two full
            // turns and hops up to 100 units along the wave.
            Vector3 subPos = NikuEase.Lerp(subStartPos, execInfo.atkSubInitialPos, _t, NikuEase.EASING.Linear);

            execInfo.atkMainStatus.setNowPos(mainPos);
            execInfo.atkSubStatus.setNowPos(subPos);

            // Move back to origin position
            float offsetUp = NikuEase.Lerp(0f, 100f, NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave), NikuEase.EASING.QuadOut);

            float mainRotZ = NikuEase.Lerp(0f, 360f*2f, _t, NikuEase.EASING.Linear);
            execInfo.atkMainBall.SetOffsetRotZ(mainRotZ);
            execInfo.atkMainBall.SetOffsetPos(Vector2.up * offsetUp);

            float subRotZ = NikuEase.Lerp(0f, 360f*2, _t, NikuEase.EASING.Linear);
            execInfo.atkSubBall.SetOffsetRotZ(subRotZ);
            execInfo.atkSubBall.SetOffsetPos(Vector2.up * offsetUp);

            // Show regular sprites in midair            
            if (_t > 0.5f && !hasReturnedForm)
            {
                // Main sprite is in the Boltman Original script so that needs a special manager
                execInfo.atkMainBall.SetBodyDispON();
                // Halfway through the hop, the main body is shown again and the Boltman object
                // hidden; the object itself is destroyed in cleanup.
                execInfo.Boltman.obj.SetActive(false);

                hasReturnedForm = true;
            }

        }, KUMO_SPD_WAIT));
    }

    private void _HellCombinationOmega_CleanUp(HellCombinationOmegaInfo execInfo)
    {
        // Zooms the camera out, destroys the three spawned objects and resets the attackers'
        // rotation and life gauges.
        RingCamera.ZoomOUT(0.25f);

        execInfo.Boltman.Destroy();
        execInfo.Background.Destroy();
        execInfo.TeslaEffect.Destroy();

        execInfo.atkMainBall.SetOffsetRotZ(0);
        execInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkSubBall.SetOffsetRotZ(0);
        execInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, new int[] { G_SklUseID, G_TagRunID });
        
        var rcvMainStatus = execInfo.rcvMainStatus;
        
        // The receiver's rotation, weak marker, pose, gauge, effect and idle are restored only if
        // it is still alive.
        if (rcvMainStatus.isEnemyAlive)
        {
            var rcvMainBall = rcvMainStatus.chrBall;
            rcvMainBall.SetOffsetRotZ(0);
            rcvMainBall.SetWeakON();
            SetCharaPat(rcvMainStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);  // don't return to damaged
            rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, new int[] { G_SklHitID });
            rcvMainBall.ChgChrIdleON();
        }
    }
    #endregion
    //──────────────────────────────────────────────────
    #region PhaseSixDisaster
    public void PhaseSixDisasterStart()
    {
        // Starts the move in the two-versus-all mode and initialises its info from three global
        // values. No weak-point check or damage is computed here before the sequence coroutine
        // starts.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);

        SixDisasterInfo execInfo = new SixDisasterInfo();
        execInfo.Initialize(this.G_SklUseID, this.G_TagRunID, this.G_SkillType2);

        StartCoroutine(this.PhaseSPSixDisaster(execInfo));
    }
    #endregion
}
