/*
 * Runs three special-move sequences as Unity coroutines: a sample type-C hit, a boss move that
 * throws, catches and crushes the target with a spawned horn effect, and the air shuriken launch.
 * Each attack works through fields shared across the class. G_SklUseID is the attacker and
 * G_SklHitID the target. elkHornGameObject and elkHorn are created at the start of the boss move
 * and destroyed at its end. isEnemyFacingRight is set during the throw and read through angleSign.
 * Each step yields on the previous coroutine, so effects, damage, spMobAnaStart and cleanup run in
 * a fixed order before SetPhaseSts(TURNEND) hands the turn on.
 */
#region UNITY
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#endregion

public partial class SeqBattle : UIBase
{
	#region BOSS
	
	
	/// <summary>
	/// Runs the sample move from start to finish; every step is awaited, so the cutin, hit, damage
	/// follow-up and cleanup never overlap.
	/// </summary>
	private IEnumerator PhaseSPTypeCSampleCo()
	{
		// This one object is passed to every step, which read the attacker and receiver ids,
		// statuses and ball from it; the attack step writes totalDamage back into it.
		var execInfo = new TypeCSampleInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

		// The weak-point result is kept on execInfo so the attack step computes damage with the
		// same flag and picks the matching hit effect.
		execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId, -1, true, false, false);
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);

        _DispSpChrEffectDefault(false);

        // Both gauges are hidden for the cutin; cleanup shows the attacker's again, and the
        // receiver's only if it is still alive.
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		
		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(TypeCSampleAttack(execInfo));
		// Must follow the attack step, because that is where totalDamage gets its value.
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		yield return StartCoroutine(TypeCSampleCleanup(execInfo));

		// Reached only after cleanup's camera zoom-out coroutine has finished.
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	
	/// <summary>
	/// Plays the hit effect and sound, computes final damage, shows the hit number, then holds for
	/// one second.
	/// </summary>
	private IEnumerator TypeCSampleAttack(TypeCSampleInfo execInfo)
	{
        yield return this.WaitForFixedSeconds(0.1f);

        _StartSkillOnomatopoeia(execInfo.rcvId, 100, 120, false);

        //01. ヒットエフェクトをセット。
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);

        //02. 効果音
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);

        // 03. ステータス補正後のダメージ値取得
        int allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, skillDamage);
        // Stored so the caller can hand the same value to spMobAnaStart.
        execInfo.totalDamage = allDamage;

        // 04. ダメージ表示
        int backupDamage = execInfo.rcvStatus.getSklDmage();
        // The number shown is final damage minus getSklDmage, e.g. 150 final and 30 from
        // getSklDmage shows 120.
        SetHitDmagePos(execInfo.rcvId, G_SklUseID, allDamage - backupDamage, false);
    
        yield return this.WaitForFixedSeconds(1f);
	}

	/// <summary>
	/// Restores effects, gauges, camera and movement after the sample move; the receiver is reset
	/// only if it is still alive.
	/// </summary>
	private IEnumerator TypeCSampleCleanup(TypeCSampleInfo execInfo)
    {
        _DispSpChrEffectDefault(true);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // 10. カメラズームを元に戻す
        RingCamera.ZoomOUT(0.25f);

        // 11. 全員のスピードを0にしておく
        G_Ring.ChrList.ForEach(aChrStatus =>
        {
            aChrStatus.setMoveSpd(0.0f);
        });

        // 敵キャラのリセット
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            // 1. 敵を元居た位置へ復帰
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            // Jumps the receiver back to its nowpos, and its gauge is then shown again.
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40.0f, 4.0f, 0.0f, 0);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

			// Waits until the ball reports ready, so the zoom-out below starts only after the
			// landing.
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		}

        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine());
    }


	/// <summary>
	/// Starts the boss move and returns at once; callers do not wait for the sequence.
	/// </summary>
	public void PhaseSP_ElkHornCompressor()
	{
		StartCoroutine(_PhaseSP_ElkHornCompressor());
	}
	
	/// <summary>
	/// Gives -1 when the enemy faces right and +1 otherwise. The throw rotates by angleSign*90 and
	/// the drop by -angleSign*90, so facing right gives -90 and then +90, which cancel.
	/// </summary>
	private int angleSign
	{
		get { return isEnemyFacingRight ? -1 : 1; }
	}
	
	/// <summary>
	/// The order of steps matters: InitVariation creates the horn before Catch shows it, Throw sets
	/// the facing that Catch and Drop read, and MyChr_Cleanup destroys the horn last.
	/// </summary>
	private IEnumerator _PhaseSP_ElkHornCompressor()
	{
		// Waits one fixed update before reading the character statuses.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The target comes from G_SklHitID and the attacker from the current phase id.
		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
		ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];

		int skldmg;
		// Returns the weak-point flag; the base damage comes back through skldmg for the damage
		// step.
		bool tmpweak = _ElkHornCompressor_Preparation(out skldmg);

		_ElkHornCompressor_InitVariation(MySts);
		
		_DispSpChrEffectJump(false, new int[] { G_SklUseID, G_SklHitID });

		yield return StartCoroutine(_ElkHornCompressor_Approach(MySts, EnSts));
		yield return StartCoroutine(_ElkHornCompressor_Stretching(MySts, EnSts));
		yield return StartCoroutine(_ElkHornCompressor_Throw(MySts, EnSts));
		yield return StartCoroutine(_ElkHornCompressor_Catch(MySts, EnSts));
		yield return StartCoroutine(_ElkHornCompressor_Jump(MySts, EnSts));
		
		// Runs after both characters have risen off screen, so flipping and repositioning them is
		// not seen.
		_ElkHornCompressor_UpsideDown(MySts, EnSts);

		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(_ElkHornCompressor_Drop(MySts, EnSts));
		yield return StartCoroutine(_ElkHornCompressor_Crush(MySts, EnSts, tmpweak));

		// Stun lasting 2 is applied before the damage is computed.
		_ElkHornCompressor_ApplyStatus(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, EnSts.chrBall);

		// alldmg goes to spMobAnaStart; the flag tells whether a last boss was just finished.
		int alldmg; bool _BossLastF = _ElkHornCompressor_Damage(EnSts, skldmg, out alldmg);

		// elkHorn is null when no effect prefab was found in InitVariation.
		if (elkHorn != null)
		{
			elkHorn.IsTargetBossDead = _BossLastF;
		}

		// When the boss was finished, the target is not restored from its squash.
		yield return StartCoroutine(_ElkHornCompressor_Crush_Rutrun(_BossLastF, EnSts));
		yield return StartCoroutine(spMobAnaStart(alldmg));

		_ElkHornCompressor_Cleanup(EnSts);

		yield return StartCoroutine(_ElkHornCompressor_MyChr_Cleanup(MySts, EnSts));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Turns the attacker upside down and stacks it above the target.
	/// </summary>
	private void _ElkHornCompressor_UpsideDown(ChrStatus MySts, ChrStatus EnSts)
	{	
		ChrBall myBall = MySts.chrBall;
				
		myBall.SetOffsetRotZ(180.0f);
				
		// The target moves to the attacker's spot first. The attacker is then placed both heights
		// above that point: heights 20 and 30 put it 50 higher.
		EnSts.setNowPos(MySts.nowpos);
		MySts.setNowPos(EnSts.nowpos + new Vector3(0.0f, EnSts.sizeH + MySts.sizeH));
	}
	
	private void _ElkHornCompressor_ApplyStatus(
		NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE statusEffect,
		int statusEffectDuration,
		ChrBall charBall
	)
	{
		// Thin wrapper; the duration is passed through unchanged.
		charBall.SetBatStatusEffect(statusEffect, statusEffectDuration);		
	}
	
	/// <summary>
	/// Instantiates the skill effect under the attacker's character base on the same layer, and
	/// keeps it hidden until Catch. If there is no prefab, or it isn't a GameObject, the method
	/// returns early and leaves the fields as they were.
	/// </summary>
	void _ElkHornCompressor_InitVariation(ChrStatus MySts)
	{
		ChrBall myBall = MySts.chrBall; 
		GameObject skillEffect = GetSkillEffect();
		
		if (skillEffect == null)
		{
			return;
		}
		
		// The as-cast yields null for a non-GameObject, which the next check handles.
		elkHornGameObject = UnityEngine.Object.Instantiate(skillEffect, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		
		if (elkHornGameObject == null)
		{
			return;
		}
		
		NGUITools.SetLayer(elkHornGameObject, myBall.gameObject.layer);
		elkHornGameObject.transform.parent = myBall.G_TransChrBase;
		elkHornGameObject.transform.Identify();
		
		// The ElkHorn component is searched for in children too, so it may sit below the root
		// object.
		elkHorn = elkHornGameObject.GetComponentInChildren<ElkHorn>();
		
		elkHornGameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hides both icons, which Cleanup restores. It computes the weak flag and damage before
	/// StartSP, returns the flag and passes the damage out.
	/// </summary>
	private bool _ElkHornCompressor_Preparation(out int _skillDmg)
	{
		SetSpKkdIconOFF(G_SklUseID);
		SetSpKkdIconOFF(G_SklHitID);
		
		bool tmphit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmphit);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		
		_skillDmg = skldmg;
		return tmphit;
	}
	
	/// <summary>
	/// Hides the attacker's body and stops its backfire while the horn is shown. It assumes
	/// elkHornGameObject exists; Catch checks that before calling.
	/// </summary>
	private void _ElkHornCompressor_ShowSkillEffect(ChrStatus charStatus)
	{
		ChrBall 		charBall = charStatus.chrBall;		 
		 
		charBall.SetCharaDispOFF();
		charBall.BackFireStop();
		charBall.SetShadowON();
		elkHornGameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reverses ShowSkillEffect. The null check lets it run during cleanup even when the horn was
	/// never created.
	/// </summary>
	private void _ElkHornCompressor_HideSkillEffect(ChrStatus charStatus)
	{
		ChrBall 		charBall = charStatus.chrBall;
		 
		charBall.SetCharaDispON();
		charBall.BackFireReStart();
		charBall.SetShadowON();
		if (elkHornGameObject != null)
		{
			elkHornGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Zooms in on the target, then over 0.1s moves the attacker along the angle between the two,
	/// from the sum of heights down to 70% of it. For example 50 shrinks to 35 from the target,
	/// with z kept.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Approach(ChrStatus MySts, ChrStatus EnSts)
	{	
		var tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);
		var enpos = EnSts.nowpos;
		var mypos = MySts.nowpos;
		RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			float tmpsiz = NORVIRIX.Fade.Lerp(MySts.sizeH + EnSts.sizeH, (MySts.sizeH + EnSts.sizeH) * 0.7f, _t, NORVIRIX.Easing.Linear);
			var tmpvec = NikuMath.GetAng2Vect(tmpsiz, tmpdir);
			
			MySts.setNowPos(new Vector3(enpos.x + tmpvec.x, enpos.y + tmpvec.y, mypos.z));
		}, 0.1f));
		
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// Both characters squash to 75% height and sink 17 units over 0.1s, then spring back.
	/// Positions are computed from captured starts, so they end exactly where they began.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Stretching(ChrStatus MySts, ChrStatus EnSts)
	{
		var myBall = MySts.chrBall;
		var enBall = EnSts.chrBall;
		
		var coroutineList = new List<Coroutine>();
		var enpos = EnSts.nowpos;
		var mypos = MySts.nowpos;
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			myBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			enBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z));
		}, 0.1f)));
		
		// All fades were started together, so waiting on each in turn ends once the longest has
		// finished.
		foreach (var co in coroutineList)
		{
			yield return co;
		}
		
		coroutineList.Clear();
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			myBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			enBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z));
		}, 0.1f)));
	
		foreach (var co in coroutineList)
		{
			yield return co;
		}
	}
	
	/// <summary>
	/// Sets the facing, sends the target jumping onto the attacker's head rotated by ±90, and makes
	/// the attacker hop in place.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Throw(ChrStatus MySts, ChrStatus EnSts)
	{
		ChrBall myBall = MySts.chrBall;
		ChrBall enBall = EnSts.chrBall;

		enBall.ChgChrIdleOFF();
		
		// A target left of the attacker counts as facing right, making angleSign -1.
		isEnemyFacingRight = (EnSts.nowpos2.x < MySts.nowpos2.x);
		float upSideDownAngle = angleSign * 90.0f;
	
		// Offset by both heights so the target lands stacked on top of the attacker.
		Vector2 relativePositionToHead = new Vector2(0.0f, EnSts.sizeH + MySts.sizeH);
		enBall.SetCommonJumpTurn(EnSts.nowpos2, MySts.nowpos2 + relativePositionToHead, 200.0f, 2.0f, 0.0f, upSideDownAngle);
		
		if (ChkMyClientEnemy(enBall.G_ObjIndex))
		{
			// Hidden only when ChkMyClientEnemy holds; Drop shows it again.
			EnSts.chrLife.SetGuageDispOFF();
		}
		myBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28.0f, 6.0f);
		
		// Only a short wait; the jumps carry on into Catch.
		yield return this.WaitForFixedSeconds(0.1f);
	}
	
	/// <summary>
	/// Without a horn this waits 0.4s and skips all catch visuals, so the sequence carries on
	/// without it.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Catch(ChrStatus MySts, ChrStatus EnSts)
	{
		if (elkHornGameObject == null || elkHorn == null)
		{
			yield return this.WaitForFixedSeconds(0.4f);
			yield break;
		}
		
		ChrBall enBall = EnSts.chrBall;
		
		_ElkHornCompressor_ShowSkillEffect(MySts);
		// Orients the horn by the facing set in Throw and ties it to the target's widget.
		elkHorn.SetUpperSide(isEnemyFacingRight, enBall.BallWidget);
		
		yield return this.WaitForFixedSeconds(0.35f);
		yield return StartCoroutine(elkHorn.AnimateForwardCoroutine());
		
		// Places the hit effect at the height of the stacked target above the attacker.
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, MySts.nowpos2.x, MySts.nowpos2.y + EnSts.sizeH + MySts.sizeH, 0.1f);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		
		yield return this.WaitForFixedSeconds(0.2f);
	}
	
	/// <summary>
	/// The horn and both characters squash and recover, then both launch upward by a 1000-unit
	/// offset and their shadows fade. Only the attacker's ball is awaited.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Jump(ChrStatus MySts, ChrStatus EnSts)
	{
		var myBall = MySts.chrBall;
		var enBall = EnSts.chrBall;
		
		var coroutineList = new List<Coroutine>();
		var mypos = MySts.nowpos;
		var enpos = EnSts.nowpos;
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			if (elkHorn != null) elkHorn.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z));
		}, 0.1f)));
		
		foreach (var co in coroutineList)
		{
			yield return co;
		}
		
		coroutineList.Clear();
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			if (elkHorn != null) elkHorn.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadOut), enpos.z));
		}, 0.1f)));
		foreach (var co in coroutineList)
		{
			yield return co;
		}
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		
		Vector2 _stpos1 = new Vector2(0.0f, 0.0f);
		Vector2 _edpos1 = new Vector2(0.0f, 1000.0f);

		myBall.ChgChrIdleOFF();
		// Both balls get the same offset move, so they rise together.
		myBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);

		enBall.ChgChrIdleOFF();
		enBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);
		
		if (ChkMyClientEnemy(myBall.G_ObjIndex))
		{
			MySts.chrLife.SetGuageDispOFF();
		}
		
		// The shadow fades are not awaited.
		StartCoroutine(myBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		StartCoroutine(enBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));

		yield return StartCoroutine(myBall.WaitForConfReady());
	}
	
	/// <summary>
	/// Drops both characters from the 1000 offset and turns the target back by the opposite angle
	/// to Throw. After both land it plays the bounce, crack, hit stop, gauges, sound and damage
	/// pose.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Drop(ChrStatus MySts, ChrStatus EnSts)
	{	
		ChrBall myBall = MySts.chrBall;
		ChrBall enBall = EnSts.chrBall;
		
		Vector2 _stpos1 = new Vector2(0.0f, 1000.0f);
		Vector2 _edpos1 = new Vector2(0.0f, 0.0f);

		myBall.SetOffsetMove(_stpos1, _edpos1, 4.0f);
		
		Vector2 _stpos3 = new Vector2(0.0f, 1000.0f);
		Vector2 _edpos3 = new Vector2(0.0f, 0.0f);

		enBall.SetOffsetRotZ(-1 * angleSign * 90.0f, true);
		enBall.SetOffsetMove(_stpos3, _edpos3, 4.0f);
		
		StartCoroutine(enBall.ShadowScaleIn(0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		
		// Awaited one after the other, so the landing effects begin only once both balls are
		// ready.
		yield return StartCoroutine(myBall.WaitForConfReady());
		yield return StartCoroutine(enBall.WaitForConfReady());
		
		G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15);
		
		GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f, 1f, 1f, null);
		
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		
		// Gauges hidden in Throw and Jump come back here, under the same ChkMyClientEnemy
		// condition.
		if (ChkMyClientEnemy(G_SklUseID))
		{
			MySts.chrLife.SetGuageDispON();
		}
		
		if (ChkMyClientEnemy(G_SklHitID))
		{
			EnSts.chrLife.SetGuageDispON();
		}
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		
		_StartSkillOnomatopoeia(G_SklHitID, 30, 50);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
	}

	/// <summary>
	/// The attacker sinks 17 units while the target is squashed to 75% width and sinks too. Rutrun
	/// undoes the target's part unless the boss was finished.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Crush(ChrStatus MySts, ChrStatus EnSts, bool tmpweak)
	{
		ChrBall enBall = EnSts.chrBall;
		var coroutineList = new List<Coroutine>();
		var mypos = MySts.nowpos;
		var enpos = EnSts.nowpos;
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			enBall.SetBodyScale(new Vector2(NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut), 1f));
		}, 0.1f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{			
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z));
		}, 0.1f)));
		
		// エフェクト表示
		_SetSkillHitEffect(G_SklUseID, G_SklHitID,EnSts.nowpos, 0.25f, false, tmpweak, MySts);
		
		foreach (var co in coroutineList)
		{
			yield return co;
		}
	}

	/// <summary>
	/// Applies damage through ACTUAL_SP_UpdateDmage. The boss flag is true only if the target
	/// passes ChkCharaCom, is isLBoss, and has hit points of 0 or less.
	/// </summary>
	private bool _ElkHornCompressor_Damage(ChrStatus EnSts, int skldmg, out int _alldmg)
	{
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
		
		bool _BossLastF = false;
		
		// Read after the update, so it reflects this hit.
		int backau = EnSts.getHitpoint();
		
		if (ChkCharaCom(G_SklHitID) && backau <= 0 && EnSts.isLBoss)
		{
			_BossLastF = true;
		}
		
		int backupdmg = EnSts.getSklDmage();
		
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - backupdmg, false);
		
		_alldmg = alldmg;
		return _BossLastF;
	}

	/// <summary>
	/// Waits 0.2s, then restores the target's width and height unless the boss was finished; the
	/// speed loop below runs in both cases.
	/// </summary>
	private IEnumerator _ElkHornCompressor_Crush_Rutrun(bool _BossLastF, ChrStatus EnSts)
	{
		ChrBall enBall = EnSts.chrBall;
		var coroutineList = new List<Coroutine>();
		var enpos = EnSts.nowpos;
		yield return this.WaitForFixedSeconds(0.2f);
		if (!_BossLastF)
		{
			coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				enBall.SetBodyScale(new Vector2(NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut), 1f));
			}, 0.1f)));
			coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{			
				EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z));
			}, 0.1f)));
		}
	
		// 再Synkコマンドすることで、全員瀕死になってしまう。
		{for(int ii = 0; ii < 20; ii++)
		{
			// 移動速度を0にすることでSynkにおける移動ルートが生成されなくなるはず。
			G_Ring.ChrList[ii].setMoveSpd(0.0f);
		}}
	}

	private void _ElkHornCompressor_Cleanup(ChrStatus EnSts)
	{
		// The target is reset only if it counts as alive, not dead and not left.
		if (G_Ring.ChrList[G_SklHitID].chkAliveChara(false) && (G_Ring.ChrList[G_SklHitID].chkDeadChara(false) == false) && (G_Ring.ChrList[G_SklHitID].chkLeaveChara() == false))
		{
			EnSts.chrBall.SetOffsetRotZ(0f);
			SetCharaPat(EnSts.chrid, NIKU_ENUMS.DISPPAT.WAIT);
			EnSts.chrBall.ChgChrIdleON();
		}
		
		// Undoes the effect toggle and icon hiding done at the start of the move.
		_DispSpChrEffectJump(true, new int[] { G_SklUseID, G_SklHitID });
		
		Instance.SetSpKkdIconON(G_SklUseID);
		Instance.SetSpKkdIconON(G_SklHitID);
	}

	/// <summary>
	/// Drops the component reference and destroys the instance; both are cleared only when the
	/// object exists.
	/// </summary>
	private void _ElkHornCompressor_ExitVariation()
	{
		if (elkHornGameObject != null)
		{
			elkHorn = null;
			
			Destroy(elkHornGameObject);
			elkHornGameObject = null;
		}
	}
	
	/// <summary>
	/// Jumps the attacker from its spot to the target's position, hides and destroys the horn, and
	/// restores idle and the camera. It then waits until the attacker's ball is ready.
	/// </summary>
	private IEnumerator _ElkHornCompressor_MyChr_Cleanup(ChrStatus MySts, ChrStatus EnSts)
	{
		ChrBall myBall = MySts.chrBall;
		
		myBall.SetCommonJumpTurn(MySts.nowpos, EnSts.nowpos, 160.0f, 4.0f, 180.0f, 0.0f);
		StartCoroutine(myBall.ShadowScaleIn(0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		
		// Must precede ExitVariation, which nulls the field this hides.
		_ElkHornCompressor_HideSkillEffect(MySts);
		_ElkHornCompressor_ExitVariation();
		
		myBall.ChgChrIdleON();
		RingCamera.ZoomOUT(0.25f);
		
		yield return StartCoroutine(myBall.WaitForConfReady());
	}

	#endregion

	// Boss


	#region ALL TYPE

	//================================================
	//  Air Shuriken
	//================================================
	public void PhaseAirShurikenStart()
	{
		_PhaseAirShurikenStart();
	}

	public void AirShurikenSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 30f, 2f);
	}

	/// <summary>
	/// Resets the user's pose and aims the skill from G_VectST towards G_VectED at power 1. It then
	/// marks SKLEXECWAIT before the shuriken coroutine starts.
	/// </summary>
	void _PhaseAirShurikenStart()
	{
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0.0f);

		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_SklUseID = G_Ring.G_PhaseID;

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		Vector2 _edpos1 = new Vector2(G_VectED.x, G_VectED.y);
		Vector2 _stpos1 = new Vector2(G_VectST.x, G_VectST.y);
		// Equal start and end points give no direction, so the start is moved down by 1: both at
		// (5,5) make the start (5,4).
		if (_stpos1.x - _edpos1.x == 0.0f && _stpos1.y - _edpos1.y == 0.0f)
		{
			_stpos1 = new Vector2(_stpos1.x, _stpos1.y - 1.0f);
		}

		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(_edpos1, _stpos1));
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1f);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		StartCoroutine (_PhaseSP_AirShuriken ());
	}

	IEnumerator _PhaseSP_AirShuriken()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		bool retsts = false;
		// Coroutines can't return values, so the result comes back through a callback.
		yield return StartCoroutine(_AS_CreateShuriken((ret) => { retsts = ret; }));

		//クリエイトできなかったらすぐにターンエンド
		if (!retsts)
		{
			// When creation fails, the turn ends without damage or the follow-up.
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		_StartSkillOnomatopoeia(G_SklUseID, 100, 120);

		// エフェクト＆ダメージ計算
		int damage = 0;
		// Damage is delivered by callback and then passed to spMobAnaStart.
		yield return StartCoroutine(_PhaseSP_AttackShuriken((ret) => { damage = ret; }));

		yield return StartCoroutine(spMobAnaStart(damage));

		//後始末
		G_ASBulletIDList.Clear();
		// The bullet id list is emptied before the turn ends.
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	#endregion
}
