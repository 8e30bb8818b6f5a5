/*
 * Plays the Adrenaline Bridge skill as one coroutine chain. The two attackers (main and sub) and
 * the receiver crouch, leap off the top of the screen, and reappear at ring centre inside a
 * scene-change effect for a combined strike. They then drop out of view, fall back onto the
 * receiver's starting spot, and the hit, damage and cleanup steps run. Every step reads and writes
 * one shared AdrenalineBridgeExecutionInfo, which Preparation must fill first. The phase status is
 * set to SKLEXECWAIT when the sequence starts and to TURNEND only after the last step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using static NIKU_ENUMS;
using NORVIRIX;

public partial class SeqBattle {

	public void PhaseAdrenalineBridgeStart() {
		_PhaseAdrenalineBridgeStart ();		
	}

	void _PhaseAdrenalineBridgeStart() {
		SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_AdrenalineBridge());
	}

	/// <summary>
	/// Each step is awaited in turn, so the order below is the on-screen order. The main effect
	/// object is switched on only for the off-ring part (JumpIn and FallOut) and is switched off
	/// again before the cut-in and FallIn.
	/// </summary>
	IEnumerator _PhaseSP_AdrenalineBridge() {
		yield return YieldInstructionCache.WaitForFixedUpdate;

		AdrenalineBridgeExecutionInfo execInfo = new AdrenalineBridgeExecutionInfo();
		_AdrenalineBridge_Preparation(execInfo);
		yield return base.StartCoroutine(_AdrenalineBridge_SetPriorityForTCH(execInfo));
		yield return base.StartCoroutine(_AdrenalineBridge_GetInPosition(execInfo));
		yield return base.StartCoroutine(_AdrenalineBridge_JumpOut(execInfo));
		yield return base.StartCoroutine(_AdrenalineBridge_SetPriorityForAB(execInfo));

		// skillMainObj and skillMainEffect are created in _AdrenalineBridge_PrepareAnimation_Main,
		// so that step must run before this point.
		execInfo.skillMainObj.SetActive(true);
		yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);
		yield return execInfo.skillMainEffect.ChangeScene();
		yield return base.StartCoroutine(_AdrenalineBridge_JumpIn(execInfo));
		yield return base.StartCoroutine(_AdrenalineBridge_FallOut(execInfo));
		yield return execInfo.skillMainEffect.RevertScene();
		execInfo.skillMainObj.SetActive(false);

		yield return base.StartCoroutine(StartToEndCutinCo());

		yield return base.StartCoroutine(_AdrenalineBridge_FallIn(execInfo));
		yield return base.StartCoroutine(_AdrenalineBridge_ApplyDamage(execInfo));
        yield return base.StartCoroutine(_AdrenalineBridge_Finishing(execInfo));

        RingCamera.ZoomOUT(0.25f);

		// totalDamage is read only after the ApplyDamage and Finishing steps have finished.
		yield return base.StartCoroutine(spMobAnaStart (execInfo.totalDamage));
		yield return base.StartCoroutine(_AdrenalineBridge_ResetPriority(execInfo));
		_AdrenalineBridge_CleanUp(execInfo);
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
	}
		
	/// <summary>
	/// Copies the current skill ids into execInfo and builds both effect objects. It then puts the
	/// three characters in their wait pose with zero rotation and idle motion off. Gauges are
	/// hidden only for characters that ChkMyClientEnemy reports.
	/// </summary>
	void _AdrenalineBridge_Preparation(AdrenalineBridgeExecutionInfo execInfo) {
		execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SkillType2);
		execInfo.topLayer = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
		_AdrenalineBridge_PrepareAnimation (execInfo);
		StartSP(SP_STARTMODE.MODE2VS1, false);
		execInfo.ApplyToAll((ChrStatus chrStatus) => { SetCharaPat(chrStatus.chrid, DISPPAT.WAIT); });
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.SetOffsetRotZ(0.0f); });
		_DispSpChrEffectJump(false, execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId, execInfo.rcvMainId);
		if(ChkMyClientEnemy(execInfo.atkMainId))
			execInfo.ApplyToAtk((ChrStatus chrStatus) => { chrStatus.chrLife.SetGuageDispOFF(); });
		if(ChkMyClientEnemy(execInfo.rcvMainId))
			execInfo.ApplyToRcv((ChrStatus chrStatus) => { chrStatus.chrLife.SetGuageDispOFF(); });
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.ChgChrIdleOFF(); });
		// This loop covers every character in the ring, not only the three in execInfo, so nobody
		// else moves during the sequence.
		G_Ring.ChrList.ForEach((ChrStatus chrStatus) => { chrStatus.setMoveSpd(0.0); });
	}

	void _AdrenalineBridge_PrepareAnimation(AdrenalineBridgeExecutionInfo execInfo) {
		_AdrenalineBridge_PrepareAnimation_Main (execInfo);
		_AdrenalineBridge_PrepareAnimation_Blood (execInfo);
	}

	/// <summary>
	/// If the prefab is missing or the instantiate result isn't a GameObject, this returns early
	/// and leaves skillMainObj and skillMainEffect unset.
	/// </summary>
	void _AdrenalineBridge_PrepareAnimation_Main(AdrenalineBridgeExecutionInfo execInfo) {
		GameObject effectPrefab = GetSkillEffect ();
		if (effectPrefab == null) {
			return;
		}

		if ((execInfo.skillMainObj = UnityEngine.Object.Instantiate (effectPrefab, Vector2.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject) == null) {
			return;
		}

		// The object takes the skill user's layer and is parented under topLayer. It stays
		// inactive until the main sequence enables it.
		NGUITools.SetLayer(execInfo.skillMainObj, execInfo.skillUseBall.gameObject.layer );
		execInfo.skillMainObj.transform.parent = execInfo.topLayer;
		execInfo.skillMainObj.transform.Identify ();
		execInfo.skillMainEffect = execInfo.skillMainObj.GetComponent<AdrenalineBridgeSceneChange>();
		execInfo.skillMainObj.SetActive(false);
	}

	/// <summary>
	/// The blood effect is parented under BulletManager and turned 180 degrees about Z. It stays
	/// inactive until FallIn places it at the receiver, and only if it was created.
	/// </summary>
	void _AdrenalineBridge_PrepareAnimation_Blood(AdrenalineBridgeExecutionInfo execInfo) {
		GameObject bloodPrefab = _GetSpCommonEffectPrefab (_blood_effect_name);
		if (bloodPrefab == null) {
			return;
		}

		if ((execInfo.skillBloodObj = UnityEngine.Object.Instantiate (bloodPrefab, Vector2.zero, Quaternion.LookRotation (Vector3.forward)) as GameObject) == null) {
			return;
		}

		NGUITools.SetLayer(execInfo.skillBloodObj, execInfo.rcvMainBall.gameObject.layer );
		execInfo.skillBloodObj.transform.parent = BulletManager.Instance.transform;
		execInfo.skillBloodObj.transform.Identify ();
		execInfo.skillBloodObj.transform.localRotation = Quaternion.Euler (Vector3.forward * 180.0f);
		execInfo.skillBloodObj.SetActive(false);
	}

	/// <summary>
	/// Draw order for the approach: receiver +6, attacker main +10, attacker sub +14. SortFlag is
	/// cleared and the code waits for end of frame before the priorities are written; ResetPriority
	/// sets SortFlag back to true.
	/// </summary>
	IEnumerator _AdrenalineBridge_SetPriorityForTCH(AdrenalineBridgeExecutionInfo execInfo) {
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.rcvMainBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 6);
		execInfo.atkMainBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 10);
		execInfo.atkSubBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 14);
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// After the jump-out the order is reversed: attacker main +6, attacker sub +10, receiver +14.
	/// </summary>
	IEnumerator _AdrenalineBridge_SetPriorityForAB(AdrenalineBridgeExecutionInfo execInfo) {
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.atkMainBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 6);
		execInfo.atkSubBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 10);
		execInfo.rcvMainBall.SetPriority(NIKU_ENUMS.PRIORITY_BALLLIST.PRIORITY_LAYER02 + 14);
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	/// <summary>
	/// Restores SortFlag and clears the DEATH passive bit on all three characters.
	/// </summary>
	IEnumerator _AdrenalineBridge_ResetPriority(AdrenalineBridgeExecutionInfo execInfo) {
		SortFlag = true;
		execInfo.ApplyToAll ((ChrStatus chrStatus) => { chrStatus.clrStatusFlag ((ulong) NIKU_ENUMS.BIT_PASSIVE.DEATH); });
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
		
	/// <summary>
	/// The camera zooms toward the receiver's initial position, measured as an offset from ring
	/// centre. It then runs the main or sub approach depending on which side used the skill.
	/// </summary>
	IEnumerator _AdrenalineBridge_GetInPosition(AdrenalineBridgeExecutionInfo execInfo) {
		Vector3 cameraMovement = execInfo.rcvMainInitialPos - NIKU.RING_CENTER_POS3;
		RingCamera.ZoomInFree(cameraMovement.x, cameraMovement.y, 0.25f);
		yield return this.WaitForFixedSeconds(0.3f);

		if (G_SkillType2.IsMain()) {
			yield return StartCoroutine (_AdrenalineBridge_GetInPosition_Main(execInfo));
		} else {
			yield return StartCoroutine (_AdrenalineBridge_GetInPosition_Sub (execInfo));
		}

		yield return this.WaitForFixedSeconds(0.2f);
	}

	IEnumerator _AdrenalineBridge_GetInPosition_Main(AdrenalineBridgeExecutionInfo execInfo) {
		// The attacker main moves aside only when it is level with or right of the receiver. It
		// steps 100 units away from the receiver vertically, but flips direction if that would
		// cross y 440 or y -260. Example: main at y 380 above the receiver, so goUp is 480, which
		// is over 440, so it uses goDown at 280.
		if (execInfo.atkMainStatus.nowpos.x >= execInfo.rcvMainStatus.nowpos.x) {
			var goUp = execInfo.atkMainStatus.nowpos + Vector3.up * 100.0f;
			var goDown = execInfo.atkMainStatus.nowpos + Vector3.down * 100.0f;
			var isMainUp = execInfo.atkMainStatus.nowpos.y > execInfo.rcvMainStatus.nowpos.y;
			var mainPos = isMainUp ? goUp : goDown;	
			if (isMainUp && goUp.y > 440.0f) {
				mainPos = goDown;
			}
			if (!isMainUp && goDown.y < -260.0f) {
				mainPos = goUp;
			}
			execInfo.atkMainBall.SetCommonJumpTo (mainPos, 200.0f, 3.0f);			
		}

		// The sub goes one receiver height to the receiver's right and drops by the height
		// difference. Example: receiver sizeH 60 and sub sizeH 40 gives 60 right and 20 down.
		Vector3 subPos = execInfo.rcvMainStatus.nowpos + Vector3.right * execInfo.rcvMainStatus.sizeH + Vector3.down * (execInfo.rcvMainStatus.sizeH - execInfo.atkSubStatus.sizeH);
		execInfo.atkSubBall.SetCommonJumpTo (subPos, 200.0f, 3.0f);

		yield return base.StartCoroutine(execInfo.atkMainBall.WaitForConfReady ());
		yield return base.StartCoroutine(execInfo.atkSubBall.WaitForConfReady ());
	}

	IEnumerator _AdrenalineBridge_GetInPosition_Sub(AdrenalineBridgeExecutionInfo execInfo) {
		Vector3 subCurPos = execInfo.atkSubStatus.nowpos;
		Vector3 subPos = execInfo.rcvMainStatus.nowpos + Vector3.right * execInfo.rcvMainStatus.sizeH + Vector3.down * (execInfo.rcvMainStatus.sizeH - execInfo.atkSubStatus.sizeH);
		Vector3 dir = subPos - subCurPos;
		// The sub is rotated to face its dash direction (the direction angle plus 90). It slides
		// there in 0.2 seconds and then returns to upright and the wait pose.
		float chrBallRot = NikuMath.ModRotValF (dir.GetAngleZ () + 90.0f, 0);

		SetCharaPat (execInfo.atkSubId, NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkSubBall.SetOffsetRotZ (chrBallRot);

		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			Vector3 lerpPos = NORVIRIX.Fade.Lerp(subCurPos, subPos, _t, NORVIRIX.Easing.QuadOut);
			execInfo.atkSubStatus.setNowPos(lerpPos);
		}, 0.2f));

		SetCharaPat(execInfo.atkSubId, NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkSubBall.SetOffsetRotZ(0.0f);
	}

	/// <summary>
	/// The sub and receiver leave first. After a 0.25 second zoom-out the attacker main follows.
	/// </summary>
	IEnumerator _AdrenalineBridge_JumpOut(AdrenalineBridgeExecutionInfo execInfo) {
		yield return base.StartCoroutine (_AdrenalineBridge_JumpOut_Sub (execInfo));

		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds (0.25f);

		yield return base.StartCoroutine (_AdrenalineBridge_JumpOut_Main (execInfo));
	}

	IEnumerator _AdrenalineBridge_JumpOut_Sub(AdrenalineBridgeExecutionInfo execInfo) {
		execInfo.rcvMainStatus.chrLife.HideDamageAnime();
		var curAtkSubPos = execInfo.atkSubStatus.nowpos;
		var curRcvMainPos = execInfo.rcvMainStatus.nowpos;
		NORVIRIX.Easing easing = NORVIRIX.Easing.QuadOut;
		// Scale and drop are driven through LerpWave: scaleY heads from 1 toward 0.75 and the body
		// sinks up to 17 units, a crouch before the leap. From _t 0.5 the receiver's tilt runs 0
		// to 90 over the remaining half; for example, _t 0.75 gives progress 0.5.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var sinWaveVal = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
			var scaleY = NORVIRIX.Fade.Lerp(1f, 0.75f, sinWaveVal, easing);
			var posY = NORVIRIX.Fade.Lerp(0.0f, 17, sinWaveVal, easing);
			execInfo.atkSubBall.SetBodyScale(new UnityEngine.Vector2(1.0f, scaleY));
			execInfo.atkSubStatus.setNowPos(curAtkSubPos - Vector3.up * posY);
			execInfo.rcvMainStatus.setNowPos(curRcvMainPos - Vector3.up * posY);
			if (_t >= 0.5f) {
				var headOnlyAngle = NORVIRIX.Fade.Lerp(0.0f, 90.0f, (_t - 0.5f) * 2.0f, easing);
				execInfo.rcvMainBall.SetOffsetRotZ(headOnlyAngle);
				SetCharaPat(execInfo.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);
				execInfo.rcvMainBall.ChgChrIdleOFF();
			}
		}, 0.2f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_31, 1.0f);

		// Both are sent 1000 units up by offset while their shadows shrink. The step waits until
		// each ball reports ready.
		execInfo.atkSubBall.SetOffsetMoveTo(UnityEngine.Vector2.up * 1000.0f, 4.0f);
		execInfo.rcvMainBall.SetOffsetMoveTo(UnityEngine.Vector2.up * 1000.0f, 4.0f);
		StartCoroutine (execInfo.atkSubBall.ShadowScaleOut(0.15f));
		StartCoroutine (execInfo.rcvMainBall.ShadowScaleOut(0.15f));

		yield return base.StartCoroutine(execInfo.atkSubBall.WaitForConfReady ());
		yield return base.StartCoroutine(execInfo.rcvMainBall.WaitForConfReady ());
	}

	IEnumerator _AdrenalineBridge_JumpOut_Main(AdrenalineBridgeExecutionInfo execInfo) {
		var curAtkMainPos = execInfo.atkMainStatus.nowpos;
		NORVIRIX.Easing easing = NORVIRIX.Easing.QuadOut;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var sinWaveVal = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);
			var scaleY = NORVIRIX.Fade.Lerp(1f, 0.75f, sinWaveVal, easing);
			var posY = NORVIRIX.Fade.Lerp(0.0f, 17, sinWaveVal, easing);
			execInfo.atkMainBall.SetBodyScale(new UnityEngine.Vector2(1.0f, scaleY));
			execInfo.atkMainStatus.setNowPos(curAtkMainPos - Vector3.up * posY);
		}, 0.2f));

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);

		execInfo.atkMainBall.SetOffsetMoveTo(UnityEngine.Vector2.up * 1000.0f, 4.0f);
		StartCoroutine (execInfo.atkMainBall.ShadowScaleOut(0.15f));

		yield return base.StartCoroutine(execInfo.atkMainBall.WaitForConfReady ());
	}

	/// <summary>
	/// The three are placed around ring centre: sub one receiver height to the right, main 200
	/// above. All three are pushed 1000 down by offset so they start hidden and rise back into
	/// view.
	/// </summary>
	IEnumerator _AdrenalineBridge_JumpIn(AdrenalineBridgeExecutionInfo execInfo) {
		execInfo.rcvMainStatus.setNowPos(NIKU.RING_CENTER_POS3);
		execInfo.atkSubStatus.setNowPos(execInfo.rcvMainStatus.nowpos + Vector3.right * execInfo.rcvMainStatus.sizeH * 1.0f);
		execInfo.atkMainStatus.setNowPos(execInfo.rcvMainStatus.nowpos + Vector3.up * 200.0f);
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.SetOffsetPos(Vector3.down * 1000.0f); });
		SetCharaPat(execInfo.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.ChgChrIdleOFF(); });
		yield return base.StartCoroutine (_AdrenalineBridge_JumpIn_Sub (execInfo));
	}

	IEnumerator _AdrenalineBridge_JumpIn_Sub(AdrenalineBridgeExecutionInfo execInfo) {
		execInfo.atkSubBall.SetOffsetMoveTo(Vector3.zero, 3.0f);
		execInfo.rcvMainBall.SetOffsetMoveTo(Vector3.zero, 3.0f);

		yield return base.StartCoroutine(execInfo.atkSubBall.WaitForConfReady ());
		yield return base.StartCoroutine(execInfo.rcvMainBall.WaitForConfReady ());

		// The attacker main's strike runs in parallel with the sub's half-turn.
		// WaitForCoroutineGroup holds until both have finished.
		List<Coroutine> coList = new List<Coroutine>();
		coList.Add (StartCoroutine(_AdrenalineBridge_JumpIn_Main(execInfo)));

		var curSubPos = execInfo.atkSubStatus.nowpos;
		coList.Add (StartCoroutine (NORVIRIX.Fade.FloatFade ((_t) => {
			var nowRotZ = NORVIRIX.Fade.Lerp (0.0f, -180.0f, _t, NORVIRIX.Easing.QuadOut);
			execInfo.atkSubBall.SetOffsetRotZ (nowRotZ);
		}, 0.2f)));
		// The sub sinks one receiver height in 0.15 seconds, then rises back to half of it. With
		// sizeH 60 it ends 30 below its start.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var posLerp = NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.down * execInfo.rcvMainStatus.sizeH, _t, NORVIRIX.Easing.Linear);
			execInfo.atkSubStatus.setNowPos(curSubPos + posLerp);
		}, 0.15f));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var posLerp = NORVIRIX.Fade.Lerp(Vector3.down * execInfo.rcvMainStatus.sizeH, Vector3.down * execInfo.rcvMainStatus.sizeH * 0.5f, _t, NORVIRIX.Easing.Linear);
			execInfo.atkSubStatus.setNowPos(curSubPos + posLerp);
		}, 0.15f));

		yield return this.WaitForCoroutineGroup(coList);
	}

	IEnumerator _AdrenalineBridge_JumpIn_Main(AdrenalineBridgeExecutionInfo execInfo) {
		execInfo.atkMainBall.SetOffsetMoveTo(Vector3.zero, 2.0f);
		yield return base.StartCoroutine(execInfo.atkMainBall.WaitForConfReady ());
		yield return this.WaitForFixedSeconds (0.3f);

		// The attacker main arcs to the receiver's left side, with x linear and y CubicIn, turning
		// 180 degrees over 0.3 seconds.
		var curPos = execInfo.atkMainStatus.nowpos;
		var targetPos = execInfo.rcvMainStatus.nowpos + Vector3.left * execInfo.rcvMainStatus.sizeH;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var posX = NORVIRIX.Fade.Lerp(curPos.x, targetPos.x, _t, NORVIRIX.Easing.Linear);
			var posY = NORVIRIX.Fade.Lerp(curPos.y, targetPos.y, _t, NORVIRIX.Easing.CubicIn);
			var rotZ = NORVIRIX.Fade.Lerp(0, 180f, _t, NORVIRIX.Easing.Linear);
			execInfo.atkMainStatus.setNowPos( new Vector3(posX, posY) );
			execInfo.atkMainBall.SetOffsetRotZ(rotZ);
		}, 0.3f));
		var curAtkMain = execInfo.atkMainStatus.nowpos;
		var curAtkSub = execInfo.atkSubStatus.nowpos;
		var targetAtkMain = curAtkMain + Vector3.down * execInfo.rcvMainStatus.sizeH;
		var targetAtkSub = curAtkSub + Vector3.down * execInfo.rcvMainStatus.sizeH;
		// Both attackers then press down by the receiver's height. The sub's target y is kept no
		// lower than the main's target.
		targetAtkSub.y = Math.Max (targetAtkSub.y, targetAtkMain.y);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var atkMainPos = NORVIRIX.Fade.Lerp(curAtkMain, targetAtkMain, _t, NORVIRIX.Easing.QuadOut);
			var atkSubPos = NORVIRIX.Fade.Lerp(curAtkSub, targetAtkSub, _t, NORVIRIX.Easing.QuadOut);
			execInfo.atkMainStatus.setNowPos(atkMainPos);
			execInfo.atkSubStatus.setNowPos(atkSubPos);
			execInfo.rcvMainBall.SetHeadOnlyAngle(SD_HIT_PHOTOSIZE * _t);
			execInfo.rcvMainBall.SetBodyOnlyAngle(-25 * _t);
		}, 0.1f));

		// The hit effect is spawned at the midpoint between receiver and attacker main, and the
		// receiver shakes for 0.3 seconds.
		var hitPos = (Vector3) NikuMath.GetMedPoint(execInfo.rcvMainStatus.nowpos, execInfo.atkMainStatus.nowpos);
		_SetSkillHitEffect(execInfo.atkSubId, execInfo.rcvMainId, hitPos, 0.2f, false, execInfo.isHitWeak, execInfo.atkSubStatus);
		SoundManagerUI.Instance.PlaySE(SeId.SE_31, 1.0f);

		execInfo.rcvMainBall.SetCharaVibe(1.0f);
		yield return this.WaitForFixedSeconds (0.3f);
		execInfo.rcvMainBall.ClrCharaVibe();
	}

	/// <summary>
	/// All three offsets slide 1000 down over 0.7 seconds with CubicIn, taking the group out of
	/// view before the scene reverts.
	/// </summary>
	IEnumerator _AdrenalineBridge_FallOut(AdrenalineBridgeExecutionInfo execInfo) {
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			var offsetLerp = NORVIRIX.Fade.Lerp(UnityEngine.Vector3.zero, UnityEngine.Vector3.down * 1000, _t, NORVIRIX.Easing.CubicIn);
			execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.SetOffsetPos(offsetLerp); });
		}, 0.7f));
	}

	IEnumerator _AdrenalineBridge_FallIn(AdrenalineBridgeExecutionInfo execInfo) {
		Vector3 cameraMovement = execInfo.rcvMainInitialPos - NIKU.RING_CENTER_POS3;
		RingCamera.ZoomInFree(cameraMovement.x, cameraMovement.y, 0.25f);
		yield return this.WaitForFixedSeconds(0.3f);

		// The group is rebuilt at the receiver's initial spot, with the sub right-below and the
		// main left-below by the receiver's height. The group is lifted if the lower attacker
		// would sit below -260 plus the larger attacker height. Example: receiver y -200 with
		// sizeH 60 puts the attackers at -260; a larger attacker height of 50 sets the limit at
		// -210, so all three rise 50.
		var rcvMainPos = execInfo.rcvMainInitialPos;
		var atkSubPos = rcvMainPos + Vector3.right * execInfo.rcvMainStatus.sizeH + Vector3.down * execInfo.rcvMainStatus.sizeH;
		var atkMainPos = rcvMainPos + Vector3.left * execInfo.rcvMainStatus.sizeH + Vector3.down * execInfo.rcvMainStatus.sizeH;
		var minY = Math.Min (atkSubPos.y, atkMainPos.y);
		var lowestYPos = Math.Max (execInfo.atkMainStatus.sizeH, execInfo.atkSubStatus.sizeH) + (-260.0f);
		var yAdjustment = minY > lowestYPos ? 0.0f : Math.Abs (lowestYPos - minY);
		rcvMainPos += Vector3.up * yAdjustment;
		atkSubPos += Vector3.up * yAdjustment;
		atkMainPos += Vector3.up * yAdjustment;

		// The right edge limit is 300 minus the sub's height. If the sub reaches it, all three
		// shift left by the excess. Example: sub sizeH 40 gives a limit of 260, so a sub x of 290
		// shifts the group 30 left.
		var rightMostXPos = 300.0f - execInfo.atkSubStatus.sizeH;
		var xAdjustment = atkSubPos.x < rightMostXPos ? 0.0f : Math.Abs (rightMostXPos - atkSubPos.x);
		rcvMainPos += Vector3.left * xAdjustment;
		atkSubPos += Vector3.left * xAdjustment;
		atkMainPos += Vector3.left * xAdjustment;

		execInfo.rcvMainStatus.setNowPos(rcvMainPos);
		execInfo.atkSubStatus.setNowPos(atkSubPos);
		execInfo.atkMainStatus.setNowPos(atkMainPos);
		// Offsets start 1000 up and move to zero, so the three drop in from above. The impact
		// effects fire only once all three balls are ready.
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.SetOffsetPos(Vector3.up * 1000.0f); });
		execInfo.ApplyToAll((ChrStatus chrStatus) => { chrStatus.chrBall.SetOffsetMoveTo(Vector3.zero, 4.0f); });
		StartCoroutine (execInfo.rcvMainBall.ShadowScaleIn(0.3f));
		execInfo.ApplyToAtk((ChrStatus chrStatus) => { StartCoroutine(chrStatus.chrBall.ShadowScaleIn(0.15f)); });

		yield return base.StartCoroutine(execInfo.rcvMainBall.WaitForConfReady ());
		yield return base.StartCoroutine(execInfo.atkSubBall.WaitForConfReady ());
		yield return base.StartCoroutine(execInfo.atkMainBall.WaitForConfReady ());

		G_BoundEffect.SetBoundEx(40.0, 0.5f, false, 15, false);
		HitStop.Instance.SetHitStop(execInfo.skillUseId, NIKU_ENUMS.HITTYPE.SKILL);
		GimicManager.Instance.SetGimicPrefab(execInfo.rcvMainStatus.nowpos.x, execInfo.rcvMainStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK);
		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos, 0.25f, false, execInfo.isHitWeak, execInfo.skillUseStatus);

		if (execInfo.skillBloodObj != null) {
			execInfo.skillBloodObj.transform.localPosition = execInfo.rcvMainStatus.nowpos;
			execInfo.skillBloodObj.SetActive (true);
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		_StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f);

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
}
