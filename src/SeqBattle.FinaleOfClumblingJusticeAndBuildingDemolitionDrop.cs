/*
 * Animates two tag-team special moves as chains of coroutines that drive character balls (offset,
 * rotation, shadow, idle) and status positions. Most timed motion comes from FloatFade callbacks
 * that map a progress value _t onto a lerp. In one move, the attacking sub is launched upward
 * while the main spins to the ring center. Its finish then pushes the receivers down and apart
 * while both attackers jump back home. The Building Demolition Drop runs a fixed sequence of steps
 * that share one parames object, which carries the weak-hit flag and the facing direction
 * dirSubChara. The sequence ends by setting the phase to TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using UnityEngine.UI;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Launches the attacking sub upward while the attacking main flips over and moves to the ring
	/// center. The main's flip and the sub's rise overlap in time, and the method only returns once
	/// both have finished.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticeAtkSubShootUp(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.atkMainBall.ChgChrIdleOFF();
		_sklInfo.atkSubBall.ChgChrIdleOFF();
		// Starts the main's 0.2 s spin from -90° to 180° without waiting on it, so the sub can
		// start rising 0.15 s later, before the spin ends.
		Coroutine crFall = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(-90f, 180f, _t, NikuEase.EASING.Linear), false);
		}, 0.2f, false));
		yield return this.WaitForFixedSeconds(0.15f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
		_sklInfo.atkSubBall.SetOffsetRotZ(180f, false);
		_sklInfo.atkSubBall.SetShadowON();
		// The sub's shadow shrink and its rise both last 0.4 s and are collected here so they can
		// be awaited after the main's own motion.
		List<Coroutine> crList = new List<Coroutine>();
		crList.Add(base.StartCoroutine(_sklInfo.atkSubBall.ShadowScaleOut(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.Linear)));
		crList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkSubBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, SeqBattle.FinaleOfClumblingJusticeConst.ShootUpHeight, _t, NikuEase.EASING.QuadOut));
		}, 0.4f, false)));
		// The main is reset to WAIT and 0° only after its first spin has ended, so the reset is
		// not overwritten by that spin's callback.
		yield return crFall;
		_sklInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkMainBall.SetOffsetRotZ(0f, false);
		_sklInfo.atkMainBall.SetShadowON();
		// The start is captured once so every frame of the lerp runs from the same origin rather
		// than from a position that is already moving.
		Vector3 stMainPos = _sklInfo.atkMainPos;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, _t, NikuEase.EASING.Linear), false);
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stMainPos, NIKU.RING_CENTER_POS3, _t, NikuEase.EASING.Linear), false);
		}, 0.2f, false));
		// The main's 0.2 s move ends before the 0.4 s sub group, so this wait covers whatever
		// remains of the sub's rise.
		yield return this.WaitForCoroutineGroup(crList);
		_sklInfo.atkMainBall.ChgChrIdleOFF();
		yield break;
	}

	/// <summary>
	/// Finishes the move in two 0.15 s steps on the receivers while the attackers' return jump runs
	/// in parallel. The method completes when the later of the two finishes.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticeFinishMove(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Started without waiting, so the return jump overlaps both receiver steps and is only
		// awaited at the end.
		Coroutine crReturnJump = base.StartCoroutine(this.FinaleOfClumblingJusticeReturnJump(_sklInfo));
		Vector3 stMainPos = _sklInfo.rcvMainPos;
		Vector3 stSubPos = _sklInfo.rcvSubPos;
		// Both receivers drop by twice the attacking main's sizeH; for example, rcvMainPos (50,
		// 100, 0) with sizeH 30 ends at (50, 40, 0).
		Vector3 edMainPos = stMainPos - Vector3.up * (_sklInfo.atkMainStatus.sizeH * 2f);
		Vector3 edSubPos = stSubPos - Vector3.up * (_sklInfo.atkMainStatus.sizeH * 2f);
		List<Coroutine> crList = new List<Coroutine>();
		// A receiver that is no longer alive is skipped, so crList can be empty and the group wait
		// then returns without animating anything.
		if (this.isChrAlive(_sklInfo.rcvMainId))
		{
			crList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(stMainPos, edMainPos, _t, NikuEase.EASING.Linear), false);
			}, 0.15f, false)));
		}
		if (this.isChrAlive(_sklInfo.rcvSubId))
		{
			crList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvSubStatus.setNowPos(NikuEase.Lerp(stSubPos, edSubPos, _t, NikuEase.EASING.Linear), false);
			}, 0.15f, false)));
		}
		yield return this.WaitForCoroutineGroup(crList);
		crList.Clear();
		float edMainAngle = 270f;
		float edSubAngle = 90f;
		// Start positions are read again after the drop, so the second step starts from whatever
		// the receivers report now.
		stMainPos = _sklInfo.rcvMainPos;
		stSubPos = _sklInfo.rcvSubPos;
		// Subtracting right moves the main receiver left, and subtracting left moves the sub
		// receiver right, so the two slide apart by their own sizeH. Their rotations go from 180°
		// to 270° and 90° respectively.
		edMainPos = stMainPos - Vector3.right * _sklInfo.rcvMainStatus.sizeH;
		edSubPos = stSubPos - Vector3.left * _sklInfo.rcvSubStatus.sizeH;
		if (this.isChrAlive(_sklInfo.rcvMainId))
		{
			crList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(stMainPos, edMainPos, _t, NikuEase.EASING.Linear), false);
				_sklInfo.rcvMainBall.SetOffsetRotZ(NikuEase.Lerp(180f, edMainAngle, _t, NikuEase.EASING.Linear), false);
			}, 0.15f, false)));
		}
		if (this.isChrAlive(_sklInfo.rcvSubId))
		{
			crList.Add(base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvSubStatus.setNowPos(NikuEase.Lerp(stSubPos, edSubPos, _t, NikuEase.EASING.Linear), false);
				_sklInfo.rcvSubBall.SetOffsetRotZ(NikuEase.Lerp(180f, edSubAngle, _t, NikuEase.EASING.Linear), false);
			}, 0.15f, false)));
		}
		yield return this.WaitForCoroutineGroup(crList);
		yield return crReturnJump;
		yield break;
	}

	/// <summary>
	/// Returns both attackers to their initial positions in one 0.3 s motion. Both balls get the
	/// same vertical offset each frame and each spins from its current angle.
	/// </summary>
	private IEnumerator FinaleOfClumblingJusticeReturnJump(SeqBattle.FinaleOfClumblingJusticeInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.atkMainBall.BackFireReStart();
		_sklInfo.atkSubBall.BackFireReStart();
		_sklInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		_sklInfo.atkSubBall.SetOffsetRotZ(0f, false);
		Vector3 stMainPos = _sklInfo.atkMainPos;
		Vector3 stSubPos = _sklInfo.atkSubPos;
		float stMainAngle = _sklInfo.atkMainBall.GetOffsetRotZ();
		float stSubAngle = _sklInfo.atkSubBall.GetOffsetRotZ();
		// Spin direction comes from the side the attacker started on: a negative initial x gives
		// +720° (two turns one way), otherwise -720°.
		float edMainAngle = (_sklInfo.atkMainInitialPos.x < 0f) ? 720f : -720f;
		float edSubAngle = (_sklInfo.atkSubInitialPos.x < 0f) ? 720f : -720f;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stMainPos, _sklInfo.atkMainInitialPos, _t, NikuEase.EASING.Linear), false);
			_sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(stSubPos, _sklInfo.atkSubInitialPos, _t, NikuEase.EASING.Linear), false);
			Vector2 vec = Vector2.up * NikuMath.LerpWave(0f, 200f, _t, NikuMath.EASINGWAVE.LinearWave);
			_sklInfo.atkMainBall.SetOffsetPos(vec);
			_sklInfo.atkSubBall.SetOffsetPos(vec);
			_sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(stMainAngle, edMainAngle, _t, NikuEase.EASING.Linear), false);
			_sklInfo.atkSubBall.SetOffsetRotZ(NikuEase.Lerp(stSubAngle, edSubAngle, _t, NikuEase.EASING.Linear), false);
		}, 0.3f, false));
		yield break;
	}

	/// <summary>
	/// Public entry point that starts the sequence coroutine without waiting on it.
	/// </summary>
	public void PhaseBuildingDemolitionDropStart()
	{
		base.StartCoroutine(this._PhaseBuildingDemolitionDropStart());
	}

	/// <summary>
	/// Runs every step of the move in a fixed order; each step is awaited before the next begins,
	/// except the camera calls.
	/// </summary>
	private IEnumerator _PhaseBuildingDemolitionDropStart()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The skill user is treated as the main when the skill type is main; otherwise the tag
		// runner becomes the main and the user becomes the tag.
		bool isMain = this.G_SkillType2.IsMain();
		int mainId = isMain ? this.G_SklUseID : this.G_TagRunID;
		int tagId = isMain ? this.G_TagRunID : this.G_SklUseID;
		SeqBattle.BuildingDemolitionDropParames parames = new SeqBattle.BuildingDemolitionDropParames(mainId, tagId);
		parames.mainId = mainId;
		parames.tagId = tagId;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1, true);
		// The weak-hit check runs before any animation because later steps read
		// parames.weakHitFlag when spawning hit effects, and the damage it returns is applied only
		// after the slam.
		int skillDamage = this.BuildingDemolitionDropWeaknessHit(parames);
		this.BuildingDemolitionDropDispSpCharaEffect(false);
		yield return this.WaitForFixedSeconds(0.1f);
		this.BuildingDemolitionDropDispLifeGuage(false);
		// Only the main and the hit character are prioritized here; the tag is added when all
		// three are released after the mob step.
		this.ControlSpCharaPriority(true, new int[]
		{
			mainId,
			this.G_SklHitID
		});
		yield return this.StartCoroutine(this._BuildingDemolitionDrop_DownLiftUp(parames));
		// The kick sets parames.dirSubChara, which BuildingDemolitionDropAction reads, so the kick
		// must come first.
		yield return this.StartCoroutine(this._BuildingDemolitionDropTexasCondorKick(parames));
		RingCamera.ZoomINCHR(this.G_SklHitID, this.G_SklUseID, 0.25f, null);
		yield return this.StartCoroutine(this.BuildingDemolitionDropAction(parames));
		yield return this.StartCoroutine(this.BuildingDemolitionDropEnemyFallDown(parames));
		this.BuildingDemolitionDropDispLifeGuage(true);
		// Gauges are shown again before the damage is applied.
		int damageSum = this.BuildingDemolitionDropDamage(skillDamage);
		yield return this.StartCoroutine(this.BuildingDemolitionDropDeadEnd(parames));
		yield return this.StartCoroutine(this.spMobAnaStart(damageSum));
		RingCamera.ZoomOUT(0.25f);
		this.ControlSpCharaPriority(false, new int[]
		{
			mainId,
			tagId,
			this.G_SklHitID
		});
		yield return this.StartCoroutine(this.BuildingDemolitionDropAfterAction(parames));
		this.BuildingDemolitionDropDispSpCharaEffect(true);
		yield return this.WaitForFixedSeconds(0.3f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// Checks a weakness hit of the user against the hit character, stores the flag in the parames
	/// and returns the damage value from GetSkillDamageWeakCheck for that flag.
	/// </summary>
	private int BuildingDemolitionDropWeaknessHit(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		bool weakHit = ChkHitWeak(this.G_SklHitID, this.G_SklUseID, -1, true, false, false);
		int skillDamageWeakCheck = this.GetSkillDamageWeakCheck(this.G_SklHitID, weakHit);
		_parames.weakHitFlag = weakHit;
		return skillDamageWeakCheck;
	}

	/// <summary>
	/// Toggles the special-character effect for the user, the tag runner and the hit character
	/// together.
	/// </summary>
	private void BuildingDemolitionDropDispSpCharaEffect(bool _flag)
	{
		this._DispSpChrEffectJump(_flag, new int[]
		{
			this.G_SklUseID,
			this.G_TagRunID,
			this.G_SklHitID
		});
	}

	/// <summary>
	/// User and tag gauges are toggled together whenever ChkMyClientEnemy is true for the user; the
	/// hit character's gauge is toggled only if ChkMyClientEnemy is true for it and it is still
	/// alive.
	/// </summary>
	private void BuildingDemolitionDropDispLifeGuage(bool _flag)
	{
		if (ChkMyClientEnemy(this.G_SklUseID))
		{
			this.G_ChrLife[this.G_SklUseID].SetGaugeDisp(_flag);
			this.G_ChrLife[this.G_TagRunID].SetGaugeDisp(_flag);
		}
		if (ChkMyClientEnemy(this.G_SklHitID) && this.isChrAlive(this.G_SklHitID))
		{
			this.G_ChrLife[this.G_SklHitID].SetGaugeDisp(_flag);
		}
	}

	/// <summary>
	/// Places the main beside the receiver, lifts main, sub and receiver together, slams them down
	/// and plays the impact effects. The impact effects are a hit effect, vibration, bound effect,
	/// onomatopoeia and a crack gimmick.
	/// </summary>
	private IEnumerator BuildingDemolitionDropAction(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 posInitMain = _parames.atkMainStatus.nowpos;
		Vector3 posInitSub = _parames.atkSubStatus.nowpos;
		// The main stands 1.3 sizeH from the receiver on the side given by dirSubChara, which the
		// kick set to -1 when the receiver was at x ≤ 0 and to +1 otherwise.
		Vector3 posAttackStartMain = _parames.rcvMainStatus.nowpos + new Vector3(_parames.atkMainStatus.sizeH * 1.3f * _parames.dirSubChara, 0f, 0f);
		Vector3 posAttackEndMain = _parames.rcvMainStatus.nowpos + new Vector3(_parames.atkSubStatus.sizeH * 2f * _parames.dirSubChara * -1f, 0f, 0f);
		Vector3 posAttackStartSub = _parames.rcvMainStatus.nowpos + new Vector3(_parames.atkSubStatus.sizeH * -1.3f, _parames.rcvMainStatus.sizeH * -0.5f, 0f);
		Vector3 posAttackEndSub = _parames.rcvMainStatus.nowpos + new Vector3(_parames.atkSubStatus.sizeH * -2.5f, _parames.rcvMainStatus.sizeH * -0.5f, 0f);
		_parames.rcvMainBall.SetOffsetRotZ(0f, false);
		_parames.rcvMainBall.SetShadowON();
		_parames.atkMainBall.SetShadowON();
		SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_parames.atkMainStatus.setNowPos(NORVIRIX.Fade.Lerp(posInitMain, posAttackStartMain, _t, NORVIRIX.Easing.Linear), false);
		}, 0.08f, false));
		float maxSizeH = this.GetMaxSizeH(_parames);
		// Lift height is twice the largest sizeH reported by GetMaxSizeH; for example, a largest
		// sizeH of 40 lifts everyone by 80.
		float heitLanding = maxSizeH * 2f;
		Vector3 posSmallJumpRcvStart = _parames.rcvMainStatus.nowpos;
		Vector3 posRcvTargetLiftJump = _parames.rcvMainStatus.nowpos + new Vector3(0f, heitLanding, 0f);
		Vector3 posSmallJumpMainStart = _parames.atkMainStatus.nowpos;
		Vector3 posMainTargetLiftJump = new Vector3(_parames.atkMainStatus.nowpos.x, posRcvTargetLiftJump.y, _parames.atkMainStatus.nowpos.z);
		Vector3 posSmallJumpSubStart = _parames.atkSubStatus.nowpos;
		Vector3 posSubTargetLiftJump = new Vector3(_parames.atkSubStatus.nowpos.x, posRcvTargetLiftJump.y, _parames.atkSubStatus.nowpos.z);
		Vector3 posRcvTargetLanding;
		Vector3 posMainTargetLanding;
		Vector3 posSubTargetLanding;
		if (_parames.maxHeightChara == SeqBattle.BuildingDemolitionDropParames.MaxHeightChara.Rcv)
		{
			posRcvTargetLanding = _parames.rcvMainStatus.nowpos + new Vector3(0f, -heitLanding, 0f);
			posMainTargetLanding = new Vector3(posMainTargetLiftJump.x, posRcvTargetLanding.y, posMainTargetLiftJump.z) + new Vector3(0f, _parames.rcvMainStatus.sizeH * -0.4f, 0f);
			posSubTargetLanding = new Vector3(posSubTargetLiftJump.x, posRcvTargetLanding.y, posSubTargetLiftJump.z) + new Vector3(0f, _parames.rcvMainStatus.sizeH * -0.6f, 0f);
		}
		else if (_parames.maxHeightChara == SeqBattle.BuildingDemolitionDropParames.MaxHeightChara.Main)
		{
			posMainTargetLanding = _parames.atkMainStatus.nowpos + new Vector3(0f, -heitLanding, 0f);
			posRcvTargetLanding = new Vector3(posRcvTargetLiftJump.x, posMainTargetLanding.y, posRcvTargetLiftJump.z) + new Vector3(0f, _parames.atkMainStatus.sizeH * -0.4f, 0f);
			posSubTargetLanding = new Vector3(posSubTargetLiftJump.x, posMainTargetLanding.y, posSubTargetLiftJump.z) + new Vector3(0f, _parames.atkMainStatus.sizeH * -0.6f, 0f);
		}
		else
		{
			posSubTargetLanding = _parames.atkSubStatus.nowpos + new Vector3(0f, -heitLanding, 0f);
			posMainTargetLanding = new Vector3(posMainTargetLiftJump.x, posSubTargetLanding.y, posMainTargetLiftJump.z) + new Vector3(0f, _parames.atkSubStatus.sizeH * -0.4f, 0f);
			posRcvTargetLanding = new Vector3(posRcvTargetLiftJump.x, posSubTargetLanding.y, posRcvTargetLiftJump.z) + new Vector3(0f, _parames.atkSubStatus.sizeH * -0.4f, 0f);
		}
		// The rise takes 0.3 s with SinIn while the main tilts up to 30° toward dirSubChara.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_parames.atkMainBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, heitLanding, _t, NORVIRIX.Easing.SinIn)));
			_parames.atkMainStatus.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 30f * _parames.dirSubChara, _t, NORVIRIX.Easing.SinIn), false);
			_parames.atkSubBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, heitLanding, _t, NORVIRIX.Easing.SinIn)));
			_parames.rcvMainBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(0f, heitLanding, _t, NORVIRIX.Easing.SinIn)));
		}, 0.3f, false));
		// The drop takes only 0.05 s. During it, the receiver turns 90° and its head swings from
		// -20·dir, the angle left by the kick, to 30·dir.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_parames.atkMainBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(heitLanding, 0f, _t, NORVIRIX.Easing.SinOut)));
			_parames.atkMainStatus.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(30f * _parames.dirSubChara, 0f, _t, NORVIRIX.Easing.SinOut), false);
			_parames.atkSubBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(heitLanding, 0f, _t, NORVIRIX.Easing.SinOut)));
			_parames.rcvMainBall.SetOffsetPos(new Vector2(0f, NORVIRIX.Fade.Lerp(heitLanding, 0f, _t, NORVIRIX.Easing.SinOut)));
			_parames.rcvMainStatus.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f * _parames.dirSubChara, _t, NORVIRIX.Easing.SinIn), false);
			_parames.rcvMainStatus.chrBall.SetHeadOnlyAngle(NORVIRIX.Fade.Lerp(-20f * _parames.dirSubChara, 30f * _parames.dirSubChara, _t, NORVIRIX.Easing.SinOut));
		}, 0.05f, false));
		base.StartCoroutine(_parames.rcvMainStatus.chrBall.ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		_parames.atkMainStatus.chrBall.ChgChrIdleOFF();
		_parames.rcvMainStatus.chrBall.ChgChrIdleOFF();
		this._SetSkillHitEffect(_parames.skillUseId, _parames.rcvMainId, _parames.rcvMainStatus.nowpos, 0.25f, false, _parames.weakHitFlag, _parames.rcvMainStatus, 1f, 1f, false);
		_parames.rcvMainStatus.chrBall.SetCharaVibe(0.7f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
		// The endless bound effect is stopped by SetBoundFinish after the 0.9 s wait.
		this.G_BoundEffect.SetBoundEndless(10.0);
		this._StartSkillOnomatopoeia(this.G_SklHitID, 40f, 150f, false, 1f, 1f);
		GimicManager.Instance.SetGimicPrefab(_parames.rcvMainStatus.nowpos.x, _parames.rcvMainStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		yield return this.WaitForFixedSeconds(0.9f);
		_parames.rcvMainStatus.chrBall.ClrCharaVibe();
		this.G_BoundEffect.SetBoundFinish();
		yield return this.WaitForFixedSeconds(0.15f);
		_parames.rcvMainBall.ChgChrIdleOFF();
		yield break;
	}

	/// <summary>
	/// Throws the receiver past the attacking main in a turning jump, then bounces it slightly on
	/// landing.
	/// </summary>
	private IEnumerator BuildingDemolitionDropEnemyFallDown(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		_parames.atkMainBall.SetOffsetRotZ(0f, false);
		_parames.atkSubBall.SetOffsetRotZ(0f, false);
		_parames.rcvMainBall.SetHeadOnlyAngle(0f);
		_parames.rcvMainBall.SetBodyOnlyAngle(0f);
		// The landing spot is 2.5 main sizeH beyond the main, on the outward side. For example,
		// main x 250 and sizeH 30 give 325, which exceeds 300 and is mirrored to 325 - 150 = 175.
		Vector2 endPos = _parames.atkMainStatus.nowpos;
		_parames.isRecoveryOffsetPos = false;
		float endEnemyRot;
		float startEnemyRot;
		if (endPos.x > 0f)
		{
			endPos += Vector2.right * (_parames.atkMainStatus.sizeH * 2.5f);
			endEnemyRot = -270f;
			startEnemyRot = -180f;
			// When the throw would pass x 300, the target is mirrored to the inner side and the
			// rotation range flipped; isRecoveryOffsetPos records that this mirroring happened.
			if (endPos.x > 300f)
			{
				endPos -= Vector2.right * 2f * (_parames.atkMainStatus.sizeH * 2.5f);
				startEnemyRot = 180f;
				endEnemyRot = 270f;
				_parames.isRecoveryOffsetPos = true;
			}
		}
		else
		{
			endPos -= Vector2.right * (_parames.atkMainStatus.sizeH * 2.5f);
			startEnemyRot = 180f;
			endEnemyRot = 270f;
			if (endPos.x < -300f)
			{
				endPos += Vector2.right * 2f * (_parames.atkMainStatus.sizeH * 2.5f);
				endEnemyRot = -270f;
				startEnemyRot = -180f;
				_parames.isRecoveryOffsetPos = true;
			}
		}
		_parames.rcvMainBall.SetCommonJumpTurn(_parames.rcvMainStatus.nowpos, endPos, 100f, 4.5f, startEnemyRot, endEnemyRot, 0);
		base.StartCoroutine(_parames.rcvMainBall.ShadowScaleIn(0.01f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// The shadow is shown shrunk during the jump and is turned off only after the jump
		// finishes, for the short bounce.
		yield return base.StartCoroutine(_parames.rcvMainBall.WaitForConfReady());
		_parames.rcvMainBall.SetShadowOFF();
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			Vector2 a = new Vector2(0f, NikuMath.LerpWave(0f, -15f, _t, NikuMath.EASINGWAVE.LinearWave));
			_parames.rcvMainBall.SetOffsetPos(a);
		}, 0.2f, false));
		_parames.rcvMainBall.SetShadowON();
		yield break;
	}

	/// <summary>
	/// Applies the final-hit damage and displays the part not already counted by getSklDmage. For
	/// example, 500 total with 120 already dealt shows 380. Returns the full total, which is passed
	/// to spMobAnaStart.
	/// </summary>
	private int BuildingDemolitionDropDamage(int _skillDamage)
	{
		int damage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(this.G_SklHitID, this.G_SklUseID, _skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int sklDmage = this.G_Ring.ChrList[this.G_SklHitID].getSklDmage();
		this.SetHitDmagePos(this.G_SklHitID, this.G_SklUseID, damage - sklDmage, false, false, true);
		return damage;
	}

	private IEnumerator BuildingDemolitionDropDeadEnd(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool isDeadEnd = false;
		// Status flag 1024uL is set only when isDownDead is true for the hit character.
		if (this.isDownDead(this.G_SklHitID))
		{
			_parames.rcvMainStatus.setStatusFlag(1024uL);
			isDeadEnd = true;
		}
		// The extra 0.4 s pause happens only for a character that died and is not in the boss
		// slot.
		if (RingCashManager.GetBossSlot() != this.G_SklHitID && isDeadEnd)
		{
			yield return this.WaitForFixedSeconds(0.4f);
		}
		yield break;
	}

	/// <summary>
	/// Pulls a surviving receiver back inside the ring and restores its pose; the attackers' idle
	/// is turned back on whether or not it survived.
	/// </summary>
	private IEnumerator BuildingDemolitionDropAfterAction(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (this.isChrAlive(this.G_SklHitID))
		{
			float enemySizeH = _parames.rcvMainStatus.sizeH;
			Vector2 startPos = _parames.rcvMainStatus.nowpos;
			// The x is clamped so the receiver's half-width stays within ±300; for example, x 290
			// with sizeH 30 becomes 270.
			float endPosX = Mathf.Clamp(startPos.x, -300f + enemySizeH, 300f - enemySizeH);
			Vector2 endPos = new Vector2(endPosX, startPos.y);
			_parames.rcvMainBall.SetCommonMove(startPos, endPos, 10f);
			yield return base.StartCoroutine(_parames.rcvMainBall.WaitForConfReady());
			_parames.rcvMainBall.SetOffsetRotZ(0f, false);
			_parames.rcvMainBall.SetHeadOnlyAngle(0f);
			_parames.rcvMainBall.SetBodyOnlyAngle(0f);
			SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			_parames.rcvMainBall.ChgChrIdleON();
		}
		_parames.atkMainBall.ChgChrIdleON();
		_parames.atkSubBall.ChgChrIdleON();
		yield break;
	}

	/// <summary>
	/// Jumps the attacking sub to a corner on the far side from the receiver, shows a cut-in, then
	/// jumps it onto the receiver and plays the hit. It also fixes dirSubChara for the following
	/// steps.
	/// </summary>
	private IEnumerator _BuildingDemolitionDropTexasCondorKick(SeqBattle.BuildingDemolitionDropParames _parames)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector3 targetCornerPost = new Vector3(0f, 0f, _parames.rcvMainStatus.nowpos.z);
		Vector3 posOffSetKickTarget = Vector3.zero;
		float angleKick;
		// A receiver at x ≤ 0 sends the sub to x 300 and sets dir -1; otherwise x -300 and dir +1.
		// The kick lands 0.8 sub sizeH to that side of the receiver.
		if (_parames.rcvMainStatus.nowpos.x <= 0f)
		{
			targetCornerPost.x = 300f;
			angleKick = -90f;
			posOffSetKickTarget.x = _parames.atkSubStatus.sizeH * 0.8f;
			_parames.dirSubChara = -1f;
		}
		else
		{
			targetCornerPost.x = -300f;
			angleKick = 90f;
			posOffSetKickTarget.x = _parames.atkSubStatus.sizeH * -0.8f;
			_parames.dirSubChara = 1f;
		}
		// The corner's y is chosen from the receiver's height: -260 when y is at least 85,
		// otherwise 440.
		if (_parames.rcvMainStatus.nowpos.y >= 85f)
		{
			targetCornerPost.y = -260f;
		}
		else
		{
			targetCornerPost.y = 440f;
		}
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
		_parames.atkSubBall.SetCommonJump(_parames.atkSubStatus.nowpos, targetCornerPost, 200f, 2.7f);
		yield return base.StartCoroutine(_parames.atkSubBall.WaitForConfReady());
		// The kick target is taken after the corner jump, from the receiver's position at that
		// moment.
		Vector3 posKickTarget = _parames.rcvMainStatus.nowpos + posOffSetKickTarget;
		this.BuildingDemolitionDropPriority(_parames);
		yield return this.StartCoroutine(this.StartToEndCutinCo(null, null, null));
		RingCamera.ZoomINCHR(this.G_SklHitID, this.G_SklUseID, 0.25f, null);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
		_parames.atkSubBall.SetCommonJumpTurn(_parames.atkSubStatus.nowpos, posKickTarget, 150f, 3f, 0f, angleKick, 0);
		yield return base.StartCoroutine(_parames.atkSubBall.WaitForConfReady());
		_parames.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		this._SetSkillHitEffect(_parames.skillUseId, _parames.rcvMainId, _parames.rcvMainStatus.nowpos, 0.25f, false, _parames.weakHitFlag, _parames.rcvMainStatus, 1f, 1f, false);
		_parames.rcvMainStatus.chrBall.SetCharaVibe(0.7f);
		// This head angle is the starting value that the slam in BuildingDemolitionDropAction
		// lerps away from.
		_parames.rcvMainBall.SetHeadOnlyAngle(-20f * _parames.dirSubChara);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		yield return this.WaitForFixedSeconds(0.35f);
		_parames.rcvMainStatus.chrBall.ClrCharaVibe();
		yield break;
	}
}
