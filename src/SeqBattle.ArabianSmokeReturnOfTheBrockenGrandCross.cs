/*
 * Battle skill sequences for SeqBattle, run as Unity coroutines. One group of helpers animates a
 * receiver being launched, falling, crushed, damaged and reset. A second sequence squats and
 * stands the user, jumps to a post, orbits it, then charges while a concurrent per-fixed-frame
 * check damages every target touched. A third sequence approaches, leaves the screen through shift
 * and space effects, returns, crushes the target and cleans up. State passes through an
 * execution-data object handed to every step, plus the shared G_SklUseID and G_SklHitID; both full
 * sequences finish by setting PHASE_STS.TURNEND.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class SeqBattle : UIBase
{
    #region アラビアンスモーク専用

    /// <summary>
    /// Launches the receiver: its ball's offset moves from (0,0) to (0,1000) while it spins and
    /// mainAnimation rises over 0.4s; once both tracked fades end, the receiver is reset to its
    /// wait pose at unit body scale.
    /// </summary>
    private IEnumerator _ArabianSmoke_HitUp(ChrStatus receiverSts, GameObject mainAnimation) {

		// Captured once so every frame offsets from the starting point instead of adding to the
		// previous frame's position.
		var mainAnimationPosition = mainAnimation.transform.localPosition;

		const float upMoveDistance = 500.0f;
		const float numberOfRotation = 5.0f;

		var _stpos = new Vector2(0.0f, 0.0f);
		var _edpos = new Vector2(0.0f, 1000.0f);
		receiverSts.chrBall.SetOffsetMove(_stpos, _edpos, 2.0f);

		var coroutineList = new System.Collections.Generic.List<Coroutine>();
		// At _t = 1 the rotation reaches 360 × 5 = 1800 degrees, i.e. five full turns easing out.
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			receiverSts.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, 360.0f * numberOfRotation, _t, NORVIRIX.Easing.QuadOut));
		}, 0.4f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			// At _t = 1 upMovement is 500 × 1.5 = 750 units above the captured start.
			var upMovement = NORVIRIX.Fade.Lerp(0, upMoveDistance * 1.5f, _t, NORVIRIX.Easing.QuadOut);
			mainAnimation.transform.localPosition = new Vector3(mainAnimationPosition.x, mainAnimationPosition.y + upMovement, mainAnimationPosition.z);
		}, 0.4f)));
		// Not added to coroutineList, so the wait below does not cover the shadow shrink.
		StartCoroutine(receiverSts.chrBall.ShadowScaleOut(0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		mainAnimation.GetComponent<ArabianSmokeEffect>().StartFadeOut();
		// Yielding each Coroutine in turn waits until all have ended; both started in the same
		// frame with 0.4s durations, so the total wait is about 0.4s.
		foreach (Coroutine co in coroutineList)
			yield return co;

		// The pose is set through G_SklHitID, so receiverSts must belong to that character for the
		// pose and the ball reset to apply to the same chara.
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);						// 敵キャラ待機モーション
		receiverSts.chrBall.SetBodyScale(Vector2.one);
    }

    /// <summary>
    /// Drops the receiver back: flipped 180 degrees, offset moving from 1000 to 0, shadow growing
    /// back, then impact effects, hit stop, sound and the damage pose once the ball reports ready.
    /// </summary>
    private IEnumerator _ArabianSmoke_Fall(ChrStatus initiatorSts, ChrStatus receiverSts) {

		var receiverBall = receiverSts.chrBall;

		var _stpos = new Vector2(0.0f, 1000.0f);
		var _edpos = new Vector2(0.0f, 0.0f);

		receiverBall.SetOffsetRotZ(180.0f);
		receiverBall.SetOffsetMove(_stpos, _edpos, 4.0f); 
		StartCoroutine(receiverBall.ShadowScaleIn(0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear));
		// The bound effect, crack, hit stop and sound below only fire after this wait, i.e. at
		// landing.
		yield return StartCoroutine(receiverBall.WaitForConfReady());

		G_BoundEffect.SetBoundEx(
			40.0f,
			0.5f, 
			false, 
			15, 
			false);
		GimicManager.Instance.SetGimicPrefab(
			receiverSts.nowpos.x,
			receiverSts.nowpos.y,
			GimicManager.GIMIC_OBJ_ID.CRACK,
			5.0f,
			1.0f,
			1.0f
		);
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
		// Life gauges are turned on only for ids that ChkMyClientEnemy accepts.
		if (ChkMyClientEnemy(G_SklUseID)) {
			initiatorSts.chrLife.SetGuageDispON(); 
		}
		if (ChkMyClientEnemy(G_SklHitID)) {
			receiverSts.chrLife.SetGuageDispON(); 
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

		_StartSkillOnomatopoeia(G_SklHitID, 30f, 50f, false, 1, 1);
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);						// 敵キャラダメージモーション
		if (ChkMyClientEnemy(G_SklHitID)) {
			receiverSts.chrLife.SetGuageDispON(); 
		}
	}

	/// <summary>
	/// Squashes the receiver to 0.75 height and lowers it 13 units over 0.10s, spawning the hit
	/// effect at the same time, then waits for both fades.
	/// </summary>
	private IEnumerator _ArabianSmoke_Crush(ChrStatus initiatorSts, ChrStatus receiverSts, bool isWeakPointHit) {

		var receiverBall = receiverSts.chrBall;
		// Captured before the fades so the 13-unit drop is measured from the pre-hit position, not
		// compounded per frame.
		var receiverPos = receiverSts.nowpos;

		var coroutineList = new System.Collections.Generic.List<Coroutine>();
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			receiverBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.10f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			receiverSts.setNowPos(new Vector3(receiverPos.x, receiverPos.y - NORVIRIX.Fade.Lerp(0, 13.0f, _t, NORVIRIX.Easing.QuadOut), receiverPos.z));
		}, 0.10f)));
		_SetSkillHitEffect(G_SklUseID, G_SklHitID,
			(Vector2)receiverSts.nowpos, 0.25f, false, isWeakPointHit, initiatorSts);

		foreach (Coroutine co in coroutineList) {
			yield return co;
		}
	}

	/// <summary>
	/// Overwrites totalDamage with the result of ACTUAL_SP_UpdateDmage and returns true only when
	/// the hit chara passes ChkCharaCom, has HP at or below zero and is flagged isLBoss.
	/// </summary>
	private bool _ArabianSmoke_Damage(ChrStatus initiatorSts, ChrStatus receiverSts, int skillDamage, ref int totalDamage) {

		// ダメージ計算.
		totalDamage = (int)ACTUAL_SP_UpdateDmage(
			G_SklHitID, G_SklUseID,
			skillDamage,
			-1,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		bool isBossDefeated = false;
		// Read after the damage call, so the defeat check sees whatever that call changed.
		var receiverHp = receiverSts.getHitpoint();
		var skillDamageBonus = receiverSts.getSklDmage();

		if (ChkCharaCom(G_SklHitID) && receiverHp <= 0 && receiverSts.isLBoss) {
			isBossDefeated = true;
		}

		// ダメージ数値表示位置調整.
		SetHitDmagePos(G_SklHitID, G_SklUseID, (totalDamage - skillDamageBonus), false, false, true);

		return isBossDefeated;
	}

	/// <summary>
	/// After a 0.2s fixed wait, starts the un-squash fades only when the boss was not defeated; the
	/// list is never yielded, so this coroutine ends without waiting for them.
	/// </summary>
	private IEnumerator _ArabianSmoke_Crush_Return(bool isBossDefeated, ChrStatus receiverSts) {

		var EnBall = receiverSts.chrBall;
		var enpos = receiverSts.nowpos;

		var coroutineList = new System.Collections.Generic.List<Coroutine>();

		float wait = 0.2f;
		yield return this.WaitForFixedSeconds(wait);

		// A defeated boss is left in its crushed scale and position.
		if (!isBossDefeated) {
			coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
				EnBall.SetBodyScale(new Vector2(NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut), 1.0f));
			}, 0.10f)));
			coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
				receiverSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(13.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), enpos.z));
			}, 0.10f)));
		}

		// Indices 0 to 19 are touched, so ChrList must hold at least 20 entries or this throws.
		for (int i = 0; i < 20; i++) { 
			G_Ring.ChrList[i].setMoveSpd(0.0f); 
		}
	}

	/// <summary>
	/// Returns the receiver to rotation 0, wait pose and idle only if it is alive, not dead and not
	/// leaving; the chara effect toggles are re-enabled in every case.
	/// </summary>
	private void _ArabianSmoke_CleanupCharacter(ChrStatus initiatorSts, ChrStatus receiverSts)
	{
		if (receiverSts.chkAliveChara(false) && !receiverSts.chkDeadChara(false) && !receiverSts.chkLeaveChara()) { 
			receiverSts.chrBall.SetOffsetRotZ(0);
			SetCharaPat(receiverSts.chrid, NIKU_ENUMS.DISPPAT.WAIT);
			receiverSts.chrBall.ChgChrIdleON(); 
		}
		_DispSpChrEffectDefault(true);
		_DispSpChrEffectJump(true, G_SklHitID);                           // エフェクトパーティクル全オン.
	}

	/// <summary>
	/// Destroys each given object and nulls its slot; with separate arguments the params array is
	/// new, so the nulling only reaches the caller when an array is passed.
	/// </summary>
	private void _ArabianSmoke_CleanupEffect(params UnityEngine.GameObject[] skillEffect) 
	{
		for (int i = 0; i < skillEffect.Length; i++) {
			Destroy(skillEffect[i]);
			skillEffect[i] = null;
		}
	}
   
#endregion // アラビアンスモーク専用

	public void PhaseSP_ReturnOfTheBrocken_Start() {
		_PhaseSP_ReturnOfTheBrocken_Start();
	}

	// アロー処理
	public void ReturnOfTheBrockenSkillArrow(bool _firstFlag){
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// Phase status is set to SKLEXECWAIT after preparation and before the sequence coroutine
	/// starts.
	/// </summary>
	private void _PhaseSP_ReturnOfTheBrocken_Start()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		ReturnOfTheBrockenExecutionData execData = new ReturnOfTheBrockenExecutionData ();
		_ReturnOfTheBrocken_Preparation(execData);
		SetPhaseSts (PHASE_STS.SKLEXECWAIT);
		StartCoroutine (_PhaseSP_ReturnOfTheBrocken(execData));
	}

	/// <summary>
	/// Runs the whole skill in order after one fixed-update delay; only the charge is started
	/// without being awaited, so it runs alongside the hit check.
	/// </summary>
	private IEnumerator _PhaseSP_ReturnOfTheBrocken(ReturnOfTheBrockenExecutionData execData) {
		yield return new WaitForFixedUpdate ();

		yield return StartCoroutine (_ReturnOfTheBrocken_Squat (execData));
		yield return StartCoroutine (_ReturnOfTheBrocken_Stand (execData));

		RingCamera.ZoomIN (execData.targetPost, G_SklUseID, 0.25f);

		yield return StartCoroutine (_ReturnOfTheBrocken_JumpToPost (execData));
		yield return StartCoroutine (_ReturnOfTheBrocken_RevolutionAroundPost (execData));

		// StartCoroutine runs the charge until its first yield at once, so chargeLock is already
		// true and chargeFinalPosition already computed when the camera call and the hit check
		// below read them.
		StartCoroutine(_ReturnOfTheBrocken_Charge(execData));

		RingCamera.ZoomInFree (execData.chargeFinalPosition.x, execData.chargeFinalPosition.y, 0.25f);

		// Returns once the charge clears chargeLock, so the bounce starts right after the charge
		// ends.
		yield return StartCoroutine(_ReturnOfTheBrocken_HitCheck(execData));
		yield return StartCoroutine (_ReturnOfTheBrocken_BoundToRing (execData));
		RingCamera.ZoomOUT (0.25f);
		// totalDamage here is the sum built up by the hit check.
		yield return StartCoroutine (spMobAnaStart (execData.totalDamage));
		_ReturnOfTheBrocken_CleanUp (execData);
		SetPhaseSts (PHASE_STS.TURNEND);
	}

    #region その他メソッド

    /// <summary>
    /// Initialize runs first; the calls after it read execData fields such as rcvStartPos,
    /// atkStatus and rcvStatus.
    /// </summary>
    private void _ReturnOfTheBrocken_Preparation(ReturnOfTheBrockenExecutionData execData) {
		execData.Initialize (G_SklUseID, G_SklHitID);
		execData.CalculateTargetPost (execData.rcvStartPos);
		execData.CalculateLengthOfIncompleteRevolution ();
		_ReturnOfTheBrocken_PrepareMainAnimation (execData);
		_ReturnOfTheBrocken_PrepareBloodAnimation (execData);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		SetCharaPat (G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkStatus.chrBall.SetOffsetRotZ (0);
		_DispSpChrEffectJump (false, G_SklUseID);
		// The user's gauge hidden here is shown again in _ReturnOfTheBrocken_CleanUp.
		if (ChkMyClientEnemy (G_SklUseID)) {
			execData.atkStatus.chrLife.SetGuageDispOFF ();
		}
	}

	/// <summary>
	/// Creates the spin effect under the user's ball at scale 2 and hides it until the charge; on a
	/// missing prefab or failed instantiate it returns with skillObject not set.
	/// </summary>
	private void _ReturnOfTheBrocken_PrepareMainAnimation(ReturnOfTheBrockenExecutionData execData) {
		var mainAnimationPrefab = GetSkillEffect ();
		if (mainAnimationPrefab == null) {
			return;
		}
		// The instantiated object is assigned and null-checked in one expression.
		if ((execData.skillObject = Instantiate (mainAnimationPrefab, Vector2.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject) == null) {
			return;
		}
		NGUITools.SetLayer (execData.skillObject, execData.atkStatus.chrBall.gameObject.layer);
		execData.skillObject.transform.parent = execData.atkStatus.chrBall.G_TransChrBase;
		execData.skillObject.transform.Identify();
		execData.skillObject.transform.localScale = 2 * Vector3.one;
		execData.skillEffect = execData.skillObject.GetComponent<ReturnOfTheBrockenEffect> ();
		execData.skillObject.SetActive (false);
	}

	/// <summary>
	/// Builds the blood splatter under the receiver's ball at scale 2, cleared and hidden until a
	/// hit shows it; nothing after Instantiate runs if the result is null.
	/// </summary>
	private void _ReturnOfTheBrocken_PrepareBloodAnimation(ReturnOfTheBrockenExecutionData execData) {
		execData.bloodSplatter = Instantiate (_GetSpOtherEffectPrefab ("BloodSplatter", "1"), Vector3.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject;
		if (execData.bloodSplatter != null) {
			NGUITools.SetLayer (execData.bloodSplatter, execData.rcvStatus.chrBall.gameObject.layer);
			execData.bloodSplatter.transform.parent = execData.rcvStatus.chrBall.G_TransChrBase;
			execData.bloodSplatter.transform.Identify();
			// Doubles the splatter's scale after Identify() reset it.
			execData.bloodSplatter.transform.localScale = 2 * Vector3.one;
			execData.bloodSplatterParticle = execData.bloodSplatter.GetComponentInChildren<ReturnOfTheBrockenBloodSplatter> ();
			execData.bloodSplatterParticle.ClearSplatter ();
			execData.bloodSplatter.SetActive (false);
		}
	}

	/// <summary>
	/// Swaps the visible chara for the spin effect: chara display off, back fire stopped, effect
	/// shown and played forward.
	/// </summary>
	private void _ReturnOfTheBrocken_StartSpin(ReturnOfTheBrockenExecutionData execData) {
		execData.atkStatus.chrBall.SetCharaDispOFF ();
		execData.atkStatus.chrBall.BackFireStop ();
		execData.skillObject.SetActive (true);
		execData.skillEffect.AnimateForward ();
	}
	
	/// <summary>
	/// Undoes the spin swap: chara display and back fire back on, effect object hidden.
	/// </summary>
	private void _ReturnOfTheBrocken_StopSpin(ReturnOfTheBrockenExecutionData execData) {
		execData.atkStatus.chrBall.SetCharaDispON ();
		execData.atkStatus.chrBall.BackFireReStart ();
		execData.skillObject.SetActive (false);
	}

	/// <summary>
	/// Rotated to angleToReceiver − 90 degrees, e.g. an angle of 90 gives no rotation; the angle is
	/// set by the charge before any hit can call this.
	/// </summary>
	private void _ReturnOfTheBrocken_ShowBloodSplatter(ReturnOfTheBrockenExecutionData execData) {
		execData.bloodSplatter.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float)(execData.angleToReceiver - 90));
		execData.bloodSplatter.SetActive (true);
		execData.bloodSplatterParticle.ShowSplatter ();
	}

	/// <summary>
	/// Plays the sound once per lengthOfOneRotation while the counter stays at or above zero: a
	/// count of 3 plays 4 times (3, 2, 1, 0), and 2.5 plays 3 times (2.5, 1.5, 0.5).
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_RevolutionAroundPostSoundEffect(float lengthOfOneRotation, float numberOfRevolution) {
		while (numberOfRevolution >= 0) {
			SoundManagerUI.Instance.PlaySE(SeId.SE_122, 1.0f);
			yield return this.WaitForFixedSeconds(lengthOfOneRotation);
			numberOfRevolution--;
		}

    }

	#endregion // その他メソッド

    #region 演出メソッド

    /// <summary>
    /// Squats the user over 0.10s: height 1.0 to 0.75 and position lowered 17 units from the
    /// captured start, waiting for both fades.
    /// </summary>
    private IEnumerator _ReturnOfTheBrocken_Squat(ReturnOfTheBrockenExecutionData execData) {

		var coroutineList = new System.Collections.Generic.List<Coroutine>();

		var mypos = execData.atkStatus.nowpos;
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			execData.atkStatus.chrBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.10f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			execData.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0, 17.0f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
		}, 0.10f)));

		foreach (Coroutine co in coroutineList) {
			yield return co;
		}
	}


	/// <summary>
	/// Scales the user's height from 0.75 back to 1.0 over 0.10s alongside a position fade, waiting
	/// for both.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_Stand(ReturnOfTheBrockenExecutionData execData) {

		var coroutineList = new System.Collections.Generic.List<Coroutine>();

		var mypos = execData.atkStatus.nowpos;
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			execData.atkStatus.chrBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
		}, 0.10f)));
		coroutineList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade((float _t) => {
			execData.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
		}, 0.10f)));

		foreach (Coroutine co in coroutineList) {
			yield return co;
		}
	}

	/// <summary>
	/// Jumps to a point spinRadius to the right of the post, plays one sound at takeoff and another
	/// once the ball reports it has landed.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_JumpToPost(ReturnOfTheBrockenExecutionData execData) {
		var shift = new Vector2 (execData.spinRadius, 0);
		var jumpTarget = execData.targetPostPosition + shift;
		execData.atkStatus.chrBall.SetCommonJumpTo(jumpTarget, 200.0f, 3.0f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_65, 1.0f);
		yield return StartCoroutine (execData.atkStatus.chrBall.WaitForConfReady());
		SoundManagerUI.Instance.PlaySE(SeId.SE_24, 1.0f);
	}

	/// <summary>
	/// Orbits the post for complete plus incomplete revolutions at 0.30s each, e.g. 2.5 revolutions
	/// take 0.75s; the sound loop runs unawaited.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_RevolutionAroundPost(ReturnOfTheBrockenExecutionData execData) {
		var oneCompleteRevolutionTime = 0.30f;
		var totalRevolution = execData.numberOfCompleteRevolution + execData.numberOfIncompleteRevolution;

		StartCoroutine(_ReturnOfTheBrocken_RevolutionAroundPostSoundEffect(oneCompleteRevolutionTime, totalRevolution));

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade ((float _t) => {
			// The angle goes linearly from 0 to −SD_ROT_RETURNJUMP × totalRevolution; the same
			// value drives the body's rotZ so it turns with the orbit.
			var rot = NORVIRIX.Fade.Lerp (0, -SD_ROT_RETURNJUMP * totalRevolution, _t, NORVIRIX.Easing.Linear);
			var deltaPosition = NikuMath.GetAng2Vect (execData.spinRadius, rot);
			// Position is the post plus the radius vector at the current angle; z is kept from the
			// current position.
			execData.atkStatus.setNowPos(new Vector3(execData.targetPostPosition.x + deltaPosition.x, execData.targetPostPosition.y + deltaPosition.y, execData.atkStatus.nowpos.z));
			execData.atkStatus.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp (0, -SD_ROT_RETURNJUMP * totalRevolution, _t, NORVIRIX.Easing.Linear));
		}, oneCompleteRevolutionTime * totalRevolution));	
	}

	/// <summary>
	/// Holds chargeLock for the whole charge so the hit check keeps running, and moves the user in
	/// a straight line to the computed end point.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_Charge(ReturnOfTheBrockenExecutionData execData) {
		execData.chargeLock = true;

		_ReturnOfTheBrocken_StartSpin(execData);

		var timePerHundredUnit = DEVIL_WAIT_TIME;
		var currentInitiatorPosition = execData.atkStatus.nowpos;

		execData.CalculateChargeEndPoint ();
		Vector2 relativeVectorToTarget = execData.chargeFinalPosition - execData.atkStatus.nowpos2;
		float distance = relativeVectorToTarget.magnitude;
		// Direction and angle are stored in execData for the hit check's move direction and the
		// splatter rotation.
		execData.directionToReceiver = relativeVectorToTarget.normalized;
		execData.angleToReceiver = NikuMath.GetPoint2Ang(Vector2.zero, relativeVectorToTarget.normalized);

		// Duration scales with distance: DEVIL_WAIT_TIME per 100 units, so a 300-unit charge takes
		// 3 × DEVIL_WAIT_TIME.
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade((float _t) => {
			execData.atkStatus.setNowPos(new Vector3(
				currentInitiatorPosition.x + NORVIRIX.Fade.Lerp(0, relativeVectorToTarget.x, _t, NORVIRIX.Easing.Linear),
				currentInitiatorPosition.y + NORVIRIX.Fade.Lerp(0, relativeVectorToTarget.y, _t, NORVIRIX.Easing.Linear),
				currentInitiatorPosition.z
				));
		}, timePerHundredUnit * distance / 100.0f));	

		// Clearing the lock ends the hit check loop on its next pass.
		execData.chargeLock = false;
	}

	/// <summary>
	/// Every fixed update during the charge, tests each target chara for overlap and applies a hit
	/// once per contact.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_HitCheck(ReturnOfTheBrockenExecutionData execData) {
		while (execData.chargeLock) {
			G_Ring.ChrList.ForEach(chrStatus => {
				if (!chrStatus.isTargetChr()) {
					return;
				}
				var hitDistance = NikuMath.GetPoint2Dist(execData.atkStatus.nowpos2, chrStatus.nowpos);
				// Overlap means center distance at most the sum of sizeH: sizes 20 and 30 hit at
				// 49 and clear at 51; clearing both flags lets a chara be hit again after
				// separating.
				if (hitDistance > execData.atkStatus.sizeH + chrStatus.sizeH) {
					HitManager.clrHit(G_SklUseID, chrStatus.chrid);		// 対象キャラヒットフラグをクリア.
					HitManager.clrHit(chrStatus.chrid, G_SklUseID);		// 対象キャラヒットフラグをクリア.
					return;
				}
				if (HitManager.chkHit(G_SklUseID, chrStatus.chrid)) {
					return;
				}
				// Only the receiver triggers hit stop and the blood splatter, and it gets −1
				// instead of 3 in the damage call.
				var isHittingDevil = chrStatus.chrid == execData.rcvId;
				var hitDamage = 0;
				var isHitWeakness = ChkHitWeak(chrStatus.chrid, G_SklUseID, -1, true);
				var baseDamage = GetSkillDamageWeakCheck(chrStatus.chrid, isHitWeakness);
				var hitPosition = NikuMath.GetMedPoint(execData.atkStatus.nowpos2, chrStatus.nowpos2);
				// Move direction is swapped to the charge angle only for the hit effect call, then
				// restored.
				var tempMoveDir = execData.atkStatus.getMoveDir();
				execData.atkStatus.setMoveDir(execData.angleToReceiver);
				_SetSkillHitEffect(G_SklUseID, chrStatus.chrid, hitPosition, 0.2f, true, isHitWeakness, execData.atkStatus);
				SoundManagerUI.Instance.PlaySE(SeId.SE_21, 1.0f);
				if (isHittingDevil) {
					HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL);
					_ReturnOfTheBrocken_ShowBloodSplatter(execData);
				}
				execData.atkStatus.setMoveDir (tempMoveDir);
				_StartSkillOnomatopoeia(chrStatus.chrid, 30f, 50f, false, 1, 1);
				SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.DMAGE);
				// The hit flag makes later frames skip this chara until it separates.
				HitManager.setHit(G_SklUseID, chrStatus.chrid, execData.rcvStatus.nowpos2);
				// hitDamage starts at 0, so this is the single hit's damage.
				hitDamage += (int)ACTUAL_SP_UpdateDmage(chrStatus.chrid, G_SklUseID, baseDamage, isHittingDevil ? -1 : 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				SetHitDmagePos(chrStatus.chrid, G_SklUseID, hitDamage, true, false, true);
				execData.totalDamage += hitDamage;
				// Struck charas are recorded once each, so cleanup resets each one a single time.
				if(!execData.involvedEnemyStatus.Contains(chrStatus)){
					execData.involvedEnemyStatus.Add(chrStatus);
				}
			});
			yield return new WaitForFixedUpdate ();
		}
	}

	/// <summary>
	/// Ends the spin, then bounces the user by boundShift from where the charge stopped and waits
	/// for landing before the final sound.
	/// </summary>
	private IEnumerator _ReturnOfTheBrocken_BoundToRing(ReturnOfTheBrockenExecutionData execData) {
		_ReturnOfTheBrocken_StopSpin (execData);
		SoundManagerUI.Instance.PlaySE(SeId.SE_39, 1.0f);
		execData.atkStatus.chrBall.SetCommonJumpTurnTo(execData.atkStatus.nowpos2 + execData.boundShift, 50.0f, 3.0f,0.0f,0);
		yield return StartCoroutine(execData.atkStatus.chrBall.WaitForConfReady());
		SoundManagerUI.Instance.PlaySE(SeId.SE_54, 1.0f);
	}

	/// <summary>
	/// Removes both effect objects, returns the user and every struck chara to wait and idle,
	/// zeroes the rotation left by the orbit, and restores effects and the user's gauge.
	/// </summary>
	private void _ReturnOfTheBrocken_CleanUp(ReturnOfTheBrockenExecutionData execData) {
		_ReturnOfTheBrocken_CleanUpMainAnimation (execData);
		_ReturnOfTheBrocken_CleanUpBloodSplatter (execData);

		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.atkStatus.chrBall.ChgChrIdleON();

		execData.involvedEnemyStatus.ForEach (chrStatus => {
			SetCharaPat(chrStatus.chrid, NIKU_ENUMS.DISPPAT.WAIT);
			chrStatus.chrBall.ChgChrIdleON();
		});

		execData.atkStatus.chrBall.SetOffsetRotZ (0);
		_DispSpChrEffectJump (true, G_SklUseID);
		if (ChkMyClientEnemy (G_SklUseID)) {
			execData.atkStatus.chrLife.SetGuageDispON ();
		}
	}

	/// <summary>
	/// Nulls the references after Destroy so a second cleanup does nothing.
	/// </summary>
	private void _ReturnOfTheBrocken_CleanUpMainAnimation(ReturnOfTheBrockenExecutionData execData) {
		if (execData.skillObject != null) {
			if (execData.skillEffect != null) {
				execData.skillEffect = null;
			}
			UnityEngine.Object.Destroy (execData.skillObject);
			execData.skillObject = null;
		}
	}

	private void _ReturnOfTheBrocken_CleanUpBloodSplatter(ReturnOfTheBrockenExecutionData execData) {
		if (execData.bloodSplatter != null) {
			if (execData.bloodSplatterParticle != null) {
				execData.bloodSplatterParticle = null;
			}
			UnityEngine.Object.Destroy (execData.bloodSplatter);
			execData.bloodSplatter = null;
		}
	}

    #endregion // 演出メソッド


    #region グランドクロス

	public void PhaseSP_GrandCross() {
		StartCoroutine (_PhaseSP_GrandCross ());
	}

	/// <summary>
	/// Runs the sequence after one fixed-update delay: approach, leave the screen, shift down into
	/// the space background, return, transform, cut-in, drop out, shift back up, drop in, crush,
	/// status then damage, and cleanup.
	/// </summary>
	private IEnumerator _PhaseSP_GrandCross() {
		yield return new WaitForFixedUpdate ();


		var execData = new GrandCrossExecutionData ();
		_GrandCross_Preparation(execData);

		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
		yield return StartCoroutine (_GrandCross_Approach (execData));

		yield return StartCoroutine (_GrandCross_JumpPreparation(execData));
		yield return StartCoroutine (_GrandCross_JumpOutOfScreen (execData));

		yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);
		// Effect objects are aligned with the camera just before the shift object is shown.
		_GrandCross_SyncAdditionalPrefabPositionWithCamera (execData);

		execData.shiftObject.SetActive (true);
		yield return StartCoroutine (execData.shiftAnimation.ShiftDownPhaseOne ());
		// The space background turns on between the two shift-down phases, while the shift object
		// is still active.
		execData.spaceBackground.SetActive (true);
		execData.spaceAnimation.AnimateForward ();
		// Priority is raised here and lowered again near the end with false.
		yield return StartCoroutine (_GrandCross_ChangePriority (true));
		yield return StartCoroutine (execData.shiftAnimation.ShiftDownPhaseTwo ());
		execData.shiftObject.SetActive (false);

		yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);
		yield return StartCoroutine (_GrandCross_JumpIntoScreen (execData));

		yield return StartCoroutine (_GrandCross_TransformToGrandCross (execData));

		yield return this.WaitForFixedSeconds (0.3f);
		yield return StartCoroutine (StartToEndCutinCo());

		// The space animation reverses as the drop-out starts; the background itself is hidden
		// between the two shift-up phases.
		execData.spaceAnimation.AnimateReverse ();
		yield return StartCoroutine (_GrandCross_DropOutOfScreen (execData));

		yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);
		execData.shiftObject.SetActive (true);
		yield return StartCoroutine (execData.shiftAnimation.ShiftUpPhaseOne ());
		execData.spaceBackground.SetActive (false);
		yield return StartCoroutine (execData.shiftAnimation.ShiftUpPhaseTwo ());
		execData.shiftObject.SetActive (false);

		yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);

		yield return StartCoroutine (_GrandCross_DropIntoScreen (execData));

		_GrandCross_RingCollision (execData);
		yield return StartCoroutine (_GrandCross_Crush (execData));

		// Status is applied before damage, and both before the un-crush.
		_GrandCross_ApplyStatus (execData);
		_GrandCross_ApplyDamage (execData);
		yield return StartCoroutine (_GrandCross_UnCrush (execData));
		yield return StartCoroutine (_GrandCross_TransformBack (execData));

		yield return StartCoroutine (spMobAnaStart (execData.totalDamage));
		_GrandCross_CleanUp (execData);
		yield return StartCoroutine (_GrandCross_CleanUpInitiator (execData));
		yield return StartCoroutine (_GrandCross_ChangePriority (false));
		RingCamera.ZoomOUT (0.25f);
		yield return this.WaitForFixedSeconds (0.2f);
		SetPhaseSts (PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Stores both statuses and starting positions, and decides weakness and base damage once, up
	/// front, for the whole sequence.
	/// </summary>
	private void _GrandCross_Preparation(GrandCrossExecutionData execData) {
		execData.initiatorStatus = G_Ring.ChrList[G_SklUseID];
		execData.receiverStatus = G_Ring.ChrList[G_SklHitID];
		execData.initiatorStartingPosition = execData.initiatorStatus.nowpos;
		execData.receiverStartingPosition = execData.receiverStatus.nowpos;
		execData.isHitWeakness = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
		execData.baseSkillDamage = GetSkillDamageWeakCheck(G_SklHitID, execData.isHitWeakness);

		_GrandCross_SkillAnimationPreparation(execData);

		execData.topLayer = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		// Space and shift objects are prepared only when the R3500 layer path is found; otherwise
		// they are left unprepared.
		if (execData.topLayer != null) {
			_GrandCross_SpacePreparation (execData);
			_GrandCross_ShiftPreparation (execData);
		}

		// Uses the one-versus-one start mode, unlike the charge skill's one-versus-all.
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		execData.initiatorStatus.chrBall.SetOffsetRotZ(0);
		_DispSpChrEffectJump(false, G_SklUseID, G_SklHitID);
	}

	#endregion // グランドクロス
}
