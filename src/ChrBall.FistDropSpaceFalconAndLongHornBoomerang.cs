/*
 * Runs a character's combo attacks as Unity coroutines: a nose-chop fan strike, a leaping fist
 * drop, a jump-over dash (space falcon) and a circling boomerang throw. Each public SetCombo_
 * entry point builds a per-run info object, resets the combo counters and combo-wait state, then
 * starts a coroutine that waits, picks a homing target, and runs aiming, movement and hit steps in
 * a fixed order. A finish step puts the character back to the wait pose, direction -90, zero speed
 * and the ready state. The fist drop and space falcon also clear their high-priority status there.
 * The aim cursor shares the G_AimTransform field across the combos, and most timing uses
 * fixed-step waits.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using Niku;


public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Picks the nearest shoot target, or the ring centre when there is none, and aims the skill
	/// object at it. It then plays a short shake alongside the skill animation, and the animation's
	/// callback collects and applies the hits.
	/// </summary>
	private IEnumerator _NoseChop_Animation(NoseChopExecutionData execData)
	{
		// A result of -1 means no target, so the ring centre set on the next line stays as the aim
		// point.
		int nearestTarget = SeqBattle.GetShootAttackTarget(execData.myStatus.nowpos);
		execData.targetPosition = NIKU.RING_CENTER_POS2;
		if( nearestTarget != -1 )
		{
			execData.targetPosition = SeqBattle.GetChrStatus(nearestTarget).nowpos2;
		}

		execData.skillBase.Setup(execData.AngleToTarget, execData.HitRadius);
		execData.skillObject.SetActive(true);

		// The fan's origin is the top of the body, half the height above the current position; it
		// is captured before the animation, so later movement does not shift it.
		Vector2 nosePos = execData.myStatus.nowpos2 + Vector2.up * (execData.myStatus.sizeH / 2f);

		float shakeAmplitudo = 15f;
		int shakeCount = 32;

		// This shake is not awaited, so its 0.3 s runs alongside the skill animation; a sine swept
		// through SPREAD_BULLET_ANGLE × 32 degrees moves the body back and forth by up to 15 along
		// the aim direction.
		StartCoroutine (Fade.FloatFade (t => {
			var shaking = execData.DirectionToTarget * shakeAmplitudo * Mathf.Sin(Fade.Lerp(0, SPREAD_BULLET_ANGLE * shakeCount, t, Easing.Linear) * Mathf.Deg2Rad);
			
			SetOffsetPos (shaking);
		}, duration:0.3f));

		yield return StartCoroutine(execData.skillBase.StartAnimation(() => {
			var hitList = SeqBattle.GetAllEnemyInfoInFanShapedArea(execData.myStatus.chrid, nosePos, execData.DirectionToTarget, 
				AR_BULLET_ANGLE, execData.HitRadius, true, true, false);

			// Each hit records its distance from the attacker's centre, not from nosePos, before
			// _NoseChop_ApplyHit receives it.
			execData.hitInfoList = hitList.Select(hi => new SeqBattle.NoseChopHitInfo (hi.RcvStatus, Vector2.Distance(hi.RcvStatus.nowpos2, execData.myStatus.nowpos2))).ToList();
			
			execData.hitInfoList.ForEach(hi => SeqBattle.Instance._NoseChop_ApplyHit(execData.myStatus, hi));
		}
		));
	}

	/// <summary>
	/// The frame counter is zeroed and the character is cleaned up before the ready state is set,
	/// so the character is never ready while still in the attack pose.
	/// </summary>
	private void _NoseChop_Finish(NoseChopExecutionData execData)
	{
		G_AtkComFrame = 0;

		_NoseChop_CleanUp(execData);

		SetConf (CONF_STS.CONF_READY);
	}

	private void _NoseChop_CleanUp(NoseChopExecutionData execData)
	{
		_NoseChop_CleanUpSelf ();
		execData.CleanExecutionData ();
	}

	/// <summary>
	/// Puts the character back into its idle state: it clears the combo flags, shows the wait pose
	/// facing -90 with zero speed and no Z rotation, and clears the SPABLON status.
	/// </summary>
	private void _NoseChop_CleanUpSelf()
	{
		SeqBattle		.ClrComboAtack					(G_ObjIndex);
		SeqBattle		.SetCharaPat					(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle		.SetCharaDir					(G_ObjIndex, -90);
		SeqBattle		.SetCharaSpeed					(G_ObjIndex, 0);
		
		SetOffsetRotZ (0);
		
		SeqBattle		.ClrComboUse					(G_ObjIndex);
		
		ChgChrIdleON	();
		SeqBattle		.ClrCharaStatus					(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
	}

	public void SetCombo_FistDrop()
	{
		// The info object carries the whole run's state, so it is passed to every step instead of
		// being stored on the component.
		var execInfo = new FistDropInfo (G_ObjIndex);

		_FistDropSetup (execInfo);

		StartCoroutine (_FistDropMain (execInfo));
	}

	private IEnumerator _FistDropMain (FistDropInfo execInfo)
	{
		// The target is chosen only after the aura wait, so it reflects positions at that moment,
		// and TargetId may be -1 if no one is found.
		yield return this.WaitForFixedSeconds (AURA_BASE_TIME);

		execInfo.TargetId = SeqBattle.GetHomingAttackTarget ();
		
		yield return StartCoroutine (_FistDropCursorAim (execInfo));
		yield return StartCoroutine (_FistDropJumpToTarget (execInfo));
		_FistDropApplyDamage (execInfo);
		yield return this.WaitForFixedSeconds (0.1f);
		yield return StartCoroutine (_FistDropReturn (execInfo));
		_FistDropFinish (execInfo);
	}

	/// <summary>
	/// The shockwave is built here, hidden, before the coroutine starts; the high-priority status
	/// set here is cleared only in _FistDropFinish.
	/// </summary>
	private void _FistDropSetup (FistDropInfo execInfo)
	{
		_FistDropEffectInit (execInfo);

		G_MoveWait = 0f;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
		
		SeqBattle.SetCharaStatus (execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	private void _FistDropFinish (FistDropInfo execInfo)
	{
		G_AtkComFrame = 0;

		// The shockwave exists only if its prefab loaded, so the null check lets finish run either
		// way.
		if( execInfo.shockwaveObject != null )
		{
			Destroy (execInfo.shockwaveObject);
			execInfo.shockwaveObject = null;
		}

		SeqBattle		.ClrComboAtack					( G_ObjIndex );
		SeqBattle		.SetCharaPat					( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle		.SetCharaDir					( G_ObjIndex, -90 );
		SeqBattle		.SetCharaSpeed					( G_ObjIndex, 0 );
		SeqBattle		.ClrComboUse					( G_ObjIndex );
		ChgChrIdleON	();
		SeqBattle		.ClrCharaStatus					( G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON );
		SeqBattle		.ClrCharaStatus					( G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI );
		SetConf 		(CONF_STS.CONF_READY);
	}

	/// <summary>
	/// Builds the white shockwave under the particle-effect root on the ball's layer, sized from
	/// WaveScale by comboRank, and leaves it inactive until the impact turns it on.
	/// </summary>
	private void _FistDropEffectInit (FistDropInfo execInfo)
	{
		var prefab = SeqBattle.Instance._GetSpCommonEffectPrefab ("Shockwave_White");
		if (prefab == null)
			return;
		execInfo.shockwaveObject = Instantiate (prefab);
		if (execInfo.shockwaveObject == null)
			return;
		NGUITools.SetLayer (execInfo.shockwaveObject, execInfo.myBall.gameObject.layer);
		execInfo.shockwaveObject.transform.parent = ParticleEffect.Instance.gameObject.transform;
		execInfo.shockwaveObject.transform.Identify ();

		var shockwave = execInfo.shockwaveObject.GetComponent<Common_Shockwave> ();
		if (shockwave != null)
		{
			shockwave.SetRadius (FistDropConst.WaveScale [execInfo.comboRank]);
		}
		execInfo.shockwaveObject.SetActive (false);
	}

	/// <summary>
	/// The cursor tweens from the character to the target in 0.1 s, and the 0.2 s wait lets it
	/// settle before the jump begins.
	/// </summary>
	private IEnumerator _FistDropCursorAim (FistDropInfo execInfo)
	{
		var tmpTargetAim = TargetAimManager.GetIdleObj (execInfo.myChrId);
		tmpTargetAim.ManualActive ();
		tmpTargetAim.transform.localPosition = G_Transform.localPosition;
		
		G_AimTransform = tmpTargetAim.transform;
		if (G_AimTransform != null)
		{
			TweenPosition tmpTween = G_AimTransform.GetComponent<TweenPosition> ();
			if (tmpTween != null)
			{
				tmpTween.from = G_Transform.localPosition;
				
				tmpTween.to = execInfo.TargetPos;
				
				tmpTween.duration = 0.1f;
				tmpTween.ResetToBeginning ();
				tmpTween.PlayForward ();
			}
		}

		yield return this.WaitForFixedSeconds (0.2f);
	}

	/// <summary>
	/// The aim cursor is hidden and its reference dropped, so the next combo starts with no cursor.
	/// </summary>
	private void _FistDropCursorClear (FistDropInfo execInfo)
	{
		if (G_AimTransform != null)
		{
			G_AimTransform.gameObject.SetActive (false);
			G_AimTransform = null;
		}
	}

	/// <summary>
	/// Lands beside the target instead of on it. For example, sizes 40 and 60 give standWidth 100;
	/// from x 0 toward a target at x 300, the gap 300 exceeds 100, so the foot point is 200. A
	/// target at x 80 is within range, so the foot point becomes 80 + 40 = 120.
	/// </summary>
	private IEnumerator _FistDropJumpToTarget (FistDropInfo execInfo)
	{
		var startPos = execInfo.myStatus.nowpos;
		float standWidth;
		if (execInfo.TargetId != -1) {
			standWidth = execInfo.myStatus.sizeH + RingStatus.Instance.ChrList [execInfo.TargetId].sizeH;
		} else {
			// With no target, twice the character's own size is used as the spacing.
			standWidth = execInfo.myStatus.sizeH * 2f;
		}

		var tmpLen = execInfo.TargetPos.x - startPos.x;

		Vector3 footPos;

		if (Mathf.Abs (tmpLen) <= standWidth) {
			footPos = execInfo.TargetPos + Vector3.right * (tmpLen / 2f);
		} else {
			footPos = execInfo.TargetPos + Vector3.right * (execInfo.TargetPos.x < startPos.x ? standWidth : -standWidth);
		}

		// The landing point is never lower than the take-off height.
		if (startPos.y > footPos.y) {
			footPos.y = startPos.y;
		}

		// The arc peak scales with the spacing; a standWidth of 100 gives 250.
		var jumpHeight = standWidth * 2.5f;
		var jumpAngle = execInfo.TargetPos.x < startPos.x ? 50f : -50f;
		
		// pawaa-
		yield return StartCoroutine(Fade.FloatFade(_t => {
			// Crouch phase, 0.13 s: the ground position dips by a LerpWave toward 16 and the body
			// is squashed vertically toward 0.9.
			execInfo.myStatus.setNowPos(startPos - Vector3.up * NikuMath.LerpWave(0f, 16f, _t, NikuMath.EASINGWAVE.QuadWave));
			execInfo.myBall.SetBodyScale (new Vector2 (1f, NikuMath.LerpWave (1f, 0.9f, _t, NikuMath.EASINGWAVE.QuadWave)));
		}, duration: 0.13f));

		// Surrrrrrrrrrrrr
		yield return StartCoroutine(Fade.FloatFade(_t => {
			// The height lives in the visual offset while nowpos moves linearly to the foot point,
			// so the logical position stays on the ground path.
			execInfo.myBall.SetOffsetPos(Vector2.up * Fade.Lerp(0f, jumpHeight, _t, Easing.QuadOut));
			execInfo.myStatus.setNowPos(Fade.Lerp(startPos, footPos, _t, Easing.Linear));
		}, duration: 0.2f));

		yield return this.WaitForFixedSeconds (0.2f);

		SeqBattle.SetCharaPat (execInfo.myChrId, NIKU_ENUMS.DISPPAT.ATACK);

		// The dive angle is taken from the visible top position, ground plus offset, to the
		// target, plus 90 to match the sprite's facing.
		Vector3 topPos = execInfo.myStatus.nowpos + (Vector3)execInfo.myBall.GetOffsetPos ();
		execInfo.myBall.SetOffsetRotZ ((float)NikuMath.GetPoint2Ang (topPos, execInfo.TargetPos) + 90f);

		yield return StartCoroutine (Fade.FloatFade (_t => {
			execInfo.myBall.SetOffsetPos (Vector2.up * Fade.Lerp (jumpHeight, 0f, _t, Easing.QuadIn));
			execInfo.myStatus.setNowPos (Fade.Lerp (footPos, execInfo.TargetPos, _t, Easing.Linear));
		}, duration: 0.1f));
	}

	/// <summary>
	/// Hides the cursor, shows the shockwave at the target and plays the hit sound. The area damage
	/// is started but not awaited, and the main sequence waits 0.1 s after it.
	/// </summary>
	private void _FistDropApplyDamage (FistDropInfo execInfo)
	{
		_FistDropCursorClear (execInfo);

		if (execInfo.shockwaveObject != null) {
			execInfo.shockwaveObject.transform.localPosition = execInfo.TargetPos;
			execInfo.shockwaveObject.SetActive (true);
		}
		SoundManagerUI.Instance.PlaySE (SeId.SE_25, 1f);

		StartCoroutine (SeqBattle.Instance.ComboDamageArea (
			execInfo.myChrId, 
			execInfo.TargetPos, 
			execInfo.HitRadiusRate, 
			0.1f
			)
		);
	}

	private IEnumerator _FistDropReturn (FistDropInfo execInfo)
	{
		SeqBattle.SetCharaPat (execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.myBall.SetOffsetRotZ (0f);

		var lastPos = execInfo.myStatus.nowpos;
		var jumpHeight = execInfo.myStatus.sizeH * 4f;
		// The return hop spins 720 degrees either way depending on which side the start point is
		// on; the rotation is zeroed afterwards, so it ends upright.
		var jumpAngle = execInfo.myStatus.nowpos.x < execInfo.initialPos.x ? -720f : 720f;

		yield return StartCoroutine (Fade.FloatFade (_t => {
			execInfo.myStatus.setNowPos (Fade.Lerp (lastPos, execInfo.initialPos, _t, Easing.Linear));
			execInfo.myBall.SetOffsetPos (Vector2.up * NikuMath.LerpWave (0f, jumpHeight, _t, NikuMath.EASINGWAVE.QuadWave));
			execInfo.myBall.SetOffsetRotZ (Fade.Lerp (0f, jumpAngle, _t, Easing.Linear));
		}, duration: 0.3f));
		
		execInfo.myBall.SetOffsetRotZ (0f);
	}

	public void SetCombo_SpaceFalcon ()
	{
		var execInfo = new SpaceFalconInfo ();
		execInfo.Initialize (G_ObjIndex);
		_SpaceFalconSetup (execInfo);
		StartCoroutine (SpaceFalconMain (execInfo));
	}

	/// <summary>
	/// With no target every attack step is skipped, but SpaceFalconFinish still runs, so the
	/// statuses set in setup are always cleared.
	/// </summary>
	private IEnumerator SpaceFalconMain (SpaceFalconInfo execInfo)
	{
		yield return this.WaitForFixedSeconds (AURA_BASE_TIME);

		execInfo.targetId = SeqBattle.GetHomingAttackTarget (); 
		if (execInfo.targetId != -1) {
			yield return StartCoroutine (SpaceFalconCursorAim (execInfo));
			yield return StartCoroutine (SpaceFalconJumpOverTarget (execInfo));
			yield return StartCoroutine (SpaceFalconAttack (execInfo));
			yield return StartCoroutine (SpaceFalconReturn (execInfo));
		}

		SpaceFalconFinish (execInfo);
	}

	private void _SpaceFalconSetup (SpaceFalconInfo execInfo)
	{
		G_MoveWait = 0f;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
		
		SeqBattle.SetCharaStatus (execInfo.myChrId, ChrStatus.CHR_USESTS_HIGHPRI);
		SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	/// <summary>
	/// Same reset as the other finish steps, including removal of the high-priority flag set in
	/// _SpaceFalconSetup.
	/// </summary>
	private void SpaceFalconFinish (SpaceFalconInfo _execInfo)
	{
		G_AtkComFrame = 0f;

		SeqBattle		.ClrComboAtack					(G_ObjIndex);
		SeqBattle		.SetCharaPat					(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle		.SetCharaDir					(G_ObjIndex, -90);
		SeqBattle		.SetCharaSpeed					(G_ObjIndex, 0);
		SeqBattle		.ClrComboUse					(G_ObjIndex);
		ChgChrIdleON	();
		SeqBattle		.ClrCharaStatus					(G_ObjIndex, ChrStatus.CHR_USESTS_SPABLON);
		SeqBattle		.ClrCharaStatus					(G_ObjIndex, ChrStatus.CHR_USESTS_HIGHPRI);
		SetConf 		(CONF_STS.CONF_READY);
	}

	private IEnumerator SpaceFalconCursorAim (SpaceFalconInfo execInfo)
	{
		var tmpTargetAim	= TargetAimManager.GetIdleObj (execInfo.myChrId);

		tmpTargetAim.ManualActive	();
		tmpTargetAim.transform.localPosition	= G_Transform.localPosition;
		
		G_AimTransform	= tmpTargetAim.transform;
		
		if (G_AimTransform != null)
		{
			var tmpTween = G_AimTransform.GetComponent<TweenPosition>();
			if (tmpTween != null)
			{
				tmpTween.from = G_Transform.localPosition;
				
				tmpTween.to		= execInfo.targetPos;
				
				tmpTween.duration = 0.1f;
				tmpTween.ResetToBeginning ();
				tmpTween.PlayForward ();
			}
		}

		yield return this.WaitForFixedSeconds (0.2f);
	}

	private void _SpaceFalconCursorClear (SpaceFalconInfo _execInfo)
	{
		if( G_AimTransform != null )
		{
			G_AimTransform.gameObject.SetActive(false);
			G_AimTransform = null;
		}
	}

	/// <summary>
	/// Jumps to a point past the target found by GetOverEnemyPos with offset 200. The turn sign is
	/// 4 when the current x is greater than that point, otherwise -4, and the landing sound plays
	/// once WaitForConfReady completes.
	/// </summary>
	private IEnumerator SpaceFalconJumpOverTarget (SpaceFalconInfo _execInfo)
	{
		var startPos = _execInfo.myStatus.nowpos;
		if (_execInfo.targetId == -1) {
			yield break;
		}

		var jumpTargetPos = NikuMath.GetOverEnemyPos (_execInfo.myStatus.nowpos,
			                    _execInfo.targetPos,
			                    200f,
			                    _execInfo.myStatus.sizeH);
		var isEnemyRight = _execInfo.myStatus.nowpos.x > jumpTargetPos.x;
		_execInfo.myBall.SetCommonJumpTurnTo (jumpTargetPos, 300f, 3f, 0f, (isEnemyRight ? 4 : -4));
		SoundManagerUI.Instance.PlaySE (SeId.SE_58, 1f);

		yield return StartCoroutine (_execInfo.myBall.WaitForConfReady ());
		SoundManagerUI.Instance.PlaySE (SeId.SE_125, 1f);

		yield return this.WaitForFixedSeconds (0.2f);
	}

	/// <summary>
	/// Dashes back toward the start position at 1750 units per second, about 35 per step at a 0.02
	/// s fixed step, and checks for hits every step. Within 150 of the end the step shrinks by 0.2
	/// + DH_SCA_1STDOWN × distance / 150, and each step is capped at the remaining distance.
	/// </summary>
	private IEnumerator SpaceFalconAttack (SpaceFalconInfo _execInfo)
	{
		float angle = Vector2Extensions.GetAngle ((_execInfo.initialPos - _execInfo.myStatus.nowpos).ToVector2 ()) + 90f;
		_execInfo.myBall.SetOffsetRotZ (angle);

		Vector3 startPos = _execInfo.myStatus.nowpos;
		Vector3 endPos = _execInfo.initialPos;
		
		// Each step that ends within one step of the goal decrements this count, so the dash holds
		// at the end for 10 steps in all, arrival included, with hit checks continuing. At
		// distance 0 the factor is 0.2, so the step stays positive and the count still falls.
		_execInfo.waitCount = 10;

		const float speed = 1750f;
		var initialSpeed = speed * Time.fixedDeltaTime;

		while( _execInfo.waitCount > 0 )
		{
			SeqBattle.Instance.SpaceFalconAttackHitCheck( _execInfo.myChrId );
			var toTargetDist = (endPos.ToVector2 () - _execInfo.myStatus.nowpos2).magnitude;
			var moveVector = (endPos.ToVector2 () - _execInfo.myStatus.nowpos2).normalized;

			float movePerFrame = initialSpeed;
			if (toTargetDist < 150f) {
				movePerFrame *= 0.2f + DH_SCA_1STDOWN * toTargetDist / 150f;
			}
			moveVector *= Mathf.Min (movePerFrame, toTargetDist);

			_execInfo.myStatus.addNowPos (moveVector);

			if (toTargetDist < movePerFrame)
			{
				_execInfo.waitCount--;				
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		TargetAimManager.DispObj (false, _execInfo.myChrId);
	}

	private IEnumerator SpaceFalconReturn (SpaceFalconInfo _execInfo)
	{
		_execInfo.myBall.SetCommonJumpTurnTo (_execInfo.initialPos, 60f, 4f, 0f);
		yield return	StartCoroutine (_execInfo.myBall.WaitForConfReady ());
	}

	/// <summary>
	/// The coroutine's first action is a fixed-update wait, so SetConf below runs before any bullet
	/// search or target check.
	/// </summary>
	public void SetCombo_LongHornBoomerang ()
	{
		var execInfo = new LongHornBoomerangExecutionInfo ();
		_LongHornBoomerang_Preparation (execInfo);
		G_MoveWait = 0f;
		StartCoroutine (StartComboLongHornBoomerang (execInfo));

		SetConf (CONF_STS.CONF_GENERALCOMBOWAIT);
	}

	private IEnumerator StartComboLongHornBoomerang (LongHornBoomerangExecutionInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine (_LongHornBoomerang_SearchBullet (execInfo));
		// The combo is abandoned when there is no effect object, when fewer free bullets than
		// BulletNumber were found, or when there is no target. An empty bulletIds list also
		// fails the count check.
		if (execInfo.comboObject == null 
			|| execInfo.bulletIds.Count < execInfo.BulletNumber
			|| execInfo.targetId == -1) {
			yield return StartCoroutine (ForceEndComboLongHornBoomerang (execInfo));
			yield break;
		}

		yield return StartCoroutine (_LongHornBoomerang_PreliminaryAction (execInfo));
		yield return StartCoroutine (_LongHornBoomerang_Throw (execInfo));
		
		EndComboLongHornBoomerang (execInfo);			
	}
	
	/// <summary>
	/// The boomerang path is a circle through the character and the target. For self (0,0) and
	/// target (200,0), the centre is (100,0), the radius 100, and the start angle is that of vector
	/// (-100,0) about the centre.
	/// </summary>
	private void _LongHornBoomerang_Preparation (LongHornBoomerangExecutionInfo execInfo)
	{
		execInfo.Initialize (G_ObjIndex);

		_LongHornBoomerang_PrepareAnimation (execInfo);

		execInfo.targetId = SeqBattle.GetHomingAttackTarget ();
		if (execInfo.targetId != -1) {
			execInfo.targetPos = SeqBattle.GetCharaPosi (execInfo.targetId);

			execInfo.pathCenter = NikuMath.GetMedPoint (execInfo.myStatus.nowpos2, execInfo.targetPos);
			var vectorFromCenter = execInfo.myStatus.nowpos - execInfo.pathCenter;
			execInfo.pathRadius = vectorFromCenter.magnitude;
			execInfo.pathStartingAngle = Vector3Extensions.GetAngleZ (vectorFromCenter);
		}

		// comboType is read after the path is set and chooses the MagicSquare hide and show steps,
		// the spin, and which hit check is used.
		execInfo.comboType = StageDataManager.Instance.GetCharaComboDataType (execInfo.myChrId, SeqBattle.GetChrStatus (execInfo.myChrId).isBreakOn);
	}

	private void _LongHornBoomerang_PrepareAnimation (LongHornBoomerangExecutionInfo execInfo)
	{ 
		// Without a prefab, comboObject stays null and the combo is later force-ended.
		var pretab = execInfo.myBall._getComboPrefab (false);
		if (pretab == null) {
			return;
		}
		execInfo.comboObject = Instantiate (pretab);
		if (execInfo.comboObject == null) {
			return;
		}
		NGUITools.SetLayer (execInfo.comboObject, execInfo.myBall.gameObject.layer);
		execInfo.comboObject.transform.parent = BulletManager.Instance.gameObject.transform;
		execInfo.comboObject.transform.Identify ();
		
		//　ロンホーブーメラン弾全般のｺﾝﾎﾟ演出をこのスクリプトを使いまわす
		execInfo.comboEffect = execInfo.comboObject.GetComponent<Combo_7001> ();
		
		execInfo.comboObject.SetActive (false);
	}

	private IEnumerator _LongHornBoomerang_SearchBullet (LongHornBoomerangExecutionInfo execInfo)
	{
		// Requests BulletNumber shared bullets, then polls for free ones once per fixed step, for
		// at most 100 steps.
		for(int i = 0; i < execInfo.BulletNumber; i++)
		{
			BulletManager.CreateBullet (BulletManager.BULLETTYPE.COMBOSHARE);
		}

		int retryCount = 0;
		while (retryCount < 100 && execInfo.bulletIds.Count < execInfo.BulletNumber)
		{
			int id = BulletManager.SerchFreeBullet (BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
			if (id != -1)
			{
				execInfo.bulletIds.Add (id);	// エラーが発生したら-1を返して無視するかんじ
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
			
			retryCount++;
		}

		yield break;
	}

	/// <summary>
	/// The MagicSquare type hides the character, its effects and its gauge. Other types swing the
	/// body back from the path angle: angleDif rises to AR_BULLET_ANGLE halfway, then falls back,
	/// e.g. angle 0.5 and 1.5 both give 0.5 × AR_BULLET_ANGLE.
	/// </summary>
	private IEnumerator _LongHornBoomerang_PreliminaryAction (LongHornBoomerangExecutionInfo execInfo)
	{
		if (IsCharaDispOff (execInfo)) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
			SetCharaDispOFF ();
			SeqBattle.DispSpChrEffectJump (false, G_ObjIndex);
			DispBackFire (false);
			_DispBossFire(false);
			chrStatus.ControlLifeGaugeIfMyClientEnemy (false);
		} else {
			SeqBattle.SetCharaPat (execInfo.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
			execInfo.myBall.SetOffsetRotZ (execInfo.pathStartingAngle - 90f);
			yield return this.WaitForFixedSeconds (0.2f);


			yield return StartCoroutine (Fade.FloatFade (_t => {
				var angle = Fade.Lerp (0f, 2f, _t, Easing.QuadIn);
				float angleDif = 0f;
				if (angle > 1f) {
					angleDif = AR_BULLET_ANGLE * (2 - angle);
				} else {
					angleDif = angle * AR_BULLET_ANGLE;
				}
				execInfo.myBall.SetOffsetRotZ (execInfo.pathStartingAngle - 90f + angleDif);
			}, duration: 0.2f));
		}
	}

	private bool IsCharaDispOff (LongHornBoomerangExecutionInfo execInfo)
	{
		// マジックスクエアはキャラ描画停止してるので、それを再表示する処理を挟む
		if (execInfo.comboType == Niku.Models.Data.ComboData.Type.MagicSquare) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Activates the effect and the bullets, launches each bullet along the arc with staggered
	/// delays, waits for every movement to end, stops the bullets, and restores the character.
	/// </summary>
	private IEnumerator _LongHornBoomerang_Throw (LongHornBoomerangExecutionInfo execInfo)
	{
		execInfo.comboObject.SetActive (true);

		// 弾アクティブ化
		execInfo.bulletIds.ForEach (id =>BulletManager.Instance.SetBulletActive (id));
		
		// エフェクト設定
		for(int i = 0; i < execInfo.BulletNumber; i++)
		{
			execInfo.comboEffect [i].SetLocalPosition (execInfo.myStatus.nowpos);
			execInfo.comboEffect [i].SetLocalScale ((Vector2.one) * execInfo.LongHornScale);
			execInfo.comboEffect [i].BulletId = execInfo.bulletIds[i];
		}
		
		//　弾が出る分の待ち時間
		var coList = new List<Coroutine>();
		
		// The total stagger is capped at ThrowTime.
		float delayUntilLast = Math.Min(execInfo.ThrowTime, execInfo.ThrowTime * execInfo.AllocatedBaseDelayUntilLastBullet * (float)Math.Ceiling((double)(execInfo.BulletNumber / execInfo.SupposedNumberOfBulletForBaseDelay)));
		
		// The stagger is split in proportions; for 3 bullets this is 3, so the waits are 1/3, 2/3
		// and 0 of delayUntilLast, and the last bullet adds no wait.
		float totalPortion = execInfo.BulletNumber * (execInfo.BulletNumber - 1) / 2.0f;
		totalPortion -= ( execInfo.BulletNumber - 1 ) % 2 == 0 ? 0 : execInfo.BulletNumber;
		for(int i = 0; i < execInfo.BulletNumber; i++)
		{
			_LongHornBoomerang_Throw_Inner (execInfo, ref coList, i);
			yield return this.WaitForFixedSeconds ( delayUntilLast * ( (i+1) % execInfo.BulletNumber ) / totalPortion);
		}
		
		for( int i = 0; i < execInfo.BulletNumber; i++ )
		{
			// Waiting for each movement coroutine in turn means the bullets stop in index order,
			// each no sooner than its own arc ends.
			yield return coList[i];
			BulletManager.StopBullet (execInfo.bulletIds [i]);
		}
		
		for( int i = 0; i < execInfo.BulletNumber; i++ )
		{
			execInfo.isBulletsMoving[i] = false;	// スピン処理終了
			// This one-step wait gives the spin coroutine a chance to see the cleared flag and
			// exit, so it does not overwrite the zero rotation set next.
			yield return YieldInstructionCache.WaitForFixedUpdate;
			execInfo.comboEffect [i].SetLocalRotation (0f);
		}
		
		execInfo.comboObject.SetActive (false);
		
		if (IsCharaDispOff (execInfo)) {
			SetCharaDispON ();
			SeqBattle.DispSpChrEffectJump (true, G_ObjIndex);
			DispBackFire (true);
			_DispBossFire(true);
			chrStatus.ControlLifeGaugeIfMyClientEnemy (true);
		} else {
			SeqBattle.SetCharaPat (execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		}

		execInfo.myBall.SetOffsetRotZ (0f);
		
		// Pads short throws; for example, ThrowTime 0.5 and a stagger of 0.2 sum to 0.7, under
		// 0.8, so a further 0.3 s is waited.
		if (execInfo.ThrowTime + delayUntilLast < 1.2f - 0.4f) {
			yield return this.WaitForFixedSeconds (1.2f - execInfo.ThrowTime - 0.4f);
		}
	}

	private void _LongHornBoomerang_Throw_Inner (LongHornBoomerangExecutionInfo execInfo, ref List<Coroutine> coList, int index)
	{
		// The flag's index matches index only because the throws are launched in increasing order,
		// one call each.
		execInfo.isBulletsMoving.Add (true);
		execInfo.comboEffect [index].SynchronizeBulletPosition ();

		//　ブーメラン弾スピン処理
		if (execInfo.comboType == Niku.Models.Data.ComboData.Type.LongHornBoomerang)
		{
			StartCoroutine (_LongHornBoomerang_BoomerangSpins (execInfo, index));
		}

		//　固有弾移動処理
		coList.Add (StartCoroutine (Fade.FloatFade (_t => {
			// Each bullet sweeps SPREAD_BULLET_ANGLE around the path centre from the start angle,
			// easing out over ThrowTime, with a hit check on every update.
			var angle = execInfo.pathStartingAngle + Fade.Lerp (0f, SPREAD_BULLET_ANGLE, _t, Easing.QuadOut);
			var nextPos = execInfo.pathCenter + Vector3Extensions.GetZRotated (Vector3.right, angle) * execInfo.pathRadius;
			execInfo.comboEffect [index].SetLocalPosition (nextPos);

			if (execInfo.comboType == Niku.Models.Data.ComboData.Type.LongHornBoomerang)
			{
				SeqBattle.Instance.ComboNowBulletPosHitCheck (execInfo.myChrId, execInfo.bulletIds[index], execInfo.LongHornHitRadius);
			} 
			else 
			{
				// 被弾時エフェクト表示がNONE以外の設定
				SeqBattle.Instance.ComboNowBulletPosHitCheckWithAddStatus (
					execInfo.myChrId, 
					execInfo.bulletIds [index], 
					execInfo.LongHornHitRadius, 
					SeId.SE_22
				);
			}

		}, duration : execInfo.ThrowTime)));
	}

	/// <summary>
	/// Spins the effect through SPREAD_BULLET_ANGLE every 0.3 s, with elapsed time wrapped by
	/// modulo, until its moving flag is cleared or the list is empty.
	/// </summary>
	private IEnumerator _LongHornBoomerang_BoomerangSpins (LongHornBoomerangExecutionInfo execInfo, int statusIndex)
	{
		float elapsedTime = 0f;
		while (!execInfo.isBulletsMoving.IsNullOrEmpty() && execInfo.isBulletsMoving[statusIndex])
		{
			float angle = SPREAD_BULLET_ANGLE * elapsedTime / 0.3f;
			execInfo.comboEffect [statusIndex].SetLocalRotation (angle);
			elapsedTime += Time.fixedDeltaTime;
			elapsedTime %= 0.3f;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}

	/// <summary>
	/// Waits 1.2 s before the normal end step, so an abandoned boomerang still spends time in the
	/// combo-wait state.
	/// </summary>
	private IEnumerator ForceEndComboLongHornBoomerang (LongHornBoomerangExecutionInfo execInfo)
	{
		yield return this.WaitForFixedSeconds (1.2f);
		EndComboLongHornBoomerang (execInfo);
	}
}
