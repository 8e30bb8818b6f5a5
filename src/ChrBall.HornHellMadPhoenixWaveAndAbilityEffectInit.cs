public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Runs the whole elbow barrage. After one fixed step it resets the attack counters and looks
	/// up the nearest shoot target from the current position. With a target it does the approach,
	/// then AdditionalHits extra strikes, then a jump back. With no target (a negative index) it
	/// waits 0.6 s and stops the back fire. Both branches then reach the same cleanup, so the
	/// character is released either way.
	/// </summary>
	private System.Collections.IEnumerator _StartCombo_KajibaElbowBarrage(KajibaElbowBarrageExecutionData execData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_KajibaElbowBarrage_Preparation(execData);
		// A negative result means no target. SetRcv is only called for 0 or above, so rcvStatus is
		// only read on the attack branch.
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		if (0 <= nearestTarget)
		{
			execData.SetRcv(nearestTarget);
			yield return StartCoroutine(_KajibaElbowBarrage_Approach(execData));
			// The approach already lands one hit, so the target takes 1 + AdditionalHits hits in
			// total. For example, AdditionalHits of 3 gives four hits.
			for (int i = 0; i < execData.AdditionalHits; i++)
			{
				yield return StartCoroutine(_KajibaElbowBarrage_RepeatedAttack(execData));
			}
			// Hides the elbow that the approach showed, before the character leaves the target.
			execData.Elbow.SetActive(false);
			// Jumps back to execData.initialPos; WaitForConfReady below holds the combo until the
			// ball reports ready, so cleanup doesn't run mid-jump.
			execData.myBall.SetCommonJumpTurnTo(execData.initialPos, 200f, 4f, 0, 0);
			yield return StartCoroutine(execData.myBall.WaitForConfReady());
		}
		else
		{
			yield return this.WaitForFixedSeconds(0.6f);
			execData.myBall.BackFireStop();
		}
		_KajibaElbowBarrage_CleanUp(execData);
	}
	/// <summary>
	/// Called once at the start of the combo. It binds execData to this character's index, turns
	/// idle off and zeroes the move wait and attack combo counters, with the combo index starting
	/// at 1.
	/// </summary>
	private void _KajibaElbowBarrage_Preparation(KajibaElbowBarrageExecutionData execData)
	{
		execData.Initialize(G_ObjIndex);
		execData.myBall.ChgChrIdleOFF();
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}
	/// <summary>
	/// A two-phase leap onto the target, then a landing shake. Phase one rises to a fixed 350
	/// height with a full spin. Phase two falls to endHeight beside the target while the elbow
	/// swings. The first hit is applied between the fall and the shake.
	/// </summary>
	private System.Collections.IEnumerator _KajibaElbowBarrage_Approach(KajibaElbowBarrageExecutionData execData)
	{
		float mySize = execData.myStatus.sizeH;
		float rcvSize = execData.rcvStatus.sizeH;
		// The landing height scales with both sizes. For example, sizes 100 and 60 give (160) *
		// 0.75 = 120.
		float endHeight = (rcvSize + mySize) * 0.75f;
		UnityEngine.Vector3 startPos = execData.myStatus.nowpos;
		// endPos sits one attacker width beside the target. The sign of HorizontalModifier picks
		// the side and also mirrors every rotation below.
		UnityEngine.Vector3 endPos = execData.rcvStatus.nowpos + UnityEngine.Vector3.left * mySize * (float)execData.HorizontalModifier;
		float totalDuration = 0.7f;
		// Splits the trip between rise and fall. With endHeight 120, (1 + 120/350) * 0.5 ≈ 0.671,
		// so the rise covers about 67% of the distance in 0.7 * 0.671 ≈ 0.47 s and the fall takes
		// about 0.23 s. A larger endHeight moves more of the trip into the rise.
		float midWayPortion = (1f + endHeight / 350f) * 0.5f;
		UnityEngine.Vector3 midPos = startPos + (endPos - startPos) * midWayPortion;
		// Not awaited, so the shadow shrinks in parallel with the rising movement for the same
		// duration.
		StartCoroutine(execData.myBall.ShadowScaleOut(totalDuration * midWayPortion, 0.5f, 0.5f, 0.5f, NORVIRIX.Easing.QuadOut));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector3 pos = NikuEase.Lerp(startPos, midPos, _t);
			execData.myStatus.setNowPos(pos);
			execData.myBall.SetPos(pos);
			// Height eases out from 0 to 350 while the body turns a full -360 degrees, mirrored by
			// HorizontalModifier.
			float offsetY = NikuEase.Lerp(0f, 350f, _t, NikuEase.EASING.QuadOut);
			execData.myBall.SetOffsetPos(UnityEngine.Vector2.up * offsetY);
			float offset = NikuEase.Lerp(0f, -360f * (float)execData.HorizontalModifier, _t);
			execData.myBall.SetOffsetRotZ(offset);
		}, totalDuration * midWayPortion));
		// The elbow only appears at the top of the arc, before the fall.
		execData.Elbow.SetActive(true);
		StartCoroutine(execData.myBall.ShadowScaleIn(totalDuration * (1f - midWayPortion), 0.5f, 0.5f, 0.5f, NORVIRIX.Easing.QuadOut));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector3 pos = NikuEase.Lerp(midPos, endPos, _t);
			execData.myStatus.setNowPos(pos);
			execData.myBall.SetPos(pos);
			// Falls from 350 to the landing height with QuadIn. Meanwhile the elbow swings from
			// -60 to -200 degrees with BackIn, which first moves slightly backwards before
			// accelerating.
			float offsetY = NikuEase.Lerp(350f, endHeight, _t, NikuEase.EASING.QuadIn);
			execData.myBall.SetOffsetPos(UnityEngine.Vector2.up * offsetY);
			float offset = NikuEase.Lerp(0f, -30f * (float)execData.HorizontalModifier, _t, NikuEase.EASING.QuadIn);
			execData.myBall.SetOffsetRotZ(offset);
			float elbowAngle = NikuEase.Lerp(-60 * execData.HorizontalModifier, -200 * execData.HorizontalModifier, _t, NikuEase.EASING.BackIn);
			execData.Elbow.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.forward * elbowAngle);
		}, totalDuration * (1f - midWayPortion)));
		// The hit is applied only after the fall coroutine has finished, i.e. at the landing
		// moment.
		SeqBattle.Instance._KajibaElbowBarrage_ApplyHit(execData.myStatus, execData.rcvStatus);
		// Captures the landing offset so the shake oscillates around it instead of snapping back
		// to zero height.
		UnityEngine.Vector2 neutralOffset = execData.myBall.GetOffsetPos();
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// A horizontal shake of -1..1 scaled by an amplitude that decays from 20 to 10 over
			// 0.3 s.
			float offsetX = NikuEase.LerpWave(-1f, 1f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 3f, 0.5f);
			float magnitude = NikuEase.Lerp(20f, 10f, _t, NikuEase.EASING.QuadOut);
			UnityEngine.Vector2 animOffset = UnityEngine.Vector2.right * offsetX * magnitude;
			execData.myBall.SetOffsetPos(neutralOffset + animOffset);
		}, 0.3f));
	}
	/// <summary>
	/// One extra strike, lasting 0.3 s of movement plus a 0.3 s shake. The position is recomputed
	/// from rcvStatus.nowpos every frame, so the attacker stays pinned beside a target that moves.
	/// The rotation continues from -30, where the approach left it, to -390: one more full turn.
	/// </summary>
	private System.Collections.IEnumerator _KajibaElbowBarrage_RepeatedAttack(KajibaElbowBarrageExecutionData execData)
	{
		float mySize = execData.myStatus.sizeH;
		float rcvSize = execData.rcvStatus.sizeH;
		// Same formula as the approach's endHeight, so each bob starts and ends at the landing
		// height and peaks 150 above it.
		float impactHeight = (rcvSize + mySize) * 0.75f;
		float peakHeight = impactHeight + 150f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			UnityEngine.Vector3 pos = execData.rcvStatus.nowpos + UnityEngine.Vector3.left * mySize * (float)execData.HorizontalModifier;
			execData.myStatus.setNowPos(pos);
			execData.myBall.SetPos(pos);
			float offsetY = NikuEase.LerpWave(impactHeight, peakHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execData.myBall.SetOffsetPos(UnityEngine.Vector2.up * offsetY);
			float offset = NikuEase.Lerp(-30f, -390f, _t, NikuEase.EASING.QuadIn) * (float)execData.HorizontalModifier;
			execData.myBall.SetOffsetRotZ(offset);
			float elbowAngle = NikuEase.Lerp(-60 * execData.HorizontalModifier, -200 * execData.HorizontalModifier, _t, NikuEase.EASING.BackIn);
			execData.Elbow.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.forward * elbowAngle);
		}, 0.3f));
		// Exactly one hit per repeated strike, applied after the bob finishes.
		SeqBattle.Instance._KajibaElbowBarrage_ApplyHit(execData.myStatus, execData.rcvStatus);
		UnityEngine.Vector2 neutralOffset = execData.myBall.GetOffsetPos();
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// Unlike the approach shake, this one keeps re-pinning the position to the target
			// every frame.
			UnityEngine.Vector3 pos = execData.rcvStatus.nowpos + UnityEngine.Vector3.left * mySize * (float)execData.HorizontalModifier;
			execData.myStatus.setNowPos(pos);
			execData.myBall.SetPos(pos);
			float offsetX = NikuEase.LerpWave(-1f, 1f, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 3f, 0.5f);
			float magnitude = NikuEase.Lerp(20f, 10f, _t, NikuEase.EASING.QuadOut);
			UnityEngine.Vector2 animOffset = UnityEngine.Vector2.right * offsetX * magnitude;
			execData.myBall.SetOffsetPos(neutralOffset + animOffset);
		}, 0.3f));
	}
	/// <summary>
	/// Resets the character's battle state first, then clears the execution data.
	/// </summary>
	private void _KajibaElbowBarrage_CleanUp(KajibaElbowBarrageExecutionData execData)
	{
		_KajibaElbowBarrage_CleanUpSelf();
		execData.CleanExecutionData();
	}
	/// <summary>
	/// Clears the combo flags, returns to the WAIT pose facing -90 with zero speed, and zeroes the
	/// spin offset. It also clears the same status flag value that the Horn Hell and Mad Phoenix
	/// Wave endings clear.
	/// </summary>
	private void _KajibaElbowBarrage_CleanUpSelf()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
	}
	/// <summary>
	/// Entry point for Horn Hell. It creates two COMBOSHARE bullets, matching the two free bullets
	/// HornHellCreateEffect searches for. It then starts the coroutine, which waits a fixed step
	/// before doing anything, so the GENERALCOMBOWAIT conf below is set first.
	/// </summary>
	public void SetCombo_HornHell()
	{
		HornHellInfo execInfo = new HornHellInfo(G_ObjIndex);
		ChgChrIdleOFF();
		G_MoveWait = 0f;
		for (int i = 0; i < 2; i++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}
		StartCoroutine(StartCombo_HornHell(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	/// <summary>
	/// Every path ends through EndCombo_HornHell. With no homing target (-1) or a failed effect
	/// setup, it first waits 0.4 s. Otherwise it ends right after the attack animation.
	/// </summary>
	private System.Collections.IEnumerator StartCombo_HornHell(HornHellInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_execInfo.targetId = SeqBattle.GetHomingAttackTarget();
		if (-1 == _execInfo.targetId)
		{
			yield return this.WaitForFixedSeconds(0.4f);
			EndCombo_HornHell(_execInfo);
			yield break;
		}
		// Coroutines cannot return values, so the callback writes the failure flag into this
		// local.
		bool endComboFlg = false;
		yield return StartCoroutine(HornHellCreateEffect(_execInfo, delegate(bool _flg)
		{
			endComboFlg = _flg;
		}));
		if (endComboFlg)
		{
			yield return this.WaitForFixedSeconds(0.4f);
			EndCombo_HornHell(_execInfo);
		}
		else
		{
			yield return StartCoroutine(HornHellAnimationAttack(_execInfo));
			EndCombo_HornHell(_execInfo);
		}
	}
	/// <summary>
	/// HornEffect is still null when the combo ends before the effects were built, hence the check.
	/// Finishing with CONF_READY lets the ball accept its next action.
	/// </summary>
	private void EndCombo_HornHell(HornHellInfo _execInfo)
	{
		if (_execInfo.HornEffect != null)
		{
			_execInfo.HornEffect.Destroy();
		}
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(_execInfo.myChrId, -90.0);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0.0);
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, 8388608uL);
		SetConf(CONF_STS.CONF_READY, false);
	}
	/// <summary>
	/// Claims two free COMBOSHARE bullets, polling up to 100 fixed steps for each. Each pass
	/// searches, decrements the budget and gives up at zero by logging an error and reporting true.
	/// A bullet found on the fifth search has cost four waits.
	/// </summary>
	private System.Collections.IEnumerator HornHellCreateEffect(HornHellInfo _execInfo, System.Action<bool> _callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float moveWait = 100f;
		while (_execInfo.HornHitBulletID == -1)
		{
			_execInfo.HornHitBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
			moveWait -= 1f;
			if (0f >= moveWait)
			{
				UnityEngine.Debug.LogError("prefabみつからないんじゃぁ～～");
				_callback(true);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Stops the bullet right after claiming it; HornHellAnimationAttack reactivates it with
		// SetBulletActive.
		BulletManager.StopBullet(_execInfo.HornHitBulletID);
		// The tornado search gets its own fresh budget of 100 steps.
		moveWait = 100f;
		while (_execInfo.TornadeHitBulletID == -1)
		{
			_execInfo.TornadeHitBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _execInfo.myChrId);
			moveWait -= 1f;
			if (0f >= moveWait)
			{
				UnityEngine.Debug.LogError("prefabみつからないんじゃぁ～～");
				_callback(true);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		BulletManager.StopBullet(_execInfo.TornadeHitBulletID);
		// The horn visual is attached to the character and hidden. The tornado visual is attached
		// to its bullet so it travels with it, and is scaled by combo rank.
		_execInfo.HornEffect = new ComboSkillEffect<HornHell>(G_TransChara.gameObject, this, ComboSkillEffectPrefabType.Main);
		_execInfo.HornEffect.script.SetEffect(true, _execInfo.myStatus);
		_execInfo.HornEffect.SetActive(false);
		UnityEngine.GameObject tornadeEffect = _getComboPrefab(false);
		BulletManager.SetComboGameObject(_execInfo.TornadeHitBulletID, tornadeEffect);
		_execInfo.TornadoEffectScript = BulletManager.GetBulletObj(_execInfo.TornadeHitBulletID).GetComponentInChildren<HornHell>();
		_execInfo.TornadoEffectScript.SetEffect(false, _execInfo.myStatus);
		BulletManager.SetBulletScale(_execInfo.TornadeHitBulletID, UnityEngine.Vector2.one * HornHellConst.TornadoEffectScaleDic[_execInfo.comboRank]);
		BulletManager.GetBulletObj(_execInfo.TornadeHitBulletID).SetActive(false);
		// false reports success, which lets StartCombo_HornHell go on to the attack.
		_callback(false);
	}
	/// <summary>
	/// Aims the horn at the target, places it sizeH/1.5 out from the character, scales it by combo
	/// rank and plays its animation. It sweeps the hit bullet, starts the tornado 0.2 s in, waits
	/// for all three coroutines and then stops the horn bullet.
	/// </summary>
	private System.Collections.IEnumerator HornHellAnimationAttack(HornHellInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		double targetAngle = NikuMath.GetPoint2Ang(_execInfo.myPos, _execInfo.TargetPosition);
		// The rotation is the target angle minus 90, the same offset HornHellTornadoAttack uses
		// for bulletAngle.
		_execInfo.HornEffect.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.forward * (float)(targetAngle - 90.0));
		_execInfo.HornEffect.localPosition += (UnityEngine.Vector3)NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH / 1.5, targetAngle);
		_execInfo.HornEffect.localScale = HornHellConst.HornEffectScaleDic[_execInfo.comboRank];
		_execInfo.HornEffect.SetActive(true);
		System.Collections.Generic.List<UnityEngine.Coroutine> crList = new System.Collections.Generic.List<UnityEngine.Coroutine>();
		crList.Add(StartCoroutine(_execInfo.HornEffect.script.HornEffectAnim()));
		UnityEngine.Vector2 stPos = (UnityEngine.Vector2)_execInfo.myPos + NikuMath.GetAng2Vect(_execInfo.myStatus.sizeH / 1.5, targetAngle);
		// The hit reach grows with the rank's vertical scale. For example, a y scale of 2 gives
		// 37.5 * 2 = 75 units beyond stPos.
		double hitLength = 37.5f * HornHellConst.HornEffectScaleDic[_execInfo.comboRank].y;
		UnityEngine.Vector2 edPos = stPos + NikuMath.GetAng2Vect(hitLength, targetAngle);
		bool firstSEFlg = false;
		BulletManager.Instance.SetBulletActive(_execInfo.HornHitBulletID);
		crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			BulletManager.SetBulletPos(_execInfo.HornHitBulletID, NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadOut));
			// The flag returned by each hit check is passed into the next one, carrying state
			// across the frames of the 0.1 s sweep.
			firstSEFlg = SeqBattle.Instance.ComboPiercingHitWithAddStatus(_execInfo.myChrId, _execInfo.HornHitBulletID, 30.0, stPos, firstSEFlg, SeId.SE_29);
		}, 0.1f)));
		// By this point the 0.1 s horn sweep has finished, so the tornado starts after the horn's
		// hit window.
		yield return this.WaitForFixedSeconds(0.2f);
		crList.Add(StartCoroutine(HornHellTornadoAttack(_execInfo)));
		yield return this.WaitForCoroutineGroup(crList);
		BulletManager.StopBullet(_execInfo.HornHitBulletID);
	}
	/// <summary>
	/// Points the tornado bullet at the target and animates it 1000 units along that angle. On each
	/// fixed step it runs the tornado hit check until ChkAnmEnd reports the end. A 300-step cap
	/// logs an error and leaves the loop.
	/// </summary>
	private System.Collections.IEnumerator HornHellTornadoAttack(HornHellInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		double targetAngle = NikuMath.GetPoint2Ang(_execInfo.myPos, _execInfo.TargetPosition);
		BulletManager.SetBulletRot(_execInfo.TornadeHitBulletID, (float)targetAngle, Bullet.DIRTYPE.HEAD);
		UnityEngine.Vector2 stPos = _execInfo.myPos;
		UnityEngine.Vector2 edPos = stPos + NikuMath.GetAng2Vect(1000.0, targetAngle);
		BulletManager.Instance.SetBulletActive(_execInfo.TornadeHitBulletID);
		float bulletAngle = (float)(targetAngle - 90.0);
		// The hit size scales with the rank. For example, a scale of 1.5 gives 50 * 1.5 = 75.
		float hitSize = 50f * HornHellConst.TornadoEffectScaleDic[_execInfo.comboRank];
		BulletManager.SetAnimeMovePos(_execInfo.TornadeHitBulletID, stPos, edPos, 9.0, Bullet.DIRTYPE.HEAD);
		float moveWaitFrame = 300f;
		while (true)
		{
			if (BulletManager.ChkAnmEnd(_execInfo.TornadeHitBulletID))
			{
				BulletManager.StopBullet(_execInfo.TornadeHitBulletID);
				break;
			}
			SeqBattle.Instance.ComboHornHellTornadeHitCheck(_execInfo.myChrId, _execInfo.TornadeHitBulletID, hitSize, bulletAngle);
			moveWaitFrame -= 1f;
			if (0f >= moveWaitFrame)
			{
				UnityEngine.Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		BulletManager.StopBullet(_execInfo.TornadeHitBulletID);
	}
	/// <summary>
	/// Builds both effects synchronously before the coroutine starts, so StartComboMadPhoenixWave
	/// can check isPreparationOk on its first pass.
	/// </summary>
	public void SetCombo_MadPhoenixWave()
	{
		MadPhoenixWaveInfo execInfo = new MadPhoenixWaveInfo();
		_MadPhoenixWave_Preparation(execInfo);
		G_MoveWait = 0f;
		StartCoroutine(StartComboMadPhoenixWave(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	private System.Collections.IEnumerator StartComboMadPhoenixWave(MadPhoenixWaveInfo execInfo)
	{
		yield return new UnityEngine.WaitForFixedUpdate();
		// If either effect failed to prepare, the combo ends after 0.6 s without attacking.
		if (!execInfo.comboEff.isPreparationOk || !execInfo.commonEff.isPreparationOk)
		{
			yield return StartCoroutine(ForceEndComboMadPhoenixWave(execInfo));
			yield break;
		}
		// The ray target is taken from initialPos. A result of -1 is carried into
		// _MadPhoenixWave_Execute, which then skips the hit.
		execInfo.TargetId = SeqBattle.GetHumanizationRayTarget(execInfo.initialPos);
		yield return StartCoroutine(_MadPhoenixWave_Execute(execInfo));
		EndComboMadPhoenixWave(execInfo);
	}
	private void _MadPhoenixWave_Preparation(MadPhoenixWaveInfo execInfo)
	{
		execInfo.Initialize(G_ObjIndex);
		execInfo.comboEff = new ComboSkillEffect<MadWave>(BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Main);
		execInfo.commonEff = new ComboSkillEffect<UnityEngine.GameObject>(BulletManager.Instance.gameObject, execInfo.myBall, ComboSkillEffectPrefabType.Common, "CommonStarStunEffect");
	}
	/// <summary>
	/// Faces the target (rotation + 90) and waits 0.2 s. It then places the wave at its own
	/// position and plays it. Three sounds follow at 0.3 s spacing, then 0.6 s more, so the wave
	/// plays 1.5 s before Stop. Only a valid target that passes the range check gets the stun star
	/// and a 0.9 s hold.
	/// </summary>
	private System.Collections.IEnumerator _MadPhoenixWave_Execute(MadPhoenixWaveInfo execInfo)
	{
		execInfo.myBall.ChgChrIdleOFF();
		execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		float angleToTarget = NikuMath.GetPoint2AngF(execInfo.myStatus.nowpos, execInfo.TargetPos);
		execInfo.myBall.SetOffsetRotZ(angleToTarget + 90f);
		yield return this.WaitForFixedSeconds(0.2f);
		execInfo.comboEff.localPosition = execInfo.myStatus.nowpos;
		// The wave is rotated by angle - 90, the opposite offset from the body's +90 above.
		execInfo.comboEff.localRotation = UnityEngine.Quaternion.AngleAxis(angleToTarget - 90f, UnityEngine.Vector3.forward);
		execInfo.comboEff.SetActive(true);
		execInfo.comboEff.script.Play();
		for (int i = 0; i < 3; i++)
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_103);
			yield return this.WaitForFixedSeconds(0.3f);
		}
		yield return this.WaitForFixedSeconds(0.6f);
		execInfo.comboEff.script.Stop();
		if (execInfo.TargetId != -1 && SeqBattle.Instance._MadPhoenixWave_HitCheck(execInfo.myChrId, execInfo.TargetId, execInfo.Range))
		{
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_149);
			execInfo.commonEff.localPosition = execInfo.TargetPos;
			execInfo.commonEff.SetActive(true);
			yield return this.WaitForFixedSeconds(0.9f);
		}
	}
	private System.Collections.IEnumerator ForceEndComboMadPhoenixWave(MadPhoenixWaveInfo execInfo)
	{
		yield return this.WaitForFixedSeconds(0.6f);
		EndComboMadPhoenixWave(execInfo);
	}
	/// <summary>
	/// Releases the effects through CleanUp before resetting battle state. Finishing with
	/// CONF_READY lets the ball accept its next action.
	/// </summary>
	private void EndComboMadPhoenixWave(MadPhoenixWaveInfo execInfo)
	{
		execInfo.CleanUp();
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
		execInfo.myBall.SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
		SetConf(CONF_STS.CONF_READY, false);
	}
	/// <summary>
	/// Nulls both slots so the next InitNikuNoCutainEffects call passes its null check and builds
	/// the effect.
	/// </summary>
	private void _awakeAbilityArmorEffects()
	{
		G_NikuNoCutainEffectObj = null;
		G_NikuNoCurtainScript = null;
	}
	/// <summary>
	/// Creates the armor effect lazily, only while the slot is empty. NikuNoCurtain uses a prebuilt
	/// battle object from ModelManager. Any other type loads "Ability_{name}/{name}" from
	/// Resources, so a type named X loads "Ability_X/X". The copy is parented under G_TransChara on
	/// its layer, named after the type and hidden.
	/// </summary>
	public System.Collections.IEnumerator InitNikuNoCutainEffects(Niku.Models.Data.AbilityData.Type _ability_type)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (null == G_NikuNoCutainEffectObj)
		{
			G_NikuNoCurtainScript = null;
			string _name = _ability_type.ToString();
			string path = $"Ability_{_name}/{_name}";
			UnityEngine.GameObject _obj = null;
			switch (_ability_type)
			{
			case Niku.Models.Data.AbilityData.Type.NikuNoCurtain:
				_obj = ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.NIKUCUTAIN_EFFECT);
				break;
			default:
				_obj = (UnityEngine.Resources.Load(path) as UnityEngine.GameObject);
				break;
			}
			// Instantiation is retried on each fixed step until it yields a GameObject.
			while (null == (G_NikuNoCutainEffectObj = (UnityEngine.Object.Instantiate(_obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward)) as UnityEngine.GameObject)))
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			NGUITools.SetLayer(G_NikuNoCutainEffectObj, G_TransChara.gameObject.layer);
			G_NikuNoCutainEffectObj.transform.parent = G_TransChara;
			G_NikuNoCutainEffectObj.transform.Identify();
			G_NikuNoCutainEffectObj.name = _name;
			G_NikuNoCurtainScript = G_NikuNoCutainEffectObj.GetComponent<ArmorEffectBase>();
			G_NikuNoCutainEffectObj.SetActive(false);
			// The coroutine doesn't finish until the ArmorEffectBase component has been found.
			while (null == G_NikuNoCurtainScript)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
	}
	/// <summary>
	/// Nulls both slots so InitAbilityDamageAttackUpEffects rebuilds on its next call.
	/// </summary>
	private void _awakeAbilityDamageAttackUpEffects()
	{
		G_GoukanoKusodikaraEffectObj = null;
		G_GoukanoKusodikaraScript = null;
	}
	/// <summary>
	/// Same lazy pattern as the curtain effect, but always loaded from Resources and with no
	/// initial fixed-step wait. The object stays active until the DamageAttackUpEffect script is
	/// found, and is hidden only after that.
	/// </summary>
	public System.Collections.IEnumerator InitAbilityDamageAttackUpEffects(Niku.Models.Data.AbilityData.Type _ability_type)
	{
		if (null == G_GoukanoKusodikaraEffectObj)
		{
			string _name = _ability_type.ToString();
			string path = $"Ability_{_name}/{_name}";
			UnityEngine.GameObject _obj = UnityEngine.Resources.Load(path) as UnityEngine.GameObject;
			while (null == (G_GoukanoKusodikaraEffectObj = (UnityEngine.Object.Instantiate(_obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward)) as UnityEngine.GameObject)))
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			NGUITools.SetLayer(G_GoukanoKusodikaraEffectObj, G_TransChara.gameObject.layer);
			G_GoukanoKusodikaraEffectObj.transform.parent = G_TransChara;
			G_GoukanoKusodikaraEffectObj.transform.Identify();
			G_GoukanoKusodikaraEffectObj.name = _name;
			G_GoukanoKusodikaraScript = G_GoukanoKusodikaraEffectObj.GetComponent<DamageAttackUpEffect>();
			while (null == G_GoukanoKusodikaraScript)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			G_GoukanoKusodikaraEffectObj.SetActive(false);
		}
	}
	/// <summary>
	/// Nulls both slots so InitAbilityEvasionEffects rebuilds on its next call.
	/// </summary>
	private void _awakeAbilityEvasionEffects()
	{
		G_EvasionEffectObj = null;
		G_EvasionEffectScript = null;
	}
	/// <summary>
	/// Lazily builds the evasion effect under G_TransChrBase rather than G_TransChara. It calls
	/// Setup with the using character before hiding it.
	/// </summary>
	public System.Collections.IEnumerator InitAbilityEvasionEffects(Niku.Models.Data.AbilityData.Type _ability_type, ChrStatus user)
	{
		if (null == G_EvasionEffectObj)
		{
			string _name = _ability_type.ToString();
			string path = $"Ability_{_name}/{_name}";
			var prefab = UnityEngine.Resources.Load(path) as UnityEngine.GameObject;
			// A missing prefab ends the coroutine with the slot still null, so a later call tries
			// the load again.
			if (prefab == null) { yield break; }
			while (null == (G_EvasionEffectObj = (UnityEngine.Object.Instantiate(prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward)) as UnityEngine.GameObject)))
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			NGUITools.SetLayer(G_EvasionEffectObj, G_TransChrBase.gameObject.layer);
			G_EvasionEffectObj.transform.parent = G_TransChrBase;
			G_EvasionEffectObj.transform.Identify();
			G_EvasionEffectObj.name = _name;
			G_EvasionEffectScript = G_EvasionEffectObj.GetComponent<EvasionEffect>();
			while (null == G_EvasionEffectScript)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			G_EvasionEffectScript.Setup(user);
			G_EvasionEffectObj.SetActive(false);
		}
	}
	/// <summary>
	/// Clears only the object slot, which is enough for InitAbilityStunEvasionEffects to rebuild on
	/// its next call.
	/// </summary>
	private void _awakeAbilitystunEvasionEffects()
	{
		G_StunEvasionEffectObj = null;
	}
	/// <summary>
	/// Builds the stun clash effect from a fixed Resources path under G_TransEffect. It is scaled
	/// to 1.44 in x and y, and waits until its StunClashEffect script is found.
	/// </summary>
	public System.Collections.IEnumerator InitAbilityStunEvasionEffects()
	{
		if (null == G_StunEvasionEffectObj)
		{
			string path = "Ability_AntiStun/StunClashEffect";
			UnityEngine.GameObject prefab = UnityEngine.Resources.Load(path) as UnityEngine.GameObject;
			if (prefab == null)
			{
				yield break;
			}
			while (null == (G_StunEvasionEffectObj = (UnityEngine.Object.Instantiate(prefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward)) as UnityEngine.GameObject)))
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			NGUITools.SetLayer(G_StunEvasionEffectObj, G_TransEffect.gameObject.layer);
			G_StunEvasionEffectObj.transform.parent = G_TransEffect;
			G_StunEvasionEffectObj.transform.Identify();
			G_StunEvasionEffectObj.transform.localScale = new UnityEngine.Vector3(1.44f, 1.44f, 1f);
			G_StunEvasionEffectObj.name = "StunClashEffect";
			G_StunEvasionEffectScript = G_StunEvasionEffectObj.GetComponent<StunClashEffect>();
			while (null == G_StunEvasionEffectScript)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
	}
	/// <summary>
	/// Nulls both stop-ability slots, following the same reset pattern as the other awake methods.
	/// </summary>
	private void _awakeAbilityStopEffects()
	{
		G_StopAbilityEffectObj = null;
		G_StopAbilityEffectScript = null;
	}
}
