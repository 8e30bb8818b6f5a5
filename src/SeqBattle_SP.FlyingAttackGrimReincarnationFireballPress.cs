// --------------------------------------------------
// SeqBattle_SP.cs
// --------------------------------------------------

using UnityEngine;


public partial class SeqBattle : UIBase {
	//	==================================================
	//	FlyingAttack
	//	==================================================

	private System.Collections.IEnumerator PhaseFlyingAttackStartCo(FlyingAttackInfo execInfo)
	{
        // Waits one fixed step so the sequence starts on a physics tick, like the later
        // WaitForFixedSeconds pauses.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The skill effect is attached to the attacker's game object here, well before impact, so
        // it already exists when the fall needs it.
        execInfo.flyingAttackEffect = new SpSkillEffect<FlyingAttackEffect>(
            execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        // Kept hidden through the jump and hang time. FlyingAttackFallMotion turns it on only at
        // the moment of landing.
        execInfo.flyingAttackEffect.SetActive(false);
        yield return this.WaitForFixedSeconds(0.2f);

        //	jump
        yield return StartCoroutine(FlyingAttackJumpMotion(execInfo));

        // Hang time at the top of the jump, after the attacker has risen off screen and before it
        // drops onto the target.
        yield return this.WaitForFixedSeconds(0.75f);
        
        // The fall writes execInfo.totalDamage, and spMobAnaStart below reads it, so the fall must
        // finish first.
        yield return StartCoroutine(FlyingAttackFallMotion(execInfo));

		//	manage stoppingCondition
		G_Ring.ChrList.ForEach((aChrStatus) => { aChrStatus.setMoveSpd(0); });

		//	Run MobAna.
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		// Turns idle back on; FlyingAttackJumpMotion turned it off at the start of the jump.
		execInfo.atkBall.ChgChrIdleON();
        // Clears any leftover Z rotation offset so the attacker ends the skill upright.
        execInfo.atkBall.SetOffsetRotZ(0f);
        RingCamera.ZoomOUT();

		//	Cleanup
		if(execInfo.rcvStatus.isEnemyAlive)
			execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		// The true call here pairs with the false call made for the same atkId at the start of the
		// jump.
		_DispSpChrEffectJump(true, execInfo.atkId);
        // Destroys the effect created at the start of this coroutine; execInfo.flyingAttackEffect
        // must not be used after this.
        execInfo.flyingAttackEffect.Destroy();

		//	end
		SetPhaseSts(PHASE_STS.TURNEND);
	}

    /// <summary>
    /// Lifts the attacker off screen. Its idle, life gauge and jump effect are switched off here
    /// and restored later in the fall and the cleanup.
    /// </summary>
    private System.Collections.IEnumerator FlyingAttackJumpMotion(FlyingAttackInfo execInfo)
    {
        // Paired with ChgChrIdleON in PhaseFlyingAttackStartCo once the skill ends.
        execInfo.atkBall.ChgChrIdleOFF();
        // Paired with ShowLifeGaugeIfMyClientEnemy at the moment of impact in
        // FlyingAttackFallMotion.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

        _DispSpChrEffectJump(false, execInfo.atkId);

        // Moves only the display offset, from zero to 1000 units straight up. The attacker's ring
        // position is left unchanged.
        execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 4f);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        // Started without waiting, so the shadow shrinks while the attacker rises.
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f));
        // Blocks until the offset move finishes, so the camera zooms only after the attacker has
        // left.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
    }

    /// <summary>
    /// Drops the attacker onto the receiver, plays the impact, applies splash damage, and stores
    /// the receiver's final damage in execInfo.totalDamage.
    /// </summary>
    private System.Collections.IEnumerator FlyingAttackFallMotion(FlyingAttackInfo execInfo)
    {
        // Moves the attacker's ring position under the receiver before the drop, so the fall,
        // which only animates the offset, lands on the target.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
        // Reverses the jump offset, from 1000 up back to zero, at the same rate of 4f.
        execInfo.atkBall.SetOffsetMove(Vector2.up * 1000f, Vector2.zero, 4f);
        // The shadow grows in parallel with the drop instead of after it.
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f));
        // Everything below is the impact and waits until the attacker has actually landed.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Screen bounce for the landing. The final Grim Reincarnation hit uses 80.0f for a
        // stronger shake.
        G_BoundEffect.SetBoundEx(40.0f, 0.5f, false, 15);
        // A crack gimmick is spawned at the landing point, which is the receiver's position copied
        // above.
        GimicManager.Instance.SetGimicPrefab(
            execInfo.atkStatus.nowpos.x, execInfo.atkStatus.nowpos.y,
            GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
        HitStop.Instance.SetHitStop(
            execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL);

        // Copied again after the landing wait, so the attacker matches the receiver's current
        // position right before charaDispUpdate refreshes the display.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos;
        charaDispUpdate();
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f, false, 1f, 1f);
        // Restores the gauge that FlyingAttackJumpMotion hid.
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        //	weakcheck
        var isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        // Damage depends on whether the landing hit a weak point. The value is kept for the damage
        // update at the end of this method.
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, isHitWeakPoint);

        // The same weak-point flag drives the hit effect, so the visual matches the damage rule
        // used above.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.atkStatus.nowpos,
            0.25f, false, isHitWeakPoint, execInfo.atkStatus);

        // Reveals the effect that was created hidden in PhaseFlyingAttackStartCo and plays it from
        // the start.
        execInfo.flyingAttackEffect.SetActive(true);
        execInfo.flyingAttackEffect.script.AnimationPlay();
        yield return this.WaitForFixedSeconds(0.1f);

        // The drawn shockwave uses 0.8 of the hit radius while the damage check uses the full
        // radius. For example, a radius of 100 draws an 80-wide wave but hits targets within 100.
        ShowCommonShockWaveEffect(execInfo, (Vector3)execInfo.atkStatus.nowpos,
            execInfo.hitAreaRadius * 0.8f);
        yield return this.WaitForFixedSeconds(0.2f);
        
        // Splash damage around the landing point is applied before the main target's damage is
        // updated.
        ShockWaveHitCheckAndDamageWithAddStatusVs1(execInfo, execInfo.atkStatus.nowpos, execInfo.hitAreaRadius, 3, false);
        yield return this.WaitForFixedSeconds(0.1f);

        //	damage
        execInfo.totalDamage = (int) ACTUAL_SP_UpdateDamageWithAddStatus(
            execInfo.rcvId, execInfo.atkId, skillDamage);
        // Shows the damage popup for the value just stored, which spMobAnaStart later receives.
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage);
    }

    //	==================================================
    //	GrimReincarnation
    //	==================================================

    public void PhaseGrimReincarnationStart()
    {
        // Public entry point; all setup happens in _PhaseGrimReincarnationStart.
        _PhaseGrimReincarnationStart();
    }

    public void GrimReincarnationSkillArrow(bool _firstFlag)
    {
        // Passes through to the shared target-arrow update, with no Grim Reincarnation specific
        // logic.
        _UpdateTagergetArrow(_firstFlag);
    }

    private void _PhaseGrimReincarnationStart()
    {

        // Initialize resolves attacker and receiver from the current skill user and hit IDs, so
        // those fields must be set before this phase starts.
        GrimReincarnationInfo execInfo = new GrimReincarnationInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        //	Execフレーム
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1); //	1vs1ダウンステージ開始
        // Puts the attacker in its wait pose with no rotation before the coroutine takes over on
        // the next fixed step.
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        // The phase stays in the execute-wait state for the whole coroutine, which sets TURNEND
        // only at its end.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT); //	実行待機フレーム

        // All timed steps run in the coroutine; this method returns straight away.
        StartCoroutine(PhaseGrimReincarnationStartCo(execInfo));
    }

    // ReSharper disable once RedundantAssignment
    // ReSharper disable once FunctionComplexityOverflow
    private System.Collections.IEnumerator PhaseGrimReincarnationStartCo(GrimReincarnationInfo execInfo)
    {
        // Waits one fixed step before the preparation runs.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Hides gauges, stops idles and stores execInfo.skillDmg, which every later hit reads.
        GrimReincarnationPreparation(execInfo);

        // Turning sorting off keeps the priorities set below from being overwritten.
        // GrimReincarnationCleanup sets it back to true.
        SortFlag = false;
        // Priorities are set only after a frame end, once the sorting flag change above has been
        // seen.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // The receiver gets the higher value (520) and the attacker 510, which fixes their
        // relative order for the whole skill.
        execInfo.atkBall.SetPriority(510);
        execInfo.rcvBall.SetPriority(520);

        yield return this.WaitForFixedSeconds(0.2f);

        // The steps below run strictly in order. Each one leaves positions and offsets for the
        // next one, so none of them can be reordered on its own.
        yield return StartCoroutine(GrimReincarnationMagnetPower(execInfo));
        yield return this.WaitForFixedSeconds(0.4f);

        yield return StartCoroutine(GrimReincarnationPullEnemy(execInfo));

        // Ends with the attacker jumping out of the screen while the receiver is high up.
        yield return StartCoroutine(GrimReincarnationLaunchEnemy(execInfo));

        // From here until GrimReincarnationRevertBG, both characters act in front of the swapped
        // background.
        yield return StartCoroutine(GrimReincarnationChangeBG(execInfo));
        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(GrimReincarnationEnterBG(execInfo));

        yield return StartCoroutine(GrimReincarnationGrapple(execInfo));
        yield return this.WaitForFixedSeconds(0.5f);       
        // Cut-in shown between the grapple and the fall out of the background.
        yield return StartCoroutine(StartToEndCutinCo());		//	カットイン

        yield return this.WaitForFixedSeconds(0.1f);

        yield return StartCoroutine(GrimReincarnationFalloutBG(execInfo));
        yield return StartCoroutine(GrimReincarnationRevertBG(execInfo));
        // Writes execInfo.totalDamage, which spMobAnaStart reads next.
        yield return StartCoroutine(GrimReincarnationFallMotion(execInfo));

        //	衝突してバトル終了する可能性がある場合、すぐに衝突が成立せず、決着がつかなくなる場合の対策
        G_Ring.ChrList.ForEach((aChrStatus) => { aChrStatus.setMoveSpd(0); });

        //	モブアナを走らせます
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        // Restores idle and rotation and zooms out before the shared cleanup runs.
        execInfo.atkBall.ChgChrIdleON();
        execInfo.atkBall.SetOffsetRotZ(0f);
        RingCamera.ZoomOUT();

        //	Cleanup
        _DispSpChrEffectJump(true, execInfo.atkId, execInfo.rcvId);
        // GrimReincarnationCleanup calls _DispSpChrEffectJump with true for atkId again
        // afterwards, so this false call is not the last one for the attacker.
        _DispSpChrEffectJump(false, execInfo.atkId);
        // A defeated receiver keeps its current pose.
        if(execInfo.rcvStatus.isEnemyAlive){
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        }

        // Must come after the steps above, because it releases execInfo and turns sorting back on.
        GrimReincarnationCleanup(execInfo);

        //	end
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Sets up the stage before any animation and computes the base skill damage once.
    /// </summary>
    private void GrimReincarnationPreparation(GrimReincarnationInfo execInfo)
    {
        execInfo.atkBall.BackFireOFF();

        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkLife.SetGuageDispOFF();

        execInfo.rcvLife.SetGuageDispOFF();
        // Clears any damage animation on the receiver so its gauge area stays quiet during the
        // sequence.
        execInfo.rcvLife.HideDamageAnime();
        execInfo.rcvBall.ChgChrIdleOFF();


	    // The argument order here is receiver then attacker, the reverse of the true call made at
	    // the end of the coroutine.
	    _DispSpChrEffectJump(false, execInfo.rcvId, execInfo.atkId);

        //	Skill使用後のステージ上の処理
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        // Only attacker and receiver stay in front; all other characters are dropped to the back
        // filter.
        CommonDropOtherToFilterBack(execInfo, new System.Collections.Generic.List<ChrStatus> { execInfo.atkStatus, execInfo.rcvStatus });

        //	damage
        execInfo.skillDmg = (int)GetSkillDmage(execInfo.atkId);
    }

    /// <summary>
    /// Beam grab: the receiver is shaken, tipped over to 45 degrees about its feet, shaken again
    /// and tipped to 90, with a small hit after each tip.
    /// </summary>
    private System.Collections.IEnumerator GrimReincarnationMagnetPower(GrimReincarnationInfo execInfo)
    {
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        execInfo.Effect.SetActive(true);
        execInfo.atkBacklight.SetActive(true);
        // Waits for the beam to travel from attacker to receiver in 0.2 seconds; the receiver's
        // backlight lights only after it arrives.
        yield return execInfo.Effect.script.ShootBeam(execInfo.atkStatus.nowpos2, execInfo.rcvStatus.nowpos2, 0.2f);
        execInfo.rcvBacklight.SetActive(true);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // Horizontal shake through NikuEase.LerpWave; it moves only the X offset, which is
                // reset to zero right after.
                float height = NikuEase.LerpWave(-10f, PB_1ST_JUMP_HEIGHT,
                    t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 4f, 0.5f);
                execInfo.rcvBall.SetOffsetPos(Vector2.right * height);
            },
            0.2f
        ));
        execInfo.rcvBall.SetOffsetPos(Vector2.zero);

        float rcvSize = execInfo.rcvStatus.sizeH;
        // The receiver is rotated about its feet, one sizeH below its origin.
        Vector2 footPos = Vector2.down * rcvSize;
        Vector3 rcvStartPos = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // DirectionModifier scales every angle and side offset here, so its sign mirrors
                // the whole motion.
                float angle = NikuEase.Lerp(0f, 45f * execInfo.DirectionModifier, t, NikuEase.EASING.ExpoIn);
                execInfo.rcvBall.SetOffsetRotZ(angle);
                execInfo.rcvBall.SetHeadOnlyAngle(angle);
                // The body axis of length sizeH is rotated. Its Y part goes into the offset and
                // its X part shifts the ring position. At angle 0 this gives offset
                // (0,-size)+(0,size) = zero and no shift; at 45 degrees with sizeH 100, the offset
                // becomes about (0,-29.3) and the shift about 70.7.
                Vector2 rotationVector = (Vector2.up * rcvSize).GetRotated(angle);
                execInfo.rcvBall.SetOffsetPos(footPos + Vector2.up * rotationVector.y);
                execInfo.rcvStatus.setNowPos(rcvStartPos + Vector3.right * rotationVector.x);
                // The beam end follows the point one sizeH from the feet along the tilted axis.
                execInfo.Effect.script.SetEffectConnection(execInfo.atkStatus.nowpos2, 
                    (Vector2)rcvStartPos + rotationVector + footPos);
            },
            0.2f
        ));

        // 0.1f / 2 gives a 0.05 bounce, lighter than the landing bounces.
        G_BoundEffect.SetBoundEx(40.0f, 0.1f / 2, false, 8);

        GrimReincarnationSmallHit(execInfo);

        // The second shake is applied around the tilted offset, not zero, so the receiver stays
        // leaning.
        Vector2 currentOffset = execInfo.rcvBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                float height = NikuEase.LerpWave(-10f, PB_1ST_JUMP_HEIGHT,
                    t, NikuEase.EASING.QuadOut, NikuEase.EASING.QuadOut, 4f, 0.5f);
                execInfo.rcvBall.SetOffsetPos(currentOffset + Vector2.right * height);
            },
            0.2f
        ));
        execInfo.rcvBall.SetOffsetPos(currentOffset);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                float angle = NikuEase.Lerp(0f, 45f * execInfo.DirectionModifier, t, NikuEase.EASING.ExpoIn);
                // The body goes from 45 to 90 degrees while the head goes from 45 back to 0 (times
                // DirectionModifier), so at t=1 the body is sideways and the head upright.
                execInfo.rcvBall.SetOffsetRotZ(45f * execInfo.DirectionModifier + angle);
                execInfo.rcvBall.SetHeadOnlyAngle(45f * execInfo.DirectionModifier - angle);
                Vector2 rotationVector = (Vector2.up * rcvSize).GetRotated(45f * execInfo.DirectionModifier + angle);
                execInfo.rcvBall.SetOffsetPos(footPos + Vector2.up * rotationVector.y);
                execInfo.rcvStatus.setNowPos(rcvStartPos + Vector3.right * rotationVector.x);
                execInfo.Effect.script.SetEffectConnection(execInfo.atkStatus.nowpos2, 
                    (Vector2)rcvStartPos + rotationVector + footPos);
            },
            0.2f
        ));

        G_BoundEffect.SetBoundEx(40.0f, 0.1f / 2, false, 8);

        GrimReincarnationSmallHit(execInfo);
    }

    /// <summary>
    /// One light hit. It is used four times in this skill (after each tip, at launch and after the
    /// grapple), each with the same execInfo.skillDmg.
    /// </summary>
    private void GrimReincarnationSmallHit(GrimReincarnationInfo execInfo)
    {
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2,
            0.5f, false, false, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

        // The damage is shown through SetHitDmagePos here. Only the final hit in
        // GrimReincarnationFallMotion goes through ACTUAL_SP_UpdateDamageWithAddStatus.
        int skillDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, 
            execInfo.skillDmg, 1);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, skillDmg);

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
    }

    private System.Collections.IEnumerator GrimReincarnationPullEnemy(GrimReincarnationInfo execInfo)
    {
        float rcvSize = execInfo.rcvStatus.sizeH;
        Vector2 startHeight = Vector2.down * rcvSize;
        Vector2 floatHeight = Vector2.up * rcvSize;
        RingCamera.ZoomOUT();
        yield return this.WaitForFixedSeconds(0.25f);


        // The receiver spins from 90 to 1080 degrees, 990 degrees or 2.75 turns, within 0.2
        // seconds.
        float startAngle = 90f * execInfo.DirectionModifier;
        float endAngle = 1080f * execInfo.DirectionModifier;
        Vector3 startPos = execInfo.rcvStatus.nowpos;
        // The receiver ends one sizeH beside the attacker, on the side given by DirectionModifier.
        Vector3 endPos = execInfo.atkStatus.nowpos + Vector3.right * rcvSize * execInfo.DirectionModifier;
        // Passing atkId twice centers the zoom on the attacker alone.
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {                
                float angle = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetRotZ(angle);
                // The position uses CubicIn and the spin QuadOut, so the receiver spins fast early
                // and is pulled in fast at the end.
                Vector3 rotationVector = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.CubicIn);
                execInfo.rcvStatus.setNowPos(rotationVector);
                execInfo.rcvBall.SetPos(rotationVector);
                execInfo.Effect.script.SetEffectConnection(execInfo.atkStatus.nowpos2, (Vector2)rotationVector);
            },
            0.2f
        ));
        // The beam and both backlights are turned off so the next beam step can turn them on
        // again.
        execInfo.Effect.SetActive(false);
        execInfo.atkBacklight.SetActive(false);
        execInfo.rcvBacklight.SetActive(false);
    }

    private System.Collections.IEnumerator GrimReincarnationLaunchEnemy(GrimReincarnationInfo execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();

        // This distance is signed by DirectionModifier, so the pair swings to the facing side.
        float atkRcvDistance = execInfo.rcvStatus.sizeH * execInfo.DirectionModifier;

        float startAngle = 0f;
        float endAngle = 90f * execInfo.DirectionModifier;
        Vector3 atkStartPos = execInfo.atkStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                float angle = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetRotZ(angle);
                execInfo.rcvBall.SetOffsetRotZ(angle);
                // The attacker is placed one distance above its start along a rotated axis, and
                // the receiver one distance further along the perpendicular. At t=0 this puts the
                // attacker at start+(0,d) and the receiver at that point+(d,0).
                Vector3 atkRotationVector = atkStartPos + (Vector3.up * atkRcvDistance).GetZRotated(angle);
                execInfo.atkStatus.setNowPos(atkRotationVector);
                execInfo.atkBall.SetPos(atkRotationVector);
                Vector3 rcvRotationVector = atkRotationVector + (Vector3.right * atkRcvDistance).GetZRotated(angle);
                execInfo.rcvStatus.setNowPos(rcvRotationVector);
                execInfo.rcvBall.SetPos(rcvRotationVector);
            },
            0.1f
        ));

        float peakHeight = 900f;
        float atkPullback = 20f;
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        StartCoroutine(execInfo.rcvBall.ShadowScaleOut(KUMO_SPD_WAIT));

        // A flag captured by the lambda, so the launch hit fires only once across all callback
        // frames.
        var isHit = false;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // The first callback with t below 0.25 applies the launch hit; from 0.25 on, the
                // attacker leans back. The t*2 and t*4 factors make that lean start at 0.5 and 1.0
                // of their ranges.
                if(t >= 0.25f)
                {
                    float atkUpAngle = NikuEase.Lerp(0f, PB_1ST_JUMP_HEIGHT * execInfo.DirectionModifier,
                        t * 2, NikuEase.EASING.QuadIn);
                    execInfo.atkBall.SetBodyOnlyAngle(-atkUpAngle);
                    execInfo.atkBall.SetHeadOnlyAngle(atkUpAngle);
                    float pullBack = NikuEase.Lerp(0f, atkPullback, t * 4, NikuEase.EASING.BackIn);
                    execInfo.atkBall.SetOffsetPos(Vector2.up * pullBack);
                }
                else if(!isHit)
                {
                    GrimReincarnationSmallHit(execInfo);
                    execInfo.rcvLife.HideDamageAnime();

                    isHit = true;
                }

                // The receiver rises from 0 to 900 units on every callback, whichever branch ran.
                float height = NikuEase.Lerp(0f, peakHeight, t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
            },
            0.4f
        ));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // Undoes the lean from PB_1ST_JUMP_HEIGHT times DirectionModifier back to zero,
                // and the 90 degree spin from the swing above.
                float atkUpAngle = NikuEase.Lerp(PB_1ST_JUMP_HEIGHT * execInfo.DirectionModifier, 0f,
                    t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetBodyOnlyAngle(-atkUpAngle);
                execInfo.atkBall.SetHeadOnlyAngle(atkUpAngle);
                float atkSpin = NikuEase.Lerp(90f * execInfo.DirectionModifier, 0f, t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetRotZ(atkSpin);

                // t*4 returns the pullback to zero in the first quarter of this 0.2 second step.
                float pullBack = NikuEase.Lerp(atkPullback, 0f, t * 4, NikuEase.EASING.Linear);
                execInfo.atkBall.SetOffsetPos(Vector2.up * pullBack);
            },
            0.2f
        ));

        yield return this.WaitForFixedSeconds(0.1f);

        // The attacker leaves the screen so the background swap happens with it gone.
        yield return CommonOffsetJumpOutOfScreen(execInfo.atkStatus);
    }


    private System.Collections.IEnumerator GrimReincarnationChangeBG(GrimReincarnationInfo execInfo)
    {
        // Near-instant zoom out before the background object is activated and swapped.
        RingCamera.ZoomOUT(0.01f);
        execInfo.Background.obj.SetActive(true);
        yield return execInfo.Background.script.ChangeBG();
    }

    private System.Collections.IEnumerator GrimReincarnationEnterBG(GrimReincarnationInfo execInfo)
    {
        //	キャラクター位置の移動
        execInfo.atkBall.SetOffsetPos(Vector2.down * -1000f);
        // Ring position and ball position are both set, so status and display agree at ring
        // center.
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS3);
        execInfo.atkBall.SetPos(NIKU.RING_CENTER_POS3);

        float atkOffsetDifferences = 545f;
        Vector2 rcvFloatPos = NIKU.RING_CENTER_POS2 + new Vector2(0, -200);
        execInfo.rcvBall.SetOffsetPos(Vector2.down * -1000f);
        execInfo.rcvStatus.setNowPos(rcvFloatPos);
        execInfo.rcvBall.SetPos(rcvFloatPos);

        // The receiver's start offset is its float Y plus 260 plus 200. For example, a float Y of
        // -200 gives 260, so it eases from (0,-260) to zero with BackOut overshoot.
        float rcvOffsetDifferences = rcvFloatPos.y - -260 + 200;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // The attacker's offset goes from (0,-545) to (0,200), because down times -200 is
                // up 200. GrimReincarnationGrapple lowers it from 200 back to 0.
                float atkOffsetAngle = NikuEase.Lerp(atkOffsetDifferences, -200f,
                    t, NikuEase.EASING.QuadOut);
                execInfo.atkBall.SetOffsetPos(Vector2.down * atkOffsetAngle);

                float rcvOffsetAngle = NikuEase.Lerp(rcvOffsetDifferences, 0f,
                    t, NikuEase.EASING.BackOut);
                execInfo.rcvBall.SetOffsetPos(Vector2.down * rcvOffsetAngle);
            },
            0.5f
        ));
    }

    private System.Collections.IEnumerator GrimReincarnationGrapple(GrimReincarnationInfo execInfo)
    {
        float rcvSize = execInfo.rcvStatus.sizeH;
        execInfo.Effect.SetActive(true);
        execInfo.atkBacklight.SetActive(true);
        // The beam starts at the attacker's displayed position: ring position plus the 200 up
        // offset left by the entry.
        yield return execInfo.Effect.script.ShootBeam(execInfo.atkStatus.nowpos2 + 
            execInfo.atkBall.GetOffsetPos(), execInfo.rcvStatus.nowpos2, 0.3f);
        execInfo.rcvBacklight.SetActive(true);
        yield return this.WaitForFixedSeconds(0.25f);


        // Spin from 90 to 900 degrees, 810 degrees or 2.25 turns, while the receiver is pulled to
        // one sizeH below ring center.
        float startAngle = 90f * execInfo.DirectionModifier;
        float endAngle = 900f * execInfo.DirectionModifier;
        Vector3 startPos = execInfo.rcvStatus.nowpos;
        Vector3 endPos = NIKU.RING_CENTER_POS3 + Vector3.down * rcvSize;
        RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                float angle = NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.QuadOut);
                execInfo.rcvBall.SetOffsetRotZ(angle);
                Vector3 rcvRotationVector = NikuEase.Lerp(startPos, endPos, t, NikuEase.EASING.QuadIn);
                execInfo.rcvStatus.setNowPos(rcvRotationVector);
                execInfo.rcvBall.SetPos(rcvRotationVector);

                float atkUpPos = NikuEase.Lerp(200f, 0, t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(Vector2.up * atkUpPos);
                // Reads the offset just set, so the beam start tracks the descending attacker.
                execInfo.Effect.script.SetEffectConnection(execInfo.atkStatus.nowpos2 + execInfo.atkBall.GetOffsetPos(),
                    (Vector2)rcvRotationVector);
            },
            0.4f
        ));
        // The hit is applied after the pull completes, and then the beam and backlights are turned
        // off.
        GrimReincarnationSmallHit(execInfo);
        execInfo.Effect.SetActive(false);
        execInfo.atkBacklight.SetActive(false);
        execInfo.rcvBacklight.SetActive(false);
    }

    private System.Collections.IEnumerator GrimReincarnationFalloutBG(GrimReincarnationInfo execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();

        Vector2 endOffsetPos = Vector2.down * 545;
        // The beam starts midway between the two characters.
        Vector2 beamStartPos = (execInfo.atkStatus.nowpos2 + execInfo.rcvStatus.nowpos2) / 2f;
        // The beam width covers both sizes twice. For example, sizeH 60 and 40 give a width of
        // 200.
        execInfo.Effect.script.Width = Mathf.CeilToInt((execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 2);
        execInfo.Effect.SetActive(true);
        execInfo.atkBacklight.SetActive(true);
        execInfo.rcvBacklight.SetActive(true);
        yield return execInfo.Effect.script.ShootBeam(beamStartPos, beamStartPos + endOffsetPos, 0.3f);
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                // Both characters drop together to 545 below with QuadIn. The beam start follows
                // them, so the beam shrinks to zero length at t=1.
                Vector2 rotationVector = NikuEase.Lerp(Vector2.zero, endOffsetPos, t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(rotationVector);
                execInfo.rcvBall.SetOffsetPos(rotationVector);
                execInfo.Effect.script.SetEffectConnection(beamStartPos + rotationVector, beamStartPos + endOffsetPos);
            },
            0.35f
        ));
    }

    private System.Collections.IEnumerator GrimReincarnationRevertBG(GrimReincarnationInfo execInfo)
    {
        //	ここで背景back
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    private System.Collections.IEnumerator GrimReincarnationFallMotion(GrimReincarnationInfo execInfo)
    {
        // Both characters fall from 555 above ring center; this beam marks their path first.
        Vector2 startOffsetPos = Vector2.up * 555f;
        execInfo.Effect.SetActive(true);
        yield return execInfo.Effect.script.ShootBeam(NIKU.RING_CENTER_POS2 + startOffsetPos, 
            NIKU.RING_CENTER_POS2, 0.3f);
        // Shadows grow in parallel with the fall instead of after it.
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) => {
                Vector2 rotationVector = NikuEase.Lerp(startOffsetPos, Vector2.zero, t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetPos(rotationVector);
                execInfo.rcvBall.SetOffsetPos(rotationVector);
                execInfo.Effect.script.SetEffectConnection(NIKU.RING_CENTER_POS2 + rotationVector, 
                    NIKU.RING_CENTER_POS2);
            },
            0.3f
        ));
        execInfo.Effect.SetActive(false);
        execInfo.atkBacklight.SetActive(false);
        execInfo.rcvBacklight.SetActive(false);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Twice the bounce strength of the small hits, for the final landing.
        G_BoundEffect.SetBoundEx(80.0f, 0.2f, false, 15);
        // The shockwave is placed at the receiver's landing position before it is shown and
        // played.
        execInfo.Shockwave.localPosition = execInfo.rcvStatus.nowpos;
        execInfo.Shockwave.SetActive(true);
        execInfo.Shockwave.script.Play(KUMO_SPD_WAIT);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 
            0.5f, false, false, G_Ring.ChrList[execInfo.atkId]);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f, false, 1f, 1f);

        // The receiver's skill damage is read before the final update, and the popup shows only
        // the difference. For example, if this reads 300 and totalDamage becomes 500, the popup
        // shows 200.
        var bkupDmg = execInfo.rcvStatus.getSklDmage();
        // totalDamage is the value handed to spMobAnaStart after this coroutine returns.
        execInfo.totalDamage = (int) ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 
            execInfo.skillDmg, 5);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage - bkupDmg);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    private void GrimReincarnationCleanup(GrimReincarnationInfo execInfo)
    {
        // Zoom out again in case a step above left the camera zoomed.
        RingCamera.ZoomOUT();

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(true, execInfo.atkId);

        // A defeated receiver gets no gauge, effect, shadow or rotation restore.
        if(execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            _DispSpChrEffectJump(true, execInfo.rcvId);
            execInfo.rcvBall.SetShadowON();
            execInfo.rcvBall.SetOffsetRotZ(0f);
        }

        // Releases the info's objects; execInfo must not be used after this.
        execInfo.Cleanup();
        // Re-enables the sorting that was disabled at the start so normal draw priorities resume.
        SortFlag = true;
    }

    //	==================================================
    //	FireballPress
    //	==================================================
    
    public void PhaseFireballPressStart()
    {
        // Public entry; all setup happens in _PhaseSP_FireballPress_Start.
        _PhaseSP_FireballPress_Start();
    }

    private void _PhaseSP_FireballPress_Start()
    {
        FireballPressInfo execInfo = new FireballPressInfo();
        // Preparation runs before the phase state changes and before the coroutine starts.
        _FireballPress_Preparation(execInfo);

        //	frame
        SetPhaseSts(PHASE_STS.SKLEXECWAIT); //	実行待機フレーム
        // The phase stays in execute-wait until the coroutine sets TURNEND.
        StartCoroutine(_PhaseSP_FireballPress(execInfo));
    }

    private System.Collections.IEnumerator _PhaseSP_FireballPress(FireballPressInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        
        // The same jump-in-place step runs before and after the execution.
        yield return StartCoroutine(_FireballPress_JumpInPlace(execInfo));

        yield return StartCoroutine(_FireballPress_Execute(execInfo));

        yield return StartCoroutine(_FireballPress_JumpInPlace(execInfo));

        //	モブアナを走らせて終幕です
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        //	cleanup
        _FireballPress_CleanUp(execInfo);

        // Set only after cleanup, so the turn ends with the stage already restored.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
