/*
 * Plays a scripted special attack as a chain of Unity coroutines. The public entry starts special
 * mode and launches the main coroutine. That coroutine builds a per-run info object and steps
 * through preparation, an approach, three stages that each show one letter, a cutin and a finale,
 * then applies a last damage tally and ends the turn. Every stage reads and moves the same info
 * object (ids, status and ball objects, sizes, letters, the volcano sprite) and shares the
 * SortFlag field with the render-order helper. DirectionMod multiplies angles and horizontal
 * offsets so one motion script mirrors for either facing. The file also holds HP-bar triggers and
 * a cleanup for a second skill's info object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class SeqBattle : UIBase
{
	#region Phases

	/*****FUURINKAZAN*****/
	public void PhaseSPFuurinkazan() {
		// StartSP runs before StartCoroutine. The coroutine body runs synchronously up to its
		// first yield, so preparation already sees what StartSP has set.
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		StartCoroutine(_PhaseSPFuurinkazan());
	}
	/// <summary>
	/// Stage order matters because each stage starts from the pose the previous one leaves: the
	/// approach parks the attacker beside the receiver, Rin lifts both to height 300, and Ka's dive
	/// starts from that same 300.
	/// </summary>
	protected IEnumerator _PhaseSPFuurinkazan() {
		var execInfo = new FuurinkazanInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);
		
		_Fuurinkazan_Preparation(execInfo);
		yield return new WaitForEndOfFrame();
		yield return _Fuurinkazan_Approach(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return _Fuurinkazan_Fuu(execInfo);
		yield return _Fuurinkazan_Rin(execInfo);
		yield return _Fuurinkazan_Ka(execInfo);
		yield return StartToEndCutinCo();
		yield return this.WaitForFixedSeconds(0.3f);
		yield return _Fuurinkazan_Zan(execInfo);
		
		RingCamera.ZoomOUT(0.25f);
		// The closing tally passes zero skill damage and a zero hit count. Its int result feeds
		// spMobAnaStart, which must finish before cleanup runs and the phase is set to TURNEND.
		execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, _skldmage: 0, _hitcnt: 0, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, 0, false, false, true);
		yield return spMobAnaStart (execInfo.totalDamage);
		_Fuurinkazan_Cleanup(execInfo);
		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}
	/// <summary>
	/// The weakness check is made once here, and the resulting skillDamage is reused by every hit
	/// in the sequence. Effects on both fighters are switched off here, and only the cleanup
	/// switches them back on.
	/// </summary>
	void _Fuurinkazan_Preparation(FuurinkazanInfo execInfo) {
		execInfo.isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID);
		execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);
		
		execInfo.atkStatus.ToggleAllEffects(false, null);
		execInfo.rcvStatus.ToggleAllEffects(false, null);
		execInfo.atkBall.ChgChrIdleOFF();
	}
	/// <summary>
	/// If SortFlag is set, it is cleared and one end-of-frame passes before the priorities are
	/// written. The fighter in front gets 700 and the other gets 600. The cleanup sets SortFlag
	/// back to true, so only the first reorder after a cleanup pays that frame wait.
	/// </summary>
	IEnumerator _Fuurinkazan_ReorderRenderQueue(FuurinkazanInfo execInfo, bool isAtkInFront) {
		if (SortFlag) {
			SortFlag = false;
			yield return new WaitForEndOfFrame();
		}
		if (isAtkInFront) {
			execInfo.atkBall.SetPriority(700);
			execInfo.rcvBall.SetPriority(600);
		} else {
			execInfo.atkBall.SetPriority(600);
			execInfo.rcvBall.SetPriority(700);
		}
	}
	IEnumerator _Fuurinkazan_Approach(FuurinkazanInfo execInfo) {
		Vector2 atkStartPos = execInfo.atkStatus.nowpos2;
		// The attacker stops one combined body-size short of the receiver on the side that
		// DirectionMod selects. For example, with atkSize 50, rcvSize 60 and DirectionMod 1 it
		// stops at the receiver position minus (110, 0); with -1 it stops at plus (110, 0).
		Vector2 atkEndPos   = execInfo.rcvStatus.nowpos2 + Vector2.left * (execInfo.atkSize + execInfo.rcvSize) * execInfo.DirectionMod;
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var v      = NikuEase.Lerp (atkStartPos, atkEndPos, _t, NikuEase.EASING.QuadOut);
				execInfo.atkStatus.setNowPos ((Vector3)v, false);
			},0.4f);
	}
	IEnumerator _Fuurinkazan_Fuu(FuurinkazanInfo execInfo) {
		// The zoom factor is divided by chrScale so that larger characters get proportionally less
		// zoom.
		RingCamera.ZoomINCHR (execInfo.atkId, execInfo.atkId, 0.25f, 2f / execInfo.atkStatus.chrScale);
		yield return this.WaitForFixedSeconds (0.4f);
		execInfo.rcvBall.StopDamagedAnim ();

		// Swing offsets are built as the foot vector plus the up vector rotated by the swing
		// angle. At angle 0 the two cancel to a zero offset, and at other angles the body pivots
		// around its foot point instead of its center.
		Vector2 atkFootPos      = Vector2.down * execInfo.atkSize;
		Vector2 atkCenterFromFoot = Vector2.up  * execInfo.atkSize;

		yield return _Fuurinkazan_ReorderRenderQueue(execInfo, true);
		yield return _Fuurinkazan_ShowLetterAnimation(execInfo, letterIndex: 0, showDuration: 0.2f);
		G_BoundEffect.SetBoundEx(80, 0.1f, true, 5);
		yield return this.WaitForFixedSeconds (0.5f);
		
		// 腕の振りかぶり
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var atkAngle = NikuEase.Lerp (0f, KUMO_ROT_MOVERT2Z, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
				
				var atkMovePos = atkFootPos + atkCenterFromFoot.GetRotated (atkAngle);
				execInfo.atkBall.SetOffsetPos (atkMovePos);
			},0.1f);
		
		// The receiver is held at the combined size distance from the attacker, and this vector is
		// rotated together with the receiver's own angle so it circles the attacker.
		var rcvDistanceFromCenter = Vector2.down * (execInfo.rcvSize + execInfo.atkSize);
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		
		// 腕に吹っ飛ばされる
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				// 振りかぶり戻し
				var atkAtikuRaAngle = NikuEase.Lerp (KUMO_ROT_MOVERT2Z, 0f, _t, NikuEase.EASING.Linear) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAtikuRaAngle, false);
				var atkMoveAtikuRaPos = atkFootPos + atkCenterFromFoot.GetRotated (atkAtikuRaAngle);
				execInfo.atkBall.SetOffsetPos (atkMoveAtikuRaPos);
				
				// 吹っ飛び
				var rcvAngle = NikuEase.Lerp (0, 270, _t, NikuEase.EASING.SinOut) * execInfo.DirectionMod;
				execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
				
				// The receiver's position includes the attacker's current swing offset, so it
				// stays attached to the arm as the arm returns.
				var recPos      = execInfo.atkStatus.nowpos2 + atkMoveAtikuRaPos + rcvDistanceFromCenter.GetRotated (rcvAngle);
				execInfo.rcvStatus.setNowPos ((Vector3)recPos, false);
				execInfo.rcvBall.SetPos ((Vector3)recPos);
			},0.2f);
		
		// 横回転
		float startAngle = KMO_TURN_ROT * execInfo.DirectionMod;
		float endAngle   = 90 * execInfo.DirectionMod;
		// The end angle is (90 + 1080) * DirectionMod, three full turns past 90. For DirectionMod
		// -1 that is -1170.
		endAngle =  endAngle + 1080 * execInfo.DirectionMod;
		// isFront keeps the reorder from being restarted every frame. The reorder only restarts
		// when the receiver crosses the attacker's height, and the sound plays only on the
		// crossing back to the front. The reorder runs as its own coroutine because the fade
		// callback cannot yield.
		bool isFront = true;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var angle      = NikuEase.Lerp (startAngle, endAngle, _t, NikuEase.EASING.SinIn);
				execInfo.rcvBall.SetOffsetRotZ(angle, false);
				var recPos      = execInfo.atkStatus.nowpos2 + rcvDistanceFromCenter.GetRotated (angle);
				execInfo.rcvStatus.setNowPos ((Vector3)recPos, false);
				execInfo.rcvBall.SetPos ((Vector3)recPos);
				
				if (isFront) {
					if (recPos.y < execInfo.atkStatus.nowpos2.y) {
						StartCoroutine(_Fuurinkazan_ReorderRenderQueue(execInfo, false));
						isFront = false;
					}
				} else {
					if (recPos.y > execInfo.atkStatus.nowpos2.y) {
						StartCoroutine(_Fuurinkazan_ReorderRenderQueue(execInfo, true));
						isFront = true;
						SoundManagerUI.Instance.PlaySE (SeId.SE_122);
					}
				}
			},1f));
		

		// After the spin the attacker is forced in front, whichever side the spin ended on.
		yield return _Fuurinkazan_ReorderRenderQueue(execInfo, true);
		// 手を広げる
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var atkAngle = NikuEase.Lerp (0f, 90, _t, NikuEase.EASING.BackOut) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
				
				var atkHirogeRaPos = atkFootPos + atkCenterFromFoot.GetRotated (atkAngle);
				execInfo.atkBall.SetOffsetPos (atkHirogeRaPos);
				
				// 手をつけられる
				var rcvAngle = NikuEase.Lerp (90, 270, _t, NikuEase.EASING.BackOut) * execInfo.DirectionMod;
				execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
				var recPos      = execInfo.atkStatus.nowpos2 + atkHirogeRaPos + rcvDistanceFromCenter.GetRotated (rcvAngle);
				execInfo.rcvStatus.setNowPos ((Vector3)recPos, false);
				execInfo.rcvBall.SetPos ((Vector3)recPos);
			},0.25f);
		
		_SetSkillHitEffect (execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus);

		// The slam is a five-count hit using the skill damage chosen in preparation. The float
		// result is truncated to int before it is displayed.
		var slamDmg = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, slamDmg, false, false, true);
			
		SoundManagerUI.Instance.PlaySE (SeId.SE_28);
		// The letter hide is started without waiting so it fades over the same 0.25 s as the arm's
		// return.
		StartCoroutine(_Fuurinkazan_HideLetterAnimation(execInfo, letterIndex: 0, hideDuration: 0.25f));
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var atkAngle = NikuEase.Lerp (90, 0f, _t, NikuEase.EASING.Linear) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
				// Only the x part of the rotated center is added to the foot offset, so this
				// return moves the body sideways without the vertical lift used in the earlier
				// swings.
				execInfo.atkBall.SetOffsetPos (atkFootPos + Vector2.right * atkCenterFromFoot.GetRotated (atkAngle).x);
			},0.25f);
		yield return this.WaitForFixedSeconds (0.3f);
	}
	/// <summary>
	/// A single-count hit used during the Rin spiral. The effect is placed at the receiver position
	/// plus its ball offset so it follows the lifted body, and the damage animation is hidden after
	/// each tick.
	/// </summary>
	void _Fuurinkazan_RinDamage(FuurinkazanInfo execInfo) {
		_SetSkillHitEffect (execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus, 1.0f, 1.0f);

		var damage = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvLife.HideDamageAnime ();
		SoundManagerUI.Instance.PlaySE (SeId.SE_30);
	}
	IEnumerator _Fuurinkazan_Rin(FuurinkazanInfo execInfo) {
		yield return _Fuurinkazan_ReorderRenderQueue (execInfo, false);
		var relativePos = Vector2.up * execInfo.rcvSize;
		var atkStartPos      = execInfo.rcvStatus.nowpos2 + relativePos;
		// The attacker lands on top of the receiver, one rcvSize above it, turned 90 *
		// DirectionMod.
		var atkStartAngle = 90f * execInfo.DirectionMod;
		
		var startDistance = 100f;
		// The spiral circles a point 100 units to the side of the receiver, and the camera centers
		// 150 above that point.
		var centerPos     = execInfo.rcvStatus.nowpos2 + Vector2.right * startDistance * execInfo.DirectionMod;

		RingCamera.ZoomInFree (centerPos.x, centerPos.y + 150f, 0.25f, true, 1f);
		execInfo.atkBall.SetCommonJumpTurnTo(atkStartPos, 200f, 2.5f, atkStartAngle);
		
		// The first hit waits until the jump set up just above reports ready.
		yield return execInfo.atkBall.WaitForConfReady();
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus, 1.0f, 1.0f);

		var damage = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		SoundManagerUI.Instance.PlaySE (SeId.SE_29);

		yield return this.WaitForFixedSeconds (0.1f);
		yield return StartCoroutine(_Fuurinkazan_ShowLetterAnimation(execInfo, letterIndex: 1, showDuration: 0.2f));
		G_BoundEffect.SetBoundEx(80, 0.1f, true, 5);
		yield return this.WaitForFixedSeconds (0.5f);
		execInfo.rcvLife.HideDamageAnime ();
		
		var startAngle    = 0f;
		var endAngle      = 1170 * execInfo.DirectionMod;
		var checkAngle    = 200f;
		// Hits fire as |angle| passes 200 * checkIndex. The angle tops out at 1170, which passes
		// 200, 400, 600, 800 and 1000 but not 1200, so there are at most five ticks. Because the
		// index grows by one per callback, a frame that skips past two thresholds gives only one
		// tick, and the next frame gives the other.
		var checkIndex    = 1;
		// The 2 s spiral is not awaited. The outer coroutine waits 1.8 s and then spends 0.2 s
		// hiding the letter, so both finish together.
		StartCoroutine(NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var distance    = NikuEase.Lerp (startDistance, 0f, _t, NikuEase.EASING.ExpoIn);
				var angle      = NikuEase.Lerp (startAngle, endAngle, _t, NikuEase.EASING.QuadIn);
				
				// The receiver orbits centerPos while the radius shrinks from 100 to 0.
				var rcvPos = centerPos + Vector2.left.GetRotated (angle) * distance * execInfo.DirectionMod;
				execInfo.rcvStatus.setNowPos ((Vector3)rcvPos, false);
				var rcvAngle = -angle - 90 * execInfo.DirectionMod;
				execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
				
				var atkAngle = -angle + 90 * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
				// The attacker is kept at relativePos rotated by -angle from the receiver, so it
				// stays on top of the receiver in the receiver's turning frame.
				var atkPos = rcvPos + relativePos.GetRotated (-angle);
				execInfo.atkStatus.setNowPos ((Vector3)atkPos, false);
				
				// Both bodies rise from 0 to 300 with QuartIn. Ka's dive starts from this height.
				var height = NikuEase.Lerp (0f, 300f, _t, NikuEase.EASING.QuartIn);
				execInfo.rcvBall.SetOffsetPos (Vector2.up * height);
				execInfo.atkBall.SetOffsetPos (Vector2.up * height);

				if (Mathf.Abs(angle) >= checkAngle * checkIndex) {
					_Fuurinkazan_RinDamage(execInfo);
					++checkIndex;
				}
				
			},2f));
		
		yield return this.WaitForFixedSeconds (1.8f);
		yield return _Fuurinkazan_HideLetterAnimation(execInfo, letterIndex: 1, hideDuration: 0.2f);
	}
	IEnumerator _Fuurinkazan_Ka(FuurinkazanInfo execInfo) {
		yield return _Fuurinkazan_ShowLetterAnimation(execInfo, letterIndex: 2, showDuration: 0.2f);
		G_BoundEffect.SetBoundEx(80, 0.1f, true, 5);
		
		// The backfire effect runs only between the two KUMO_SPD_WAIT pauses that frame the dive
		// and its impact.
		execInfo.atkBall.BackFireReStart ();
		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);
		// 急降下
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				// The dive from 300 to 0 uses BackIn and takes 0.2 s, ending at ground level
				// before the bound and crack effects.
				var height      = NikuEase.Lerp (300f,0f, _t, NikuEase.EASING.BackIn);
				
				execInfo.rcvBall.SetOffsetPos (Vector2.up * height);
				execInfo.atkBall.SetOffsetPos (Vector2.up * height);
			},0.2f);
		G_BoundEffect.SetBoundEx(100, 0.2f, false, 10);
		
		// The crack uses the info object's rcvPos rather than rcvStatus.nowpos2.
		GimicManager.Instance.SetGimicPrefab (execInfo.rcvPos.x, execInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus);

		var damage = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		SoundManagerUI.Instance.PlaySE (SeId.SE_28);
		
		yield return this.WaitForFixedSeconds (KUMO_SPD_WAIT);
		execInfo.atkBall.BackFireStop ();
		yield return _Fuurinkazan_HideLetterAnimation(execInfo, letterIndex: 2, hideDuration: 0.2f);
	}
	IEnumerator _Fuurinkazan_ShowLetterAnimation(FuurinkazanInfo execInfo, int letterIndex, float showDuration) {
		var cameraPos      = (Vector2)MainSystem.G_RingCamera.transform.localPosition;
		var orthoSize      = MainSystem.G_RingCamera.orthographicSize;
		// The position is the camera position plus a relative offset scaled by the orthographic
		// size, so the letter keeps the same screen spot at any zoom.
		execInfo.Letters[letterIndex].localPosition = cameraPos + execInfo.LetterRelativePos [letterIndex] * orthoSize;
		execInfo.Letters[letterIndex].script.alpha = 0;
		// The scale runs from PB_1ST_JUMP_HEIGHT to DefaultLetterScale, both multiplied by the
		// orthographic size, with BounceOut easing while alpha rises from 0 to 1. The sound plays
		// only once the scale-in ends.
		var startScale     = PB_1ST_JUMP_HEIGHT * orthoSize;
		var endScale       = execInfo.DefaultLetterScale * orthoSize;
		execInfo.Letters[letterIndex].localScale = Vector3.one * startScale;
		execInfo.Letters[letterIndex].SetActive(true);
		yield return NORVIRIX.Fade.FloatFade (
			(_t) => {
				var scale      = NikuEase.Lerp (startScale, endScale, _t, NikuEase.EASING.BounceOut);
				execInfo.Letters[letterIndex].localScale = Vector3.one * scale;
				execInfo.Letters[letterIndex].script.alpha = NikuEase.Lerp (0, 1, _t, NikuEase.EASING.QuadOut);
			},
			showDuration
		);
		SoundManagerUI.Instance.PlaySE (SeId.SE_25);
	}
	IEnumerator _Fuurinkazan_HideLetterAnimation(FuurinkazanInfo execInfo, int letterIndex, float hideDuration) {
		var orthoSize      = MainSystem.G_RingCamera.orthographicSize;
		// The letter grows to 1.5 times its base scale while fading, then is deactivated. For
		// example, DefaultLetterScale 1 and orthographic size 300 give a scale from 300 to 450.
		var baseScale      = execInfo.DefaultLetterScale * orthoSize;
		yield return NORVIRIX.Fade.FloatFade (
			(_t) => {
				var scale      = NikuEase.Lerp (baseScale, baseScale * 1.5f, _t, NikuEase.EASING.QuadOut);
				execInfo.Letters[letterIndex].localScale = Vector3.one * scale;
				execInfo.Letters[letterIndex].script.alpha = NikuEase.Lerp (1, 0, _t, NikuEase.EASING.QuadOut);
			},
			hideDuration
		);
		execInfo.Letters[letterIndex].SetActive(false);
	}
	IEnumerator _Fuurinkazan_Zan(FuurinkazanInfo execInfo) {
		RingCamera.ZoomOUT (0.25f);
		execInfo.rcvLife.HideDamageAnime ();
		
		yield return new WaitForEndOfFrame ();
		
		// The receiver's spin from 180 to -1125 runs for 0.9 s alongside the slide back and the
		// waits that follow.
		StartCoroutine(NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var angle      = NikuEase.Lerp (180, -1125, _t, NikuEase.EASING.Linear) * execInfo.DirectionMod;
				execInfo.rcvBall.SetOffsetRotZ(angle, false);
			},0.9f));
		
		var rcvStartPos      = execInfo.rcvStatus.nowpos2;
		// The receiver is returned to its initial position, lifted 100 on the way.
		var rcvEndPos      = (Vector2)execInfo.rcvInitialPos;
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var height      = NikuEase.Lerp (0, 100, _t, NikuEase.EASING.QuadOut);
				execInfo.rcvBall.SetOffsetPos (Vector2.up * height);
				
				var recPos      = (Vector2)NikuEase.Lerp (rcvStartPos, rcvEndPos, _t, NikuEase.EASING.Linear);
				execInfo.rcvStatus.setNowPos ((Vector3)recPos, false);
			},0.3f);

		yield return this.WaitForFixedSeconds (0.3f);
		
		
		var atkStartPos      = execInfo.atkStatus.nowpos2;
		// The attacker's landing point is one rcvSize from the receiver's end position, along the
		// down vector rotated 45 * DirectionMod.
		var atkEndPos      = rcvEndPos + Vector2.down.GetRotated (45 * execInfo.DirectionMod) * execInfo.rcvSize;
		
		RingCamera.ZoomInFree (atkEndPos.x, atkEndPos.y + 85f + 100f, 0.3f, true, 1.8f / execInfo.atkStatus.chrScale);
		
		// 降り始め
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var heightScale = NikuEase.Lerp (1f, 0.8f, _t, NikuEase.EASING.QuadOut);
				execInfo.atkBall.SetBodyScale(new Vector2(1f, heightScale));
				// The downward offset of atkSize * (1 - scale) keeps the feet anchored while
				// squashing. For example, size 50 at scale 0.8 gives an offset of 10.
				execInfo.atkBall.SetOffsetPos (Vector2.down * execInfo.atkSize * (1f - heightScale));
			},0.1f);
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				// The stretch back is driven by _t * 2, so it runs at twice the rate of the jump
				// it accompanies.
				var chr2ndScaleY      = NikuEase.Lerp (0.8f, 1f, _t * 2f, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetBodyScale(new Vector2(1f, chr2ndScaleY));

				var heightOffset = NikuEase.Lerp (0f, 100f, _t, NikuEase.EASING.QuadOut);
				var offset      = Vector2.up * heightOffset + Vector2.down * execInfo.atkSize * (1f - chr2ndScaleY);
				execInfo.atkBall.SetOffsetPos (offset);
				
				var atkPos      = (Vector2)NikuEase.Lerp (atkStartPos, atkEndPos, _t, NikuEase.EASING.Linear);
				execInfo.atkStatus.setNowPos ((Vector3)atkPos, false);
				execInfo.atkBall.SetPos ((Vector3)atkPos);
				
				var atkAngle = NikuEase.Lerp (0f, -45f, _t, NikuEase.EASING.QuadIn) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle, false);
			},0.2f);
		
		// 着弾
		_SetSkillHitEffect (execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus, 1.0f, 1.0f);

		var damage = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, damage, false, false, true);
		execInfo.rcvLife.HideDamageAnime ();
		SoundManagerUI.Instance.PlaySE (SeId.SE_29);
		
		// VOLCANO表示
		var VolcanoPos      = (Vector2)(MainSystem.G_RingCamera.transform.localPosition - NIKU.RING_CENTER_POS3);
		execInfo.Volcano.localPosition = VolcanoPos;
		execInfo.Volcano.script.SwapSprite (false);
		execInfo.Volcano.SetActive(true);

		// VOLCANO表示
		var VolcanoScale      = execInfo.atkStatus.chrScale;
		StartCoroutine(NORVIRIX.Fade.FloatFade (
			(_t) => {
				// A wave offset between -5 and 5 shakes the sprite sideways while it squashes from
				// 1 to 0.8. Its alpha uses _t * 2 and climbs to 0.8.
				var offset = NikuEase.LerpWave(-5f, 5f, _t, NikuEase.EASINGWAVE.LinearWave, 15f, 0.25f);
				execInfo.Volcano.localPosition = VolcanoPos + Vector2.right * offset;
				
				var heightScale = NikuEase.Lerp (1f, 0.8f, _t, NikuEase.EASING.QuadIn);
				execInfo.Volcano.localScale = new Vector3 (1, heightScale, 1) * VolcanoScale;
				execInfo.Volcano.script.Alpha      = NikuEase.Lerp (0, 0.8f, _t * 2f, NikuEase.EASING.QuadOut);
			},
			1.5f
		));
			
			yield return this.WaitForFixedSeconds (0.7f);
		// Letters appear one by one, 0.1 s apart, each as its own coroutine so they overlap.
		for (int i = 0; i < execInfo.Letters.Count; ++i) {
			StartCoroutine(_Fuurinkazan_ShowLetterAnimation(execInfo, letterIndex: i, showDuration: 0.2f));
			yield return this.WaitForFixedSeconds (0.1f);
		}
		yield return this.WaitForFixedSeconds (0.5f);
		SoundManagerUI.Instance.PlaySE (SeId.SE_41);
		execInfo.Volcano.script.SwapSprite (true);
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var headAngle = NikuEase.Lerp (0f, 30f, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
				execInfo.atkBall.SetHeadOnlyAngle(headAngle);
				execInfo.rcvBall.SetHeadOnlyAngle(-headAngle);
				
				execInfo.atkBall.SetBodyOnlyAngle(-headAngle);
				execInfo.rcvBall.SetBodyOnlyAngle(headAngle);
				
				var heightScale = NikuEase.Lerp (0.8f, 1f, _t, NikuEase.EASING.BackOut);
				execInfo.Volcano.localScale = new Vector3 (1, heightScale, 1) * VolcanoScale;
				
				// height is sin(|headAngle|), which goes from 0 to sin 30° = 0.5. Each fighter is
				// pushed along the 45° diagonal by its size times this value. For example, atkSize
				// 50 gives 25 at the end.
				var height = Mathf.Sin(Mathf.Abs(headAngle) * Mathf.Deg2Rad);
				execInfo.atkStatus.setNowPos ((Vector3)(atkEndPos + Vector2.down.GetRotated (45 * execInfo.DirectionMod) * execInfo.atkSize * height), false);
				execInfo.rcvStatus.setNowPos ((Vector3)(rcvEndPos + Vector2.up.GetRotated (45 * execInfo.DirectionMod) * execInfo.rcvSize * height), false);
				
			},0.2f);
		
		// 着弾
		G_BoundEffect.SetBoundEx(100, 0.1f, true, 15);
		SoundManagerUI.Instance.PlaySE (SeId.SE_29);
		_SetSkillHitEffect (execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2 + execInfo.rcvBall.GetOffsetPos(), 0.1f, false, execInfo.isWeakHit, execInfo.rcvStatus, 1.0f, 1.0f);

		// This damage is computed at impact but shown only after the bodies come back down.
		var backBreakerDmg = (int)BKUP_SP_UpdateDmage (execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		yield return this.WaitForFixedSeconds (1.2f);
		
		StartCoroutine(NORVIRIX.Fade.FloatFade (
			(_t) => {
				execInfo.Volcano.script.Alpha      = NikuEase.Lerp (0.8f, 0, _t, NikuEase.EASING.QuadIn);
			},
			0.2f));
		// Letters are hidden in the same order, staggered by DEVIL_WAIT_TIME.
		for (int i = 0; i < execInfo.Letters.Count; ++i) {
			StartCoroutine(_Fuurinkazan_HideLetterAnimation(execInfo, letterIndex: i, hideDuration: 0.1f));
			yield return this.WaitForFixedSeconds (DEVIL_WAIT_TIME);
		}
		yield return this.WaitForFixedSeconds (0.25f);
		RingCamera.ZoomOUT (0.25f);
		
		// 終了戻る
		yield return NORVIRIX.Fade.FloatFade (
			(_t)=>{
				var height      = NikuEase.Lerp (100f, 0f, _t, NikuEase.EASING.QuadIn);
				execInfo.atkBall.SetOffsetPos (Vector2.up * height);
				
				var height2      = NikuEase.Lerp (100f, 0f, _t, NikuEase.EASING.BackIn);
				execInfo.rcvBall.SetOffsetPos (Vector2.up * height2);
				
				var headAngle2 = NikuEase.Lerp (30f, 0f, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
				execInfo.atkBall.SetHeadOnlyAngle(headAngle2);
				execInfo.rcvBall.SetHeadOnlyAngle(-headAngle2);
				
				execInfo.atkBall.SetBodyOnlyAngle(-headAngle2);
				execInfo.rcvBall.SetBodyOnlyAngle(headAngle2);
				
				// The attacker ends at KUMO_ROT_DOWNPC, while the receiver spins from -45 to 450.
				var atkAngle2      = NikuEase.Lerp (-45, KUMO_ROT_DOWNPC, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
				execInfo.atkBall.SetOffsetRotZ(atkAngle2, false);
				
				var rcvAngle      = NikuEase.Lerp (-45, 450, _t, NikuEase.EASING.QuadOut) * execInfo.DirectionMod;
				execInfo.rcvBall.SetOffsetRotZ(rcvAngle, false);
				
			},0.3f);
		
		SetHitDmagePos (execInfo.rcvId, execInfo.atkId, backBreakerDmg, false, false, true);
	}
	/// <summary>
	/// Setting SortFlag back to true makes the next reorder wait a frame. The attacker's effects
	/// are re-enabled with AtkParams. The receiver's effects and rotation are restored only while
	/// isEnemyAlive is true.
	/// </summary>
	void _Fuurinkazan_Cleanup(FuurinkazanInfo execInfo) {
		SortFlag = true;
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkParams);
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.ToggleAllEffects(true, null);
			execInfo.rcvBall.SetOffsetRotZ(0, false);
		}
	}
	#endregion Phases

	#region Anim Util

	/*****KANNIKU ARROGANT SPARK*****/
	void _KannikuArrogantSpark_KickHpBarAnimePvE() {
		// If ChkCharaCom returns true for the user, the boss bar plays when the user holds the
		// boss slot, and the user's own life bar plays otherwise. If ChkCharaCom returns false,
		// the player bar plays.
		if (ChkCharaCom (G_SklUseID)) {
			if (RingCashManager.GetBossSlot() == G_SklUseID)
				G_IngameUIManager.PlayBossHpBarAnime();
			else
				G_ChrLife [G_SklUseID].PlayHpBar();
		}else
			G_IngameUIManager.G_PlayerHpBar.Play();
	}
	void _KannikuArrogantSpark_KickHpBarAnimePvP() {
		// The enemy bar plays when the user's team differs from this client's team, and the player
		// bar plays otherwise.
		if (GetCharaTeam(G_SklUseID) != GetMyClientTeam())
			G_IngameUIManager.G_EnemyHpBar2.Play();
		else
			G_IngameUIManager.G_PlayerHpBar2.Play();
	}
	/// <summary>
	/// Works like the Fuurinkazan cleanup except that the attacker's rotation is always reset and
	/// SortFlag is left untouched.
	/// </summary>
	void _KannikuArrogantSpark_Cleanup(KannikuArrogantSparkInfo execInfo) {
		execInfo.ClearEffects();
		execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);
		execInfo.atkBall.SetOffsetRotZ(0, false);
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.ToggleAllEffects(true, null);
			execInfo.rcvBall.SetOffsetRotZ(0, false);
		}
	}
	#endregion Anim Util
}
