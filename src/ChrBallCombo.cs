/*
 * Runs one character's combo attacks as coroutines: multi reel, screw drive, diamond dust, devil
 * shark and ground impact. Each public SetCombo_ method builds a per-run info object, sets shared
 * fields such as G_AtcComLevel and G_MoveWait, and often creates pooled bullets through
 * BulletManager. It then starts a coroutine and sets CONF_GENERALCOMBOWAIT right away. The
 * coroutine runs its phases in order through yield return StartCoroutine, and every exit path,
 * including early failures, ends in a reset routine. That routine clears the combo attack and use
 * flags, sets pattern WAIT, direction -90 and speed 0, restores idle, removes CHR_USESTS_SPABLON
 * and finally sets CONF_READY.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;


/////////////////////////////////////////////////////////////////////////////
//
// ChrBall class combo extensions
//
/////////////////////////////////////////////////////////////////////////////

public partial class ChrBall : UIPartsBase {

	// End combo OK process
	void EndComboTeiohJabarashu() {
		// Returns the character to a neutral waiting state after a combo. CONF_READY is set last,
		// after every battle-side flag has been cleared.
		SeqBattle.ClrComboAtack( G_ObjIndex );
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );
		SeqBattle.ClrComboUse( G_ObjIndex );
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
		SetConf( CONF_STS.CONF_READY, false );
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Multi Reel (Mantarou Air)
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	#region COMBO_MULTIREEL
	public void SetCombo_MantarouAir() {
		// A fresh execution-data object per run holds the ball, status, start position, spin
		// radius, created effect and preparation flag. It is passed to every phase, so the phases
		// that run side by side all share this one instance.
		MantarouAirExecutionData execData = new MantarouAirExecutionData();
		_MantarouAir_Preparation(execData);
		// The wait state is set at once; CONF_READY is only set later, by _MantarouAir_Finish,
		// when the coroutine ends.
		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine(_StartCombo_MantarouAir(execData));
	}

	IEnumerator _StartCombo_MantarouAir(MantarouAirExecutionData execData)
	{
		// The delay comes before the preparation check, so even a failed preparation finishes only
		// after AURA_BASE_TIME.
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

		// Preparation fails when the combo prefab is missing or can't be instantiated. Then there
		// is no usable skill object, so the motion phases are skipped.
		if (!execData.isPreparationOk)
		{
			_MantarouAir_Finish(execData);
			yield break;
		}

		_MantarouAir_ShowSkillAnimation(execData);

		// The phases run back to back: roll out sweeping SPREAD_BULLET_ANGLE, orbit sweeping twice
		// that at full radius, roll in sweeping it again. Each phase waits for its own motion to
		// end.
		yield return StartCoroutine(_MantarouAir_RollOut(execData));
		yield return StartCoroutine(_MantarouAir_Orbit(execData));
		yield return StartCoroutine(_MantarouAir_RollIn(execData));

		_MantarouAir_HideSkillAnimation(execData);

		// 移動モード完了
		execData.isInMotion = false;
		// Clears the Z rotation offset on the ball before the wait jump starts.
		execData.atkBall.SetOffsetRotZ(0.0f);

		// 待機モーションに移行
		execData.atkBall.SetWaitJump();
		// The combo is only finished after the ball reports ready from the wait jump.
		yield return StartCoroutine(execData.atkBall.WaitForConfReady());

		// コンボ終了
		_MantarouAir_Finish(execData);
	}

	void _MantarouAir_Preparation(MantarouAirExecutionData execData)
	{
		// Get data at time of execution
		execData.Initialize(G_ObjIndex);

		// Get rank
		G_AtcComLevel = RingCashManager.GetCharaComboValueB( G_ObjIndex, SeqBattle.GetChrStatus( G_ObjIndex).isBreakOn );
		// The rank is read with the break state taken into account and clamped to 1..4, so 0
		// becomes 1 and 6 becomes 4. It is stored in both the shared field and the execution data.
		execData.Rank = G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		// Preparing animation
		_MantarouAir_PrepareAnimation(execData);

		// Other initializations
		G_MoveWait  = 0.0f;
		G_AtkComCnt	= 0;
		G_AtkComFrame = 0.0f;
		G_AtkComIndex = 1;

		execData.Initialize(G_ObjIndex);
	}

	void _MantarouAir_PrepareAnimation(MantarouAirExecutionData execData)
	{
		// A null prefab marks preparation as failed, and the main coroutine then goes straight to
		// _MantarouAir_Finish.
		execData.skillPrefab = execData.atkBall._getComboPrefab(false);
		if (execData.skillPrefab == null)
		{
			execData.isPreparationOk = false;
			return;
		}

		// Create instance
		execData.skillObject = GameObject.Instantiate(execData.skillPrefab) as GameObject;
		// The result is cast with as, so a null here also aborts preparation.
		if (execData.skillObject == null)
		{
			execData.isPreparationOk = false;
			return;
		}

		NGUITools.SetLayer(execData.skillObject, execData.atkBall.gameObject.layer);
		// The effect is parented under the attacker's base transform, so the local positions set
		// during the sweep are relative to the character.
		execData.skillObject.transform.parent = execData.atkStatus.chrBall.G_TransChrBase;
		execData.skillObject.transform.Identify();
		execData.skillObject.transform.localScale = Vector3.one * 2.5510204f;
		execData.skillBase = execData.skillObject.GetComponent<BulletBase>();
		// It stays inactive until _MantarouAir_ShowSkillAnimation, which runs only after the
		// AURA_BASE_TIME wait.
		execData.skillObject.SetActive(false);
	}

	void _MantarouAir_ShowSkillAnimation(MantarouAirExecutionData execData)
	{
		// The body is hidden and its back fire stopped while the effect stands in for it.
		// _MantarouAir_HideSkillAnimation restores the body.
		execData.atkBall.SetCharaDispOFF();
		execData.atkBall.BackFireStop();
		execData.skillObject.SetActive(true);
	}

	void _MantarouAir_HideSkillAnimation(MantarouAirExecutionData execData)
	{
		execData.skillObject.SetActive(false);
		execData.atkBall.SetCharaDispON();
	}

	IEnumerator _MantarouAir_RollOut(MantarouAirExecutionData execData)
	{
		Vector3 center = execData.atkStartPos;

		// Targets are gathered once, at the start of the phase, around the start position within
		// the spin radius. The true flag selects the roll-out variant of the query.
		List<SeqBattle.MantarouAirHitInfo> hitList = SeqBattle.Instance._MantarouAir_InnerHitInfo(execData.atkId, center, execData.SpinRadius, true);

		// Multiple reel apply all damage outer
		StartCoroutine(_MantarouAir_ApplyDamage(execData, hitList, true));

		// The damage coroutine is started without a yield, so hits land while the motion plays.
		// With SinIn easing, param grows slowly at first, and both the angle and the radius scale
		// with it. At param 0.5 the effect sits at half of SPREAD_BULLET_ANGLE and half the
		// adjusted radius.
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			float param = Fade.Lerp(0.0f, 1.0f, _t, Easing.SinIn);
			float angle = SPREAD_BULLET_ANGLE * param;
			float length = (execData.SpinRadius * param) * execData.RadiusAdjustment;
			// Vector2.up is rotated by the angle and scaled by the length to give the point on the
			// spiral. The effect's Z rotation follows the same angle.
			Vector2 pos = Vector2Extensions.GetRotated(Vector2.up, angle) * length;
			execData.skillBase.SetLocalPosition(pos);
			execData.skillBase.SetLocalRotation(Vector3.forward * (angle));
		}, AURA_BASE_TIME));
	}

	IEnumerator _MantarouAir_Orbit(MantarouAirExecutionData execData)
	{
		Vector3 center = execData.atkStartPos;

		// Calculate the second damage
		StartCoroutine(_MantarouAir_CheckHit(execData));

		// Damage for this phase comes from _MantarouAir_CheckHit running alongside. Here the
		// motion is linear at the full adjusted radius and lasts DH_SCA_1STDOWN.
		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			float param = Fade.Lerp(0.0f, 1.0f, _t, Easing.Linear);
			// Twice the sweep of the roll phases: param 0.25 already gives half of
			// SPREAD_BULLET_ANGLE.
			float angle = SPREAD_BULLET_ANGLE * param * 2;
			Vector2 pos = Vector2Extensions.GetRotated(Vector2.up, angle) * execData.SpinRadius * execData.RadiusAdjustment;
			execData.skillBase.SetLocalPosition(pos);
			execData.skillBase.SetLocalRotation(Vector3.forward * (angle));
		}, DH_SCA_1STDOWN));
	}

	IEnumerator _MantarouAir_CheckHit(MantarouAirExecutionData execData)
	{
		Vector3 center = execData.atkStartPos;
		List<SeqBattle.MantarouAirHitInfo> hitList = new List<SeqBattle.MantarouAirHitInfo>();
		// Two passes, each querying the outer hit list again, so targets that have moved are
		// picked up. Each pass waits for its ApplyDamage call, which lasts DH_SCA_1STDOWN*0.5, so
		// the two passes together cover the orbit's duration.
		for (int i = 0; i < 2; ++i)
		{
			hitList = SeqBattle.Instance._MantarouAir_OuterHitInfo(execData.atkId, center, execData.SpinRadius);
			yield return StartCoroutine(_MantarouAir_ApplyDamage(execData, hitList));
		}
	}

	IEnumerator _MantarouAir_RollIn(MantarouAirExecutionData execData)
	{
		Vector3 center = execData.atkStartPos;
		// The false flag selects the roll-in variant of the inner query.
		List<SeqBattle.MantarouAirHitInfo> hitList = SeqBattle.Instance._MantarouAir_InnerHitInfo(execData.atkId, center, execData.SpinRadius, false);

		// Multiple reel apply all damage inner
		StartCoroutine(_MantarouAir_ApplyDamage(execData, hitList, true));

		yield return StartCoroutine(Fade.FloatFade((float _t) =>
		{
			float param = Fade.Lerp(0.0f, 1.0f, _t, Easing.SinOut);
			float angle = SPREAD_BULLET_ANGLE * param;
			// Math.Abs(param-1) shrinks the radius from full to zero while the angle keeps
			// growing. For example, param 0.75 gives a quarter of the adjusted radius.
			float length = execData.SpinRadius * Math.Abs(param-1) * execData.RadiusAdjustment;
			Vector2 pos = Vector2Extensions.GetRotated(Vector2.up, angle) * length;
			execData.skillBase.SetLocalPosition(pos);
			execData.skillBase.SetLocalRotation(Vector3.forward * (angle));
		}, AURA_BASE_TIME));
	}


	IEnumerator _MantarouAir_ApplyDamage(MantarouAirExecutionData execData, List<SeqBattle.MantarouAirHitInfo> hitList, bool isInnerCircle = false)
	{
		// The list is sorted by angle: each hit waits until the sweep reaches the target's angle,
		// over AURA_BASE_TIME for the roll-out and roll-in and half of DH_SCA_1STDOWN for each
		// orbit pass, then goes through the battle's hit routine at the spin radius.
		float circleTime = isInnerCircle ? AURA_BASE_TIME : DH_SCA_1STDOWN * 0.5f;
		float elapsedTime = 0.0f;
		foreach (SeqBattle.MantarouAirHitInfo hitInfo in hitList)
		{
			// Example: with circleTime 1 s, a hit at half of SPREAD_BULLET_ANGLE waits until about
			// 0.5 s of fixed steps have passed. elapsedTime is never reset, so later hits only
			// wait for the remaining gap. An empty list returns at once.
			while (elapsedTime < circleTime * hitInfo.Angle / SPREAD_BULLET_ANGLE)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				elapsedTime += Time.fixedDeltaTime;
			}
			// Each hit goes through the battle's hit routine, using the spin radius.
			SeqBattle.Instance._MantarouAir_ApplyHit(execData.atkStatus, hitInfo, execData.SpinRadius);
		}
	}

	void _MantarouAir_Finish(MantarouAirExecutionData execData)
	{
		// Combo end method
		G_AtkComFrame = 0;
		// Called from both the failed-preparation path and the normal end. Cleanup runs before
		// CONF_READY is set, so the battle state is cleared first.
		_MantarouAir_CleanUp(execData);
		SetConf( CONF_STS.CONF_READY, false );
	}

	void _MantarouAir_CleanUp(MantarouAirExecutionData execData)
	{
		_MantarouAir_CleanUpSelf();
		// The per-run data is cleared after the battle-side reset.
		execData.CleanExecutionData();
	}
	void _MantarouAir_CleanUpSelf()
	{
		// Same reset sequence as EndComboTeiohJabarashu, without the CONF_READY step, which
		// _MantarouAir_Finish does itself.
		SeqBattle.ClrComboAtack( G_ObjIndex );
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );
		SeqBattle.ClrComboUse( G_ObjIndex );
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
	}
	#endregion

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// スクリュードライブ (ベァルモンド)
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void SetCombo_ScrewDriver() {
		// Idle stays off for the whole combo; ScrewDriverExitProc turns it back on.
		ChgChrIdleOFF();

		// 合体解除アイコン非表示
		SeqBattle.Instance.SetSpKkdIconOFF( G_ObjIndex );

		G_MoveWait = AURA_BASE_TIME;	// Wait to build up power

		// The info object carries the ball, status, initial position, bullet id and object, target
		// point and vanish point across all phases.
		ScrewDriverInfo execInfo = new ScrewDriverInfo();
		execInfo.Initialize(G_ObjIndex);

		// Creates one pooled pierce-homing bullet now. ScrewDriverCreateBullet later searches for
		// a free bullet of this type for G_ObjIndex.
		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOPIERCEHOMING);

		StartCoroutine(ScrewDriverMainProc(execInfo));

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	IEnumerator ScrewDriverMainProc(ScrewDriverInfo _execInfo)
	{
		// Show Belmond animation
		ShowBelmond(_execInfo);

		// The charge wait counts G_MoveWait down by Time.deltaTime at each fixed-update wait, so
		// it lasts roughly AURA_BASE_TIME.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (G_MoveWait > 0.0f)
		{
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Fire bullet
		yield return StartCoroutine(ScrewDriverCreateBullet(_execInfo));
		// A null bullet object means the search timed out or there was no prefab, and the combo
		// ends at once.
		if (!_execInfo.bulletObj)
		{
			ScrewDriverExitProc();
			yield break;
		}

		// Show Bullet animation
		yield return StartCoroutine(ScrewDriverShotAnimation(_execInfo));

		// Show Bullet Hit Frames
		yield return StartCoroutine(ScrewDriverShotAttack(_execInfo));

		// Jump back
		yield return StartCoroutine(ScrewDriverJumpBack(_execInfo));

		// Hide animation
		HideBelmond(_execInfo);

		ScrewDriverExitProc();
		yield break;
	}

	void ShowBelmond(ScrewDriverInfo _execInfo) {
		// player animation creation & display
		ComboScrewDriverEffect belmond = ScrewDriverCreateBelmond();
		belmond.gameObject.SetParent(G_Transform.parent);
		NGUITools.SetLayer(belmond.gameObject, G_TransChrBase.gameObject.layer );
		belmond.transform.Identify();
		belmond.transform.localPosition = G_Transform.localPosition;
		belmond.transform.localScale = Vector3.one * _execInfo.myStatus.chrScale;
		belmond.SetBelmondo(_execInfo.myStatus);
		_execInfo.belmondObj = belmond.gameObject;

		// 本体は非表示
		_execInfo.myBall.SetCharaDispOFF();
	}

	/// <summary>
	/// Shows the body again and destroys the object created by ShowBelmond.
	/// </summary>
	void HideBelmond(ScrewDriverInfo _execInfo) {
		_execInfo.myBall.SetCharaDispON();
		GameObject.Destroy(_execInfo.belmondObj);
	}

	void ShowWarsMan(ScrewDriverInfo _execInfo) {
		// player animation creation & display
		ComboScrewDriverEffect belmond = ScrewDriverCreateBelmond();
		// Unlike ShowBelmond, this one is parented under G_TransChrBase, so it follows the
		// character through the jump back.
		belmond.gameObject.SetParent(G_TransChrBase);
		NGUITools.SetLayer(belmond.gameObject, G_TransChrBase.gameObject.layer );
		belmond.transform.Identify();
		belmond.transform.localScale = Vector3.one * 2.5510204f;
		belmond.SetWarsMan(_execInfo.myStatus);
		_execInfo.warsmanObj = belmond.gameObject;

		// 本体は非表示
		_execInfo.myBall.SetCharaDispOFF();
	}

	void HideWarsMan(ScrewDriverInfo _execInfo) {
		_execInfo.myBall.SetCharaDispON();
		GameObject.Destroy(_execInfo.warsmanObj);
	}

	/// <summary>
	/// スクリューモーションエフェクト生成
	/// </summary>
	ComboScrewDriverEffect ScrewDriverCreateBelmond()
	{
		// Each call instantiates a new copy of the combo prefab. The caller keeps the object and
		// destroys it through HideBelmond or HideWarsMan.
		GameObject	aPrefab	= _getComboPrefab( false );
		var	aGO	= GameObject.Instantiate(aPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;
		if ( aGO != null ) {
			NGUITools.SetLayer( aGO, G_TransChrBase.gameObject.layer );
		}
		return aGO.GetComponent<ComboScrewDriverEffect>();
	}

	IEnumerator ScrewDriverCreateBullet(ScrewDriverInfo _execInfo)
	{
		// Cleared first, so every early exit below leaves it null, which ScrewDriverMainProc
		// treats as failure.
		_execInfo.bulletObj = null;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 確保
		float tmpWait = 15.0f;
		// Retries every fixed step for up to 15 s of fixed time. At a 0.02 s step that is up to
		// 750 attempts.
		while (tmpWait > 0.0f)
		{
			_execInfo.bulletId = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOPIERCEHOMING, G_ObjIndex);
			if (_execInfo.bulletId != -1)
			{
				// Successfully acquired
				break;
			}

			tmpWait -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// tmpWait only reaches zero or less when no bullet was found; a successful break leaves it
		// positive.
		if (tmpWait <= 0.0f)
		{
			// Secure failed. Since it is an error, it cancels
			yield break;
		}

		// Bullet Prefab
		GameObject	screwDriverObj = _getComboPrefab( false );
		if (screwDriverObj == null)
		{
			yield break;
		}

		// Make a comb out of it for the reserved bullet and register it
		BulletManager.SetComboGameObject(_execInfo.bulletId, screwDriverObj);

		// set scale
		screwDriverObj.transform.localScale = Vector3.one * _execInfo.myStatus.chrScale;
		// Scales the prefab to the character and passes the status to its effect before the bullet
		// is shown.
		screwDriverObj.GetComponent<ComboScrewDriverEffect>().SetScrewDriver(_execInfo.myStatus);

		// Check if content gets created
		GameObject unused = BulletManager.GetBulletObj(_execInfo.bulletId);
		// The pooled bullet's object is activated but stopped, so it stays in place until
		// ScrewDriverShotAnimation moves it.
		if (unused != null)
		{
			// Bullet does show
			unused.SetActive(true);
			BulletManager.StopBullet(_execInfo.bulletId);
		}

		_execInfo.bulletObj = unused;
	}

	IEnumerator ScrewDriverShotAnimation(ScrewDriverInfo _execInfo) {
		// Bullet target is platform, straight line motion
		Vector2	targetPos = _execInfo.myStatus.nowpos - Vector3.up * 150;
		// The shot starts at the character's battle position and aims at a point 150 units below
		// the character.
		Vector2	shotPos = SeqBattle.GetChrStatus(G_ObjIndex).nowpos;

		// Offset bullet appearance position
		BulletManager.Instance.SetBulletActive(_execInfo.bulletId);
		BulletManager.SetBulletPos(_execInfo.bulletId, shotPos);

		// Bullet soul motion setting
		BulletManager.SetAnimePierceHorming( _execInfo.bulletId, targetPos, -90.0f );

		// Target initial value setting
		SetTargetPos(_execInfo, targetPos);

		// One fixed step passes so the homing setup takes effect before the attack loop reads the
		// bullet's state.
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	IEnumerator ScrewDriverShotAttack(ScrewDriverInfo _execInfo) {
		// Attack frame calculation part
		int remainHitCount = 5;
		// remainHitCount starts at 5 and is passed by ref to the hit check, which can lower it.
		// Reaching zero ends the attack.
		float pastTime = 0.0f;
		while(true) {
			pastTime += Time.fixedDeltaTime;

			// The attack ends when the bullet's animation finishes.
			if (BulletManager.ChkAnmEnd(_execInfo.bulletId)) {
				break;
			}

			// Hits are only checked while the bullet is in its search state.
			if (BulletManager.GetAnmStatus(_execInfo.bulletId) == Bullet.BULLETANM.PIERCE_HOMING_SEARCH)
			{
				// Check Enter character
				var isHit = SeqBattle.Instance.ComboScrewDriverHitCheck(G_ObjIndex, _execInfo.bulletId, 32.0f, ref remainHitCount);

				if (remainHitCount <= 0)
				{
					break;
				}
			}

			// Check how close the bullet is to the target
			Vector2 bulletPos = BulletManager.GetBulletPos(_execInfo.bulletId);
			float distBulletToTarget = Vector2.Distance(bulletPos, (Vector2)_execInfo.targetPos);
			// Within AR_BULLET_ANGLE of the current aim point, a new target is chosen if hits
			// remain. Having no hits left or no new target ends the attack.
			if (distBulletToTarget < AR_BULLET_ANGLE)
			{
				// Get new target
				bool foundTarget = false;
				if (remainHitCount > 0)
				{
					foundTarget = SetNewTarget(_execInfo);
				}
				// If we can't find a target terminate
				if (!foundTarget)
				{
					break;
				}
			}

			// Normal hit calculation
			yield return YieldInstructionCache.WaitForFixedUpdate;

			// Time out
			if (pastTime > 5.0f)
			{
				break;
			}
		}

		// After the loop, homing is dropped and the bullet flies on for 0.1 s. Its position is
		// then saved as the point where the character reappears in ScrewDriverJumpBack.
		BulletManager.SetHormingLost(_execInfo.bulletId);
		yield return this.WaitForFixedSeconds(0.1f);
		_execInfo.bulletVanishPos = BulletManager.GetBulletPos(_execInfo.bulletId);
		BulletManager.StopBullet(_execInfo.bulletId);
	}

	private bool SetNewTarget(ScrewDriverInfo _execInfo)
	{
		int targetCharaIndex = ScrewDriverGetNewTarget();
		// ScrewDriverGetNewTarget returns -1 when there is no candidate.
		bool foundTarget = (targetCharaIndex != -1);
		if (foundTarget)
		{
			Vector3 targetPos = SeqBattle.GetChrStatus(targetCharaIndex).nowpos;

			Vector3 bulletPos = BulletManager.GetBulletPos(_execInfo.bulletId);
			Vector3 bulletToTarget = (targetPos - bulletPos).normalized;
			// The aim point is pushed 200 units past the target along the bullet-to-target line,
			// so the bullet passes through the target. For example, a bullet at (0,0) and a target
			// at (100,0) give (300,0).
			Vector3 newTargetPos = targetPos + bulletToTarget * 200.0f;
			SetTargetPos(_execInfo, newTargetPos);
		}
		return foundTarget;
	}

	private void SetTargetPos(ScrewDriverInfo _execInfo, Vector3 targetPos)
	{
		// Keeps BulletManager's homing point and targetPos in step; the distance check in
		// ScrewDriverShotAttack reads targetPos.
		BulletManager.SetHormingPos(_execInfo.bulletId, (Vector2)targetPos);
		_execInfo.targetPos = targetPos;
	}

	IEnumerator ScrewDriverJumpBack(ScrewDriverInfo _execInfo) {
		// Disable jet effect
		_execInfo.myBall.BackFireOFF();

		// Show jumping explosion effect
		ShowWarsMan(_execInfo);

		// The character is moved to where the bullet vanished before jumping.
		_execInfo.myStatus.setNowPos(_execInfo.bulletVanishPos);
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Put character in air, jump motion height 20? Distance 4 lattice
		_execInfo.myBall.SetCommonJumpTo(_execInfo.myStatus.nowpos + Vector3.down * 10, 20.0f, 4.0f);

		// Each jump is awaited through WaitForConfReady before the next step, so the pause and the
		// return jump start only after landing.
		yield return StartCoroutine(_execInfo.myBall.WaitForConfReady());

		// Temporary halt in mid-air
		yield return this.WaitForFixedSeconds(0.5f);

		// Back to position before being hit
		_execInfo.myBall.SetCommonJumpTo(_execInfo.initialPos, 160.0f, 3.0f);
		// The second jump returns to the stored initialPos.
		yield return StartCoroutine(_execInfo.myBall.WaitForConfReady());

		HideWarsMan(_execInfo);
	}

	/// <summary>
	/// スクリュードライブ用、ターゲットを設定する
	/// </summary>
	/// <returns></returns>
	int ScrewDriverGetNewTarget() {
		int targetId = -1;

		// Get list of opponents which are able to be potential targets
		List<int>	doubleHormingTargetIndexList = SeqBattle.GetDoubleHomngTarget(1);
		// Only the first candidate is used; a null or empty list leaves the result at -1.
		if (doubleHormingTargetIndexList != null && doubleHormingTargetIndexList.Count > 0) {
			targetId = doubleHormingTargetIndexList[0];
		}

		return targetId;
	}

	void ScrewDriverExitProc() {
		// Same reset as the other combos, and it also shows the uncoupling icon again, which
		// SetCombo_ScrewDriver hid.
		SeqBattle.ClrComboAtack( G_ObjIndex );
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );
		SeqBattle.ClrComboUse( G_ObjIndex );
		ChgChrIdleON();
		// Bring back combo uncoupling icon
		SeqBattle.Instance.SetSpKkdIconON( G_ObjIndex );

		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
		SetConf( CONF_STS.CONF_READY, false );
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Diamond Dust
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void SetCombo_DiamondDust2() {
		G_MoveWait = PolaNailAttackRadius;
		ChgChrIdleOFF();
		// The shadow is hidden for the combo and restored in _EndCombo_DiamondDust2.
		SetShadowOFF();

		DiamondDust2Info	execInfo	= new DiamondDust2Info();
		execInfo.Initialize(G_ObjIndex);

		// The rank from the info object is copied into the shared field.
		G_AtcComLevel = execInfo.comboRank;

		// Creates BulletNum pooled COMBOSHARE bullets, which _GetComboBulletIds claims later.
		for (int i = 0; i <  DiamondDust2Info.BulletNum; i ++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		StartCoroutine(_StartCombo_DiamondDust2(execInfo));

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	IEnumerator _StartCombo_DiamondDust2(DiamondDust2Info _execInfo) {

		// Change direction.
		{
			// Return Z change
			Vector3	curr_rot	=	G_Transform.localEulerAngles;
			// Only the Z angle is reset; X and Y are kept.
			curr_rot.z = 0.0f;
			G_Transform.localEulerAngles = curr_rot;
		}

		// One bullet sweeps vertically and one horizontally; unlike other things, the number of
		// bullets is independent of rank.
		if (!_GetComboBulletIds(DiamondDust2Info.BulletNum))
		{
			_EndCombo_DiamondDust2();
			yield break;
		}
		// The first bullet gets true and the others false; this flag picks its sweep.
		for (int i = 0; i < DiamondDust2Info.BulletNum; i ++)
		{
			_execInfo.bulletInfoList.Add(new DiamondDust2BulletInfo(G_ComboBulletIdList[i], i == 0));
		}

		// One prefab object is fetched and handed to every bullet through SetComboGameObject.
		GameObject	bulletObj	=	_getComboPrefab(false);
		List<Coroutine>	coroutineList	=	new List<Coroutine>();
		foreach (DiamondDust2BulletInfo bulletInfo in _execInfo.bulletInfoList)
		{
			BulletManager.SetComboGameObject(bulletInfo.id, bulletObj);
			BulletManager.SetBulletScale(bulletInfo.id, _execInfo.GetBulletScale());
			BulletManager.SetBulletPos(bulletInfo.id, _execInfo.myPos);
			BulletManager.Instance.SetBulletActive(bulletInfo.id);
			bulletInfo.gameObj = BulletManager.GetBulletObj(bulletInfo.id);
			DiamondDust2BulletBase bullet = bulletInfo.gameObj.GetComponentInChildren<DiamondDust2BulletBase>();
			// Each bullet is scaled, placed at the character, activated, and its MoveAttack2
			// coroutine is started, so all the bullets run together.
			coroutineList.Add(StartCoroutine(bullet.MoveAttack2(_execInfo, bulletInfo)));
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE		( SeId.SE_31, 1.0f);	// Shoot
		}

		// The combo waits for every bullet coroutine before ending.
		yield return this.WaitForCoroutineGroup(coroutineList);

		_EndCombo_DiamondDust2();
	}

	void	_EndCombo_DiamondDust2() {

		// Combo end method
		SeqBattle.ClrComboAtack( G_ObjIndex );
		// Turns the body display and shadow back on, which the MantarouAir reset doesn't touch.
		SetBodyDispON();
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );
		SeqBattle.ClrComboUse( G_ObjIndex );
		SetShadowON();
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
		SetConf( CONF_STS.CONF_READY, false );
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Devil Shark
	/////////////////////////////////////////////////////////////////////////////////////////////////////////

	public void SetCombo_DevilShark() {
		G_MoveWait = PolaNailAttackRadius;
		ChgChrIdleOFF();
		SetShadowOFF();

		DevilSharkInfo execInfo	= new DevilSharkInfo();
		execInfo.Initialize(G_ObjIndex);

		// The rank from the info object is copied into the shared field.
		G_AtcComLevel = execInfo.comboRank;

		for (int i = 0; i < DevilSharkInfo.BulletNum; i ++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		StartCoroutine(_StartCombo_DevilShark(execInfo));

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	IEnumerator _StartCombo_DevilShark(DevilSharkInfo _execInfo)
	{
		// Change direction.
		{
			// Return the Z change as well.
			Vector3 curr_rot = G_Transform.localEulerAngles;
			curr_rot.z = 0.0f;
			G_Transform.localEulerAngles = curr_rot;
		}

		float	time	=	0.0f;					// How long have I been here?

		// Timers add Time.deltaTime inside fixed-update waits, so the phases last about 0.3 s
		// before the first shot and 1 s after the last one.
		const float	seed_turn_front	=	0.9f / 3.0f;			// Wait before the first shot.
		const float	seed_turn_back	=	1.0f;					// It takes 1 second to return to the area after firing the bullets.

		while(time < seed_turn_front){

			yield return YieldInstructionCache.WaitForFixedUpdate;

			time	+=	Time.deltaTime;
		}

		// Bullets are only claimed after the front wait. If fewer than BulletNum are free, the
		// combo ends without firing.
		if (!_GetComboBulletIds(DevilSharkInfo.BulletNum))
		{
			_EndCombo_DevilShark();
			yield break;
		}

		// The first shark runs from lower right to upper left, the second from lower left to upper
		// right; both run at once and the combo waits for the two of them.
		GameObject	bulletObj	=	_getComboPrefab(false);
		List<Coroutine>	coroutineList	=	new List<Coroutine>();
		for (int i = 0; i < DevilSharkInfo.BulletNum; i ++)
		{
			// i == 0 selects the first shark's path.
			DevilSharkBulletInfo	bulletInfo	=	new DevilSharkBulletInfo(G_ComboBulletIdList[i], i == 0, _execInfo);
			_execInfo.bulletInfoList.Add(bulletInfo);

			BulletManager.SetComboGameObject(bulletInfo.id, bulletObj);
			BulletManager.SetBulletPos(bulletInfo.id, bulletInfo.startPos);
			BulletManager.Instance.SetBulletActive(bulletInfo.id);
			bulletInfo.gameObj = BulletManager.GetBulletObj(bulletInfo.id);
			DevilSharkBullet bullet = bulletInfo.gameObj.GetComponentInChildren<DevilSharkBullet>();
			// Each shark's MoveAttack coroutine is collected so that both can be awaited together.
			coroutineList.Add(StartCoroutine(bullet.MoveAttack(_execInfo, bulletInfo)));
		}
		yield return this.WaitForCoroutineGroup(coroutineList);

		// Return the Z change as well.
		{
			// Z is reset again after both sharks finish, before the back wait.
			Vector3 curr_rot = G_Transform.localEulerAngles;
			curr_rot.z = 0.0f;
			G_Transform.localEulerAngles = curr_rot;
		}

		time	=	0.0f;

		while(time < seed_turn_back){

			yield return YieldInstructionCache.WaitForFixedUpdate;

			time	+=	Time.deltaTime;
		}

		_EndCombo_DevilShark();
	}

	// コンボ弾 (SetCombo で作っておいたもの) を _bulletNum 発拾って G_ComboBulletIdList に入れる。足りなければ false
	List<int> G_ComboBulletIdList = new List<int>();
	bool _GetComboBulletIds(int _bulletNum)
	{
		// Cleared on each call, so indices 0..n-1 belong to this request. On failure the list
		// keeps the ids found so far, but both callers end the combo without using them.
		G_ComboBulletIdList.Clear();
		for (int i = 0; i < _bulletNum; i ++)
		{
			// Searches only COMBOSHARE bullets for G_ObjIndex; -1 means none is free.
			int id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
			if (id == -1)
			{
				return false;
			}
			G_ComboBulletIdList.Add(id);
		}
		return true;
	}

	void _EndCombo_DevilShark()
	{
		// Combo end method
		SeqBattle.ClrComboAtack( G_ObjIndex );
		SetBodyDispON();
		SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( G_ObjIndex, -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex, 0 );
		SeqBattle.ClrComboUse( G_ObjIndex );
		SetShadowON();
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
		SetConf( CONF_STS.CONF_READY, false );
	}


	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Ground Impact
	/////////////////////////////////////////////////////////////////////////////////////////////////////////
	public void SetCombo_GroundImpact() {
		ChgChrIdleOFF();

		GroundImpactInfo _execInfo = new GroundImpactInfo();
		_execInfo.Initialize(G_ObjIndex);
		G_AtcComLevel = _execInfo.comboRank;
		// G_MoveWait is zeroed for this combo.
		G_MoveWait = 0;

		StartCoroutine(_StartCombo_GroundImpact(_execInfo));

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT, false );
	}

	IEnumerator _StartCombo_GroundImpact(GroundImpactInfo _execInfo) {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return this.WaitForFixedSeconds(0.1f);

		Vector2	myPos		= _execInfo.myStatus.nowpos2;
		// -1 means no target within bulletLength of the character. In that case the combo-use flag
		// is cleared, one fixed step passes, and the combo ends.
		int		targetId	= SeqBattle.GetGroundImpactTarget(_execInfo.bulletLength, myPos);
		if (targetId == -1) {
			SeqBattle.ClrComboUse(G_ObjIndex);
			yield return YieldInstructionCache.WaitForFixedUpdate;
			GroundImpactEndCombo();
			yield break;
		}
		// Opponent's information
		ChrStatus targetStatus = SeqBattle.GetChrStatus(targetId);
		// True when the target is to the right of the character. It sets the lean direction, the
		// back-step side and the bullet offset side.
		bool isEnemyRight = (myPos.x < targetStatus.nowpos.x);

		// Bullet setting
		int bullet = -1;
		// The callback writes the id into bullet; the value stays -1 unless the callback sets it.
		yield return StartCoroutine(GroundImpactSetBullet(_bulletId => bullet = _bulletId));
		if (bullet == -1) {
			SeqBattle.ClrComboUse(G_ObjIndex);
			yield return YieldInstructionCache.WaitForFixedUpdate;
			GroundImpactEndCombo();
			yield break;
		}

		// Backstep and lean forward animation
		Vector3 offsetPos	= new Vector3(isEnemyRight ? (-6.0f) : 6.0f, 12) * _execInfo.myStatus.chrScale;
		Vector3 stampPos	= new Vector3( 0, -12) * _execInfo.myStatus.chrScale;
		// The lean angle takes its sign from the enemy's side.
		float angle		= isEnemyRight ? AR_BULLET_ANGLE : (-1 * AR_BULLET_ANGLE);
	   	yield return StartCoroutine(Fade.FloatFade((float _t) => {
			float ang	=	Fade.Lerp(0, angle, _t, Easing.QuadOut);
			Vector3 pos	=	Fade.Lerp(Vector3.zero, offsetPos, _t, Easing.QuadOut);
			_execInfo.myBall.SetOffsetRotZ(ang);
			_execInfo.myBall.SetOffsetPos(pos);
		}, 0.2f));

		yield return this.WaitForFixedSeconds(0.5f);

		// Accelerate to dive forward
		yield return StartCoroutine(Fade.FloatFade((float _t) => {
			float ang  = Fade.Lerp(angle, 0, _t, Easing.QuadOut);
			// The Y scale squashes from 1 to DH_SCA_1STDOWN while the body drops to stampPos over
			// 0.1 s.
			float sclY = Fade.Lerp(1, DH_SCA_1STDOWN, _t, Easing.QuadOut);
			Vector3 pos= Fade.Lerp(offsetPos, stampPos, _t, Easing.QuadOut);
			_execInfo.myBall.SetOffsetRotZ(ang);
			_execInfo.myBall.SetBodyScale(new Vector2(1, sclY));
			_execInfo.myBall.SetOffsetPos(pos);
		}, 0.1f));

		// Earthquake effect
       	SeqBattle.Instance.InstanceG_BoundEffect.SetBoundEx(25, 0.3f, false,			// Arg 4 is the frame number!
			15);
       	// Plays the hit sound together with the screen shake.
       	Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE			( SeId.SE_28, 1.0f );			// Combo hit

		// Bullet display setting
		Vector2 bulletPos	= Vector2.zero;
		// Gets the angle towards the target, with bulletPos filled in through ref.
		_execInfo.angleZ	= GroundImpactGetBulletAngle(myPos, targetId, ref bulletPos);
		// The offset is proportional to sizeH and mirrored by side. For example, sizeH 100 with
		// the enemy on the right gives (30, -40). The same offset moves both the bullet and the
		// effect.
		Vector2 offset		= new Vector2((isEnemyRight ? 0.3f : -0.3f), -0.4f) * _execInfo.myStatus.sizeH;
		bulletPos += offset;
		{
			// Creating a display
			GroundImpactShowEffect(_execInfo);

			// Start animation and move on to motion
			List<Coroutine>	coroutineList	=	new List<Coroutine>();

			// Offset effect
			_execInfo.effect.transform.localPosition	+=	(Vector3)offset;

			// The effect animation and the bullet run in parallel while the body recovers.
			coroutineList.Add(StartCoroutine(_execInfo.effect.PlayAnimation()));
			coroutineList.Add(StartCoroutine(GroundImpactShootBullet(bullet, bulletPos, _execInfo.angleZ, _execInfo.bulletLength, _execInfo.bulletWidth)));

			yield return this.WaitForFixedSeconds(0.2f);

			// Return to form
			yield return StartCoroutine(Fade.FloatFade((float _t) => {
				// The Y scale returns from DH_SCA_1STDOWN to 1 and the offset from -12 to 0.
				// Unlike stampPos, this offset isn't multiplied by chrScale.
				float sclY	=	Fade.Lerp(DH_SCA_1STDOWN, 1.0f, _t, Easing.QuadOut);
				float pos	=	Fade.Lerp(-12.0f, 0.0f, _t, Easing.QuadOut);
				_execInfo.myBall.SetBodyScale(new Vector2(1, sclY));
				_execInfo.myBall.SetOffsetPos(Vector2.up * pos);
			}, 0.1f));

			// Wait out for all bullets to disappear
			yield return this.WaitForCoroutineGroup(coroutineList);

			// The effect is destroyed only after both coroutines have finished.
			GroundImpactHideEffect(_execInfo);
		}

		// Perform an end-of-combo operation in the combo technique and terminate the routine
		GroundImpactEndCombo();
	}

	// スタンプエフェクト表示生成
	void GroundImpactShowEffect(GroundImpactInfo _execInfo) {
		// Parented beside the character, at its local position and scale; the info object keeps
		// the effect so it can be offset and destroyed later.
		GroundImpactEffect	effect = GroundImpactCreateEffect();
		effect.gameObject.SetParent(G_Transform.parent);
		NGUITools.SetLayer( effect.gameObject, G_TransChrBase.gameObject.layer );
		effect.transform.Identify();
		effect.transform.localPosition = G_Transform.localPosition;
		effect.transform.localScale = Vector3.one * _execInfo.myStatus.chrScale;
		effect.SetGroundImpactInfo(_execInfo);
		_execInfo.effect = effect;
	}

	void GroundImpactHideEffect(GroundImpactInfo _execInfo) {
		GameObject.Destroy(_execInfo.effect.gameObject);
	}

	GroundImpactEffect GroundImpactCreateEffect()
	{
		// Follows the same instantiate pattern as ScrewDriverCreateBelmond, but returns the
		// GroundImpactEffect component.
		GameObject	aPrefab	= _getComboPrefab( false );
		var	aGO	= GameObject.Instantiate(aPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;
		if ( aGO != null ) {
			NGUITools.SetLayer( aGO, G_TransChrBase.gameObject.layer );
		}
		return aGO.GetComponent<GroundImpactEffect>();
	}
}
