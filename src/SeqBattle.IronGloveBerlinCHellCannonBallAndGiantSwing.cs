/*
 * Runs special-skill sequences for the battle screen as Unity coroutines on the shared SeqBattle
 * state. The iron-glove and BerlinC sequences follow a fixed timeline: start the special phase,
 * zoom the camera, wait for the cut-in to start and then end, play effects, apply damage, freeze
 * every slot's movement, await spMobAnaStart, zoom out and set TURNEND. They read G_SklUseID,
 * G_SklHitID, G_Ring and G_ChrBall, so the ids must be valid before they start. Helpers cover the
 * hell cannon ball start and its recoil, a cloned firing effect that hides the character until
 * released, and giant-swing contact damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Lunges at the target, squashes both bodies, launches the target spinning, slides it onto the
	/// user, drops it back onto a spawned effect, then applies damage. G_SklUseID is only read
	/// here, so the caller must already have set it.
	/// </summary>
	private IEnumerator _PhaseSP_IronGlove()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var retwk = new Coroutine[4];
		var alldmg = 0;
		GameObject tmpgo = null;
		var EnBall = G_ChrBall[G_SklHitID];
		var MyBall = G_ChrBall[G_SklUseID];
		var EnSts = G_Ring.ChrList[G_SklHitID];
		var MySts = G_Ring.ChrList[G_SklUseID];
		var MyLife = G_ChrLife[G_SklUseID];
		var EnLife = G_ChrLife[G_SklHitID];
		// The weakness result is computed once and reused for both the damage amount and the hit
		// effect at the impact, so the two stay consistent.
		var tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
		var skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
		AnotherEffectsDispOnOff(false, new List<int> { G_SklUseID, G_SklHitID });
		// Each gauge hidden here is shown again after the impact under the same ChkMyClientEnemy
		// condition, so the pairs must be changed together.
		if (ChkMyClientEnemy(G_Ring.G_PhaseID))
		{
			MyLife.SetGuageDispOFF();
		}
		if (ChkMyClientEnemy(G_SklHitID))
		{
			EnLife.SetGuageDispOFF();
		}

		{
			// Positions and the angle are captured before the fade, so every frame places the user
			// on a fixed ray from the enemy. The distance shrinks from the sum of both sizeH
			// values to 70% of it, e.g. 32 + 32 = 64 down to 44.8.
			var tmpdir = NikuMath.GetPoint2Ang(EnSts.nowpos2, MySts.nowpos2);
			var enpos = EnSts.nowpos;
			var mypos = MySts.nowpos;
			RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);
			yield return StartCoroutine(Fade.FloatFade(_t =>
			{
				var tmpdist = Fade.Lerp(MySts.sizeH + EnSts.sizeH, (MySts.sizeH + EnSts.sizeH)*0.7f, _t, Easing.Linear);
				var turnpos = NikuMath.GetAng2Vect(tmpdist, tmpdir);
				MySts.setNowPos(new Vector3(enpos.x + turnpos.x, enpos.y + turnpos.y, mypos.z));
			}, 0.1f));
			MyBall.ChgChrIdleOFF();
		}
		yield return this.WaitForFixedSeconds(0.4f);

		{
			var enpos = EnSts.nowpos;
			var mypos = MySts.nowpos;
			// All four fades are 0.1 long and run in parallel. Awaiting each in turn guarantees
			// all have finished before the reverse step begins.
			retwk[0] = StartCoroutine(Fade.FloatFade(_t => { MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(1, 0.75f, _t, Easing.QuadOut))); }, 0.1f));
			retwk[1] = StartCoroutine(Fade.FloatFade(_t => { EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(1, 0.75f, _t, Easing.QuadOut))); }, 0.1f));
			retwk[2] = StartCoroutine(Fade.FloatFade(_t => { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), mypos.z)); }, 0.1f)); //足がつかないように上にあげる
			retwk[3] = StartCoroutine(Fade.FloatFade(_t => { EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), enpos.z)); }, 0.1f));
			for (var ii = 0; ii < 4; ii++)
			{
				yield return retwk[ii];
			}
			MyBall.ChgChrIdleOFF();
			// Reverses the squash: scale returns to 1 and the 17 offset eases back to 0 with
			// QuadIn, ending at the captured positions.
			retwk[0] = StartCoroutine(Fade.FloatFade(_t => { MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f, 1, _t, Easing.QuadOut))); }, 0.1f));
			retwk[1] = StartCoroutine(Fade.FloatFade(_t => { EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f, 1, _t, Easing.QuadOut))); }, 0.1f));
			retwk[2] = StartCoroutine(Fade.FloatFade(_t => { MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17, 0, _t, Easing.QuadIn), mypos.z)); }, 0.1f));
			retwk[3] = StartCoroutine(Fade.FloatFade(_t => { EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(17, 0, _t, Easing.QuadIn), enpos.z)); }, 0.1f));
			for (var ii = 0; ii < 4; ii++)
			{
				yield return retwk[ii];
			}
			MyBall.ChgChrIdleOFF();
		}
		{
			//敵を上に移動
			var _upStPos = new Vector2(0, 0);
			var _upEdPos = new Vector2(0, 1000);
			EnBall.ChgChrIdleOFF();
			// The offset move keeps running after this block; only the 0.3 spin is awaited below.
			// The spin covers 1080 degrees, which is three full turns.
			EnBall.SetOffsetMove(_upStPos, _upEdPos, 3.0f);
			if (ChkMyClientEnemy(G_SklHitID))
			{
				EnLife.SetGuageDispOFF();
			}
			//回転
			retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
			{
				EnBall.SetOffsetRotZ(Fade.Lerp(0, 1080, _t, Easing.Linear), false);
			}, 0.3f));

			//自在キックの中心の高さを補正
			MyBall.SetCommonJump(MySts.nowpos2, MySts.nowpos2, 28, 6);
			yield return retwk[0];
		}
		yield return this.WaitForFixedSeconds(0.3f);
		MyBall.ChgChrIdleOFF();

		//カットイン
		while (!_StartCutin(0))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		{
			//鉄拳に移動
			//自在キックを動かさないと画像がチラつくので・・・
			var _StPos = EnBall.GetPos();
			// The enemy is moved linearly from its own position to the user's position over 0.3,
			// keeping its current z. SetCharaPosi keeps the status position in step with the ball
			// while the shadow shrinks in parallel.
			var _EdPos = MyBall.GetPos();
			var cr = StartCoroutine(Fade.FloatFade(_t =>
																	{
																		var px = Fade.Lerp(_StPos.x, _EdPos.x, _t, Easing.Linear);
																		var py = Fade.Lerp(_StPos.y, _EdPos.y, _t, Easing.Linear);
																		var Z = EnBall.GetPos().z;
																		var accpos = new Vector3(px, py, Z);
																		EnBall.SetPos(accpos);
																		SetCharaPosi(G_SklHitID, accpos);
																	}, 0.3f));
			StartCoroutine(EnBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));
			yield return cr;
		}
		yield return this.WaitForFixedSeconds(0.5f);

		//敵を上から降ってくる予定
		var _stpos = new Vector2(0, 1000);
		var _edpos = new Vector2(0, MySts.sizeH * 2.3f);
		// SortFlag stays false and the priority stays raised until the sequence finishes. The 180
		// rotation flips the enemy, and the drop ends at sizeH × 2.3 above it, e.g. sizeH 40 gives
		// 92.
		SortFlag = false;
		EnBall.SetPriority(848);
		EnBall.SetOffsetRotZ(180, true);
		EnBall.SetOffsetMove(_stpos, _edpos, 4.0f);
		StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
		yield return retwk[0];

		// The impact effect spawns only once the hit ball reports CONF_READY again.
		while (G_ChrBall[G_SklHitID].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		tmpgo = ParticleEffect.Instance.SetEffect(MySts.nowpos.x, MySts.nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT);
		MyBall.SetChrBottomLayer(tmpgo);
		// The height is divided by the user's chara size, e.g. sizeH 40 and size 2 give a local y
		// of 40. If the effect has no UISpriteAnimation child, the wait loop below is skipped.
		tmpgo.transform.localPosition = new Vector3(0, MySts.sizeH*2 * (1/RingCashManager.GetCharaSize(G_SklUseID)), 0);
		var iron_anim = tmpgo.transform.GetComponentInChildren<UISpriteAnimation>();
		HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, NIKU_ENUMS.HITTYPE.SKILL, true);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (iron_anim != null)
		{
			if (iron_anim.isPlaying == true)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
				continue;
			}
			break;
		}
		EnBall.SetCharaDispOFF();
		//エフェクトを出す
		var _hitEffectPos = new Vector3(EnSts.nowpos.x, EnSts.nowpos.y + _edpos.y, EnSts.nowpos.z);
		_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, _hitEffectPos, 0.25f, false, tmpweak, EnSts);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);
		G_BoundEffect.SetBoundEx(40f,0.5f,false,15);

		yield return this.WaitForFixedSeconds(1.0f);

		//ダメージ
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		var _effec_spr = tmpgo.GetComponentInChildren<UISprite>();
		// The fade of the effect sprite runs alongside the jumps below and is only awaited once
		// both jumps have finished.
		retwk[0] = StartCoroutine(Fade.FloatFade(_t =>
																{
																	_effec_spr.alpha = Fade.Lerp(1.0f, 0.0f, _t, Easing.Linear);
																}, 0.3f));

		EnBall.SetCharaDispON();
		// The knock-back jump goes 1.5 × the user's sizeH away from the user's side of x = 0, at
		// the user ball's height. Only the turn parameter differs between the two sides.
		if (MySts.nowpos.x < 0)
		{
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x + MySts.sizeH * 1.5f, MyBall.GetPos().y), 90f, 2.5f, 180, 90, 1);
		}
		else
		{
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, new Vector2(EnSts.nowpos2.x - MySts.sizeH * 1.5f, MyBall.GetPos().y), 90f, 2.5f, 180, KMO_TURN_ROT, 1);
		}

		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		EnBall.SetCommonJump(EnSts.nowpos2, EnSts.nowpos2, 50, 2.5f);

		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return retwk[0];

		if (ChkMyClientEnemy(G_Ring.G_PhaseID))
		{
			MyLife.SetGuageDispON();
		}
		if (ChkMyClientEnemy(G_SklHitID))
		{
			EnLife.SetGuageDispON();
		}
		// The number displayed is the returned total minus getSklDmage read afterwards, e.g. 300
		// returned with 120 stored shows 180.
		alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_Ring.G_PhaseID, skldmg);
		var _bkupDamage = EnSts.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, (alldmg - _bkupDamage), false);

		// When ChkCharaCom holds for the hit character, its hitpoints are at or below 0 and it is
		// not isLBoss, it is flagged as down-dead.
		if (ChkCharaCom(G_SklHitID) && EnSts.getHitpoint() <= 0 && !EnSts.isLBoss)
		{
			EnSts.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);
		}

		yield return this.WaitForFixedSeconds(0.1f);
		// The loop is hard-coded to 20 slots, so ChrList must hold at least 20 entries. Every
		// slot's movement is zeroed before spMobAnaStart is awaited.
		for (var ii = 0; ii < 20; ii++)
		{
			G_Ring.ChrList[ii].setMoveSpd(0);
		}
		yield return StartCoroutine(spMobAnaStart(alldmg));

		MyBall.ChgChrIdleON();
		SortFlag = true;
		// Only a character still alive, not dead and not leaving returns to the wait pose. It
		// makes a hop of 64 × its chara size, e.g. size 1.5 gives 96.
		if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64f * RingCashManager.GetCharaSize(G_SklHitID), 5, 90, 0, 0);
			while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			yield return this.WaitForFixedSeconds(0.2f);
		}
		RingCamera.ZoomOUT(0.25f);
		AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID, G_SklHitID });
		// The impact effect is kept until the camera zoom-out starts and is destroyed here.
		if (tmpgo != null)
		{
			UnityEngine.Object.Destroy(tmpgo);
			tmpgo = null;
		}

		yield return this.WaitForFixedSeconds(0.2f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	public void PhaseSP_BerlinC()
	{
		StartCoroutine(_PhaseSP_BerlinC());
	}

	/// <summary>
	/// Sets G_SklUseID from the phase id itself, but G_SklHitID must already be set. After the
	/// cut-in, it shows an aimed effect, hit effects and a red rain, then applies damage and ends
	/// the turn.
	/// </summary>
	private IEnumerator _PhaseSP_BerlinC()
	{
		G_SklUseID = G_Ring.G_PhaseID;
		var _MySts = G_Ring.ChrList[G_SklUseID];
		var _EnSts = G_Ring.ChrList[G_SklHitID];
		var _MyBall = G_ChrBall[G_SklUseID];

		yield return YieldInstructionCache.WaitForFixedUpdate;

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f);

		while (!_StartCutin(0))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		while (!_WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return this.WaitForFixedSeconds(0.5f);

		#region EFFECT INSTANCE -ACT02-
		var effect = (GameObject)ParticleEffect.Instance.SetEffect(_MySts.nowpos.x, _MySts.nowpos.y, _MyBall.BallWidget, ParticleEffect.EFCNO.CNT);
		var deg = NikuMath.GetPoint2Ang(_MySts.nowpos2, _EnSts.nowpos2);
		// Aims the effect from the user toward the enemy, minus 90 after ModRotVal. One 360 is
		// added when the result is negative, e.g. 30 becomes −60 and then 300.
		deg = NikuMath.ModRotVal(deg, 1) - 90.0f;
		if (deg < 0)
		{
			deg += 360;
		}
		effect.transform.localRotation = Quaternion.Euler(0, 0, (float)deg);
		#endregion

		#region COMBO Onomatope -ACT01-
		_StartSkillOnomatopoeia(G_SklUseID, 100, 120);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
		#endregion

		#region DAMAGE -ACT03-
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		var weak = ChkHitWeak(G_SklHitID,G_Ring.G_PhaseID);
		var skldmg = GetSkillDamageWeakCheck(G_SklHitID, weak);
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, _EnSts.nowpos, 0.25f, false, weak, _MySts);
		#endregion

		yield return this.WaitForFixedSeconds(1.2f);

		#region RAIN EFFECT RED -ACT04-
		// The rain is parented to ParticleEffect on its layer and offset by the current G_ScrValue
		// plus 85 on y, so it appears relative to the scrolled view. It is destroyed after 1.0.
		var _rainefc_obj = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.REDREIN), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if(_rainefc_obj != null)
		{
			NGUITools.SetLayer(_rainefc_obj, ParticleEffect.Instance.gameObject.layer);
			_rainefc_obj.transform.parent = ParticleEffect.Instance.transform;
			_rainefc_obj.transform.localScale = Vector3.one;
			_rainefc_obj.transform.localPosition = new Vector3(0 + RingCamera.Instance.G_ScrValue.x, 85f + RingCamera.Instance.G_ScrValue.y, 0);
			_rainefc_obj.SetActive(true);
		}
		yield return this.WaitForFixedSeconds(1.0f);
		if (_rainefc_obj != null)
		{
			_rainefc_obj.SetActive(false);
			UnityEngine.Object.Destroy(_rainefc_obj);
		}
		#endregion

		// The displayed damage is the same returned-minus-stored difference used in the iron-glove
		// sequence.
		var _hit_damage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg);
		var _bkupDamage = _EnSts.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, (_hit_damage - _bkupDamage), false);
		for (var ii = 0; ii < 20; ii++)
		{
			G_Ring.ChrList[ii].setMoveSpd(0);
		}
		yield return StartCoroutine(spMobAnaStart(_hit_damage));

		if (_EnSts.chkAliveChara() && !_EnSts.chkDeadChara() && !_EnSts.chkLeaveChara())
		{
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
		}
		if (effect != null)
		{
			UnityEngine.Object.Destroy(effect);
			effect = null;
		}
		RingCamera.ZoomOUT(0.25f);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	public void PhaseSP_HELLCANNONBALL_START()
	{
		_PhaseSP_HELLCANNONBALL_START();
	}

	public void JigokuNoHoudanSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// The phase is switched to SKLEXECWAIT before _SP_HELLCANNONBALL starts, and the user's idle
	/// animation is turned off.
	/// </summary>
	private void _PhaseSP_HELLCANNONBALL_START()
	{
		G_SklUseID = G_Ring.G_PhaseID;

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		G_ChrBall[G_SklUseID].ChgChrIdleOFF();
		StartCoroutine(_SP_HELLCANNONBALL());
	}

	/// <summary>
	/// Pushes the user back along the bullet vector by sin(animTime) × 12.5. The push peaks near
	/// animTime 1.57, crosses zero near 3.14 and ends clamped at 4.0, where sin is about −0.757,
	/// leaving the user about 9.5 units forward of the start. With a 0.02 step, each pass adds 0.8.
	/// </summary>
	private IEnumerator _PhaseSP_HELLCANNONBALL_ShotRecoil(Vector3 bulletAngleVec)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var MySts = G_Ring.ChrList[G_SklUseID];
		Vector3 currentPos = MySts.nowpos;
		float recoilStrength = 12.5f;
		float recoilSpeed = 40.0f;
		float animTime = 0.2f;
		while (animTime < 4.0f)
		{
			animTime += Time.deltaTime * recoilSpeed;
			if (animTime > 4.0f)
			{
				animTime = 4.0f;
			}

			MySts.setNowPos(currentPos - (bulletAngleVec * (Mathf.Sin(animTime) * recoilStrength)));

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	/// <summary>
	/// Returns null and leaves the character visible when GetSkillEffect gives nothing. Otherwise
	/// the clone is reparented beside the ball head with its local transform reset, and the
	/// character is hidden until _DeformationRelease shows it again and destroys the clone.
	/// </summary>
	private GameObject _transformFiringPosition()
	{
		var cloonObject = (GameObject)null;

		var pos = new Vector3(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, 0);
		cloonObject = GetSkillEffect();
		if( cloonObject != null )
		{
			cloonObject = Instantiate(cloonObject, pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			NGUITools.SetLayer(cloonObject, this.gameObject.layer);
			cloonObject.transform.parent = G_ChrBall[G_Ring.G_PhaseID].G_BallHeadTrn.parent;
			cloonObject.transform.localScale = Vector3.one;
			cloonObject.transform.localPosition = new Vector3(0, 0, 0);
			cloonObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
			G_ChrBall[G_Ring.G_PhaseID].SetCharaDispOFF();
			cloonObject.SetActive(true);
		}

		return cloonObject;
	}

	private void _DeformationRelease(GameObject _obj)
	{
		G_ChrBall[G_Ring.G_PhaseID].SetCharaDispON();
		if (_obj != null)
		{
			_obj.SetActive(false);
			UnityEngine.Object.Destroy(_obj);
		}
	}

	public void PhaseSP_GiantSwing()
	{
		StartCoroutine(_FloorSlideDmage());
	}

	/// <summary>
	/// Checks each slot other than the user and the swung enemy that isTargetChr holds for. Contact
	/// means the centre distance is within both sizeH values, e.g. sizes 30 and 40 touch at 60 but
	/// not at 80. Separation clears the pair's hit record, so one contact deals damage once. Each
	/// hit's damage is added to damage_sum and to that slot's GS_EnemyHitDic total.
	/// </summary>
	private void _GiantSwingDamage(int atkId ,int _enemy_id, ref int damage_sum)
	{
		int tmpdmg = 0;
		int tmphit = 0;
		var targetSts = G_Ring.ChrList[_enemy_id];

		for (int ii = 0; ii < 20; ii++)
		{
			if (ii == G_SklUseID || ii == _enemy_id)
			{
				continue;
			}
			var chck_SklSts = G_Ring.ChrList[ii];
			if (!chck_SklSts.isTargetChr())
			{
				continue;
			}
			float chck_len_width = chck_SklSts.nowpos.x - targetSts.nowpos.x;
			float chck_len_height = chck_SklSts.nowpos.y - targetSts.nowpos.y;
			double chck_len_hgt = System.Math.Sqrt((chck_len_width * chck_len_width) + (chck_len_height * chck_len_height));
			if (chck_len_hgt > (targetSts.sizeH + chck_SklSts.sizeH))
			{
				HitManager.clrHit(_enemy_id, ii);
				continue;
			}
			//ボールが吹っ飛んでると、無視
			if (G_ChrBall[ii].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK || HitManager.chkHit(_enemy_id, ii))
			{
				continue;
			}

			// A target already knocked back, or already recorded as hit by this swung enemy, is
			// skipped before any damage is computed.
			tmpdmg = (int)GetSkillDmage(ii);   //ＳＰダメージ;
			var _hitEffecRingtPos = NikuMath.GetMedPoint(targetSts.nowpos2, chck_SklSts.nowpos2);
			_SetSkillHitEffect(atkId, ii, _hitEffecRingtPos, 0.2f, false, false, G_Ring.ChrList[atkId]);
			HitManager.setHit(_enemy_id, ii, G_Ring.ChrList[_enemy_id].nowpos2);
			// The hit is recorded before damage is applied and the target is then knocked back, so
			// later frames of the same contact are ignored.
			tmphit = (int)BKUP_SP_UpdateDmage(ii, G_SklUseID, tmpdmg, 1);
			damage_sum += tmphit;

			SetHitDmagePos(ii, G_SklUseID, tmphit, true);
			G_ChrBall[ii].SetKnockBack();

			if (GS_EnemyHitDic.ContainsKey(ii))
			{
				GS_EnemyHitDic[ii] += tmphit;
			}
			else
			{
				GS_EnemyHitDic.Add(ii, tmphit);
			}
		}
	}

	public void PhaseSP_RIVOLVER()
	{
		StartCoroutine(_PhaseSP_RIVOLVER());
	}

	public void PhaseSP_IronGlove()
	{
		StartCoroutine(_PhaseSP_IronGlove());
	}
}
