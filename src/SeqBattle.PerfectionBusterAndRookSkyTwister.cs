/*
 * Plays two special-skill sequences in the battle scene as chains of coroutines: the later stages
 * of Perfection Buster (fall-out, orbit spin, impact damage, cleanup) and the whole Rook Sky
 * Twister skill. Each skill passes one per-use info object through its stages, and that object
 * holds the balls, statuses, effect objects, bullet IDs and running damage totals. For Rook Sky
 * Twister, RookSkyTwisterStart launches RookSkyTwisterMain, which runs setup, hover, bouncing,
 * cut-in, drop, mob damage, jump back, cleanup and zoom-out in that order, and then ends the turn.
 * The rest of that skill runs only if setup reports success through setupSafeF; otherwise cleanup
 * runs and the turn ends at once. While its effect objects move, a per-frame overlap check damages
 * each target once per contact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Flashes at the attacker and turns it gold with a shine, then spins the pair through
	/// PerfectionBusterRotation. Both balls drop 750 units out of view, are snapped back to their
	/// saved positions, and fall in from 750 units above. The gold color and shine set here are
	/// cleared later by PerfectionBusterKanEffect.
	/// </summary>
	private IEnumerator PerfectionBusterFallOut(PerfectionBusterInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159);
		if (_spInfo.flashEffect != null)
		{
			_spInfo.flashEffect.localPosition = _spInfo.atkPos;
			_spInfo.flashEffect.SetActive(true);
		}
		yield return this.WaitForFixedSeconds(0.65f);
		_spInfo.atkBall.ChangeCharacterColor(PerfectionBusterInfo.ColorGold);
		_spInfo.shineImage.SetActive(true);
		yield return this.WaitForFixedSeconds(1f);
		yield return StartCoroutine(PerfectionBusterRotation(_spInfo));
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// QuadIn makes the fall speed up, so at _t = 0.5 the offset is -750 * 0.25 = -187.5.
			// Both balls share one offset so they fall together.
			float value = Fade.Lerp(0f, -750f, _t, Easing.QuadIn);
			Vector3 fallOffset = Vector3.up * value;
			_spInfo.atkBall.SetOffsetPos(fallOffset);
			_spInfo.rcvBall.SetOffsetPos(fallOffset);
		}, 0.3f));
		if (_spInfo.bgChangeEffect != null)
		{
			// The background revert is awaited before anything is repositioned, so the snap back
			// happens only after the background is restored.
			yield return _spInfo.bgChangeEffect.script.RevertBG();
			_spInfo.bgChangeEffect.SetActive(false);
		}
		PerfectionBusterFilterBackOutsideOfCircle(_spInfo, _spInfo.rcvSavePos);
		_spInfo.atkBall.SetPos(_spInfo.atkSavePos);
		_spInfo.rcvBall.SetPos(_spInfo.rcvSavePos);
		// The status positions are reset along with the balls so the logical position matches the
		// drawn one.
		_spInfo.atkStatus.setNowPos(_spInfo.atkSavePos);
		_spInfo.rcvStatus.setNowPos(_spInfo.rcvSavePos);
		// An offset of +750 lifts both balls above their restored positions, and the fade below
		// lowers them linearly back to 0 over 0.3s.
		_spInfo.atkBall.SetOffsetPos(Vector2.up * 750f);
		_spInfo.rcvBall.SetOffsetPos(Vector2.up * 750f);
		// The shadow scale-ins are started without waiting, so they grow during the 0.3s drop
		// rather than before it.
		StartCoroutine(_spInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
		StartCoroutine(_spInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_spInfo.atkBall.SetOffsetPos(Vector3.up * Fade.Lerp(750f, 0f, _t, Easing.Linear));
			_spInfo.rcvBall.SetOffsetPos(Vector3.up * Fade.Lerp(750f, 0f, _t, Easing.Linear));
		}, 0.3f));
	}

	/// <summary>
	/// Makes attacker and receiver orbit the midpoint between their attack positions on opposite
	/// sides, then turns only the receiver half a turn.
	/// </summary>
	private IEnumerator PerfectionBusterRotation(PerfectionBusterInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 axisPos = Vector3.Lerp(_spInfo.atkPos, _spInfo.rcvPos, 0.5f);
		Vector3 rcvHeadOffset = Vector3.up * _spInfo.rcvStatus.sizeH * 0.3f;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// 720 * 1.5 = 1080 degrees, or three full turns. With QuadIn easing, _t = 0.5 gives
			// 270 degrees.
			float value = Fade.Lerp(0f, 720f * 1.5f, _t, Easing.QuadIn);
			// The radius is half of standWidth. The attacker sits at axis + offset and the
			// receiver at axis - offset, so they stay diametrically opposite throughout.
			Vector3 orbitOffset = Vector3Extensions.GetZRotated(Vector3.down, value) * (_spInfo.standWidth * 0.5f);
			_spInfo.atkBall.SetOffsetRotZ(value);
			_spInfo.atkStatus.setNowPos(axisPos + orbitOffset, true);
			_spInfo.rcvBall.SetOffsetRotZ(value);
			_spInfo.rcvStatus.setNowPos(axisPos - orbitOffset, true);
		}, 1.05f));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			// Only the receiver turns here, from 0 to 180 over 0.25s. PerfectionBusterExit resets
			// both rotations to 0.
			float value = Fade.Lerp(0f, 180f, _t, Easing.Linear);
			_spInfo.rcvBall.SetOffsetRotZ(value);
		}, 0.25f));
	}

	private IEnumerator PerfectionBusterDameged(PerfectionBusterInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The shockwave visual, hit effect, crack, screen bound and sound all fire at the
		// receiver's position in the same frame, before the shockwave hit check runs.
		ShowCommonShockWaveEffect(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius);
		_SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.isHitWeakPoint, _spInfo.rcvStatus);
		_StartSkillOnomatopoeia(_spInfo.atkId, 30f, 50f, false);
		GimicManager.Instance.SetGimicPrefab(_spInfo.rcvPos.x, _spInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		ShockWaveHitCheckAndDamageWithAddStatusVs1(_spInfo, _spInfo.rcvPos, _spInfo.shockWaveRadius, 3, false);
		yield return StartCoroutine(PerfectionBusterKanEffect(_spInfo));
		_spInfo.rcvStatus.chrLife.ShowDamageAnime();
		_spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		// The skill damage is read before the update so the popup shows only the increase from
		// this hit. For example, 200 before and 650 after shows 450.
		int backupDamage = _spInfo.rcvStatus.getSklDmage();
		_spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, _spInfo.hitDamage);
		SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage - backupDamage, false, false, true);
		yield return this.WaitForFixedSeconds(0.35f);
	}

	/// <summary>
	/// Places the bomb and the second impact animation at the receiver. The method waits for the
	/// animation only when both its object and script exist, then removes the gold tint and shine
	/// added in PerfectionBusterFallOut.
	/// </summary>
	private IEnumerator PerfectionBusterKanEffect(PerfectionBusterInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (_spInfo.bombEffect != null)
		{
			_spInfo.bombEffect.localPosition = _spInfo.rcvPos;
			_spInfo.bombEffect.SetActive(true);
		}
		if (_spInfo.kanAnimeEffect != null && _spInfo.kanAnimeEffect.script != null)
		{
			_spInfo.kanAnimeEffect.localPosition = _spInfo.rcvPos;
			_spInfo.kanAnimeEffect.SetActive(true);
			yield return _spInfo.kanAnimeEffect.script.AnimationPlay();
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_spInfo.atkBall.ClearCharacterColor();
		_spInfo.shineImage.SetActive(false);
	}

	/// <summary>
	/// Starts the zoom-out without waiting, destroys each effect object that is non-null, and
	/// restores the attacker. The receiver's pose and effects are restored only if it is still
	/// alive.
	/// </summary>
	private IEnumerator PerfectionBusterExit(PerfectionBusterInfo _spInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Coroutine zoomOut = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
		if (_spInfo.bgChangeEffect != null)
		{
			_spInfo.bgChangeEffect.Destroy();
		}
		if (_spInfo.flashEffect != null)
		{
			_spInfo.flashEffect.Destroy();
		}
		if (_spInfo.kanAnimeEffect != null)
		{
			_spInfo.kanAnimeEffect.Destroy();
		}
		if (_spInfo.shineImage != null)
		{
			_spInfo.shineImage.Destroy();
		}
		if (_spInfo.bombEffect != null)
		{
			_spInfo.bombEffect.Destroy();
		}
		_DispSpChrEffectJump(true, _spInfo.atkId, _spInfo.rcvId);
		PerfectionBusterAllEffectsOnOff(true, _spInfo.atkId);
		_spInfo.atkStatus.chrLife.ShowDamageAnime();
		_spInfo.atkBall.SetOffsetRotZ(0f);
		_spInfo.atkStatus.clrStatusFlag(268435456uL);
		if (isChrAlive(_spInfo.rcvId))
		{
			SetCharaPat(_spInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			_spInfo.rcvBall.SetOffsetRotZ(0f);
			PerfectionBusterAllEffectsOnOff(true, _spInfo.rcvId);
		}
		// Yielding the stored Coroutine makes this method finish only once the zoom-out that began
		// at its start has ended.
		yield return zoomOut;
	}

	public void RookSkyTwisterStart()
	{
		// Runs the skill detached; callers get no handle to wait on.
		StartCoroutine(RookSkyTwisterMain());
	}

	public void RookSkyTwisterSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	private IEnumerator RookSkyTwisterMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		RookSkyTwisterInfo sklInfo = new RookSkyTwisterInfo(G_SklUseID, G_SklHitID);
		if (sklInfo == null)
		{
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}
		yield return StartCoroutine(RookSkyTwisterSetup(sklInfo));
		// Setup can fail partway with some objects already created, so cleanup still runs before
		// the turn ends.
		if (!sklInfo.setupSafeF)
		{
			RookSkyTwisterExit(sklInfo);
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}
		yield return StartCoroutine(RookSkyTwisterReady(sklInfo));
		yield return StartCoroutine(RookSkyTwisterBoundAttack(sklInfo));
		yield return StartCoroutine(StartToEndCutinCo(null, null, null));
		yield return StartCoroutine(RookSkyTwisterDropAttack(sklInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		// totalDamage here holds only the damage to targets other than the main receiver, summed
		// by RookSkyTwisterOtherDamage.
		yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage));
		yield return StartCoroutine(RookSkyTwisterAttackReturn(sklInfo));
		RookSkyTwisterExit(sklInfo);
		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Picks targets, gets two combo-share bullets, and creates the top and bottom effect objects
	/// that stand in for the hidden attacker. It sets setupSafeF to true only at the very end, so
	/// any early exit leaves it false.
	/// </summary>
	private IEnumerator RookSkyTwisterSetup(RookSkyTwisterInfo _sklInfo)
	{
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		_sklInfo.atkBall.SetOffsetRotZ(0f);
		_sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.targetDamage = (int)GetSkillDmage(_sklInfo.rcvId);
		// Targets are the characters flagged as targets that are not summons.
		// RookSkyTwisterHitCheck later walks this list every frame of movement.
		List<ChrStatus> list = (_sklInfo.targetChrList = G_Ring.ChrList.FindAll((ChrStatus aChrStatus) => aChrStatus.isTargetChr() && !aChrStatus.chkSummonsChara()));
		if (list == null)
		{
			_sklInfo.setupSafeF = false;
			yield break;
		}
		// Slot 0 belongs to the top object and slot 1 to the bottom one. The value -1 means no
		// bullet, and the hit check skips such a slot.
		_sklInfo.BulletID = new int[2];
		if (_sklInfo.BulletID == null)
		{
			_sklInfo.setupSafeF = false;
			yield break;
		}
		for (int j = 0; j < 2; j++)
		{
			_sklInfo.BulletID[j] = -1;
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}
		int tmpID2 = 0;
		int waitCnt = 0;
		int bulletIX = 0;
		// Polls about 101 fixed frames at most. Each free bullet found fills the next slot, so if
		// only one is found in that time, bulletIX stays 1 and setup fails.
		while (waitCnt++ <= 100 && bulletIX < 2)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			tmpID2 = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, _sklInfo.atkId);
			if (tmpID2 != -1)
			{
				_sklInfo.BulletID[bulletIX] = tmpID2;
				bulletIX++;
			}
		}
		if (bulletIX < 2)
		{
			_sklInfo.setupSafeF = false;
			yield break;
		}
		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
		RookSkyTwisterChangeEffect(false, _sklInfo.atkId, _sklInfo.rcvId);
		// Makes up to 100 attempts, one per fixed frame. Any object whose script did not load is
		// destroyed and both objects are built again on the next try.
		for (int i = 100; i > 0; i--)
		{
			_sklInfo.topObject = new SpSkillEffect<RookSkyTwisterEffect>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
			_sklInfo.botObject = new SpSkillEffect<RookSkyTwisterEffect>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
			if (_sklInfo.topObject.script != null && _sklInfo.botObject.script != null)
			{
				_sklInfo.topObject.script.Setup(_sklInfo.atkStatus.nowpos2, _sklInfo.atkStatus.chrScale, true);
				_sklInfo.botObject.script.Setup(_sklInfo.atkStatus.nowpos2, _sklInfo.atkStatus.chrScale, false);
				break;
			}
			if (_sklInfo.topObject.script == null)
			{
				_sklInfo.topObject.Destroy();
			}
			if (_sklInfo.botObject.script == null)
			{
				_sklInfo.botObject.Destroy();
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		if (_sklInfo.topObject.script == null || _sklInfo.botObject.script == null)
		{
			_sklInfo.setupSafeF = false;
			yield break;
		}
		// The attacker's sprite is hidden while its shadow stays, because the two effect objects
		// now draw it.
		_sklInfo.atkBall.SetCharaDispOFF();
		_sklInfo.atkBall.SetShadowON();
		_sklInfo.topObject.SetActive(true);
		_sklInfo.botObject.SetActive(true);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		_sklInfo.setupSafeF = true;
	}

	private void RookSkyTwisterExit(RookSkyTwisterInfo _sklInfo)
	{
		_sklInfo.targetChrList = null;
		_sklInfo.otherHitChrList = null;
		_sklInfo.BulletID = null;
		_sklInfo.topObject.SafeDestroy();
		_sklInfo.botObject.SafeDestroy();
		_DispSpChrEffectJump(true, _sklInfo.atkId, _sklInfo.rcvId);
		RookSkyTwisterChangeEffect(true, _sklInfo.atkId);
		if (isChrAlive(_sklInfo.rcvId))
		{
			_sklInfo.rcvBall.SetOffsetRotZ(0f);
			_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			RookSkyTwisterChangeEffect(true, _sklInfo.rcvId);
		}
	}

	private void RookSkyTwisterChangeEffect(bool _b, params int[] _ids)
	{
		foreach (int chrId in _ids)
		{
			ChrStatus chrStatus = G_Ring.ChrList[chrId];
			ChrBall chrBall = G_ChrBall[chrId];
			if (_b)
			{
				chrStatus.ShowLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleON();
				chrBall.BackFireReStart();
			}
			else
			{
				chrStatus.HideLifeGaugeIfMyClientEnemy();
				chrBall.ChgChrIdleOFF();
				chrBall.BackFireStop();
			}
			chrBall._DispBossFire(_b);
		}
	}

	/// <summary>
	/// After 0.4s, raises the top object by one attacker height over 0.2s, then runs three 0.4s
	/// hovers whose offsets come from LerpWave between 0 and a sixth of the height. For a height of
	/// 60 that is a rise of 60 with a hover range of 10.
	/// </summary>
	private IEnumerator RookSkyTwisterReady(RookSkyTwisterInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield return this.WaitForFixedSeconds(0.4f);
		Vector2 startPos = _sklInfo.atkInitialPos;
		Vector2 endPos = startPos + Vector2.up * _sklInfo.atkStatus.sizeH;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.topObject.script.UpdatePosition(NikuEase.Lerp(startPos, endPos, _t));
		}, 0.2f));
		float fuwaLength = _sklInfo.atkStatus.sizeH / 6f;
		for (int i = 0; i < 3; i++)
		{
			yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
			{
				float length = NikuMath.LerpWave(0f, fuwaLength, _t);
				_sklInfo.topObject.script.UpdatePosition(endPos + Vector2.up * length);
			}, 0.4f));
		}
	}

	private IEnumerator RookSkyTwisterBoundAttack(RookSkyTwisterInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The top object is reset to its current position before the hops begin.
		_sklInfo.topObject.script.ResetPosition(_sklInfo.topObject.script.positionList);
		_sklInfo.topObject.script.ChangeShadowDisp(true);
		_sklInfo.botObject.script.ChangeShadowDisp(true);
		_sklInfo.atkBall.SetShadowOFF();
		// The loop runs for i = 0 to 6 inclusive, so both objects make seven hops. Each hop's
		// start is read fresh, so it begins where the last one ended.
		for (int i = 0; i <= 6; i++)
		{
			Vector2 topSrcPos = _sklInfo.topObject.script.positionList;
			Vector2 botSrcPos = _sklInfo.botObject.script.positionList;
			Vector2 topDstPos = RookSkyTwisterGetNextMovePos(topSrcPos);
			Vector2 botDstPos = RookSkyTwisterGetNextMovePos(botSrcPos);
			yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.topObject.script.UpdatePosition(NikuEase.Lerp(topSrcPos, topDstPos, _t));
				_sklInfo.botObject.script.UpdatePosition(NikuEase.Lerp(botSrcPos, botDstPos, _t));
				// The overlap check runs on every frame of the fade, not only at the end, so
				// anything the objects pass through is hit.
				RookSkyTwisterHitCheck(_sklInfo);
			}, 0.3f));
		}
		Vector2 botSrcPos2 = _sklInfo.botObject.script.positionList;
		Vector2 topSrcPos2 = _sklInfo.topObject.script.positionList;
		Vector2 botDstPos2 = _sklInfo.atkInitialPos;
		// The objects regroup with the bottom at the attacker's start and the top stacked one
		// attacker height above it.
		Vector2 topDstPos2 = botDstPos2 + Vector2.up * _sklInfo.atkStatus.sizeH;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.topObject.script.UpdatePosition(NikuEase.Lerp(topSrcPos2, topDstPos2, _t));
			_sklInfo.botObject.script.UpdatePosition(NikuEase.Lerp(botSrcPos2, botDstPos2, _t));
			RookSkyTwisterHitCheck(_sklInfo);
		}, 0.3f));
		yield return StartCoroutine(_sklInfo.topObject.script.MeatShadow());
		yield return StartCoroutine(_sklInfo.botObject.script.MeatShadow());
		_sklInfo.atkBall.SetShadowON();
	}

	private IEnumerator RookSkyTwisterDropAttack(RookSkyTwisterInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 startPos = _sklInfo.atkInitialPos;
		// The top object goes to below the receiver by the sum of both heights. With the receiver
		// at (0, 0) and heights 50 and 40, it ends at (0, -90).
		Vector2 endPos = (Vector2)_sklInfo.rcvInitialPos - Vector2.up * (_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH);
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.topObject.script.UpdatePosition(NikuEase.Lerp(startPos, endPos, _t));
		}, 0.2f));
		startPos = endPos;
		// The push distance is negative, so the wave pushes the top object downward by up to half
		// the attacker's height.
		float pushLength = (0f - _sklInfo.atkStatus.sizeH) / 2f;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			float length = NikuMath.LerpWave(0f, pushLength, _t);
			_sklInfo.topObject.script.UpdatePosition(endPos + Vector2.up * length);
		}, 0.1f));
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		Vector2 jumpOffset = Vector2.up * 1000f;
		startPos = _sklInfo.topObject.script.positionList;
		endPos = startPos + jumpOffset;
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.4f, 0f, 0f, 0f, Easing.Linear));
		// The top object and the receiver rise together by 1000 units, with the receiver carried
		// by its offset while its logical position stays put.
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.topObject.script.UpdatePosition(NikuEase.Lerp(startPos, endPos, _t));
			Vector2 riseOffset = NikuEase.Lerp(Vector2.zero, jumpOffset, _t);
			_sklInfo.rcvBall.SetOffsetPos(riseOffset);
		}, 0.4f));
		yield return StartCoroutine(_sklInfo.topObject.script.MeatShadow());
		startPos = _sklInfo.botObject.script.positionList;
		endPos = startPos + jumpOffset;
		StartCoroutine(_sklInfo.atkBall.ShadowScaleOut(0.4f, 0f, 0f, 0f, Easing.Linear));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.botObject.script.UpdatePosition(NikuEase.Lerp(startPos, endPos, _t));
		}, 0.4f));
		yield return StartCoroutine(_sklInfo.botObject.script.MeatShadow());
		// The corner is on the attacker's starting side: x below 0 gives (-315, -240), and
		// otherwise (315, -240).
		Vector2 conerPos = new Vector2((!(_sklInfo.atkInitialPos.x < 0f)) ? 315 : (-315), -240f);
		yield return StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(conerPos.x, conerPos.y));
		yield return this.WaitForFixedSeconds(0.2f);
		// While both are off-screen, the receiver is flipped and moved to the corner, and the
		// attacker's status is placed one combined height above it.
		_sklInfo.rcvBall.SetOffsetRotZ(180f);
		_sklInfo.rcvStatus.setNowPos(conerPos);
		_sklInfo.topObject.script.imgRotationZ = 180f;
		endPos = conerPos + Vector2.up * (_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH);
		_sklInfo.atkStatus.setNowPos(endPos);
		StartCoroutine(_sklInfo.atkBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, Easing.Linear));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector2 dropOffset = NikuEase.Lerp(jumpOffset, Vector2.zero, _t);
			_sklInfo.rcvBall.SetOffsetPos(dropOffset);
			_sklInfo.topObject.script.UpdatePosition(endPos + dropOffset);
		}, 0.3f));
		// Top damage is applied once the top object and receiver have landed. Bottom damage waits
		// until the second landing plus 0.3s.
		RookSkyTwisterTopDamage(_sklInfo);
		yield return StartCoroutine(_sklInfo.topObject.script.MeatShadow());
		yield return this.WaitForFixedSeconds(0.5f);
		_sklInfo.botObject.script.imgRotationZ = 180f;
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector2 dropOffset = NikuEase.Lerp(jumpOffset, Vector2.zero, _t);
			_sklInfo.botObject.script.UpdatePosition(endPos + dropOffset);
		}, 0.3f));
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(50.0, 0.2f, false, 15);
		yield return StartCoroutine(_sklInfo.botObject.script.MeatShadow());
		yield return this.WaitForFixedSeconds(0.3f);
		RookSkyTwisterBottomDamage(_sklInfo);
	}

	/// <summary>
	/// Shows the attacker upside down in place of the effect objects and jump-turns it back to its
	/// starting position. The start angle is 180 when it is left of x = 0, and -180 otherwise. The
	/// method waits until the ball reports ready.
	/// </summary>
	private IEnumerator RookSkyTwisterAttackReturn(RookSkyTwisterInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.atkBall.SetCharaDispON();
		_sklInfo.atkBall.SetOffsetRotZ(180f);
		_sklInfo.topObject.SetActive(false);
		_sklInfo.botObject.SetActive(false);
		float startAng = ((!(_sklInfo.atkStatus.nowpos.x < 0f)) ? (-180f) : 180f);
		_sklInfo.atkBall.SetCommonJumpTurn(_sklInfo.atkStatus.nowpos2, _sklInfo.atkInitialPos, 250f, 4f, startAng, 0f, 2);
		yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());
	}

	/// <summary>
	/// A slot that is still -1 is skipped. The top object uses the full attacker height as its hit
	/// radius and the bottom one uses half of it.
	/// </summary>
	private void RookSkyTwisterHitCheck(RookSkyTwisterInfo _sklInfo)
	{
		if (_sklInfo.BulletID[0] != -1)
		{
			_RookSkyTwisterHitCheckSub(_sklInfo, _sklInfo.topObject.script.positionList, _sklInfo.BulletID[0], _sklInfo.atkStatus.sizeH);
		}
		if (_sklInfo.BulletID[1] != -1)
		{
			_RookSkyTwisterHitCheckSub(_sklInfo, _sklInfo.botObject.script.positionList, _sklInfo.BulletID[1], _sklInfo.atkStatus.sizeH / 2f);
		}
	}

	/// <summary>
	/// A hit is a circle overlap: center distance at most the target height plus the attacker size.
	/// For example, 40 + 60 hits within 100 units.
	/// </summary>
	private void _RookSkyTwisterHitCheckSub(RookSkyTwisterInfo _sklInfo, Vector2 _bulletPos, int _bulletId, float _atkSize)
	{
		foreach (ChrStatus targetChr in _sklInfo.targetChrList)
		{
			int targetId = targetChr.getChrid();
			// The key is 20 plus the bullet ID, so each bullet keeps its own hit record for each
			// target.
			int hitKey = 20 + _bulletId;
			float magnitude = (targetChr.nowpos2 - _bulletPos).magnitude;
			if (magnitude <= targetChr.sizeH + _atkSize)
			{
				// While a target stays inside the radius it is damaged only once. Clearing the
				// record once the target is outside lets a later pass hit it again.
				if (HitManager.chkHit(hitKey, targetId))
				{
					continue;
				}
				HitManager.setHit(hitKey, targetId, _bulletPos);
				RookSkyTwisterOtherDamage(_sklInfo, targetId);
				// The main receiver can take these hits, but it is never added to otherHitChrList,
				// and each other character is added only once.
				if (!_sklInfo.otherHitChrList.Contains(targetChr) && targetId != _sklInfo.rcvId)
				{
					_sklInfo.otherHitChrList.Add(targetChr);
				}
			}
			else
			{
				HitManager.clrHit(hitKey, targetId);
			}
		}
	}

	private Vector2 RookSkyTwisterGetNextMovePos(Vector2 _nowPos)
	{
		NIKU_ENUMS.RING_AREA ringArea = NikuMath.GetRingArea(_nowPos);
		// Looks up the ring area of the current position, picks an entry from that area's
		// move-point list using GetRandLogic with the list length, and returns that point's
		// coordinates.
		RookSkyTwisterConst.MovePointID key = RookSkyTwisterConst.BlockIdList[ringArea][(int)NikuMath.GetRandLogic(RookSkyTwisterConst.BlockIdList[ringArea].Length, 0, true)];
		return RookSkyTwisterConst.BlockPosList[key];
	}

	private void RookSkyTwisterOtherDamage(RookSkyTwisterInfo _sklInfo, int _rcvId)
	{
		ChrStatus chrStatus = G_Ring.ChrList[_rcvId];
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
		_SetSkillHitEffect(_sklInfo.atkId, _rcvId, chrStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
		// Damage comes from the skill damage against this character, passed through
		// BKUP_SP_UpdateDmage with a final argument of 1.
		int damage = (int)BKUP_SP_UpdateDmage(_rcvId, _sklInfo.atkId, (int)GetSkillDmage(_rcvId), 1);
		// Only non-receiver hits show a damage popup and add to totalDamage, while every hit
		// character is knocked back.
		if (_rcvId != _sklInfo.rcvId)
		{
			SetHitDmagePos(_rcvId, _sklInfo.atkId, damage, true, false, true);
			_sklInfo.totalDamage += damage;
		}
		chrStatus.chrBall.SetKnockBack();
	}
}
