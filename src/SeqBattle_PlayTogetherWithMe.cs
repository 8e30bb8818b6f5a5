/*
 * Plays scripted special-move animations as Unity coroutines: a two-hit rope-corner follow-up and
 * a return-and-flex ending for the pursuit lariat, plus every stage of the PlayTogetherWithMe
 * special. Each routine gets one info object holding the attacker's and receiver's ids, status,
 * ball, sizes and positions. Motion is done by FloatFade callbacks that set positions, offsets,
 * rotations and scales each frame from a 0–1 progress value. The PlayTogetherWithMe runner yields
 * on its stages in a fixed order, so each stage starts where the one before left the characters.
 * It then exits, zooms the camera out and ends the turn. Each hit sends damage through
 * BKUP_SP_UpdateDmage, and the final stamp settles the total with
 * ACTUAL_SP_UpdateDamageWithAddStatus.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle : UIBase {

	#region Private Methods

	/// <summary>
	/// Clears the info's effects and resets the attacker's z rotation and effects. The receiver's
	/// rotation and effects are reset only while isEnemyAlive holds.
	/// </summary>
	private void _PursuitWesternLariat_Cleanup(PursuitWesternLariatInfo execInfo)
	{

		execInfo.ClearEffects();

		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);

		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvBall.SetOffsetRotZ(0f);
			execInfo.rcvStatus.ToggleAllEffects(true);
		}

	}

	#endregion

	#region Texas Lariat Private Members

	/// <summary>
	/// Runs the same hit cycle twice: a turning jump to a corner, a short diagonal dash, a hit,
	/// then the receiver is thrown up spinning. Waiting on WaitForConfReady keeps the dash from
	/// starting before the jump has settled.
	/// </summary>
	private IEnumerator _PursuitWesternLariat_FollowUp (PursuitWesternLariatInfo execInfo) {

		// The x offset adds up to 3 * atkSize toward directionModifier. With RcvRopeXPos 300,
		// atkSize 50 and directionModifier 1, this gives (450, 390).
		Vector2 firstCorner = new Vector2(execInfo.RcvRopeXPos + ( execInfo.atkSize * execInfo.directionModifier), 440f-execInfo.atkSize) + Vector2.right * execInfo.atkSize * 2 * execInfo.directionModifier;
		execInfo.atkBall.SetCommonJumpTurnTo(firstCorner, 300f, 2.5f, 360f*0.125f*execInfo.directionModifier, 1);
		yield return execInfo.atkBall.WaitForConfReady();

		Vector2 firstEndPos = new Vector2(execInfo.AtkRopeXPos - (execInfo.atkSize * execInfo.directionModifier), -260f + execInfo.atkSize) + Vector2.up * execInfo.atkSize * 2f;
		// The 0.15 s dash is started but not awaited. The 0.075 s wait below makes the hit land at
		// the dash's midpoint while the dash keeps moving.
		StartCoroutine(NORVIRIX.Fade.FloatFade(t => {
			var attackerPos = (Vector2)NikuEase.Lerp(firstCorner, firstEndPos, t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(attackerPos);
			execInfo.atkBall.SetPos(attackerPos);
		}, 0.15f));
		yield return this.WaitForFixedSeconds(0.075f);

		G_BoundEffect.SetBoundEx(100f, 0.1f, true, 5, false);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + (Vector2.right * execInfo.rcvSize )* execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus) ;
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);

		// The same skillDmg is passed through BKUP_SP_UpdateDmage for each hit, and the result is
		// cut to int before it is displayed.
		var damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();

		// This launch is awaited for its full 0.8 s. LerpWave goes from 0 to 400 and back with the
		// two easings. The spin reaches 3.75 turns (1350°), with its sign taken from
		// directionModifier.
		yield return NORVIRIX.Fade.FloatFade(t => {
			var upMovement = NikuEase.LerpWave(0f, 400f, t, NikuEase.EASING.QuintOut, NikuEase.EASING.BounceOut, 1f, 0);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * upMovement);

			var rotation =  NikuEase.Lerp(0f, 360f * 3.75f, t, NikuEase.EASING.QuadOut)  * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotation);
		}, 0.8f);

		yield return this.WaitForFixedSeconds(0.1f);

		// The second corner is on the attacker's rope side at y = 440 − 3 * atkSize. Its jump spin
		// is the negation of the first one's.
		Vector2 secondCorner = new Vector2(execInfo.AtkRopeXPos - ( execInfo.atkSize * execInfo.directionModifier), 440f-execInfo.atkSize)  + Vector2.down * execInfo.atkSize * 2;
		execInfo.atkBall.SetCommonJumpTurnTo(secondCorner, 300f, 2.5f, -360 * 0.125f * execInfo.directionModifier, 1);

		yield return execInfo.atkBall.WaitForConfReady();

		// The second dash ends at the same x the first corner used, but low at -260 + atkSize, so
		// the second hit mirrors the first across the ring.
		Vector2 secondEndPos = new Vector2(execInfo.RcvRopeXPos + ( execInfo.atkSize * execInfo.directionModifier), -260f+execInfo.atkSize) + Vector2.right * execInfo.atkSize * 2 * execInfo.directionModifier;
		StartCoroutine(NORVIRIX.Fade.FloatFade(t => {

			var attackerPos = (Vector2)NikuEase.Lerp(secondCorner, secondEndPos, t, NikuEase.EASING.QuadOut);
			execInfo.atkStatus.setNowPos(attackerPos);
			execInfo.atkBall.SetPos(attackerPos);

		}, 0.15f));
		yield return this.WaitForFixedSeconds(0.075f);

		G_BoundEffect.SetBoundEx(100f, 0.1f, true, 5, false);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + (Vector2.right * execInfo.rcvSize )* execInfo.directionModifier, 0.25f, false, execInfo.isWeakPoint, execInfo.atkStatus) ;
		SoundManagerUI.Instance.PlaySE(SeId.SE_29);

		damage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.HideDamageAnime();

		yield return NORVIRIX.Fade.FloatFade(t => {
			var upMovement = NikuEase.LerpWave(0f, 400f, t, NikuEase.EASING.QuintOut, NikuEase.EASING.BounceOut, 1f, 0);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * upMovement);

			var rotation =  NikuEase.Lerp(0f, 360f * 3.75f, t, NikuEase.EASING.QuadOut)  * execInfo.directionModifier;
			execInfo.rcvBall.SetOffsetRotZ(rotation);
		}, 0.8f);

	}

	/// <summary>
	/// Hops the attacker back to atkInitialPos in 0.3 s while the arm moves from open to hip. It
	/// then flexes, does a smaller hop with a 45° lean, and flexes again with a star effect.
	/// </summary>
	private IEnumerator _PursuitWesternLariat_Ending(PursuitWesternLariatInfo execInfo) {

		execInfo.rcvLife.HideDamageAnime();

		var atkStartPos = execInfo.atkStatus.nowpos2;
        var atkEndPos = (Vector2)execInfo.atkInitialPos;

        // When the return moves right or stays in place, the spin ends at -360. Otherwise it ends
        // at 360. The spin starts from the current offset angle, so it does not snap.
        var jumpRotationDirection = ( atkEndPos.x >= atkStartPos.x ) ? -1 : 1;
		var changePose = false;

		var startAngle = execInfo.atkBall.GetOffsetRotZ();

        StartCoroutine(execInfo.MuscleArm.script.OpenArmToHip(0.3f,(execInfo.directionModifier < 0)));

		yield return NORVIRIX.Fade.FloatFade(t => {

			//RETURN JUMP MOVEMENT
			var atkerPos = (Vector2)NikuEase.Lerp(atkStartPos, atkEndPos, t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(atkerPos);
			execInfo.atkBall.SetPos(atkerPos);

			// RETURN JUMP ANIMATION
			var atkrRotation = NikuEase.Lerp(startAngle, 360f * jumpRotationDirection, t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(atkrRotation);

			var atkrUpHeight = NikuEase.LerpWave(0f, 300f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up * atkrUpHeight);

            // STATUS CHANGE
            if (t >= 0.5f && !changePose ) {
                execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
                changePose = true;
            }

		}, 0.3f);

		execInfo.atkBall.ChgChrIdleOFF();
		// Both flex coroutines run at the same time, but only the second is awaited. Its length
		// alone sets when the 0.2 s pause begins.
		StartCoroutine(execInfo.MuscleArm.script.MuscleFlexAnimation(true, true, 1f));
		yield return execInfo.MuscleArm.script.MuscleFlexAnimation(false, true, 1f);

		yield return this.WaitForFixedSeconds(0.2f);

        // This passes the opposite directionModifier test from OpenArmToHip above. The arm motion
        // runs alongside the 0.4 s hop that follows.
        StartCoroutine(execInfo.MuscleArm.script.HipToOpenArm(0.4f, (execInfo.directionModifier >= 0)));

		yield return NORVIRIX.Fade.FloatFade(t => {

			// RETURN JUMP ANIMATION
			var atkrUpHeight = NikuEase.LerpWave(0f, 200f, t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
            execInfo.atkBall.SetOffsetPos(Vector2.up * atkrUpHeight);

			var atkrRotation = NikuEase.Lerp(0f, 45f, t, NikuEase.EASING.QuadOut)  * execInfo.directionModifier;
			execInfo.atkBall.SetOffsetRotZ(atkrRotation);

		}, 0.4f);

		// The star effect stays active only while the awaited flex below is running. The two
		// flexes take their flags from directionModifier.
		execInfo.StarEffect.SetActive(true);
		SoundManagerUI.Instance.PlaySE(SeId.SE_159);
		StartCoroutine(execInfo.MuscleArm.script.MuscleFlexAnimation((execInfo.directionModifier >= 0), false, 1f));
		yield return execInfo.MuscleArm.script.MuscleFlexAnimation((execInfo.directionModifier < 0), true, 1f);
		execInfo.StarEffect.SetActive(false);

	}


	#endregion

	#region PV2_Sybill_SP

	/// <summary>
	/// Starts the special and returns at once. The turn advances later, when the coroutine sets
	/// PHASE_STS.TURNEND.
	/// </summary>
	public void PhaseSP_PlayTogetherWithMe()
	{
		StartCoroutine(_PhaseSP_PlayTogetherWithMe());
	}


	private IEnumerator _PhaseSP_PlayTogetherWithMe()
	{
		yield return this.WaitForFixedSeconds(0.5f);

		// One info object, built from G_SklUseID and G_SklHitID, is shared by every stage until
		// PlayTogetherWithMeExit.
		var sklInfo = new PlayTogetherWithMeInfo(G_SklUseID, G_SklHitID);
		PlayTogetherWithMeSetUp(sklInfo);
		yield return StartCoroutine(PlayTogetherWithMeAtkRide(sklInfo));
		yield return StartCoroutine(PlayTogetherWithMeRcvRolling(sklInfo));
		yield return StartCoroutine(PlayTogetherWithMeRcvRopeBound(sklInfo));
		yield return StartCoroutine(PlayTogetherWithMeAtkJumpToRcv(sklInfo));
		yield return StartCoroutine(PlayTogetherWithMeRcvStamp(sklInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(PlayTogetherWithMeLastStampAttack(sklInfo));
		// The return jump runs alongside spMobAnaStart, which needs totalDamage set by the last
		// stamp. Yielding on cr afterwards waits for the jump if it takes longer.
		Coroutine cr = StartCoroutine(PlayTogetherWithMeAtkReturnJump(sklInfo));
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return cr;


		PlayTogetherWithMeExit(sklInfo);

		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
		// TURNEND is set only after the exit cleanup and the zoom-out have finished.
		SetPhaseSts(PHASE_STS.TURNEND);

	}

	/// <summary>
	/// hitWeak must be set before hitDamage, because GetSkillDamageWeakCheck takes it as input.
	/// legEffect is attached to the attacker's G_TransChrBase and is destroyed in
	/// PlayTogetherWithMeExit.
	/// </summary>
	private void PlayTogetherWithMeSetUp(PlayTogetherWithMeInfo _sklInfo)
	{
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId, -1);

		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1,false);

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		PlayTogetherWithMeAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);

		_sklInfo.legEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
	}

	/// <summary>
	/// The attacker's effects are always restored. The receiver's pose, rotation and effects are
	/// reset only if isChrAlive reports it alive.
	/// </summary>
	private void PlayTogetherWithMeExit(PlayTogetherWithMeInfo _sklInfo)
	{

		_sklInfo.legEffect.SafeDestroy();

		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		PlayTogetherWithMeAllEffectsOnOff(true, _sklInfo.atkId);

		if (isChrAlive(_sklInfo.rcvId)) {
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_sklInfo.rcvBall.SetOffsetRotZ(0f);
			PlayTogetherWithMeAllEffectsOnOff(true, _sklInfo.rcvId);
		}
	}

	/// <summary>
	/// Swings the attacker around the receiver at standDintance over 0.2 s, while turning it to
	/// edRotAngle. The receiver then shakes for 0.4 s before it switches to its damage pose.
	/// </summary>
	private IEnumerator PlayTogetherWithMeAtkRide(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.atkStatus.setStatusFlag((ulong)STATUS_FLAG.FINISH_ATTACK_LEG_STOMP); // MODEL IS THE SAME

		var stMoveAngle = NikuMath.GetPoint2AngF(_sklInfo.rcvPos, _sklInfo.atkPos);
		// The angle is normalized by ModRotValF. Values of 270 or more are then reduced by
		// SD_ROT_RETURNJUMP before the sweep toward 90.
		stMoveAngle = NikuMath.ModRotValF(stMoveAngle);
		if (stMoveAngle >= 270f) {
			stMoveAngle -= SD_ROT_RETURNJUMP;
		}


		// The attacker's end rotation depends on whether it stands left of or level with the
		// receiver's x.
		var edRotAngle = _sklInfo.atkPos.x <= _sklInfo.rcvPos.x ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

			var edMoveAngle = NikuEase.Lerp(stMoveAngle, 90f, _t, NikuEase.EASING.Linear);
			_sklInfo.atkStatus.setNowPos(_sklInfo.rcvPos + (Vector3)NikuMath.GetAng2Vect(_sklInfo.standDintance, edMoveAngle));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRotAngle, _t, NikuEase.EASING.Linear));

		}, 0.2f));


		_sklInfo.rcvBall.SetCharaVibe(0.5f);
		yield return this.WaitForFixedSeconds(0.4f);
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvBall.ClrCharaVibe();

	}

	/// <summary>
	/// In a 0.15 s sweep, the receiver swings around the attacker while the attacker slides onto
	/// the receiver's spot and both rotate. The receiver then slides toward one side, and the hit
	/// lands.
	/// </summary>
	private IEnumerator PlayTogetherWithMeRcvRolling(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.rcvBall.SetShadowOFF();
		_sklInfo.rcvStatus.setStatusFlag((ulong)STATUS_FLAG.FINISH_DAMAGED_BLOW_OFF);

		var stMoveAngle = NikuMath.GetPoint2AngF(_sklInfo.atkPos, _sklInfo.rcvPos);
		var edMoveAngle = _sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : 180f;
		var edAtkRotAngle = _sklInfo.rcvRingLeftFlg ? -270f : 270f;
		var edRcvRotAngle = _sklInfo.rcvRingLeftFlg ? -180f : 180f;
		// The endpoints are taken once so the interpolation keeps fixed ends even if the positions
		// change during the fade.
		var stAtkPos = _sklInfo.atkPos;
		var edAtkPos = _sklInfo.rcvPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var movePos = (Vector3)NikuMath.GetAng2Vect(_sklInfo.standDintance, NikuEase.Lerp(stMoveAngle, edMoveAngle, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvStatus.setNowPos(_sklInfo.atkPos + movePos);
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAtkRotAngle, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRcvRotAngle, _t, NikuEase.EASING.Linear));
		}, 0.15f));
		_sklInfo.rcvBall.SetShadowON();

		var stPos = _sklInfo.rcvPos;

		// The receiver slides to x = 300 when rcvRingLeftFlg is set, and to -300 otherwise. y
		// stays at rcvPos.y.
		var edPos =  _sklInfo.rcvRingLeftFlg ? new Vector3(300f, _sklInfo.rcvPos.y, _sklInfo.rcvPos.x) : new Vector3(-300f, _sklInfo.rcvPos.y, _sklInfo.rcvPos.x);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
		}, 0.2f));

		// This hit uses a hit count of 2, and its damage number is shown once the slide has
		// finished.
		SoundManagerUI.Instance.PlaySE(SeId.SE_33);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f) ;
		G_BoundEffect.SetBoundEx(20f, 0.2f, false, 10, false);
		var tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true, false, true);

	}

	/// <summary>
	/// Clears the two finish flags set by the ride and rolling stages. Over 0.3 s, the receiver
	/// then arcs back beside the attacker with a hop of 2 * rcvSize. The receiver's arc and the
	/// attacker's 0.1 s turn run together, and the camera zoom starts only after both have ended.
	/// </summary>
	private IEnumerator PlayTogetherWithMeRcvRopeBound(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkStatus.clrStatusFlag((ulong)STATUS_FLAG.FINISH_ATTACK_LEG_STOMP); // MODEL IS THE SAME

		_sklInfo.rcvStatus.clrStatusFlag((ulong)STATUS_FLAG.FINISH_DAMAGED_BLOW_OFF); // MODEL IS THE SAME

		var stPos = _sklInfo.rcvPos;
		// With atkSize 50 and rcvRingLeftFlg set, the receiver lands 100 units right of the
		// attacker. Otherwise it lands 100 units left.
		var edPos = _sklInfo.atkPos+(_sklInfo.rcvRingLeftFlg ? Vector3.right * _sklInfo.atkSize * 2 : Vector3.left * _sklInfo.atkSize * 2) ;

		var stRcvAngle = 180f;
		var edRcvAngel = _sklInfo.rcvRingLeftFlg ? -270f : 270f;
		Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, Vector2.up * _sklInfo.rcvSize * 2f, _t, NikuEase.EASINGWAVE.SinOutInWave, 1f, 0f));
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stRcvAngle, edRcvAngel, _t, NikuEase.EASING.Linear));
		}, 0.3f));

		var stAtkAngle = _sklInfo.rcvRingLeftFlg ? -270f : 270f;
		var edAtkAngle = _sklInfo.rcvRingLeftFlg ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAtkAngle, edAtkAngle, _t, NikuEase.EASING.Linear));
		}, 0.1f));

		yield return cr;

		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(_sklInfo.rcvId, _sklInfo.atkId, 0.25f));

	}

	private IEnumerator PlayTogetherWithMeAtkJumpToRcv(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The end angle is SD_ROT_RETURNJUMP, negated when rcvRingLeftFlg is set.
		var edAngle = SD_ROT_RETURNJUMP * (_sklInfo.rcvRingLeftFlg ? -1f : 1f);
		var stPos = _sklInfo.atkPos;
		var edPos = _sklInfo.rcvPos;

		// Over 0.2 s the attacker rises to 150 while moving onto the receiver. It then drops over
		// 0.1 s to 2 * rcvSize, where the stamp cycles begin.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAngle, _t, NikuEase.EASING.QuadOut));
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 150f, _t, NikuEase.EASING.QuadOut));
		}, 0.2f));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * 150f, Vector2.up * _sklInfo.rcvSize * 2f, _t, NikuEase.EASING.QuadIn));
		}, 0.1f));
	}

	private IEnumerator PlayTogetherWithMeRcvStamp(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The leg effect starts with y scale 0 and an x sign set by the ring side, so it is
		// enabled unseen and grows on the first stamp.
		_sklInfo.legEffect.localScale = new Vector3(_sklInfo.rcvRingLeftFlg ? 1f : -1f , 0f, 1f);
		_sklInfo.legEffect.SetActive(true);

		var stampCount = 0f;
		var onomatopeSideFlg = true;
		// The float counter takes the values 0 through 4, so there are five stamps. The
		// onomatopoeia side switches each time.
		while (stampCount < 5f) {
			yield return PlayTogetherWithMeLegAttack(_sklInfo, onomatopeSideFlg);
			stampCount += 1f;
			onomatopeSideFlg = !onomatopeSideFlg;
		}

		// After the stamps, the leg shrinks from 0.2 to 0 while the attacker rises to 200, ready
		// for the cut-in and the last stamp.
		var stScale = new Vector3(_sklInfo.legEffect.localScale.x, 0.2f, _sklInfo.legEffect.localScale.z);
		var edScale = new Vector3(_sklInfo.legEffect.localScale.x, 0f, _sklInfo.legEffect.localScale.z);
		var stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		var edOffsetPos = Vector2.up * 200f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.legEffect.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, NikuEase.EASING.Linear));
		}, 0.1f));

	}

	/// <summary>
	/// Each stamp stretches the leg to full y scale as the attacker sinks to 2 * rcvSize. It then
	/// hits for hit count 2 and shows the onomatopoeia at ±130. After 0.2 s it pulls the leg back
	/// to 0.2 and lifts the attacker to 3 * rcvSize.
	/// </summary>
	private IEnumerator PlayTogetherWithMeLegAttack(PlayTogetherWithMeInfo _sklInfo, bool _onomatopeSideFlg)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stScale = _sklInfo.legEffect.localScale;
		var edScale = new Vector3(_sklInfo.rcvRingLeftFlg ? 1f : -1f, 1f, 1f);
		var stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		var edOffsetPos = Vector2.up * _sklInfo.rcvSize * 2;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.legEffect.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, NikuEase.EASING.SinOut));
		}, 0.1f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_40);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f) ;
		var onomatopeSideNum = _onomatopeSideFlg ? 1f : -1f;

		_StartSkillOnomatopoeia(_sklInfo.atkId, 130f * onomatopeSideNum, 150f);
		G_BoundEffect.SetBoundEx(20f, 0.2f, false, 10, false);

		var tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 2, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true, false, true);
		yield return this.WaitForFixedSeconds(0.2f);

		// The start scale is rebuilt at full height instead of being read again, so the retract
		// always begins from y 1.
		stScale = new Vector3(_sklInfo.rcvRingLeftFlg ? 1f : -1f , 1f, 1f);
		edScale = new Vector3(_sklInfo.legEffect.localScale.x, 0.2f , _sklInfo.legEffect.localScale.z);
		stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		edOffsetPos = Vector2.up * _sklInfo.rcvSize * 3f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.legEffect.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, NikuEase.EASING.SinIn));
		}, 0.1f));

	}

	/// <summary>
	/// The stroke is like a normal stamp, but adds a crack gimmick at the receiver and a stronger
	/// bound. It also settles the skill's total damage.
	/// </summary>
	private IEnumerator PlayTogetherWithMeLastStampAttack(PlayTogetherWithMeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stScale = _sklInfo.legEffect.localScale;
		var edScale = new Vector3(_sklInfo.rcvRingLeftFlg ? 1f : -1f, 1f, 1f);
		var stOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		var edOffsetPos = Vector2.up * _sklInfo.rcvSize * 2;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_sklInfo.legEffect.localScale = NikuEase.Lerp(stScale, edScale, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, NikuEase.EASING.SinOut));
		}, 0.1f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f) ;

		_StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f);

		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);
		G_BoundEffect.SetBoundEx(40f, 0.2f, false, 15, false);

		// This is read before the final damage call, so only the new part is displayed. If it
		// returns 300 and totalDamage becomes 500, the shown number is 200.
		var tmpDamage = _sklInfo.rcvStatus.getSklDmage();

		_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage, true, false, true);

		// The receiver is given the dead finish flag only when isDownDead holds after the final
		// damage.
		if( isDownDead( _sklInfo.rcvId ) ) {
			_sklInfo.rcvStatus.setStatusFlag((ulong)STATUS_FLAG.FINISH_ENEMY_DEAD);
		}

		yield return this.WaitForFixedSeconds(0.4f);
	}



	#endregion

}
