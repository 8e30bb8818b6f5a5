/*
 * Runs two special-skill sequences as coroutines on the battle sequence, plus a starter for a
 * third. The triangle sequence hides the user and spawns two effect objects in its place. They
 * squeeze the hit character and lift it 900 units while a cut-in plays, and a parallel coroutine
 * adds a first damage chunk. The target is then dropped, final damage is applied, and everyone is
 * restored. The shuriken sequence reserves a pooled bullet and flies it along the aim angle. Each
 * fixed update it checks for first contact with a target character until the flight animation
 * ends. Both sequences finish by setting the phase status to TURNEND, and the shuriken does so on
 * its failure paths as well.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// The steps run strictly in order, each waiting on the previous fade, camera or ball state, so
	/// reordering yields changes which animations overlap.
	/// </summary>
	private IEnumerator _PhaseSP_TRIANGLE()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int tri_alldmg = 0;
		GameObject tmpgo = null;
		GameObject tmpgo2 = null;
		Transform tmpgo_trans = null;
		Transform tmpgo2_trans = null;
		Coroutine[] retwk = new Coroutine[4];
		// The En* locals are the character being hit and the My* locals are the skill user; all
		// later closures capture these four.
		ChrBall EnBall = this.G_ChrBall[this.G_SklHitID];
		ChrBall MyBall = this.G_ChrBall[this.G_SklUseID];
		ChrStatus EnSts = this.G_Ring.ChrList[this.G_SklHitID];
		ChrStatus MySts = this.G_Ring.ChrList[this.G_SklUseID];
		GameObject tmpefec = this._GetSpOtherEffectPrefab("SatanCross", "1");
		// The weak-hit check runs once, and the resulting skldmg feeds both the hit-count damage
		// and the final damage call.
		bool isWeakHit = ChkHitWeak(this.G_SklHitID, this.G_SklUseID, -1, true, false, false);
		int skldmg = this.GetSkillDamageWeakCheck(this.G_SklHitID, isWeakHit);
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		Vector3 enpos = EnSts.nowpos;
		Vector3 mypos = MySts.nowpos;
		RingCamera.ZoomINCHR(this.G_SklHitID, this.G_SklUseID, 0.25f, null);
		// The callback ignores _t and sets the same position every frame for 0.1s: the user sits
		// sizeH below the enemy and keeps its own z.
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			MySts.setNowPos(new Vector3(enpos.x, enpos.y - MySts.sizeH, mypos.z), false);
		}, 0.1f, false));
		yield return this.WaitForFixedSeconds(0.4f);
		// The positions are read again because the move above changed MySts.nowpos.
		enpos = EnSts.nowpos;
		mypos = MySts.nowpos;
		this.AnotherEffectsDispOnOff(false, new List<int>
		{
			this.G_SklUseID,
			this.G_SklHitID
		}, true, true);
		MyBall.SetCharaDispOFF();
		MyBall.SetShadowOFF();
		if (ChkMyClientEnemy(this.G_SklUseID))
		{
			this.G_ChrLife[this.G_SklUseID].SetGuageDispOFF();
		}
		MyBall.BackFireStop();
		MyBall._DispBossFire(false);
		// The first effect is placed sizeH to the right of the user and the second sizeH to the
		// left, and both copy the character's scale.
		tmpgo = ParticleEffect.Instance.SetEffect(mypos.x + MySts.sizeH, mypos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
		if (tmpgo != null)
		{
			tmpgo_trans = tmpgo.transform;
			tmpgo_trans.localScale = MyBall.G_TransChara.localScale;
		}
		tmpgo2 = (UnityEngine.Object.Instantiate(tmpefec, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
		if (tmpgo2 != null)
		{
			tmpgo2_trans = tmpgo2.transform;
			tmpgo2_trans.parent = ParticleEffect.Instance.transform;
			tmpgo2_trans.localScale = MyBall.G_TransChara.localScale;
			tmpgo2_trans.localPosition = new Vector3(mypos.x - MySts.sizeH, mypos.y, tmpgo2_trans.localPosition.z);
		}
		Vector3 _stpos1 = tmpgo_trans.localPosition;
		// The effects slide 100 units apart over 0.2s. For example, with mypos.x 0 and sizeH 40,
		// the first moves from 40 to 140 and the second from -40 to -140.
		Vector3 _edpos1 = new Vector3(_stpos1.x + 100f, _stpos1.y, _stpos1.z);
		Vector3 _stpos3 = tmpgo2_trans.localPosition;
		Vector3 _edpos3 = new Vector3(_stpos3.x - 100f, _stpos3.y, _stpos3.z);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = new Vector3(NikuMath.LerpWave(_stpos1.x, _edpos1.x, _t, NikuMath.EASINGWAVE.LinearWave), _stpos1.y, _stpos1.z);
			tmpgo2_trans.localPosition = new Vector3(NikuMath.LerpWave(_stpos3.x, _edpos3.x, _t, NikuMath.EASINGWAVE.LinearWave), _stpos3.y, _stpos3.z);
		}, 0.2f, false));
		enpos = EnSts.nowpos;
		_stpos1 = tmpgo_trans.localPosition;
		_stpos3 = tmpgo2_trans.localPosition;
		float _base_scale = MyBall.G_TransChara.localScale.x;
		// This is the squash: y scale drops by 0.25 while both effects and the enemy sink 17
		// units, all over 0.15s. Only slots 0 and 1 are filled, so yielding the two null slots
		// just waits a frame each.
		retwk[0] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localScale = new Vector3(_base_scale, NORVIRIX.Fade.Lerp(_base_scale, _base_scale - 0.25f, _t, NORVIRIX.Easing.QuadOut), 1f);
			tmpgo2_trans.localScale = new Vector3(_base_scale, NORVIRIX.Fade.Lerp(_base_scale, _base_scale - 0.25f, _t, NORVIRIX.Easing.QuadOut), 1f);
		}, 0.15f, false));
		retwk[1] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = new Vector3(_stpos1.x, _stpos1.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), _stpos1.z);
			tmpgo2_trans.localPosition = new Vector3(_stpos3.x, _stpos3.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), _stpos3.z);
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), enpos.z), false);
		}, 0.15f, false));
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		// This reverses the squash. The enemy rises back with QuadIn while the effects use
		// QuadOut, so their timing differs slightly.
		retwk[0] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localScale = new Vector3(_base_scale, NORVIRIX.Fade.Lerp(_base_scale - 0.25f, _base_scale, _t, NORVIRIX.Easing.QuadOut), 1f);
			tmpgo2_trans.localScale = new Vector3(_base_scale, NORVIRIX.Fade.Lerp(_base_scale - 0.25f, _base_scale, _t, NORVIRIX.Easing.QuadOut), 1f);
		}, 0.15f, false));
		retwk[1] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = new Vector3(_stpos1.x, _stpos1.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadOut), _stpos1.z);
			tmpgo2_trans.localPosition = new Vector3(_stpos3.x, _stpos3.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadOut), _stpos3.z);
			EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z), false);
		}, 0.15f, false));
		foreach (Coroutine cr in retwk)
		{
			yield return cr;
		}
		EnBall.ChgChrIdleOFF();
		// These are Vector2 values widened to Vector3 with z 0, and 900 is the lift height shared
		// by the effects and the enemy offset.
		Vector3 _stPos = new Vector2(0f, 0f);
		Vector3 _edPos = new Vector2(0f, 900f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);
		_stpos1 = tmpgo_trans.localPosition;
		_stpos3 = tmpgo2_trans.localPosition;
		// The effect rise is started but not awaited here. It is awaited at retwk[0] only after
		// the enemy's offset move reports CONF_READY.
		retwk[0] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = new Vector3(_stpos1.x, _stpos1.y + NORVIRIX.Fade.Lerp(_stPos.y, _edPos.y, _t, NORVIRIX.Easing.Linear), _stpos1.z);
			tmpgo2_trans.localPosition = new Vector3(_stpos3.x, _stpos3.y + NORVIRIX.Fade.Lerp(_stPos.y, _edPos.y, _t, NORVIRIX.Easing.Linear), _stpos3.z);
		}, 0.3f, false));
		EnBall.ChgChrIdleOFF();
		EnBall.SetOffsetMove(_stPos, _edPos, 3f);
		if (ChkMyClientEnemy(this.G_SklHitID))
		{
			this.G_ChrLife[this.G_SklHitID].SetGuageDispOFF();
		}
		base.StartCoroutine(EnBall.ShadowScaleOut(0.2f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		EnBall.ChgChrIdleOFF();
		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return retwk[0];
		// _StartCutin is retried every fixed update until it accepts the request.
		while (!this._StartCutin(0, true))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The hit counter runs alongside the cut-in, and its callback adds into tri_alldmg through
		// the closure.
		Coroutine _hitCount = base.StartCoroutine(this._TriangleHitCount(skldmg, delegate(int r)
		{
			tri_alldmg += r;
		}));
		SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		while (!this._WaitCutinEnd())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds(0.2f);
		// Waiting on the hit counter guarantees its damage is already in tri_alldmg before the
		// final total is formed.
		yield return _hitCount;
		// Start and end are swapped, but the lerp below still runs from _edPos.y (0) to _stPos.y
		// (900) and is subtracted, so the effects come back down the 900 units they rose.
		_stPos = new Vector2(0f, 900f);
		_edPos = new Vector2(0f, 0f);
		_stpos1 = tmpgo_trans.localPosition;
		_stpos3 = tmpgo2_trans.localPosition;
		retwk[0] = base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = new Vector3(_stpos1.x, _stpos1.y - NORVIRIX.Fade.Lerp(_edPos.y, _stPos.y, _t, NORVIRIX.Easing.Linear), _stpos1.z);
			tmpgo2_trans.localPosition = new Vector3(_stpos3.x, _stpos3.y - NORVIRIX.Fade.Lerp(_edPos.y, _stPos.y, _t, NORVIRIX.Easing.Linear), _stpos3.z);
		}, 0.3f, false));
		// The enemy is tilted -90 degrees when left of x = 0 and +90 otherwise.
		if (EnSts.nowpos.x < 0f)
		{
			EnBall.SetOffsetRotZ(-90f, true);
		}
		else
		{
			EnBall.SetOffsetRotZ(90f, true);
		}
		EnBall.SetOffsetMove(_stPos, _edPos, 3f);
		base.StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return retwk[0];
		EnBall.ChgChrIdleOFF();
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1f);
		this._StartSkillOnomatopoeia(this.G_Ring.G_PhaseID, 30f, 50f, false, 1f, 1f);
		Vector2 _bound_stpos = new Vector2(0f, 0f);
		// The landing bounce is 30% of the user's height. For example, sizeH 60 gives 18 units up
		// over 0.1s and back down over 0.1s.
		Vector2 _bound_edpos = new Vector2(0f, MySts.sizeH * 0.3f);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			EnBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_bound_stpos, _bound_edpos, _t, NORVIRIX.Easing.QuadOut));
		}, 0.1f, false));
		EnBall.ChgChrIdleOFF();
		_bound_stpos = new Vector2(0f, MySts.sizeH * 0.3f);
		_bound_edpos = new Vector2(0f, 0f);
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			EnBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_bound_stpos, _bound_edpos, _t, NORVIRIX.Easing.QuadIn));
		}, 0.1f, false));
		EnBall.ChgChrIdleOFF();
		if (ChkMyClientEnemy(this.G_SklHitID))
		{
			this.G_ChrLife[this.G_SklHitID].SetGuageDispON();
		}
		// After this line tri_alldmg holds the hit-count damage plus this final hit's damage.
		tri_alldmg += (int)this.ACTUAL_SP_UpdateDmage(this.G_SklHitID, this.G_SklUseID, skldmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int _bkupDamage = this.G_Ring.ChrList[this.G_SklHitID].getSklDmage();
		// The displayed number is the accumulated total minus the target's stored skill damage,
		// which was read just before.
		this.SetHitDmagePos(this.G_SklHitID, this.G_SklUseID, tri_alldmg - _bkupDamage, false, false, true);
		int _EnHp = EnSts.getHitpoint();
		// Flag 1024 is set only for a computer-controlled target at zero or negative HP that is
		// not isLBoss.
		if (ChkCharaCom(this.G_SklHitID) && _EnHp <= 0 && !EnSts.isLBoss)
		{
			EnSts.setStatusFlag(1024uL);
		}
		_stpos1 = tmpgo_trans.localPosition;
		// Both effects converge on the user's current position before the user is shown again.
		_edpos1 = MySts.nowpos;
		_stpos3 = tmpgo2_trans.localPosition;
		_edpos3 = _edpos1;
		yield return base.StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			tmpgo_trans.localPosition = NORVIRIX.Fade.Lerp(_stpos1, _edpos1, _t, NORVIRIX.Easing.Linear);
			tmpgo2_trans.localPosition = NORVIRIX.Fade.Lerp(_stpos3, _edpos3, _t, NORVIRIX.Easing.Linear);
		}, 0.2f, false));
		MyBall.SetCharaDispON();
		MyBall.SetShadowON();
		MyBall.BackFireReStart();
		if (ChkMyClientEnemy(this.G_SklUseID))
		{
			this.G_ChrLife[this.G_SklUseID].SetGuageDispON();
		}
		if (MySts.isLBoss)
		{
			MyBall._DispBossFire(true);
		}
		if (tmpgo != null)
		{
			// The field is cleared before Destroy, so later null checks see nothing to destroy.
			GameObject gameObject = tmpgo;
			tmpgo = null;
			UnityEngine.Object.Destroy(gameObject);
		}
		if (tmpgo2 != null)
		{
			GameObject effectObject = tmpgo2;
			tmpgo2 = null;
			UnityEngine.Object.Destroy(effectObject);
		}
		// The user jumps back to the main smash start position. The loop further down waits for
		// that jump to reach CONF_READY.
		MyBall.SetCommonJump(MySts.nowpos, this.G_MainSmashStartPos, 160f, 4f);
		yield return base.StartCoroutine(this.spMobAnaStart(_bkupDamage));
		RingCamera.ZoomOUT(0.25f);
		while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The 20-slot loop matches the roster size used elsewhere in this class, and every
		// character's move speed is zeroed.
		for (int ii = 0; ii < 20; ii++)
		{
			this.G_Ring.ChrList[ii].setMoveSpd(0.0);
		}
		// Only a target that is alive, not dead and not leaving gets the wait pose and an in-place
		// turn jump scaled by its character size.
		if (EnSts.chkAliveChara(false) && !EnSts.chkDeadChara(false) && !EnSts.chkLeaveChara())
		{
			SetCharaPat(this.G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64f * RingCashManager.GetCharaSize(this.G_SklHitID), 5f, 90f, 0f, 0);
			while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		this.AnotherEffectsDispOnOff(true, new List<int>
		{
			this.G_SklHitID,
			this.G_SklUseID
		}, true, false);
		yield return this.WaitForFixedSeconds(0.15f);
		this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// This waits one fixed update plus 0.7s, plays a sound, computes a single damage amount using
	/// the skill's hit number, and reports it once through the callback.
	/// </summary>
	private IEnumerator _TriangleHitCount(int skldmg, Action<int> callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _damage = 0;
		yield return this.WaitForFixedSeconds(0.7f);
		SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1f);
		_damage += (int)this.BKUP_SP_UpdateDmage(this.G_SklHitID, this.G_SklUseID, skldmg, (int)this._GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		callback(_damage);
		yield break;
	}

	public void PhaseCanvasSyurikenStart()
	{
		this._PhaseCanvasSyurikenStart();
	}

	/// <summary>
	/// The old user's idle is switched off and its effects hidden before G_SklUseID is reassigned
	/// to the phase character, so those calls act on the previous user.
	/// </summary>
	private void _PhaseCanvasSyurikenStart()
	{
		this.G_ChrBall[this.G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
		SetCharaPat(this.G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		this.G_ChrBall[this.G_SklUseID].ChgChrIdleOFF();
		this.AnotherEffectsDispOnOff(false, new List<int>
		{
			this.G_SklUseID
		}, false, false);
		this.G_SklUseID = this.G_Ring.G_PhaseID;
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		// The status is set to SKLEXECWAIT before the coroutine starts, and the coroutine later
		// replaces it with TURNEND.
		this.SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
		base.StartCoroutine(this._PhaseSP_CanvasSyuriken());
	}

	private IEnumerator _PhaseSP_CanvasSyuriken()
	{
		GameObject tmpgo = null;
		ChrStatus MySts = this.G_Ring.ChrList[this.G_SklUseID];
		ChrBall MyBall = this.G_ChrBall[this.G_SklUseID];
		Vector2 _bullet_stpos = Vector2.zero;
		Vector2 _bullet_edpos = Vector2.zero;
		int damage_sum = 0;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		double _zang = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
		_bullet_stpos = MySts.nowpos2;
		// The bullet flies from the user's position AS_SHOT_RANGE units along the angle computed
		// from the two aim vectors.
		_bullet_edpos = _bullet_stpos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, _zang);
		BulletManager.BULLETTYPE _bulletType = BulletManager.BULLETTYPE.COMBOSHARE;
		BulletManager.CreateBullet(_bulletType);
		int _SyurikenBulletID = -1;
		// _G_MoveWait drops by 1 on each failed search, so the pool is polled for up to 100 fixed
		// updates before the turn is ended.
		float _G_MoveWait = 100f;
		while (true)
		{
			int id = BulletManager.SerchFreeBullet(_bulletType, this.G_SklUseID);
			if (id != -1)
			{
				_SyurikenBulletID = id;
				break;
			}
			if ((_G_MoveWait -= 1f) <= 0f)
			{
				UnityEngine.Debug.LogError("prefabみつからないんじゃぁ～～");
				SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		tmpgo = GetSkillEffect();
		BulletManager.SetComboGameObject(_SyurikenBulletID, tmpgo);
		GameObject _checkBulletObj = null;
		_checkBulletObj = BulletManager.GetBulletObj(_SyurikenBulletID);
		// On this path the turn ends right away, without restoring idle or effects.
		if (_checkBulletObj == null)
		{
			UnityEngine.Debug.LogError("ちゃんとオブジェクト取得できなかったお");
			this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		}
		else
		{
			BulletManager.StopBullet(_SyurikenBulletID);
			BulletManager.Instance.SetBulletActive(_SyurikenBulletID);
			BulletManager.SetAnimeMovePos(_SyurikenBulletID, _bullet_stpos, _bullet_edpos, 20.0, Bullet.DIRTYPE.HEAD);
			bool _hitcheck = false;
			// The hit check runs every fixed update until the flight animation ends. _hitcheck
			// keeps only the last iteration's result.
			while (!BulletManager.ChkAnmEnd(_SyurikenBulletID))
			{
				_hitcheck = false;
				_hitcheck = this.CS_BulletHitCheck(_SyurikenBulletID, ref damage_sum);
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			// The spin tween is disabled and a 0.4s pause added only when that final check
			// reported a hit.
			if (_hitcheck)
			{
				TweenRotation _tmpefc = BulletManager.GetBulletObj(_SyurikenBulletID).GetComponentInChildren<TweenRotation>();
				if (_tmpefc != null)
				{
					_tmpefc.enabled = false;
				}
				yield return this.WaitForFixedSeconds(0.4f);
			}
			BulletManager.StopBullet(_SyurikenBulletID);
			yield return base.StartCoroutine(this.spMobAnaStart(damage_sum));
			MyBall.ChgChrIdleON();
			this.AnotherEffectsDispOnOff(true, new List<int>
			{
				this.G_SklUseID
			}, false, false);
			this.SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
		}
		yield break;
	}

	/// <summary>
	/// Returns true when the bullet newly hits any target this call. It handles at most one
	/// character per call because the loop breaks on the first hit.
	/// </summary>
	private bool CS_BulletHitCheck(int _bulletID, ref int damage_sum)
	{
		float _ShotBallSize = 0f;
		int _bulletHitID = 0;
		bool _hit = false;
		int damage = 0;
		for (int ii = 0; ii < 20; ii++)
		{
			ChrStatus cs = this.G_Ring.ChrList[ii];
			if (cs.isTargetChr())
			{
				if (!BulletManager.ChkAnmEnd(_bulletID))
				{
					_ShotBallSize = cs.sizeH;
					Vector2 tmpBulletPos = BulletManager.GetBulletPos(_bulletID);
					// HitManager keys hits by this bullet-derived id together with the character
					// slot, so the same character is never hit twice by one bullet.
					_bulletHitID = 20 + _bulletID;
					float _dx = cs.nowpos.x - tmpBulletPos.x;
					float _dy = cs.nowpos.y - tmpBulletPos.y;
					double _dis = Math.Sqrt((double)(_dx * _dx + _dy * _dy));
					// The hit radius is the target's sizeH plus 50. For example, sizeH 40 hits at
					// distance 85 but misses at 95.
					if (_dis <= (double)(_ShotBallSize + 50f))
					{
						if (!HitManager.chkHit(_bulletHitID, ii))
						{
							bool isWeakHit = ChkHitWeak(ii, this.G_SklUseID, -1, true, false, false);
							int skldmg = this.GetSkillDamageWeakCheck(ii, isWeakHit);
							HitManager.setHit(_bulletHitID, ii, tmpBulletPos);
							damage = (int)this.ACTUAL_SP_UpdateDmage(ii, this.G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
							SetCharaPat(ii, NIKU_ENUMS.DISPPAT.DMAGE);
							this._SetSkillHitEffect(this.G_SklUseID, ii, (Vector2)this.G_Ring.ChrList[ii].nowpos, 0.25f, false, isWeakHit, this.G_Ring.ChrList[this.G_SklUseID], 1f, 1f, false);
							this.SetHitDmagePos(ii, -1, damage, false, false, true);
							this.G_ChrBall[ii].SetKnockBack();
							SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
							this._StartSkillOnomatopoeia(ii, 100f, 100f, false, 1f, 1f);
							this.G_ChrBall[ii].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false, -1, -1);
							BulletManager.PoseBullet(_bulletID);
							_hit = true;
							// damage_sum is overwritten, not added to, so it holds the damage of
							// the latest hit only.
							damage_sum = damage;
							break;
						}
					}
				}
			}
		}
		return _hit;
	}

	/// <summary>
	/// Starts the coroutine without keeping a handle, so callers cannot wait on it.
	/// </summary>
	public void PhaseSP_MUSCLEINFERNO()
	{
		base.StartCoroutine(this._PhaseSP_MUSCLEINFERNO());
	}
}
