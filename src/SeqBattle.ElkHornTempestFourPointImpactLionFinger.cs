/*
 * Runs three special-skill sequences of a battle as Unity coroutines on the partial SeqBattle: the
 * step helpers of Elk Horn Tempest, the full Four-Point Impact and the full Lion Finger. Each run
 * keeps its state in one info object (ElkHornTempestInfo, FourPointImpactExecutionData or
 * LionFingerInfo), and every step reads and writes that object. Four-Point Impact and Lion Finger
 * set the phase to SKLEXECWAIT and run their steps with yield return, so each step ends before the
 * next begins. They add up totalDamage for spMobAnaStart, put the characters back, and only then
 * set TURNEND. The Elk Horn Tempest damage helpers add into a ref int total that the caller owns.
 * Timing comes from WaitForFixedSeconds, from FloatFade tweens that call a lambda with a progress
 * value _t, and from WaitForConfReady on character balls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Debug = UnityEngine.Debug;

using Beltelio;

public partial class SeqBattle : UIBase
{
    #region Elk Horn Tempest
    #region Hit Step 2 : YaMa, Move Up A Little Bit
    /// <summary>
    /// Moves the attacker next to the receiver. Over 0.1 s the gap shrinks from the sum of both
    /// sizeH values to 70% of that sum, then the method holds for 0.4 s. Example: sizeH values 30
    /// and 40 give a gap that goes from 70 down to 49.
    /// </summary>
    private IEnumerator _ElkHornTempest_Approach(ElkHornTempestInfo execInfo)
	{
        // The angle is taken once, before any movement, so every tween frame uses the same fixed
        // heading.
        double backup_dir = NikuMath.GetPoint2Ang(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2);
        // Both snapshots are needed because the tween sets nowpos itself. Building each frame from
        // a live value would add the motion up frame after frame.
        Vector3 backup_en = execInfo.rcvStatus.nowpos;
        Vector3 backup_my = execInfo.atkStatus.nowpos;

        // The zoom is centred on the receiver's snapshot position.
        RingCamera.ZoomInFree(backup_en.x, backup_en.y, 0.25f);
        
        // move up
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // The distance is linear in _t. For sizes 30 and 40, _t = 0.5 gives 59.5.
            float distance = NORVIRIX.Fade.Lerp(execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH, (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.7f, _t, NORVIRIX.Easing.Linear);
            Vector2 moveVector = NikuMath.GetAng2Vect(distance, backup_dir);
			// The position is measured from the receiver's snapshot, not the attacker's, so the
			// attacker always ends the same distance from the receiver wherever it started. The
			// attacker keeps its own z.
			execInfo.atkStatus.setNowPos(new Vector3(backup_en.x + moveVector.x, backup_en.y + moveVector.y, backup_my.z), false);
        }, 0.1f));
        yield return this.WaitForFixedSeconds(0.4f);
    }
	#endregion

	#region Hit Step 3 : YaMa, (Other Target) Squeeze Up
	/// <summary>
	/// Plays a squash and recover on both balls. For the first 0.1 s their vertical scale drops
	/// from 1 to 0.75 and both sink by up to 17 units. For the next 0.1 s this reverses, so both
	/// end at full scale on their snapshot positions.
	/// </summary>
	private IEnumerator _ElkHornTempest_Stretching(ElkHornTempestInfo execInfo)
	{
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;
        // These snapshots are the fixed base for every frame of both tweens.
        Vector3 backup_en = execInfo.rcvStatus.nowpos;
        Vector3 backup_my = execInfo.atkStatus.nowpos;

        // stretching
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // NOTE : Hardwired technical value
            MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            // The offset is subtracted from y, so both characters move down while squashed.
            // Attacker and receiver follow the same curve.
            execInfo.atkStatus.setNowPos(new Vector3(backup_my.x, backup_my.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), backup_my.z), false);
            execInfo.rcvStatus.setNowPos(new Vector3(backup_en.x, backup_en.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), backup_en.z), false);
        }, 0.1f));
        // stretching
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // NOTE : Hardwired technical value
            MyBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
            EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
            // The offset runs from 17 back to 0, so the final frame puts each character exactly on
            // its snapshot. The position eases with QuadIn here, while the scale uses QuadOut.
            execInfo.atkStatus.setNowPos(new Vector3(backup_my.x, backup_my.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), backup_my.z), false);
            execInfo.rcvStatus.setNowPos(new Vector3(backup_en.x, backup_en.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), backup_en.z), false);
        }, 0.1f));
    }
	#endregion

	#region Hit Step 4 : YaMa, Damage ALL
	/// <summary>
	/// Hits the main receiver once. It places a hit effect at random offsets, plays a sound, knocks
	/// back if asked, sets the damage pattern, then computes, shows and totals the damage. Through
	/// the ref parameter several helpers can add into one running total.
	/// </summary>
	private void _ElkHornTempest_MainDamage(ElkHornTempestInfo execInfo, ref int totalDamage)
    {
        int temporaryDamage = 0;

        // Common
        _ElkHornTempest_SetHitEffectPos(execInfo.hitEffectPrefab, execInfo.rcvStatus, UnityEngine.Random.Range(KUMO_ROT_MOVERT2Z, 30f), UnityEngine.Random.Range(KUMO_ROT_MOVERT2Z, 30f));

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1);

        // Enemy
        ChrBall EnBall = execInfo.rcvStatus.chrBall;
        // Knockback on the main receiver depends on knockbackFlag. The other targets in
        // _ElkHornTempest_OtherDamage are always knocked back.
        if (execInfo.knockbackFlag) { EnBall.SetKnockBack(); }

        // damage update
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        // The result is cast to int once, so the number shown and the number added to the total
        // are the same.
        temporaryDamage = (int) BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, (int)GetSkillDmage(G_SklHitID), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, temporaryDamage, false, false);
        totalDamage += temporaryDamage;
    }

    /// <summary>
    /// Hits each id in OtherSts the same way as the main hit, but with zero effect offsets and
    /// unconditional knockback. An empty OtherSts leaves totalDamage unchanged.
    /// </summary>
    private void _ElkHornTempest_OtherDamage(ElkHornTempestInfo execInfo, ref int totalDamage)
    {
        foreach (int targetId in execInfo.OtherSts)
        {
            int temporaryDamage = 0;

            // Target Information
            ChrStatus StsW = G_Ring.ChrList[targetId];

            // Common
            _ElkHornTempest_SetHitEffectPos(execInfo.hitEffectPrefab, StsW, 0, 0);

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1);

            SetCharaPat(targetId, NIKU_ENUMS.DISPPAT.DMAGE);
            StsW.chrBall.SetKnockBack();

            // Each target counts as one hit, with HIT_COUNT_TYPE.LAST.
            temporaryDamage = (int)BKUP_SP_UpdateDmage(targetId, G_SklUseID, (int)GetSkillDmage(G_SklHitID), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(targetId, execInfo.atkId, temporaryDamage, false, false);
            totalDamage += temporaryDamage;
        }
    }

    /// <summary>
    /// Deals the final blow. Every other target is hit first and the main receiver last, each
    /// through _SetSkillHitEffect instead of the positional hit effect. The main receiver is still
    /// knocked back only when knockbackFlag is set.
    /// </summary>
    private void _ElkHornTempest_FinalDamage(ElkHornTempestInfo execInfo, ref int totalDamage)
    {
        foreach (int targetId in execInfo.OtherSts)
        {
            int temporaryDamage = 0;

            // Target Information
            ChrStatus StsW = G_Ring.ChrList[targetId];

            _SetSkillHitEffect(G_SklUseID, targetId, StsW.nowpos2, 0.25f, false, false, StsW, 1.0f, 1.0f, false);

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1);

            SetCharaPat(targetId, NIKU_ENUMS.DISPPAT.DMAGE);
            StsW.chrBall.SetKnockBack();

            temporaryDamage = (int)BKUP_SP_UpdateDmage(targetId, G_SklUseID, (int)GetSkillDmage(G_SklHitID), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(targetId, execInfo.atkId, temporaryDamage, false, false);
            totalDamage += temporaryDamage;
        }

        {
            // This block gives temporaryDamage and EnBall their own scope, so the names do not
            // clash with the loop above.
            int temporaryDamage = 0;

            // The effect for the main hit is placed at the receiver's current position.
            _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, false, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f, false);

            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1);

            // Enemy
            ChrBall EnBall = execInfo.rcvStatus.chrBall;
            if (execInfo.knockbackFlag) { EnBall.SetKnockBack(); }

            // damage update
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
            temporaryDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, (int)GetSkillDmage(G_SklHitID), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(execInfo.rcvId, execInfo.atkId, temporaryDamage, false, false);
            totalDamage += temporaryDamage;
        }
    }
	#endregion

	#region Hit Step 6 : YaMa, Throw Away
	// step[6] : my chr throw away
	private IEnumerator _ElkHornTempest_Throw(ElkHornTempestInfo execInfo)
	{
        // Throws the receiver in an arc with a turn to a point above the attacker's head, while
        // the attacker hops in place. The step ends when the receiver's ball reports ready.
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;        

        // Both characters are flagged as thrown. _ElkHornTempest_ExitVariation clears the
        // attacker's flag, and _ElkHornTempest_FallToFloor clears the receiver's, but only when
        // the receiver is not dead.
        execInfo.rcvStatus.setStatusFlag(NIKU_ENUMS.STATUS_FLAG.BATL_THROWN);
        execInfo.atkStatus.setStatusFlag(NIKU_ENUMS.STATUS_FLAG.BATL_THROWN);

        EnBall.ChgChrIdleOFF();
        // This is true when the receiver is left of the attacker. It is set from the positions
        // before any throw motion starts.
        isEnemyFacingRight = execInfo.rcvStatus.nowpos2.x < execInfo.atkStatus.nowpos2.x;
        float rotationAngle = angleSign * 90f;

        // The landing point is straight above the attacker, at both sizeH values plus half of
        // throwHeight. Example: sizes 30 and 40 with throwHeight 100 give 120 above the attacker.
        Vector2 relativePositionToHead = new Vector2(0, execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH + execInfo.throwHeight * 0.5f);
        EnBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2 + relativePositionToHead, PB_1ST_JUMP_HEIGHT, execInfo.throwSpeed, 0, rotationAngle, 0);

        // The receiver's gauge is hidden under this check. _ElkHornTempest_Cleanup shows it again
        // under the same check.
        if (ChkMyClientEnemy(EnBall.G_ObjIndex)) execInfo.rcvStatus.chrLife.SetGuageDispOFF();

        MyBall.SetWaitJump();
        // Start and end are both the attacker's own position, so this is a jump in place.
        MyBall.SetCommonJump(execInfo.atkStatus.nowpos2, execInfo.atkStatus.nowpos2, 28, 6);
        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        // Only the receiver's ball is waited on; the attacker's hop is not.
        yield return StartCoroutine(EnBall.WaitForConfReady());
    }
	#endregion

	#region Hit Step 7 : YaMa, Fall
	// step[7] : enemy chr fall
	private IEnumerator _ElkHornTempest_Fall(ElkHornTempestInfo execInfo)
	{
        // Makes a second arc, like the throw but with a 160-degree turn, to a fixed 50 units plus
        // both sizes above the attacker.
        ChrBall EnBall = execInfo.rcvBall;

        float rotationAngle = angleSign * 160;
        Vector2 relativePositionToHead = new Vector2(0, execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH + 50);
        EnBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2 + relativePositionToHead, PB_1ST_JUMP_HEIGHT, execInfo.throwSpeed, 0, rotationAngle, 0);
        yield return StartCoroutine(EnBall.WaitForConfReady());
    }
    #endregion

    #region Hit Step 8 : YaMa, fall to floor
    // step[8] : enemy chr fall to floor
    private IEnumerator _ElkHornTempest_FallToFloor(ElkHornTempestInfo execInfo)
	{
        // When the receiver is dead the whole landing is skipped. Its thrown flag stays set and no
        // bound effect plays.
        if (!execInfo.rcvStatus.chkDeadChara(false))
        {
            ChrBall MyBall = execInfo.atkBall;
            ChrBall EnBall = execInfo.rcvBall;

            execInfo.rcvStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAG.BATL_THROWN);

            float rotationAngle = angleSign * KMO_TURN_ROT;
            Vector2 targetPositionOffset = new Vector2(angleSign * JRS_RCVSTAND_X, JRS_ATKSTAND1_X);

            // The arc starts 5 units above the receiver. It ends offset horizontally by angleSign
            // times JRS_RCVSTAND_X, and it turns from the ball's current rotation rather than from
            // zero.
            EnBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2 + new Vector2(0f, 5f), execInfo.rcvStatus.nowpos2 + targetPositionOffset, SD_ROT_ATACKJUMP4, 2, execInfo.rcvStatus.chrBall.GetOffsetRotZ(), rotationAngle, 0);

            // The wait lets the jump begin before the bound effect is reset.
            yield return YieldInstructionCache.WaitForEndOfFrame;

            // The existing bound is finished first, and after a 0.02 s gap a new one starts.
            // Reversing this order would cut off the new bound.
            G_BoundEffect.SetBoundFinish();

            yield return this.WaitForFixedSeconds(0.02f);

            G_BoundEffect.SetBoundEx(10, 0.005f);
            yield return StartCoroutine(EnBall.WaitForConfReady());
        }
    }
	#endregion

	#region Hit Step 9 : YaMa, Cleanup
	/// <summary>
	/// Cleans up the attacker. The shadow fades back in alongside the other work, the skill effects
	/// are hidden, the variation object is destroyed, idle is turned back on and the camera zooms
	/// out, then the method waits for the ball to be ready.
	/// </summary>
	private IEnumerator _ElkHornTempest_MyChr_Cleanup(ElkHornTempestInfo execInfo)
	{
        ChrBall MyBall = execInfo.atkStatus.chrBall;

        // This runs without yield, so it overlaps with the steps below.
        StartCoroutine(MyBall.ShadowScaleIn(0.1f, 0.0f, 0.0f, 0.0f));

        _ElkHornTempest_HideSkillEffect(execInfo);
        _ElkHornTempest_ExitVariation(execInfo);

        MyBall.ChgChrIdleON();

        RingCamera.ZoomOUT(0.25f);

        yield return StartCoroutine(MyBall.WaitForConfReady());
    }

    /// <summary>
    /// Restores the receiver's pose, pattern, gauge and idle only if it is alive, not dead and has
    /// not left. The special icons come back for both the user and the hit id in every case.
    /// </summary>
    private void _ElkHornTempest_Cleanup(ChrStatus EnSts)
    {
        if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
        {
            ChrBall EnBall = EnSts.chrBall;

            EnBall.SetOffsetRotZ(0f);
            SetCharaPat(EnSts.chrid, NIKU_ENUMS.DISPPAT.WAIT);

            if (ChkMyClientEnemy(EnBall.G_ObjIndex)) EnSts.chrLife.SetGuageDispON();
            EnBall.ChgChrIdleON();
        }

        // spKKd update
        Instance.SetSpKkdIconON(G_SklUseID);
        // This line runs whatever the receiver's state is.
        Instance.SetSpKkdIconON(G_SklHitID);
    }

    /// <summary>
    /// The null check on the object makes a second call do nothing. This is the only place shown
    /// here that clears the attacker's thrown flag.
    /// </summary>
    private void _ElkHornTempest_ExitVariation(ElkHornTempestInfo execInfo)
    {
        if (execInfo.elkHornTempestGameObject != null)
        {
            execInfo.atkStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAG.BATL_THROWN);
            execInfo.elkHornTempest = null;
            // The object is destroyed and then its reference is cleared, so the null check above
            // stops any later call from destroying it twice.
            UnityEngine.Object.Destroy(execInfo.elkHornTempestGameObject);
            execInfo.elkHornTempestGameObject = null;
        }
    }
	#endregion
	#endregion

	#region Four-Point Impact
	/// <summary>
	/// Public entry point. All the work happens in _PhaseSP_FourPointImpact_Start.
	/// </summary>
	public void PhaseFourPointImpactStart()
    {
        _PhaseSP_FourPointImpact_Start();
    }

    /// <summary>
    /// The arrow radius grows with skill rank, clamped to 1–4, and is then divided by
    /// PHANTOM_FALL_SCALE. Example: rank 1 gives 70 × 1.0 = 70, and rank 4 gives 70 × 2.5 = 175,
    /// before the division.
    /// </summary>
    public void FourPointImpactSkillArrow(bool _firstFlag)
    {
        int skillLevel = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
        float radius = 70f * (0.5f + 0.5f * skillLevel) / PHANTOM_FALL_SCALE;
        _UpdateSingleTargetArrowWithArea(_firstFlag, radius);
    }

    /// <summary>
    /// Preparation runs at once, and the phase is set to waiting before the sequence coroutine
    /// starts.
    /// </summary>
    private void _PhaseSP_FourPointImpact_Start()
    {
        FourPointImpactExecutionData execData = new FourPointImpactExecutionData();

        _FourPointImpact_Preparation(execData);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_FourPointImpact(execData));
    }

    /// <summary>
    /// Order of the sequence: weapon appears, blink moves, jump, cut-in, hit, return, damage tally,
    /// cleanup, turn end. totalDamage is filled during the hit step and passed on to spMobAnaStart.
    /// </summary>
    private IEnumerator _PhaseSP_FourPointImpact(FourPointImpactExecutionData execData)
    {
        // This wait is crucial.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(_FourPointImpact_EquipMouthPiece(execData));
        yield return StartCoroutine(_FourPointImpact_Acceleration(execData));
        yield return StartCoroutine(_FourPointImpact_Jump(execData));
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));
        yield return StartCoroutine(_FourPointImpact_Execute(execData));
        yield return StartCoroutine(_FourPointImpact_ReturnToPosition(execData));
        yield return StartCoroutine(spMobAnaStart(execData.totalDamage));
        _FourPointImpact_CleanUp(execData);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Initialize must come first because the target list and both effect setups read ids, statuses
    /// and balls from execData.
    /// </summary>
    private void _FourPointImpact_Preparation(FourPointImpactExecutionData execData)
    {
        execData.Initialize(G_SklUseID, G_SklHitID);
        _FourPointImpact_GetTargetList(execData);
        _FourPointImpact_PrepareAnimation(execData);
        _FourPointImpact_PrepareEffectAnimation(execData);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);

        execData.atkBall.SetOffsetRotZ(0f);

        // The gauge is hidden here and shown again in _FourPointImpact_CleanUp under the same
        // isMyClientEnemy check.
        if (execData.atkStatus.isMyClientEnemy) { execData.atkLife.SetGuageDispOFF(); }

        _DispSpChrEffectDefaultChrId(false, new int[] { execData.atkId });

        // The blackout flag is cleared for every character that is not a target. Targets keep
        // whatever flag state they had.
        List<ChrStatus> nonRcvStatusList = G_Ring.ChrList.FindAll(chrStatus => !execData.rcvTargetList.Contains(chrStatus));
        nonRcvStatusList.ForEach(chrStatus =>
        {
            chrStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAG.PHASE_SP_CUTIN_BLACKOUT);
        });
    }

    /// <summary>
    /// Collects every character that isTargetChr and whose nearest edge lies within ScalingFactor ×
    /// 70 of the receiver. Example: with a factor of 1, a character 90 away with sizeH 25 gives 65,
    /// which is within 70, so it is included.
    /// </summary>
    private void _FourPointImpact_GetTargetList(FourPointImpactExecutionData execData)
    {
        // 中心は敵

        float hitRadius = execData.ScalingFactor * 70f;
        Vector2 shockWaveCenter = execData.rcvStatus.nowpos2;
        G_Ring.ChrList.ForEach(chrStatus => {
            if (!chrStatus.isTargetChr()) { return; }
            float lowerBoundRadius = (shockWaveCenter - chrStatus.nowpos2).magnitude - chrStatus.sizeH;
            // Subtracting sizeH means a character counts as soon as its edge touches the circle,
            // not only when its centre is inside.
            if (lowerBoundRadius > hitRadius) { return; }
            execData.rcvTargetList.Add(chrStatus);
        });
    }

    /// <summary>
    /// Creates the attacker's weapon effect and sets it up. The effect is parented under the
    /// attacker's base transform on the same layer. The method returns early if the prefab is
    /// missing or the object is not a GameObject.
    /// </summary>
    private void _FourPointImpact_PrepareAnimation(FourPointImpactExecutionData execData)
    {
        var effectPrefab = GetSkillEffect();
        if (effectPrefab == null) { return; }
        // The assignment sits inside the condition, so the object is both stored and tested in one
        // step.
        if((execData.atkSkillObj = UnityEngine.Object.Instantiate(effectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) { return; }
        NGUITools.SetLayer(execData.atkSkillObj, execData.atkBall.gameObject.layer);
        execData.atkSkillObj.transform.parent = execData.atkBall.G_TransChrBase;

        execData.atkSkillAnim = execData.atkSkillObj.GetComponent<FourPointImpactAcceleration>();
        execData.atkSkillObj.transform.Identify();
        execData.atkSkillAnim.Setup(execData.atkStatus);
    }

    /// <summary>
    /// Builds the shock-wave effect under the receiver. It wires a sound for the first animation
    /// and a hit mark plus sound for each impact point, and passes in the target list. The effect
    /// starts hidden.
    /// </summary>
    private void _FourPointImpact_PrepareEffectAnimation(FourPointImpactExecutionData execData)
    {
        var effectPrefab = _GetSpOtherEffectPrefabByNameOnly("FourPointImpact");
        if (effectPrefab == null) { return; }
        if ((execData.atkEfcObj = (UnityEngine.Object.Instantiate(effectPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject)) == null) { return; }
        NGUITools.SetLayer(execData.atkEfcObj, execData.rcvBall.gameObject.layer);
        execData.atkEfcObj.transform.parent = execData.rcvBall.G_TransChrBase;
        execData.atkEfcAnim = execData.atkEfcObj.GetComponent<FourPointImpact>();
        execData.atkEfcAnim.SetParentStatus(execData.rcvStatus);
        execData.atkEfcAnim.SetFirstAnimationSound(() => {
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_35, 1f);
        });
        execData.atkEfcAnim.SetHitEffectAction(coord => {
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, coord.x, coord.y, 0.25f, 0, 0, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
        });
        execData.atkEfcAnim.SetRcvList(execData.rcvTargetList);

        execData.atkEfcObj.transform.Identify();
        // The effect is turned 180 degrees about Y when the enemy is on the right, so the shock
        // wave matches the attacker's side.
        execData.atkEfcObj.transform.localRotation = Quaternion.Euler(Vector3.up * (execData.IsEnemyOnRightRing ? 180f : 0f));
        // The effect stays inactive until _FourPointImpact_HitAnimation turns it on.
        execData.atkEfcObj.SetActive(false);
    }

    private IEnumerator _FourPointImpact_EquipMouthPiece(FourPointImpactExecutionData execData)
    {
        // 戦闘とヌンチャクを同時出現
        execData.atkSkillAnim.ToggleON();
        // This holds for 0.5 s while the weapon effect appears.
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary>
    /// Blinks through each generated coordinate in turn and finally lands beside the receiver on
    /// the side facing where the attacker comes from. Example: enemy on the right with sizes 30 and
    /// 40 puts the attacker 70 units to the receiver's left.
    /// </summary>
    private IEnumerator _FourPointImpact_Acceleration(FourPointImpactExecutionData execData)
    {
        // 縮地: 空いている象限を順に移動して、最後に敵の横へ
        execData.GenerateShukuchiCoords();
        foreach (Vector3 coord in execData.shukuchiCoords)
        {
            yield return StartCoroutine(_FourPointImpact_Acceleration_Internal(execData, coord, false));
        }
        Vector3 side = execData.IsEnemyOnRightRing ? Vector3.left : Vector3.right;
        Vector3 lastCoord = execData.RcvPos + side * (execData.atkStatus.sizeH + execData.rcvStatus.sizeH);
        yield return StartCoroutine(_FourPointImpact_Acceleration_Internal(execData, lastCoord, true));
    }

    /// <summary>
    /// Performs one blink. The forward animation plays, a sound plays, the shadow fades out, and
    /// the attacker teleports after 0.1 s. The camera shifts, there is a 0.2 s pause, the shadow
    /// returns, and the reverse animation plays. The fixed waits add up to 0.4 s on top of both
    /// animations.
    /// </summary>
    private IEnumerator _FourPointImpact_Acceleration_Internal(FourPointImpactExecutionData execData, Vector3 _targetCoord, bool _isLast)
    {
        execData.atkSkillAnim.AnimateForward();
        yield return execData.atkSkillAnim.WaitForAnimation();
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        StartCoroutine(execData.atkBall.ShadowScaleOut(0.1f, 0f, 0f, 0f));
        yield return this.WaitForFixedSeconds(0.1f);
        // The teleport happens while the shadow is hidden.
        execData.atkStatus.setNowPos(_targetCoord, false);
        if (!_isLast)
        {
            // On intermediate blinks the camera stays on the attacker. On the last blink it shifts
            // onto the receiver.
            RingCamera.ShiftInToChr(execData.atkId, execData.atkId, 0.1f);
        }
        else
        {
            RingCamera.ShiftInToChr(execData.rcvId, execData.atkId, 0.1f);
        }
        yield return this.WaitForFixedSeconds(0.2f);
        StartCoroutine(execData.atkBall.ShadowScaleIn(0.1f, 0f, 0f, 0f));
        yield return this.WaitForFixedSeconds(0.1f);
        // Attacker's movement
        execData.atkSkillAnim.AnimateReverse();
        yield return execData.atkSkillAnim.WaitForAnimation();
    }

    /// <summary>
    /// Crouches and then leaps. Scale and dip share the same wave value over 0.2 s, so they move
    /// together. The leap then raises the attacker by 1.5 times the sum of both sizes; sizes 30 and
    /// 40 give 105.
    /// </summary>
    private IEnumerator _FourPointImpact_Jump(FourPointImpactExecutionData execData)
    {
        // 「ジャンプ体制」
        execData.atkBall.ChgChrIdleOFF();

        Vector3 curPos = execData.AtkPos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {

            float wavetime = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
            float newScale = NORVIRIX.Fade.Lerp(1.0f, .75f, wavetime, NORVIRIX.Easing.QuadOut);
            float zScale = NORVIRIX.Fade.Lerp(0f, 17f, wavetime, NORVIRIX.Easing.QuadOut);
            execData.atkBall.SetBodyScale(new Vector2(1f, newScale));
            // Each frame is built from the curPos snapshot, so the dip never builds up across
            // frames.
            execData.atkStatus.setNowPos(curPos - Vector3.up * zScale, false);
        }, 0.2f));

        // できるだけ高く飛ぶ
        execData.atkBall.SetOffsetMoveTo((execData.atkStatus.sizeH + execData.rcvStatus.sizeH) * 1.5f * Vector3.up, PB_1ST_JUMP_HEIGHT);

        yield return StartCoroutine(execData.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// The weapon rotation runs on its own over DEVIL_WAIT_TIME and is not waited on. Damage is
    /// applied only after the impact animation and a further 0.3 s.
    /// </summary>
    private IEnumerator _FourPointImpact_Execute(FourPointImpactExecutionData execData)
    {
        // 武器演出をファイナル状態に
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            execData.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, execData.ExecutionAngle, _t, NORVIRIX.Easing.CubicIn));
        }, DEVIL_WAIT_TIME));

        // ワンテンポ休み
        yield return this.WaitForFixedSeconds(0.1f);

        // 演出:地面とヒットした衝撃で広がる
        yield return StartCoroutine(_FourPointImpact_HitAnimation(execData));

        // ワンテンポ休み
        yield return this.WaitForFixedSeconds(0.3f);

        // ダメージを与える
        _FourPointImpact_ApplyDamage(execData);
    }

    /// <summary>
    /// Picks four impact points around the receiver and plays the shock wave at them, then starts a
    /// bound effect.
    /// </summary>
    private IEnumerator _FourPointImpact_HitAnimation(FourPointImpactExecutionData execData)
    {
        execData.atkEfcObj.SetActive(true);
        List<Vector2> hitPos = new List<Vector2>();
        float maxRadius = 70f * execData.ScalingFactor;
        float rotation = 0f;
        for (int cnt = 0; cnt < 4; cnt++)
        {
            // The angle adds up across the loop, so each point lies further round from the
            // previous one rather than the points clumping together.
            rotation += (float)NikuMath.GetRandFLogic(SD_ROT_ATACKJUMP4, 105f);
            // The distance is random between 30% and 70% of the radius. With a factor of 1 that is
            // 21 to 49 units.
            float magnitude = (float)NikuMath.GetRandFLogic(0.3f * maxRadius, 0.7f * maxRadius);
            hitPos.Add(execData.RcvPos + Vector3.up.GetZRotated(rotation) * magnitude);
        }

        execData.atkEfcAnim.SetImpactCoordinates(hitPos);
        execData.atkEfcAnim.AnimateForward();
        yield return execData.atkEfcAnim.WaitForAnimation();

        // The bound starts only after the shock-wave animation has finished.
        G_BoundEffect.SetBoundEx(60, 0.5f, false, 15);
    }

    /// <summary>
    /// Damages every collected target. Each target's base damage comes from GetSkillDmage for its
    /// own id, and every result is added to totalDamage.
    /// </summary>
    private void _FourPointImpact_ApplyDamage(FourPointImpactExecutionData execData)
    {
        // ダメージ演出
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(execData.rcvId, 130f);
        execData.rcvTargetList.ForEach(chrStatus =>
        {
            // Each target's damage is cast to int once, so the number shown and the number added
            // to the total match.
            int hitDamage = (int)GetSkillDmage(chrStatus.chrid);
            int damage = (chrStatus.chrid == execData.rcvStatus.chrid) ? (int)ACTUAL_SP_UpdateDmage(
                chrStatus.chrid, G_SklUseID, hitDamage, -1) // 攻撃対象に致命的
              : (int)ACTUAL_SP_UpdateDmage(chrStatus.chrid, G_SklUseID, hitDamage, 3);// 範囲内の敵に防御より少しダメージ
            _SetSkillHitEffect(execData.atkStatus.chrid, chrStatus.chrid, chrStatus.nowpos2, 0.2f, false, false, execData.atkStatus);
            chrStatus.chrBall.SetKnockBack();
            SetHitDmagePos(chrStatus.chrid, G_SklUseID, damage);
            execData.totalDamage += damage;
        });
    }

    /// <summary>
    /// Eases the offset and rotation back to zero over 0.3 s and pauses 0.3 s. It then blinks the
    /// attacker to atkStartPos with the camera on the attacker, zooms out and hides the weapon.
    /// </summary>
    private IEnumerator _FourPointImpact_ReturnToPosition(FourPointImpactExecutionData execData)
    {
        // 攻撃以前の姿勢に戻る
        Vector3 curOffset = execData.atkBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            execData.atkBall.SetOffsetPos(NORVIRIX.Fade.Lerp(curOffset, Vector3.zero, _t));
            execData.atkBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(execData.ExecutionAngle, 0, _t));
        }, 0.3f));
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(_FourPointImpact_Acceleration_Internal(execData, execData.atkStartPos, false));

        RingCamera.ZoomOUT(0.25f);
        execData.atkSkillAnim.ToggleOFF();
    }

    /// <summary>
    /// Execution data is cleaned first. The receiver is restored only if it is still alive, while
    /// the attacker is always restored and has its gauge shown again.
    /// </summary>
    private void _FourPointImpact_CleanUp(FourPointImpactExecutionData execData)
    {
        execData.CleanExecutionData();

        if (execData.rcvStatus.isEnemyAlive)
        {
            execData.rcvBall.SetOffsetRotZ(0f, false);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            execData.rcvBall.ChgChrIdleON();
        }

        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        execData.atkBall.SetOffsetRotZ(0f, false);

        _DispSpChrEffectDefaultChrId(true, new int[] { execData.atkId });

        if (execData.atkStatus.isMyClientEnemy) { execData.atkLife.SetGuageDispON(); }

        execData.atkBall.ChgChrIdleON();
    }
    #endregion

    #region Lion Finger
    /// <summary>
    /// Public entry point. The phase status is set inside the coroutine.
    /// </summary>
    public void PhaseSP_LionFinger()
    {
        StartCoroutine(_PhaseSP_LionFinger());
    }

    /// <summary>
    /// 移動中に当てた敵(G_SkillHitIdList)を、カットインの後に順に切り裂く
    /// </summary>
    private IEnumerator _PhaseSP_LionFinger()
    {
        // Only the user id is given here. Targets come from G_SkillHitIdList, filtered to those
        // that are still targetable.
        LionFingerInfo execInfo = new LionFingerInfo();
        execInfo.Initialize(G_SklUseID);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        execInfo.skillHitIdList = G_SkillHitIdList.FindAll(aId => GetChrStatus(aId).isTargetChr());

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        _DispSpChrEffectDefaultChrId(false, new int[] { execInfo.atkId });
        LionFingerAttachCrow(execInfo);
        // One homing aim is shown per remaining target before the cut-in.
        UpdateTargetAim(execInfo);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // With no targets the cut-in, slashes and damage are all skipped, and the method goes
        // straight to teardown and TURNEND.
        if (execInfo.skillHitIdList.Count > 0)
        {
            yield return StartCoroutine(StartToEndCutinCo());
            TargetAimManager.StopAll();

            // Targets are slashed one after another. Damage and blood for all of them come
            // together after the final slash.
            foreach (int targetId in execInfo.skillHitIdList)
            {
                yield return StartCoroutine(LionFingerSlashTarget(execInfo, targetId));
            }
            yield return this.WaitForFixedSeconds(0.3f);

            execInfo.skillHitIdList.ForEach(aTargetId => LionFingerDamageAndBlood(execInfo, aTargetId));
            yield return this.WaitForFixedSeconds(0.5f);

            LionFingerHideSlashEffects(execInfo);
            yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        }
        // This runs on both paths, so the aims are stopped even when there were no targets.
        TargetAimManager.StopAll();
        LionFingerHideCrow(execInfo);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f, false);
        _DispSpChrEffectDefaultChrId(true, new int[] { execInfo.atkId });
        execInfo.atkBall.ChgChrIdleON();

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Clears every aim and then attaches one homing aim per target, each taken from the attacker's
    /// pool.
    /// </summary>
    private void UpdateTargetAim(LionFingerInfo _execInfo)
    {
        TargetAimManager.StopAll();
        _execInfo.skillHitIdList.ForEach(aTargetId =>
        {
            var targetAim = TargetAimManager.GetIdleObj(_execInfo.atkId);
            targetAim.Homing(GetChrBall(aTargetId).transform);
        });
    }

    /// <summary>
    /// Dashes the attacker 40 units per fixed update toward a point 150 units past the target.
    /// Within 50 units of the target it starts the slash once, without waiting for it. When a step
    /// moves further from the end point than the last one did, the attacker snaps onto that point.
    /// Example: a target 300 away puts the end point 450 away; the 12th step overshoots, so the
    /// attacker snaps there.
    /// </summary>
    private IEnumerator LionFingerSlashTarget(LionFingerInfo _execInfo, int targetId)
    {
        _execInfo.crowEffect.ResetCrow();

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61, 1f);

        ChrStatus hitStatus = GetChrStatus(targetId);

        // Direction is worked out in 2D from nowpos2 and then used as a Vector3 with z of 0.
        Vector3 moveDirVector = (hitStatus.nowpos2 - _execInfo.atkStatus.nowpos2).normalized;

        Vector3 targetPos = hitStatus.nowpos + moveDirVector * 150f;   //衝突時アニメ終了する段差

        // 攻撃用モーション
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The attacker is turned to face the direction it is moving, plus 90 degrees.
        _execInfo.atkBall.SetOffsetRotZ(Vector3Extensions.GetAngleZ(moveDirVector) + 90f);

        //嚙みつき進行
        Vector3 backupPos = _execInfo.atkStatus.nowpos;

        // This flag makes the slash fire only once per target, even on later steps that are still
        // within 50 units.
        bool slashed = false;
        while (true)
        {
            // NOTE : Hardwired technical value
            _execInfo.atkStatus.nowpos += moveDirVector * 40f;
            float toEnemyDist = Vector3.Distance(_execInfo.atkStatus.nowpos, hitStatus.nowpos);

            //振りかぶりダメージ処理。(先)
            if (toEnemyDist < 50 && !slashed)
            {
                StartCoroutine(LionFingerSlashTarget(_execInfo, hitStatus));
                slashed = true;
            }

            float nowDist = Vector3.Distance(_execInfo.atkStatus.nowpos, targetPos);
            float oldDist = Vector3.Distance(backupPos, targetPos);
            // Distance to the end point shrinks until the attacker passes it, so growth means the
            // point was overshot.
            if (nowDist > oldDist)
            {
                _execInfo.atkStatus.nowpos = targetPos;
                break;
            }

            backupPos = _execInfo.atkStatus.nowpos;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return null;
    }

	/// <summary>
	/// Shows a single slash: after one frame it plays the slash animation, sound, bound, effect and
	/// onomatopoeia and knocks the target back. It is started without yield, so the dash keeps
	/// moving meanwhile.
	/// </summary>
	private IEnumerator LionFingerSlashTarget(LionFingerInfo _execInfo, ChrStatus targetStatus)
	{
        yield return null;
        _execInfo.crowEffect.PlaySlashAnimation();
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
        G_BoundEffect.SetBoundEx(30f, 0.5f, false, 15);
        LionFingerShowSlashEffect(_execInfo, targetStatus);
        _StartSkillOnomatopoeia(G_SklUseID, 100f, 120f, false);
        targetStatus.chrBall.SetKnockBack();
    }
    #endregion
}
