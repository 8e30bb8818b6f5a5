/*
 * Runs two scripted special moves on the battle class as Unity coroutines: the closing stages of a
 * branding move and the whole deadly drive move. The branding stages swing the four fighters about
 * the ring centre into a standing formation, then carry the attacking main fighter across to
 * strike. They play cut and blade animations, apply damage to both receivers, and finally restore
 * offsets, idle states, gauges and effects. DeadlyDriveMain awaits each deadly drive step in a
 * fixed order, all sharing one DeadlyDriveInfo, and sets the phase to TURNEND at the end. Most
 * motion comes from FloatFade callbacks that write positions, offsets and rotations from a
 * progress value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class SeqBattle
{
	/// <summary>
	/// Swings the attacking sub and both receivers about NIKU.RING_CENTER_POS2 by up to 90 degrees
	/// times HorizontalSideModifier. Each frame rotates the vectors captured before the fade, so
	/// the angle never accumulates between frames. For example, a fighter 100 units from the centre
	/// stays 100 units away and ends turned a quarter circle.
	/// </summary>
	private IEnumerator _NewDeathWatchBranding_SwitchToStandingFormation(NewDeathWatchBrandingInfo execInfo)
	{
		Vector2 subToCenterDist = execInfo.atkSubStatus.nowpos2 - NIKU.RING_CENTER_POS2;
		Vector2 rcvToCenterDist = execInfo.rcvMainStatus.nowpos2 - NIKU.RING_CENTER_POS2;
		Vector2 rcvSubToCenterDist = execInfo.rcvSubStatus.nowpos2 - NIKU.RING_CENTER_POS2;
		Vector2 subOffset = execInfo.atkSubBall.GetOffsetPos();
		Vector2 rcvOffset = execInfo.rcvMainBall.GetOffsetPos();
		Vector2 rcvSubOffset = execInfo.rcvSubBall.GetOffsetPos();
		float subStartAngle = execInfo.atkSubBall.GetOffsetRotZ();
		float rcvStartAngle = execInfo.rcvMainBall.GetOffsetRotZ();
		float rcvSubStartAngle = execInfo.rcvSubBall.GetOffsetRotZ();
		Vector2 atkSubPos = execInfo.atkSubStatus.nowpos2;
		Vector2 mainOffset = execInfo.atkMainStatus.nowpos2 - (execInfo.atkSubStatus.nowpos2 + execInfo.atkSubBall.GetOffsetPos());
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// offsetの補正
			float offsetAng = NikuEase.Lerp(0f, 90f * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.QuadIn);
			// 座標の回転
			execInfo.atkSubStatus.setNowPos((Vector3)(NIKU.RING_CENTER_POS2 + subToCenterDist.GetRotated(offsetAng)));
			execInfo.rcvMainStatus.setNowPos((Vector3)(NIKU.RING_CENTER_POS2 + rcvToCenterDist.GetRotated(offsetAng)));
			execInfo.rcvSubStatus.setNowPos((Vector3)(NIKU.RING_CENTER_POS2 + rcvSubToCenterDist.GetRotated(offsetAng)));
			execInfo.atkSubBall.SetOffsetPos(subOffset.GetRotated(offsetAng));
			execInfo.rcvMainBall.SetOffsetPos(rcvOffset.GetRotated(offsetAng));
			execInfo.rcvSubBall.SetOffsetPos(rcvSubOffset.GetRotated(offsetAng));
			// rotationの回転
			execInfo.atkSubBall.SetOffsetRotZ(subStartAngle + offsetAng);
			execInfo.rcvMainBall.SetOffsetRotZ(rcvStartAngle + offsetAng);
			execInfo.rcvSubBall.SetOffsetRotZ(rcvSubStartAngle + offsetAng);
			// Must run after the sub's position and offset are set in this callback; otherwise the
			// main would be placed from the previous frame's sub values.
			execInfo.atkMainStatus.setNowPos((Vector3)(execInfo.atkSubStatus.nowpos2 + execInfo.atkSubBall.GetOffsetPos() + mainOffset));
		}, 0.3f));
	}

	/// <summary>
	/// Moves the main fighter onto the strike point, then runs the hit: blades stop, bodies twist,
	/// the cut flash plays and damage lands on both receivers. The blades then animate, the cut
	/// shrinks away, and blood appears on the main receiver.
	/// </summary>
	private IEnumerator _NewDeathWatchBranding_Branding(NewDeathWatchBrandingInfo execInfo)
	{
		float atkMainSize = execInfo.atkMainStatus.sizeH;
		Vector2 startPos = execInfo.atkMainStatus.nowpos2;
		// The end point takes its x from the attacking sub and its y from TargetMainPosition.
		Vector2 endpos = new Vector2(execInfo.atkSubStatus.nowpos2.x, execInfo.TargetMainPosition.y);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// 角度
			var r = NikuEase.Lerp(-180f, -0f, _t, NikuEase.EASING.QuadIn) * execInfo.HorizontalSideModifier;
			execInfo.atkMainBall.SetOffsetRotZ(r);
			// オフセット
			// 上に少し移動
			var offset = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.atkMainBall.SetOffsetPos(Vector2.up * offset);
			// pos
			var pos = (Vector2)NikuEase.Lerp((Vector3)startPos, (Vector3)endpos, _t, NikuEase.EASING.Linear);
			execInfo.atkMainStatus.setNowPos(pos);
			// Writes both the status position and the ball position, so both hold the same lerped
			// point in this frame.
			execInfo.atkMainBall.SetPos(pos);
		}, 0.3f));
		// ブレードを止める
		execInfo.LeftBlade.script.StopLoop();
		execInfo.RightBlade.script.StopLoop();
		yield return YieldInstructionCache.WaitForEndOfFrame;
		// 胴のみ回転
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// With modifier 1, r goes from 30 to 0. The receivers start twisted -30 and +30 and
			// settle to 0, while the attacking sub goes the other way, from 0 to 30.
			var r = NikuEase.Lerp(30f, 0f, _t, NikuEase.EASING.BackOut) * execInfo.HorizontalSideModifier;
			execInfo.rcvMainBall.SetBodyOnlyAngle(-r);
			execInfo.rcvSubBall.SetBodyOnlyAngle(r);
			execInfo.atkSubBall.SetBodyOnlyAngle(30f * execInfo.HorizontalSideModifier - r);
			return;
		}, 0.1f));
		// Cut表示開始
		execInfo.Cut.SetActive(true);
		// cut開始
		var FlashSprite = execInfo.Cut.script.FlashSprite;
		// Not awaited, so the white flash fades while the hit stop, effects and damage below
		// proceed.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// cut白を消す
			FlashSprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuartIn);
			return;
		}, 0.15f));
		// ヒットストップ
		G_BoundEffect.SetBoundEx(150.0, DEVIL_WAIT_TIME, false, 4);
		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2, 0.25f, false,
						   execInfo.isWeakPoint, execInfo.skillUseStatus);
		// オノマトペ発生
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_StartSkillOnomatopoeia(execInfo.rcvMainId, 0);
		int brandDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDmg, 11, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, brandDmg);
		// 相方
		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvSubId, execInfo.rcvSubStatus.nowpos2, 0.25f, false,
						   execInfo.isWeakPoint, execInfo.skillUseStatus);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_StartSkillOnomatopoeia(execInfo.rcvMainId, 0);
		int subBrandDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvSubId, execInfo.skillUseId, (int)GetSkillDmage(execInfo.rcvSubId), 11, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvSubId, execInfo.skillUseId, subBrandDmg);
		// Cut開始
		var CutScaleStart = execInfo.Cut.localScale.x;
		// Both blades start with the same arguments in the same frame, but only the right blade's
		// animation is awaited.
		execInfo.LeftBlade.script.StartAnimation(1, 5, 24);
		yield return execInfo.RightBlade.script.StartAnimation(1, 5, 24);
		// cut消す
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// move goes through QuintIn and then feeds the BounceOut lerp, so the cut's x scale
			// stays near its start for a while and then collapses to 0 as alpha drops.
			var move = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.QuintIn);
			var alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);
			execInfo.Cut.script.CutAlpha = alpha;
			var newScale = NikuEase.Lerp(CutScaleStart, 0f, move, NikuEase.EASING.BounceOut);
			execInfo.Cut.localScale = new Vector3(newScale, CutScaleStart);
			return;
		}, 0.8f));
		// The 0.8 cut fade is not awaited, so blood appears while the cut is still fading.
		yield return this.WaitForFixedSeconds(0.2f);
		// 血のエフェクト
		if (execInfo.bloodPrefab != null)
		{
			GameObject tmpgo = null;
			// Spawned at the origin and then reparented, with local position and scale set
			// afterwards. It sits 0.9 of the receiver's height above the receiver's pivot, scaled
			// by chrScale, on the receiver's layer. Destroy removes it after one second.
			tmpgo = Instantiate(execInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			if (tmpgo != null)
			{
				NGUITools.SetLayer(tmpgo, execInfo.rcvMainBall.gameObject.layer);
				tmpgo.transform.parent = execInfo.rcvMainBall.transform;
				tmpgo.transform.localScale = Vector3.one * execInfo.rcvMainStatus.chrScale;
				tmpgo.transform.localPosition = Vector3.up * (execInfo.rcvMainStatus.sizeH * 0.9f);
				tmpgo.transform.eulerAngles = Vector3.forward * -180f;
				Destroy(tmpgo, 1f);
			}
		}
		yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
	}

	/// <summary>
	/// Resets both attackers unconditionally: offsets, rotation, head and body angles, idle state,
	/// the SP_DISP_NONE flag and the life gauge. Each receiver is restored only while isEnemyAlive
	/// is set, and ClearEffect runs last in every case.
	/// </summary>
	private void _NewDeathWatchBranding_Cleanup(NewDeathWatchBrandingInfo execInfo)
	{
		// ズームアウト
		RingCamera.ZoomOUT(0.25f);
		// 判定き復活
		SortFlag = true;
		// 位置を戻す
		execInfo.atkMainStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkMainStatus.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
		execInfo.atkMainBall.SetOffsetRotZ(0f);
		execInfo.atkMainBall.SetOffsetPos(Vector2.zero);
		execInfo.atkMainBall.SetHeadOnlyAngle(0f);
		execInfo.atkMainBall.SetBodyOnlyAngle(0f);
		execInfo.atkMainBall.ChgChrIdleON();
		execInfo.atkSubStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkSubStatus.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
		execInfo.atkSubBall.SetOffsetRotZ(0f);
		execInfo.atkSubBall.SetOffsetPos(Vector2.zero);
		execInfo.atkSubBall.SetHeadOnlyAngle(0f);
		execInfo.atkSubBall.SetBodyOnlyAngle(0f);
		execInfo.atkSubBall.ChgChrIdleON();
		// 味方のオーラ復活
		_DispSpChrEffectJump(true, new int[] { execInfo.atkMainId, execInfo.atkSubId });
		// 敵
		if (execInfo.rcvMainStatus.isEnemyAlive)
		{
			execInfo.rcvMainStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, new int[] { execInfo.rcvMainId });
			execInfo.rcvMainBall.SetShadowON();
			execInfo.rcvMainBall.SetOffsetRotZ(0f);
			execInfo.rcvMainBall.ChgChrIdleON();
			execInfo.rcvMainStatus.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE); // ChgChrIdleONが入ったので、念の為すべてのステータスビットを落とす（INVISIBLEはCLEARにならない）
		}
		if (execInfo.rcvSubStatus.isEnemyAlive)
		{
			execInfo.rcvSubStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, new int[] { execInfo.rcvSubId });
			execInfo.rcvSubBall.SetShadowON();
			execInfo.rcvSubBall.SetOffsetRotZ(0f);
			execInfo.rcvSubBall.ChgChrIdleON();
			execInfo.rcvSubStatus.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE); // ChgChrIdleONが入ったので、念の為すべてのステータスビットを落とす（INVISIBLEはCLEARにならない）
		}
		execInfo.ClearEffect();
	}

	/// <summary>
	/// Starts the sequence and returns at once; the phase changes only when DeadlyDriveMain
	/// finishes.
	/// </summary>
	public void DeadlyDriveStart()
	{
		StartCoroutine(DeadlyDriveMain());
	}

	private IEnumerator DeadlyDriveMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Built once from G_SklUseID, G_TagRunID and G_SklHitID, then passed to every step.
		// Positions are read from it again at each step, since the steps move the fighters.
		var spInfo = new DeadlyDriveInfo(G_SklUseID, G_TagRunID, G_SklHitID);
		// The knockback wait is requested before the camera zoom and only yielded after setup, so
		// zoom and setup happen before the sequence waits on it.
		var knockBack = spInfo.rcvMainBall.WaitKnockBack();
		yield return StartCoroutine(RingCamera.Instance.zoomInChrCoroutine(spInfo.rcvMainId, spInfo.atkMainId));
		DeadlyDriveSetUp(spInfo);
		yield return knockBack;
		yield return StartCoroutine(DeadlyDriveAdvanceMove(spInfo));
		yield return StartCoroutine(DeadlyDriveAtomicDropAction(spInfo));
		yield return StartCoroutine(DeadlyDriveLiftUp(spInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(DeadlyDriveThrowing(spInfo));
		yield return StartCoroutine(DeadlyDriveFinishDamage(spInfo));
		yield return StartCoroutine(spMobAnaStart(spInfo.totalDamage));
		yield return StartCoroutine(DeadlyDriveExit(spInfo));
		// Reached only after every step above has finished, in order.
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// The weak-point check is made once here, and the resulting hitDamage is stored for
	/// DeadlyDriveAtomicDropDamage. The receiving sub is left out of the effect hiding.
	/// </summary>
	private void DeadlyDriveSetUp(DeadlyDriveInfo _spInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL);
		_spInfo.isHitWeakPoint = ChkHitWeak(_spInfo.rcvMainId, _spInfo.atkMainId);
		_spInfo.hitDamage = GetSkillDamageWeakCheck(_spInfo.rcvMainId, _spInfo.isHitWeakPoint);
		_DispSpChrEffectJump(false, new int[] { _spInfo.atkMainId, _spInfo.atkSubId, _spInfo.rcvMainId });
		DeadlyDriveAllEffectsOnOff(false, _spInfo.atkMainId, _spInfo.atkSubId, _spInfo.rcvMainId);
	}

	/// <summary>
	/// With _b false, each listed fighter's boss fire and back fire stop, its gauge is hidden and
	/// its idle turns off; with true, all of these come back. Ids index both G_Ring.ChrList and
	/// G_ChrBall.
	/// </summary>
	private void DeadlyDriveAllEffectsOnOff(bool _b, params int[] _ids)
	{
		foreach (var id in _ids)
		{
			var status = G_Ring.ChrList[id];
			var ball = G_ChrBall[id];
			ball._DispBossFire(_b);
			if (_b)
			{
				status.ShowLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleON();
				ball.BackFireReStart();
			}
			else
			{
				status.HideLifeGaugeIfMyClientEnemy();
				ball.ChgChrIdleOFF();
				ball.BackFireStop();
			}
		}
	}

	private IEnumerator DeadlyDriveAdvanceMove(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return StartCoroutine(DeadlyDrivePartnerMove(_spInfo));
		yield return StartCoroutine(DeadlyDriveAdjustMove(_spInfo));
	}

	private IEnumerator DeadlyDrivePartnerMove(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Jumps the sub toward the main receiver and waits until the ball reports ready before
		// turning its idle off.
		_spInfo.atkSubBall.SetReturnJump(_spInfo.rcvMainId, 0, 24f);
		yield return StartCoroutine(_spInfo.atkSubBall.WaitForConfReady());
		_spInfo.atkSubBall.ChgChrIdleOFF();
	}

	private IEnumerator DeadlyDriveAdjustMove(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 startMainPos = _spInfo.atkMainPos;
		Vector3 startSubPos = _spInfo.atkSubPos;
		float rcvSizeH = _spInfo.rcvMainStatus.sizeH;
		// Both attackers end half a receiver height below the receiver. The main ends 1.5 heights
		// to the left and the sub 0.15 heights to the left; with sizeH 100, the main lands at
		// receiver + (-150, -50) and the sub at (-15, -50).
		Vector3 endMainPos = _spInfo.rcvMainPos + Vector3.left * rcvSizeH * 1.5f + Vector3.down * rcvSizeH * 0.5f;
		Vector3 endSubPos = _spInfo.rcvMainPos + Vector3.left * rcvSizeH * 0.15f + Vector3.down * rcvSizeH * 0.5f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			_spInfo.atkMainStatus.setNowPos(NikuEase.Lerp(startMainPos, endMainPos, _t, NikuEase.EASING.QuadOut));
			_spInfo.atkSubStatus.setNowPos(NikuEase.Lerp(startSubPos, endSubPos, _t, NikuEase.EASING.QuadOut));
		}, 0.2f));
		yield return this.WaitForFixedSeconds(0.1f);
	}

	private IEnumerator DeadlyDriveAtomicDropAction(DeadlyDriveInfo _spInfo)
	{
		yield return StartCoroutine(DeadlyDriveAtomicDropShoulder(_spInfo));
		yield return StartCoroutine(DeadlyDriveAtomicDropExecute(_spInfo));
		yield return StartCoroutine(DeadlyDriveAtomicDropRcvAfter(_spInfo));
	}

	/// <summary>
	/// The attackers tilt to -20 degrees while the receiver squashes to 0.8 height and sinks 15;
	/// both fades run in parallel and are awaited as a group. The receiver then un-squashes and
	/// jumps, turning, to a point above the attackers, and the tilt is undone.
	/// </summary>
	private IEnumerator DeadlyDriveAtomicDropShoulder(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var ang = NikuEase.Lerp(0f, -20f, _t, NikuEase.EASING.Linear);
			_spInfo.atkMainBall.SetOffsetRotZ(ang);
			_spInfo.atkSubBall.SetOffsetRotZ(ang);
		}, 0.1f)));
		var rcvPos = _spInfo.rcvMainPos;
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var scaleY = NikuEase.Lerp(1f, 0.8f, _t, NikuEase.EASING.QuadOut);
			var heightOffset = NikuEase.Lerp(0f, 15f, _t, NikuEase.EASING.QuadOut);
			_spInfo.rcvMainStatus.setNowPos(rcvPos - Vector3.up * heightOffset);
			_spInfo.rcvMainBall.SetBodyScale(new Vector2(1f, scaleY));
		}, 0.1f)));
		yield return this.WaitForCoroutineGroup(coList);
		yield return this.WaitForFixedSeconds(0.2f);
		var atkSubSizeH = _spInfo.atkSubStatus.sizeH;
		var rcvSizeH = _spInfo.rcvMainStatus.sizeH;
		// The lift is the sub's height plus half the receiver's. If twice the sub's height plus
		// half the receiver's is below the receiver's height, it rises by 1.5 times the gap. For
		// example, sub 20 and receiver 100 give 40 + 50 = 90 < 100, a gap of 10, so 70 + 15 = 85.
		var overheadOffset = atkSubSizeH + rcvSizeH * 0.5f;
		var midXPos = new Vector3(Vector2.Lerp(_spInfo.atkSubPos, _spInfo.atkMainPos, 0.5f).x, _spInfo.atkSubPos.y, _spInfo.atkSubPos.z);
		var overheadPos = midXPos + Vector3.up * overheadOffset;
		if (atkSubSizeH * 2f + rcvSizeH * 0.5f < rcvSizeH)
		{
			var diff = rcvSizeH - (atkSubSizeH * 2f + rcvSizeH * 0.5f);
			overheadPos += Vector3.up * 1.5f * diff;
		}
		// Measured from the receiver's current y and scaled by 1.2 for the jump arc.
		var jumpHeight = overheadPos.y - _spInfo.rcvMainStatus.nowpos.y;
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_132);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// Feeding 1 - _t plays the squash backwards, returning the receiver to full height at
			// rcvPos.
			var scaleY = NikuEase.Lerp(1f, 0.8f, 1f - _t, NikuEase.EASING.QuadOut);
			var heightOffset = NikuEase.Lerp(0f, 15f, 1f - _t, NikuEase.EASING.QuadOut);
			_spInfo.rcvMainStatus.setNowPos(rcvPos - Vector3.up * heightOffset);
			_spInfo.rcvMainBall.SetBodyScale(new Vector2(1f, scaleY));
		}, 0.1f));
		// Awaited before the jump, so the new draw priorities are in place when the receiver moves
		// over the attackers.
		yield return StartCoroutine(DeadlyDriveChangePriority(true, _spInfo));
		_spInfo.rcvMainBall.SetCommonJumpTurnTo(overheadPos, jumpHeight * 1.2f, 3f, 180f, 2);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var ang = NikuEase.Lerp(-20f, 0f, _t, NikuEase.EASING.Linear);
			_spInfo.atkSubBall.SetOffsetRotZ(ang);
			_spInfo.atkMainBall.SetOffsetRotZ(ang);
		}, 0.1f));
		yield return StartCoroutine(_spInfo.rcvMainBall.WaitForConfReady());
		_spInfo.rcvMainBall.ChgChrIdleOFF();
		yield return this.WaitForFixedSeconds(0.5f);
	}

	/// <summary>
	/// Clears SortFlag and waits to the end of the frame before setting priorities. The side named
	/// by _isAtkInFront gets 856 and the other side 848.
	/// </summary>
	private IEnumerator DeadlyDriveChangePriority(bool _isAtkInFront, DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if (_isAtkInFront)
		{
			_spInfo.atkMainBall.SetPriority(856);
			_spInfo.atkSubBall.SetPriority(856);
			_spInfo.rcvMainBall.SetPriority(848);
		}
		else
		{
			_spInfo.atkMainBall.SetPriority(848);
			_spInfo.atkSubBall.SetPriority(848);
			_spInfo.rcvMainBall.SetPriority(856);
		}
	}

	/// <summary>
	/// The three fighters swing together about foot-based pivots, along a direction that turns from
	/// 90 to 60 degrees. The receiver then dives to dropPos while the attackers return to their
	/// positions from before the swing. Damage follows the receiver's squash.
	/// </summary>
	private IEnumerator DeadlyDriveAtomicDropExecute(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 上から落とす
		var atkMainPos = _spInfo.atkMainPos;
		var atkSubPos = _spInfo.atkSubPos;
		var rcvPos = _spInfo.rcvMainPos;
		var midPos = Vector3.Lerp(atkMainPos, atkSubPos, 0.5f);
		var atkMainFootOffset = _spInfo.GetFootPositionOffset(_spInfo.atkMainStatus);
		var atkSubFootOffset = _spInfo.GetFootPositionOffset(_spInfo.atkSubStatus);
		var pivotMain = atkMainPos + atkMainFootOffset;
		var pivotSub = atkSubPos + atkSubFootOffset;
		var pivotRcv = midPos + atkSubFootOffset;
		var atkMainRad = (float)NikuMath.GetPoint2Dist(pivotMain, atkMainPos);
		var atkSubRad = (float)NikuMath.GetPoint2Dist(pivotSub, atkSubPos);
		var rcvRad = (float)NikuMath.GetPoint2Dist(pivotSub, rcvPos);
		// ドロップ先
		var dropPos = midPos - (Vector3)Vector2.one * _spInfo.atkSubStatus.sizeH * 0.4f;
		dropPos += Vector3.up * _spInfo.rcvMainStatus.sizeH;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var ang = NikuEase.Lerp(90f, 60f, _t, NikuEase.EASING.QuadOut);
			var rotz = NikuEase.Lerp(0f, KUMO_ROT_MOVERT2Z, _t, NikuEase.EASING.QuadOut);
			var rcvRotz = NikuEase.Lerp(180f, 135f, _t, NikuEase.EASING.QuadOut);
			var dir = Vector3.right.GetZRotated(ang);
			_spInfo.atkMainStatus.setNowPos(pivotMain + dir * atkMainRad);
			_spInfo.atkMainBall.SetOffsetRotZ(rotz);
			_spInfo.atkSubStatus.setNowPos(pivotSub + dir * atkSubRad);
			_spInfo.atkSubBall.SetOffsetRotZ(rotz);
			_spInfo.rcvMainStatus.setNowPos(pivotRcv + dir * rcvRad);
			_spInfo.rcvMainBall.SetOffsetRotZ(rcvRotz);
		}, 0.3f));
		yield return this.WaitForFixedSeconds(0.3f);
		// 急降下
		var isPriChanged = false;
		var curAtkMainPos = _spInfo.atkMainPos;
		var curAtkSubPos = _spInfo.atkSubPos;
		rcvPos = _spInfo.rcvMainPos;
		var coList = new List<Coroutine>();
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			// The dive progress is re-eased with QuadIn. t2 is a wave of it that drives a hop of
			// up to 70 units on the ball offset.
			_t = NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.QuadIn);
			var t2 = NikuMath.LerpWave(0f, 1f, _t, NikuMath.EASINGWAVE.LinearWave);
			var pos = NikuEase.Lerp(rcvPos, dropPos, _t, NikuEase.EASING.Linear);
			var jump = Vector3.up * NikuEase.Lerp(0f, 70f, t2, NikuEase.EASING.QuadOut);
			var ang = NikuEase.Lerp(-225f, 0f, _t, NikuEase.EASING.QuadOut);
			// The flag ensures the priority swap starts only once, at the first frame past
			// halfway, putting the receiver in front for the rest of the dive.
			if (!isPriChanged && _t >= 0.5f)
			{
				isPriChanged = true;
				StartCoroutine(DeadlyDriveChangePriority(false, _spInfo));
			}
			_spInfo.rcvMainBall.SetOffsetPos(jump);
			_spInfo.rcvMainBall.SetOffsetRotZ(ang);
			_spInfo.rcvMainStatus.setNowPos(pos);
		}, 0.2f)));
		// Runs in parallel with the dive, bringing the attackers from the swung positions back to
		// the ones captured at the top of this method over 0.1.
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var newMainPos = NikuEase.Lerp(curAtkMainPos, atkMainPos, _t, NikuEase.EASING.Linear);
			var newSubPos = NikuEase.Lerp(curAtkSubPos, atkSubPos, _t, NikuEase.EASING.Linear);
			var rotz = NikuEase.Lerp(KUMO_ROT_MOVERT2Z, 0f, _t, NikuEase.EASING.Linear);
			_spInfo.atkMainStatus.setNowPos(newMainPos);
			_spInfo.atkMainBall.SetOffsetRotZ(rotz);
			_spInfo.atkSubStatus.setNowPos(newSubPos);
			_spInfo.atkSubBall.SetOffsetRotZ(rotz);
		}, 0.1f)));
		yield return this.WaitForCoroutineGroup(coList);
		// つぶれる
		rcvPos = _spInfo.rcvMainPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var scaleY = NikuEase.Lerp(1f, 0.8f, _t, NikuEase.EASING.QuadOut);
			var heightOffset = NikuEase.Lerp(0f, 15f, _t, NikuEase.EASING.QuadOut);
			_spInfo.rcvMainStatus.setNowPos(rcvPos - Vector3.up * heightOffset);
			_spInfo.rcvMainBall.SetBodyScale(new Vector2(1f, scaleY));
		}, 0.1f));
		yield return this.WaitForFixedSeconds(0.1f);
		// ダメージ
		DeadlyDriveAtomicDropDamage(_spInfo);
		yield return this.WaitForFixedSeconds(0.4f);
	}

	private IEnumerator DeadlyDriveAtomicDropRcvAfter(DeadlyDriveInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The scale un-squashes while the height offset grows with _t, so the receiver ends the
		// fade 15 units above where it landed.
		var curRcvPos = _spInfo.rcvMainPos;
		// 戻る
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
		{
			var scaleY = NikuEase.Lerp(1f, 0.8f, 1f - _t, NikuEase.EASING.QuadOut);
			var heightOffset = NikuEase.Lerp(0f, 15f, _t, NikuEase.EASING.QuadOut);
			_spInfo.rcvMainBall.SetBodyScale(new Vector2(1f, scaleY));
			_spInfo.rcvMainStatus.setNowPos(curRcvPos + Vector3.up * heightOffset);
		}, 0.1f));
		var pivot = _spInfo.atkSubPos + _spInfo.GetFootPositionOffset(_spInfo.atkSubStatus);
		// 回転半径
		var rotLen = (_spInfo.rcvMainPos - pivot).magnitude;
		// The jump-turn starts at the receiver's angle about the sub's foot pivot and ends at 270
		// degrees, landing midway between the attackers.
		var startAng = (float)NikuMath.GetPoint2Ang(pivot, _spInfo.rcvMainPos);
		var endAng = 270f;
		var startPos = _spInfo.rcvMainPos;
		var endPos = Vector3.Lerp(_spInfo.atkMainPos, _spInfo.atkSubPos, 0.5f);
		_spInfo.rcvMainBall.SetCommonJumpTurn(startPos, endPos, 30f, 3.5f, startAng, endAng, 1);
		yield return StartCoroutine(_spInfo.rcvMainBall.WaitForConfReady());
		_spInfo.rcvMainBall.ChgChrIdleOFF();
		yield return this.WaitForFixedSeconds(0.4f);
	}

	/// <summary>
	/// Shows the damage pattern, hit effect and bounce. The damage applied is the
	/// weak-point-checked hitDamage stored during setup, counted as HIT_COUNT_TYPE.LAST.
	/// </summary>
	private void DeadlyDriveAtomicDropDamage(DeadlyDriveInfo _spInfo)
	{
		SetCharaPat(_spInfo.rcvMainId, NIKU_ENUMS.DISPPAT.DMAGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_SetSkillHitEffect(G_SklUseID, _spInfo.rcvMainId, _spInfo.rcvMainPos, 0.25f, false,
						   _spInfo.isHitWeakPoint, _spInfo.atkMainStatus);
		G_BoundEffect.SetBoundEx(25.0, 0.4f, false, (ushort)15);
		int hitDamage = (int)BKUP_SP_UpdateDmage(_spInfo.rcvMainId, G_SklUseID, _spInfo.hitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_spInfo.rcvMainId, G_SklUseID, hitDamage);
	}
}
