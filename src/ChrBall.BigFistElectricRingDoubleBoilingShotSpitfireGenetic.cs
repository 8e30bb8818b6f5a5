/*
 * Runs timed, coroutine-driven combo attacks for a ChrBall: the last phases of GlobalBrainSpin and
 * the full BigFist, ElectricRing, DoubleBoilingShot and SpitfireGenetic combos. Each public
 * SetCombo_ method builds a per-run info object from G_ObjIndex, sets the conf state to
 * CONF_GENERALCOMBOWAIT and starts a coroutine. That coroutine chains phase coroutines with
 * StartCoroutine and fixed-time waits. Phases share state only through the info object (positions,
 * target, spawned effects) and through the ball's offset position and rotation, so later phases
 * read what earlier ones left. Motion comes from NORVIRIX.Fade.FloatFade callbacks driven by a
 * progress value _t, and damage comes from SeqBattle calls at set moments. GlobalBrainSpin,
 * BigFist and DoubleBoilingShot end by destroying their effects and calling SetComboEnd, while
 * ElectricRing resets its own state and returns the conf to CONF_READY.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Hides the body behind changeBodyEffect and spins for five ticks 0.3s apart, which is 1.5s in
	/// all, the same length handed to BrainSpinStart. The damage centre is
	/// spinEffect.localPosition, set once from myPos plus the current offset, so every tick hits
	/// around the same point with radius 117.5.
	/// </summary>
	private IEnumerator GlobalBrainSpinAttack(GlobalBrainSpinInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_execInfo.changeBodyEffect.SetActive(true);
		SetBodyDispOFF();
		base.StartCoroutine(_execInfo.changeBodyEffect.script.BrainSpinStart(1.5f));
		_execInfo.spinEffect.localPosition = _execInfo.myPos + (Vector3)GetOffsetPos();
		_execInfo.spinEffect.SetActive(true);
		int rotateCount = 0;
		while (rotateCount < 5)
		{
			SeqBattle.Instance.ComboDamageAreaWithAddStatusForGlobalBrainSpin(_execInfo.weakHitChrIdSet, _execInfo.myChrId, _execInfo.TargetId, _execInfo.spinEffect.localPosition, 117.5f, SeId.SE_20);
			rotateCount++;
			// Re-pins the character to TargetPos on every tick, so it stays on the target while
			// the spin runs.
			_execInfo.myStatus.setNowPos(_execInfo.TargetPos);
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
		}
		UISprite spinEffectSprite = _execInfo.spinEffect.transform.GetComponentInChildren<UISprite>();
		Vector3 stScale = _execInfo.spinEffect.localScale;
		Vector3 edScale = new Vector3(2f, 2f, 1f);
		// If the effect has no UISprite child, the 0.1s fade is skipped and the effect is simply
		// hidden. Otherwise alpha goes from 1 to 0 while the scale grows from its current value to
		// (2, 2, 1).
		if ((UnityEngine.Object)spinEffectSprite != (UnityEngine.Object)null)
		{
			yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				spinEffectSprite.alpha = NikuEase.Lerp(1f, 0f, _t);
				_execInfo.spinEffect.localScale = NikuEase.Lerp(stScale, edScale, _t);
			}, 0.1f));
		}
		// The spin flag is cleared and both effects hidden before the body is shown again, undoing
		// SetBodyDispOFF from the start.
		_execInfo.changeBodyEffect.script.SpinAniamtionFlg = false;
		_execInfo.changeBodyEffect.SetActive(false);
		_execInfo.spinEffect.SetActive(false);
		SetBodyDispON();
	}

	/// <summary>
	/// Plays a short hop onto the target over 0.2s: the offset returns from its current value to
	/// zero with QuadIn, while a wave term reaching toward 100 units up is added on top.
	/// </summary>
	private IEnumerator GlobanBrainSpinBodyPress(GlobalBrainSpinInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 stOffsetPos = GetOffsetPos();
		Vector2 edJumpPos = Vector2.up * 100f;
		Coroutine jumpCo = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 a2 = NikuEase.Lerp((Vector3)stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn);
			Vector2 b = NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.SinOutInWave);
			SetOffsetPos(a2 + b);
		}, 0.2f));
		float edRot = 90f;
		// The 90 degree tilt takes 0.1s and runs inside the 0.2s hop; yielding jumpCo afterwards
		// waits for the hop to finish before any damage is dealt.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetRotZ(NikuEase.Lerp(0f, edRot, _t));
		}, 0.1f));
		yield return jumpCo;
		// A TargetId of -1 means there is no target, so the sure-hit damage is skipped but the
		// 0.2s pause still runs.
		if (_execInfo.TargetId != -1)
		{
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			SeqBattle.Instance.ComboTargetSurehitDamageForGlobalBrainSpin(_execInfo.weakHitChrIdSet, _execInfo.myStatus, targetStatus, _execInfo.TargetId);
		}
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
	}

	/// <summary>
	/// Returns over 0.3s: rotation eases back to 0 from wherever the body press left it, the offset
	/// follows a wave toward 150 up, and the logical position slides from myPos to initialPos.
	/// </summary>
	private IEnumerator GlobalBrainSpinReturnJump(GlobalBrainSpinInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		float stRot = GetOffsetRotZ();
		Vector2 edJumpPos = Vector2.up * 150f;
		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.initialPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetRotZ(NikuEase.Lerp(stRot, 0f, _t));
			SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.SinOutInWave));
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
		}, 0.3f));
	}

	/// <summary>
	/// Ends the combo after a flat 1.2s delay rather than after the animation phases.
	/// </summary>
	private IEnumerator _EndCombo_GlobalBrainSpin(GlobalBrainSpinInfo _execInfo)
	{
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.2f);
		EndCombo_GlobalBrainSpin(_execInfo);
	}

	/// <summary>
	/// Both effects are destroyed before SetComboEnd, so nothing run afterwards can rely on them.
	/// </summary>
	private void EndCombo_GlobalBrainSpin(GlobalBrainSpinInfo _execInfo)
	{
		_execInfo.changeBodyEffect.SafeDestroy();
		_execInfo.spinEffect.SafeDestroy();
		SetComboEnd(_execInfo);
	}

	public void SetCombo_BigFist()
	{
		BigFistInfo execInfo = new BigFistInfo(G_ObjIndex);
		// StartCoroutine runs StartCombo_BigFist only up to its first yield, so SetConf below
		// takes effect before the fist effect is created on the next fixed update.
		ChgChrIdleOFF();
		base.StartCoroutine(StartCombo_BigFist(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartCombo_BigFist(BigFistInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The fist effect is built on G_TransChrBase, so the localPosition values set later are
		// relative to the character.
		_execInfo.BigFistEffect = new ComboSkillEffect<GameObject>(G_TransChrBase.gameObject, this);
		yield return base.StartCoroutine(BigFistReadyMove(_execInfo));
		yield return base.StartCoroutine(BigFistRingPunchAttack(_execInfo));
		EndCombo_BigFist(_execInfo);
	}

	private IEnumerator BigFistReadyMove(BigFistInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_execInfo.BigFistEffect.localEulerAngles = Vector3.forward * -90f;
		_execInfo.BigFistEffect.SetActive(true);
		// An x of exactly 0 counts as the left side. A left-side character leans back left by one
		// sizeH and tilts +20, and a right-side one leans right and tilts -20. For example, sizeH
		// 100 at x -50 ends at x -150, with the fist raised to y 250 (2.5 x sizeH).
		bool ringLeftflg = _execInfo.myPos.x <= 0f;
		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = stPos + (ringLeftflg ? Vector3.left : Vector3.right) * _execInfo.myStatus.sizeH;
		float edRot = (!ringLeftflg) ? (-20f) : 20f;
		Vector3 edFistPos = Vector3.up * _execInfo.myStatus.sizeH * 2.5f;
		// The vibration is started but not awaited, so it overlaps the 0.7s wind-up.
		base.StartCoroutine(SetCharaVibeTime(0.3f, 1f));
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinOut));
			SetOffsetRotZ(NikuEase.Lerp(0f, edRot, _t, NikuEase.EASING.SinOut));
			_execInfo.BigFistEffect.localPosition = NikuEase.Lerp(Vector3.zero, edFistPos, _t, NikuEase.EASING.SinOut);
		}, 0.7f));
	}

	private IEnumerator BigFistRingPunchAttack(BigFistInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool ringLeftflg = _execInfo.myPos.x <= 0f;
		Vector3 stPos = _execInfo.myPos;
		// The lunge goes the opposite way to the wind-up by the same sizeH, and the fist drops
		// from 2.5 x sizeH above to 2 x sizeH below in just 0.075s.
		Vector3 edPos = stPos + (ringLeftflg ? Vector3.right : Vector3.left) * _execInfo.myStatus.sizeH;
		float stRot = (!ringLeftflg) ? (-20f) : 20f;
		Vector3 stFistPos = Vector3.up * _execInfo.myStatus.sizeH * 2.5f;
		Vector3 edFostPos = Vector3.down * _execInfo.myStatus.sizeH * 2f;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
			SetOffsetRotZ(NikuEase.Lerp(stRot, 0f, _t, NikuEase.EASING.SinIn));
			_execInfo.BigFistEffect.localPosition = NikuEase.Lerp(stFistPos, edFostPos, _t);
		}, 0.075f));
		// Impact effects all fire at once after the lunge. The shock wave and the area damage
		// share one radius, DH_MOVE_BULLET2NDDOWN * 5.81, so the visual matches the hit zone, and
		// both are centred on myPos.
		base.StartCoroutine(SetCharaVibeTime(0.3f, 0.5f));
		SeqBattle.SetBoundEffectEx(25f, 0.3f, false, 15);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		GimicManager.Instance.SetGimicPrefab(_execInfo.myPos.x, _execInfo.myPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		SeqBattle.Instance.ShowCommonShockWaveEffect(_execInfo.myPos, DH_MOVE_BULLET2NDDOWN * 5.81f);
		SeqBattle.Instance.BigFistAreaWithAddStatus(_execInfo.myChrId, _execInfo.myPos, DH_MOVE_BULLET2NDDOWN * 5.81f);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
	}

	private void EndCombo_BigFist(BigFistInfo _execInfo)
	{
		_execInfo.BigFistEffect.SafeDestroy();
		SetComboEnd(_execInfo);
	}

	public void SetCombo_ElectricRing()
	{
		// Unlike the other combos, idle is switched off inside _ElectricRing_Preparation. Because
		// StartElectricRing calls it before its first yield, this still happens before SetConf.
		ElectricRingExecutionInfo execInfo = new ElectricRingExecutionInfo();
		execInfo.Initialize(G_ObjIndex);
		base.StartCoroutine(StartElectricRing(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Resets the ball's move-wait and attack counters, leaving G_AtkComIndex at 1.
	/// </summary>
	private void _ElectricRing_Preparation(ElectricRingExecutionInfo execInfo)
	{
		execInfo.myBall.ChgChrIdleOFF();
		G_MoveWait = 0f;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0f;
		G_AtkComIndex = 1;
	}

	private IEnumerator StartElectricRing(ElectricRingExecutionInfo execInfo)
	{
		_ElectricRing_Preparation(execInfo);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
		yield return base.StartCoroutine(_ElectricRing_Animation(execInfo));
		_ElectricRing_Finish(execInfo);
	}

	private IEnumerator _ElectricRing_Animation(ElectricRingExecutionInfo execInfo)
	{
		// The target is picked from nowpos2. An rcvId below zero means none was found, and the
		// rings then only spin and clear.
		int targetId = SeqBattle.GetShootAttackTarget(execInfo.myStatus.nowpos2);
		execInfo.SetMainTarget(targetId);
		if (execInfo.rcvId >= 0)
		{
			float readyDuration = 1f;
			List<Coroutine> readyAction = new List<Coroutine>();
			for (int i = 0; i < execInfo.ProjectileCount; i++)
			{
				readyAction.Add(base.StartCoroutine(_ElectricRing_ReadyRing(execInfo, i, readyDuration)));
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			}
			// Ring i starts its ready spin at 0.1 x i, and this wait ends at readyDuration, so
			// firing ring i at 0.1 x i later starts it exactly as its own spin ends. With 3 rings,
			// the spins start at 0, 0.1 and 0.2, the loop ends at 0.3, the wait is 0.7, and the
			// first ring fires at 1.0.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, readyDuration - 0.1f * (float)execInfo.ProjectileCount);
			for (int i = 0; i < execInfo.ProjectileCount; i++)
			{
				base.StartCoroutine(_ElectricRing_ElectricRing(execInfo, i, 0.3f));
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			}
			// Each ring flies for 0.3s, so the last one lands 0.1 x count + 0.2 after the firing
			// loop began. That is exactly when this 0.2s wait ends and the squeeze starts.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
			yield return base.StartCoroutine(_ElectricRing_ConstrictAnimation(execInfo, 0.3f));
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			// The hit is applied only after the squeeze and a further 0.1s pause, at TargetPos.
			SeqBattle.Instance._ElectricRing_ApplyHit(execInfo.myStatus, execInfo.rcvStatus, execInfo.TargetPos);
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1f);
			yield return execInfo.ClearProjectile(0.3f);
		}
		else
		{
			float readyDuration = 1.8f;
			List<Coroutine> readyAction = new List<Coroutine>();
			for (int i = 0; i < execInfo.ProjectileCount; i++)
			{
				readyAction.Add(base.StartCoroutine(_ElectricRing_ReadyRing(execInfo, i, readyDuration, 5)));
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			}
			// On a miss the spin lasts 1.8s with 5 turns, and the 1s clear starts 1s before ring 0
			// finishes. With 3 rings the wait is 1.8 - 0.3 - 1 = 0.5, so clearing begins at 0.8s.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, readyDuration - 0.1f * (float)execInfo.ProjectileCount - 1f);
			yield return execInfo.ClearProjectile(1f);
		}
	}

	/// <summary>
	/// Stacks the rings down the caster's body and whirls each one around its own height. Ring i
	/// sits index/count of sizeH below myPos and circles up to sizeH/5 away, turning rotationNum
	/// full circles. With sizeH 100 and 4 rings, ring 2 sits 50 below and circles out to 20.
	/// </summary>
	private IEnumerator _ElectricRing_ReadyRing(ElectricRingExecutionInfo execInfo, int index, float duration, int rotationNum = 3)
	{
		execInfo.Projectiles[index].SetActive(true);
		// The ring follows the caster here; the flight later switches it to the receiver.
		execInfo.Projectiles[index].script.FollowBall(execInfo.myBall);
		float scale = execInfo.myStatus.chrScale;
		execInfo.Projectiles[index].localScale = Vector3.one * scale;
		float height = (0f - execInfo.myStatus.sizeH) * ((float)index / (float)execInfo.ProjectileCount);
		float maxDistance = execInfo.myStatus.sizeH / 5f;
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float d = NikuEase.LerpWave(0f, maxDistance, _t, NikuEase.EASINGWAVE.SinOutInWave);
			float angle = NikuEase.Lerp(0f, (float)rotationNum * 360f, _t);
			Vector2 offset = (Vector2)execInfo.myPos + Vector2.up * height + Vector2Extensions.GetRotated(Vector2.up, angle) * d;
			execInfo.Projectiles[index].localPosition = offset;
		}, duration);
	}

	/// <summary>
	/// Flies one ring from the caster to the receiver in two halves of duration/2, then attaches it
	/// to the receiver's body. Its scale eases from the caster's chrScale to the receiver's over
	/// the full duration in a parallel fade that is not awaited.
	/// </summary>
	private IEnumerator _ElectricRing_ElectricRing(ElectricRingExecutionInfo execInfo, int index, float duration)
	{
		execInfo.Projectiles[index].SetActive(true);
		Vector2 startPos = (Vector2)execInfo.myPos;
		execInfo.Projectiles[index].script.SetRenderQueue(execInfo.myBall.GetPriority());
		float startScale = execInfo.myStatus.chrScale;
		float endScale = execInfo.rcvStatus.chrScale;
		SoundManagerUI.Instance.PlaySE(SeId.SE_35);
		base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float scale = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.QuadOut);
			execInfo.Projectiles[index].localScale = Vector3.one * scale;
		}, duration));
		float startHeight = (0f - execInfo.myStatus.sizeH) * ((float)index / (float)execInfo.ProjectileCount);
		// Heights are mirrored: ring 0 leaves from the top of the caster (0) and lands lowest on
		// the receiver (-sizeH), while higher indices land higher.
		float endHeight = (0f - execInfo.rcvStatus.sizeH) * (1f - (float)index / (float)execInfo.ProjectileCount);
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// In the first half, the base point covers start to midpoint (t/2) while the ring
			// rises to 250 along the receiver's rotated up axis. TargetPos is read every frame, so
			// the path follows a moving target.
			Vector2 p = NikuEase.Lerp((Vector3)startPos, (Vector3)execInfo.TargetPos, _t / 2f);
			float r = NikuEase.Lerp(startHeight, 250f, _t, NikuEase.EASING.QuadOut);
			execInfo.Projectiles[index].localPosition = p + Vector2Extensions.GetRotated(Vector2.up, execInfo.rcvBall.GetOffsetRotZ()) * r;
		}, duration / 2f);
		// At the apex the ring starts following the receiver, and PriorityModifier count - index
		// gives ring 0 the highest value.
		execInfo.Projectiles[index].script.FollowBall(execInfo.rcvBall);
		execInfo.Projectiles[index].script.PriorityModifier = execInfo.ProjectileCount - index;
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 p = NikuEase.Lerp((Vector3)startPos, (Vector3)execInfo.TargetPos, 0.5f + _t / 2f);
			float r = NikuEase.Lerp(250f, endHeight, _t, NikuEase.EASING.QuadIn);
			execInfo.Projectiles[index].localPosition = p + Vector2Extensions.GetRotated(Vector2.up, execInfo.rcvBall.GetOffsetRotZ()) * r;
		}, duration / 2f);
		execInfo.Projectiles[index].localRotation = Quaternion.Euler(Vector3.forward * execInfo.rcvBall.GetOffsetRotZ());
		// Parenting to the receiver's G_TransChrBase makes the ring move with it. The local drop
		// is 70 x (1 - index/count), about 46.7 for ring 1 of 3.
		execInfo.Projectiles[index].transform.SetParent(execInfo.rcvBall.G_TransChrBase);
		execInfo.Projectiles[index].transform.localPosition = (Vector2)(Vector2.down * 70f * (1f - (float)index / (float)execInfo.ProjectileCount));
	}

	/// <summary>
	/// Squeezes all rings horizontally to 80% of ring 0's x scale with a BackOut ease, keeping y at
	/// the start value. Every ring gets ring 0's numbers.
	/// </summary>
	private IEnumerator _ElectricRing_ConstrictAnimation(ElectricRingExecutionInfo execInfo, float duration)
	{
		float startScale = execInfo.Projectiles[0].localScale.x;
		float endScale = startScale * 0.8f;
		yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float scale = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.BackOut);
			execInfo.Projectiles.ForEach(delegate(ComboSkillEffect<ElectricRing> obj)
			{
				obj.localScale = new Vector3(scale, startScale);
			});
			// The body squash applies only on frames where the eased scale has reached or passed
			// endScale, and z is that overshoot. For example, startScale 1, endScale 0.8 and scale
			// 0.75 give a body of (0.95, 1.05). At the end the scale equals endScale, so z is 0
			// and the body is back at (1, 1).
			if (scale <= endScale)
			{
				float z = endScale - scale;
				execInfo.rcvBall.SetBodyScale(new Vector2(1f - z, 1f + z));
			}
		}, duration);
	}

	/// <summary>
	/// ElectricRing does not call SetComboEnd. It resets G_AtkComFrame, undoes its own combo state
	/// in _ElectricRing_CleanUp, and only then sets CONF_READY.
	/// </summary>
	private void _ElectricRing_Finish(ElectricRingExecutionInfo execInfo)
	{
		G_AtkComFrame = 0f;
		_ElectricRing_CleanUp(execInfo);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Puts the caster back into a waiting state facing -90 with zero speed and no offset tilt,
	/// turns idle back on, and clears one status bit with ClrCharaStatus.
	/// </summary>
	private void _ElectricRing_CleanUp(ElectricRingExecutionInfo execInfo)
	{
		SeqBattle.ClrComboAtack(execInfo.myChrId);
		SeqBattle.SetCharaPat(execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(execInfo.myChrId, -90.0);
		SeqBattle.SetCharaSpeed(execInfo.myChrId, 0.0);
		SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse(execInfo.myChrId);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(execInfo.myChrId, 8388608uL);
	}

	public void SetCombo_DoubleBoilingShot()
	{
		// Here G_MoveWait is set to 100 first, and SetConf runs before StartCoroutine rather than
		// after it.
		G_MoveWait = 100f;
		ChgChrIdleOFF();
		DoubleBoilingShotInfo doubleBoilingShotInfo = new DoubleBoilingShotInfo();
		doubleBoilingShotInfo.Initialize(G_ObjIndex);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		base.StartCoroutine(_StartCombo_DoubleBoilingShot(doubleBoilingShotInfo));
	}

	/// <summary>
	/// Results come back through _callback because a coroutine cannot return a value. It reports
	/// false when fewer than BulletNum bullets were obtained, or when the water effect failed to
	/// prepare or lacks its script. It reports true only after the effect is placed at myPos.
	/// </summary>
	private IEnumerator DoubleBoilingShotSetup(DoubleBoilingShotInfo _execInfo, Action<bool> _callback)
	{
		yield return base.StartCoroutine(CommonGetComboBullet(_execInfo, DoubleBoilingShotInfo.BulletNum));
		if (_execInfo.BulletIdSet.Count < DoubleBoilingShotInfo.BulletNum)
		{
			_callback(false);
		}
		else
		{
			_execInfo.WaterEffect = new ComboSkillEffect<DoubleBoilingShotEffect>(ParticleEffect.Instance.gameObject, this);
			if (!_execInfo.WaterEffect.isPreparationOk || (UnityEngine.Object)_execInfo.WaterEffect.script == (UnityEngine.Object)null)
			{
				_callback(false);
			}
			else
			{
				_execInfo.WaterEffect.localPosition = _execInfo.myPos;
				_callback(true);
			}
		}
	}

	private void _EndCombo_DoubleBoilingShot(DoubleBoilingShotInfo _execInfo)
	{
		_execInfo.WaterEffect.SafeDestroy();
		SetComboEnd(_execInfo);
	}

	private IEnumerator _StartCombo_DoubleBoilingShot(DoubleBoilingShotInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool result = false;
		yield return base.StartCoroutine(DoubleBoilingShotSetup(_execInfo, delegate(bool rr)
		{
			result = rr;
		}));
		// On setup failure the combo waits 1.2s and then ends without playing the water animation
		// or moving any bullet.
		if (!result)
		{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.2f);
			_EndCombo_DoubleBoilingShot(_execInfo);
		}
		else
		{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			List<Coroutine> coList = new List<Coroutine>();
			_execInfo.WaterEffect.SetActive(true);
			coList.Add(base.StartCoroutine(_execInfo.WaterEffect.script.coRouteAnimation()));
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
			coList.Add(base.StartCoroutine(DoubleBoilingShotCheckBeamHit(_execInfo)));
			// The group wait covers the water animation and DoubleBoilingShotCheckBeamHit. The
			// latter only launches the per-bullet sweeps and returns at once, so the sweeps are
			// not part of the wait.
			yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);
			_EndCombo_DoubleBoilingShot(_execInfo);
		}
	}

	private IEnumerator DoubleBoilingShotCheckBeamHit(DoubleBoilingShotInfo _execInfo)
	{
		for (int i = 0; i < 2; i++)
		{
			// Takes the first two entries of BulletIdSet in its enumeration order: the first goes
			// to Point00 and the second to Point01. Ids of 100 or more are skipped.
			int bulletId = _execInfo.BulletIdSet.ElementAt(i);
			if (bulletId < 100)
			{
				Vector3 startPos = BulletManager.bulletInfo[bulletId].Now;
				Vector3 endPos = _execInfo.WaterEffect.transform.FindChild((i != 1) ? "Point00" : "Point01").position;
				base.StartCoroutine(_DoubleBoilingShotHitChkOne(_execInfo, bulletId, startPos, endPos));
			}
		}
		yield break;
	}

	/// <summary>
	/// Moves one bullet linearly from _startPos to _endPos over 0.15s. Each frame it runs
	/// ComboDoubleBoilingShotBeamHitCheck with 70 over the segment from _startPos to the bullet's
	/// current point, so the checked stretch grows every frame.
	/// </summary>
	private IEnumerator _DoubleBoilingShotHitChkOne(DoubleBoilingShotInfo _execInfo, int _bulletId, Vector3 _startPos, Vector3 _endPos)
	{
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 pos = NORVIRIX.Fade.Lerp(_startPos, _endPos, _t, NORVIRIX.Easing.Linear);
			BulletManager.SetBulletPos(_bulletId, pos);
			SeqBattle.Instance.ComboDoubleBoilingShotBeamHitCheck(_execInfo, _bulletId, 70f, _startPos, pos);
		}, 0.15f));
	}

	public void SetCombo_SpitfireGenetic()
	{
		// Same start-up shape as BigFist: SetConf runs while the coroutine waits for its first
		// fixed update.
		SpitfireGeneticInfo execInfo = new SpitfireGeneticInfo(G_ObjIndex);
		ChgChrIdleOFF();
		base.StartCoroutine(StartCombo_SpitfireGenetic(execInfo));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator StartCombo_SpitfireGenetic(SpitfireGeneticInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// If any shock wave effect cannot be created, the combo goes straight to
		// _EndCombo_SpitfireGenetic and skips every phase.
		if (!SpitfireGeneticCreateEffect(_execInfo))
		{
			yield return base.StartCoroutine(_EndCombo_SpitfireGenetic(_execInfo));
			yield break;
		}
		yield return base.StartCoroutine(SpitfireGeneticJumpToNearPost(_execInfo));
		// The target is chosen after the jump but from initialPos, so it is the one nearest where
		// the combo started, not nearest the post.
		_execInfo.TargetId = SeqBattle.GetNearestAttackTarget(_execInfo.initialPos);
		yield return base.StartCoroutine(SpitfireGeneticChargeAttack(_execInfo));
		yield return base.StartCoroutine(SpitfireGeneticUpdateDamage(_execInfo));
		yield return base.StartCoroutine(SpitfireGeneticReturnJump(_execInfo));
		EndCombo_SpitfireGenetic(_execInfo);
	}

	/// <summary>
	/// Returns false on the first shock wave that is not prepared or lacks its script, and waves
	/// already added stay in ShockWaveEffectList. Only the shock waves are checked, not
	/// SpitfireEffect.
	/// </summary>
	private bool SpitfireGeneticCreateEffect(SpitfireGeneticInfo _execInfo)
	{
		_execInfo.SpitfireEffect = new ComboSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, this);
		GameObject effectSetR3000 = SeqBattle.Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject;
		for (int i = 0; i < _execInfo.shockWaveCount; i++)
		{
			ComboSkillEffect<SpitfireShockWave> shockWaveEffectFlame2 = new ComboSkillEffect<SpitfireShockWave>(effectSetR3000, this, ComboSkillEffectPrefabType.Other, "ShockWave");
			if (!shockWaveEffectFlame2.isPreparationOk || (UnityEngine.Object)shockWaveEffectFlame2.script == (UnityEngine.Object)null)
			{
				return false;
			}
			_execInfo.ShockWaveEffectList.Add(shockWaveEffectFlame2);
		}
		return true;
	}

	private IEnumerator SpitfireGeneticJumpToNearPost(SpitfireGeneticInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// ControlLifeGaugeIfMyClientEnemy(false) is called before the character leaves its
		// position.
		_execInfo.myStatus.ControlLifeGaugeIfMyClientEnemy(false);
		// Over 0.3s the logical position moves to the nearest post while the offset follows a wave
		// toward 200 up. After a 0.2s pause, the offset climbs from zero to 1000 with QuadOut.
		Vector2 nearPostPos = NikuMath.GetNearestPostPos(_execInfo.myPos);
		Vector3 stPos = _execInfo.myPos;
		Vector2 edJumpPos = Vector2.up * 200f;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, (Vector3)nearPostPos, _t), true);
			SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edJumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave));
		}, 0.3f));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		edJumpPos = Vector2.up * 1000f;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			SetOffsetPos(NikuEase.Lerp(Vector2.zero, edJumpPos, _t, NikuEase.EASING.QuadOut));
		}, 0.3f));
	}

	private IEnumerator SpitfireGeneticChargeAttack(SpitfireGeneticInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The effect starts 1000 above myPos, the same height the jump's final offset rise
		// reaches.
		_execInfo.SpitfireEffect.localPosition = _execInfo.myPos + Vector3.up * 1000f;
		float effectAngle = NikuMath.GetPoint2AngF(_execInfo.SpitfireEffect.localPosition, _execInfo.TargetPos);
		_execInfo.SpitfireEffect.localEulerAngles = Vector3.forward * effectAngle;
		// Angles past plus or minus 90 point leftward, so the y scale is negated to keep the
		// effect upright. For example, 135 degrees flips it and 45 does not.
		if (effectAngle > 90f || effectAngle < -90f)
		{
			Vector3 effectScale = _execInfo.SpitfireEffect.localScale;
			effectScale.y *= -1f;
			_execInfo.SpitfireEffect.localScale = effectScale;
		}
		// The character is hidden while the effect dives toward the target.
		SetCharaDispOFF();
		_execInfo.SpitfireEffect.SetActive(true);
		Vector3 stPos = _execInfo.SpitfireEffect.localPosition;
		Vector3 edPos = _execInfo.TargetPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_execInfo.SpitfireEffect.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinIn);
			// edPos is refreshed after each frame, so the next frame lerps toward the target's
			// current position and the dive tracks a moving target.
			edPos = _execInfo.TargetPos;
		}, 0.5f));
	}

	/// <summary>
	/// Lays the shock waves out along the beam from where it lands, 90 apart (the damage radius),
	/// and starts each one's animation.
	/// </summary>
	private void SpitfireGeneticShockWaveCreate(SpitfireGeneticInfo _execInfo, Vector2 startPos, Vector3 comboEffectRot)
	{
		Vector2 dir = Vector2.right.GetRotated(comboEffectRot.z);
		for (int i = 0; i < _execInfo.ShockWaveEffectList.Count; i++)
		{
			ComboSkillEffect<SpitfireShockWave> shockWave = _execInfo.ShockWaveEffectList[i];
			shockWave.localPosition = startPos + dir * (90f * i);
			shockWave.SetActive(true);
			base.StartCoroutine(shockWave.script.ShockWaveAnimationStart(0.9f, 0.3f));
		}
	}

	private IEnumerator SpitfireGeneticUpdateDamage(SpitfireGeneticInfo _execInfo)
	{
		// Waits one fixed step at a time until the 133x400 rectangle around the effect, rotated by
		// its z angle, lies inside the ring polygon. The angle is negated and converted to radians
		// (e.g. 90 degrees becomes -pi/2). Damage starts only after this, and the wait also ends
		// once the effect stops moving, even if the rectangle never fits inside ringInPosList.
		Vector3 lastEffectPos = _execInfo.SpitfireEffect.localPosition;
		while (!NikuMath.Is4PointRectInPolygon(NikuMath.GetFourPointFromCenter(_execInfo.SpitfireEffect.localPosition, new Vector2(133f, 400f), (0f - _execInfo.SpitfireEffect.localEulerAngles.z) * ((float)Math.PI / 180f)), _execInfo.ringInPosList))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			if (_execInfo.SpitfireEffect.localPosition == lastEffectPos)
			{
				break;
			}
			lastEffectPos = _execInfo.SpitfireEffect.localPosition;
		}
		// Shock waves start from where the effect stopped and are laid along its current z
		// rotation.
		Vector2 startPos = _execInfo.SpitfireEffect.localPosition;
		Vector3 comboEffectRot = _execInfo.SpitfireEffect.localEulerAngles;
		SpitfireGeneticShockWaveCreate(_execInfo, startPos, comboEffectRot);
		Vector3 stPos = _execInfo.SpitfireEffect.localPosition;
		// The beam's end lies 6500 along the effect's right direction, converted with
		// InverseTransformDirection. It is recomputed every frame below in case the effect turns.
		Vector3 edPos = stPos + _execInfo.SpitfireEffect.transform.InverseTransformDirection(Vector3.right) * 6500f;
		SoundManagerUI.Instance.PlaySE(SeId.SE_57);
		GameObject laserObj = GimicManager.Instance.SetGimicPrefab(stPos.x, stPos.y, GimicManager.GIMIC_OBJ_ID.LASER, 6f, 1f, 1f);
		// The laser gimic is turned 90 degrees past the effect's rotation.
		laserObj.transform.localRotation = Quaternion.Euler(comboEffectRot + Vector3.forward * 90f);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector3 position = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.SinIn);
			// The damage point is not in the effect's local units: it is multiplied by 1/30 and
			// 12500 is added to z, so (3000, 600, 0) becomes (100, 20, 12500). The damage check
			// runs on every frame of the 0.3s sweep.
			Vector3 pos = position * (1f / 30f);
			pos.z += 12500f;
			SeqBattle.Instance.ComboDamageAreaWithAddStatusForSpitfireGenetic(_execInfo.weakHitChrIdSet, _execInfo.myChrId, pos, 90f);
			edPos = stPos + _execInfo.SpitfireEffect.transform.InverseTransformDirection(Vector3.right) * 6500f;
		}, 0.3f));
	}
}
