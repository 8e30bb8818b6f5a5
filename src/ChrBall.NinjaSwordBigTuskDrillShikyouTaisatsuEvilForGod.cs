/*
 * Runs several combo attacks for a battle character, plus the knockback, wait and effect helpers
 * they share. Each public SetCombo_ method that starts its coroutine also sets the conf state to
 * CONF_GENERALCOMBOWAIT. The coroutine waits a fixed step and then polls BulletManager for free
 * pooled bullets within a frame or time budget. It then plays its effect and checks hits once per
 * fixed update until the bullet's animation ends, a hit stops it, or a budget runs out. The sword,
 * drill and ShikyouTaisatsu combos end in an _EndCombo_ routine that resets the character through
 * SeqBattle, turns idle on and sets CONF_READY, while EvilForGod ends in _EFG_ExitProc. State
 * passed between steps lives in fields such as G_MoveWait for the start delay, G_AtkComAngle and
 * G_TargetID for aiming, G_AtcComLevel for rank, and the bullet and target id lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio;
using Niku.Models.Data;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Slides the character 10 units back against the attack direction over 0.05 seconds and
	/// returns over 0.02 seconds. Each eased position is written to both ChrStatus and the
	/// transform, so the battle position and the drawn position move together.
	/// </summary>
	private IEnumerator _AssaultRifleKnockBackMove()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 _st_pos = this.GetPos();
		ChrStatus MySts = SeqBattle.GetChrStatus(this.G_ObjIndex);
		// Adding 180 degrees flips G_AtkComAngle, so the offset points away from the target; an
		// attack angle of 0 gives a point 10 units along 180.
		Vector2 _knockBackPos = _st_pos + NikuMath.GetAng2Vect(10.0, this.G_AtkComAngle + 180.0);
		Vector2 _backpos;
		yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_backpos = Fade.Lerp(_st_pos, _knockBackPos, _t, Easing.QuadInOut);
			MySts.setNowPos(_backpos, false);
			this.G_Transform.localPosition = _backpos;
		}, 0.05f, false));
		this.ChgChrIdleOFF();
		yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			_backpos = Fade.Lerp(_knockBackPos, _st_pos, _t, Easing.QuadInOut);
			MySts.setNowPos(_backpos, false);
			this.G_Transform.localPosition = _backpos;
		}, 0.02f, false));
		this.ChgChrIdleOFF();
		yield break;
	}

	/// <summary>
	/// Returns the count stored for the current G_AtcComLevel in the assault rifle or ring stone
	/// table. Any other combo type keeps the empty dictionary, and a level with no entry is handled
	/// the same way, so both give 0.
	/// </summary>
	private int GetAR_RSBulletNum(ComboData.Type _combo_type)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		switch (_combo_type)
		{
		case ComboData.Type.AssaultRifle:
			dictionary = this.ASSAULTRIFLE_NUM_LIST;
			break;
		case ComboData.Type.RingStone:
			dictionary = this.RINGSTONE_NUM_LIST;
			break;
		}
		if (dictionary.ContainsKey(this.G_AtcComLevel))
		{
			return dictionary[this.G_AtcComLevel];
		}
		return 0;
	}

	/// <summary>
	/// Follows one rifle bullet for at most 100 fixed steps. It stops the bullet as soon as its
	/// animation ends or the combo hit check reports a hit within a radius of 15, using the
	/// character's combo attack rate for the current break state.
	/// </summary>
	private IEnumerator _WaitRifleShotEnd(int _BulletID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _G_MoveWait = 0;
		float _RifleHitArea = 15f;
		while (_G_MoveWait++ < 100)
		{
			if (BulletManager.ChkAnmEnd(_BulletID))
			{
				BulletManager.StopBullet(_BulletID);
				yield break;
			}
			if (SeqBattle.CheckComboBulletHit(this.G_ObjIndex, _BulletID, _RifleHitArea, RingCashManager.GetCharaComboAtackRate(this.G_ObjIndex, SeqBattle.GetChrStatus(this.G_ObjIndex).isBreakOn)))
			{
				BulletManager.StopBullet(_BulletID);
				yield break;
			}
			if (_G_MoveWait >= 1000)
			{
				Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				this._EndCombo_AssaultRifle();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	/// <summary>
	/// Fetches an effect instance for _ComboObj from OverParticleEffect, retrying for up to 100
	/// passes, and hands it to _callback placed at the character but inactive. A null prefab, or no
	/// instance, passes null to the callback instead. One more fixed step passes after the
	/// callback, so a caller waiting on this coroutine resumes a step later.
	/// </summary>
	private IEnumerator _setMuzzleFlashPrefab(GameObject _ComboObj, Action<GameObject> _callback)
	{
		if (_ComboObj == null)
		{
			_callback(null);
			yield break;
		}
		GameObject _tmpObj = null;
		int _G_MoveWait = 100;
		while (_G_MoveWait-- > 0)
		{
			if (_tmpObj == null)
			{
				_tmpObj = (OverParticleEffect.Instance.SetOhertEffect(_ComboObj, 0f));
				if (_tmpObj == null)
				{
					// A failed fetch waits here and again at the end of the loop, so each miss
					// costs two fixed steps.
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_tmpObj != null)
			{
				// The object is switched on just long enough to set its position and is then left
				// off for the caller to show.
				_tmpObj.SetActive(true);
				_tmpObj.transform.localPosition = this.G_Transform.localPosition;
				_tmpObj.SetActive(false);
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		if (_G_MoveWait <= 0 || _tmpObj == null)
		{
			Debug.LogError("prefabが生成できんかったんや");
			_callback(null);
		}
		else
		{
			_callback(_tmpObj);
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
		yield break;
	}

	/// <summary>
	/// Uses the same polling as the rifle wait, but tests hits with
	/// SeqBattle.Instance.RingStoneBulletHitCheck, which takes no damage rate.
	/// </summary>
	private IEnumerator _WaitRingStoneShotEnd(int _BulletID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _G_MoveWait = 0;
		float _RifleHitArea = 15f;
		while (_G_MoveWait++ < 100)
		{
			if (BulletManager.ChkAnmEnd(_BulletID))
			{
				BulletManager.StopBullet(_BulletID);
				yield break;
			}
			if (SeqBattle.Instance.RingStoneBulletHitCheck(this.G_ObjIndex, _BulletID, _RifleHitArea))
			{
				BulletManager.StopBullet(_BulletID);
				yield break;
			}
			if (_G_MoveWait >= 1000)
			{
				Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				this._EndCombo_AssaultRifle();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	/// <summary>
	/// The rank is clamped to 1..4 before the lookup, so rank 0 reads key 1 and rank 7 reads key 4;
	/// NINJA_SWORD_WIDTH_RATE_DICT needs all four keys.
	/// </summary>
	private float ninjaSwordGetBulletWidthRate(int rank)
	{
		return this.NINJA_SWORD_WIDTH_RATE_DICT[Mathf.Clamp(rank, 1, 4)];
	}

	/// <summary>
	/// Scales a 150 unit base width by the rank's rate, so a rate of 2 gives 300; this is the ninja
	/// sword hit size used by _WaitNinjaSwordEnd.
	/// </summary>
	private float ninjaSwordGetBulletWidth(int rank)
	{
		return 150f * this.ninjaSwordGetBulletWidthRate(rank);
	}

	/// <summary>
	/// Starts the ninja sword or magic bullet combo only when _NinjaSwordGetTargetId finds a
	/// target. A result of -1 returns false and changes nothing but G_TargetID. On success it aims
	/// G_AtkComAngle from the character toward the target, adds one COMBOSHARE bullet to the pool
	/// and starts a one-bullet run.
	/// </summary>
	public bool SetCombo_NinjaSword()
	{
		ComboData.Type type = this._NinjaSwordGetComboDataType();
		this.G_TargetID = this._NinjaSwordGetTargetId(type);
		if (this.G_TargetID != -1)
		{
			Vector2 point = this.G_Transform.localPosition.ToVector2();
			Vector2 point2 = SeqBattle.GetCharaPosi(this.G_TargetID).ToVector2();
			this.G_AtkComAngle = NikuMath.GetPoint2Ang(point, point2);
			for (int i = 0; i < 1; i++)
			{
				BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
			}
			// Emptied before the coroutine fills it, because _StartCombo_NinjaSword loops until
			// the list holds _BulletNum ids, and stale ids would end that loop early.
			this.ninjaSwordBulletIdList.Clear();
			base.StartCoroutine(this._StartCombo_NinjaSword(1));
			this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 忍刀・魔弾: 弾を _BulletNum 発拾い、標的へ向けて撃って当たり判定が終わるまで待つ。魔弾は照準を標的まで
	/// 動かしてから、忍刀は斬る音を鳴らしてから撃つ
	/// </summary>
	private IEnumerator _StartCombo_NinjaSword(int _BulletNum)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ComboData.Type comboType = this._NinjaSwordGetComboDataType();
		// The level read from the ring cache is clamped to 1..4 here and is reused by the hit size
		// lookup in _WaitNinjaSwordEnd.
		this.G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(this.G_ObjIndex, SeqBattle.GetChrStatus(this.G_ObjIndex).isBreakOn), 1, 4);
		// Gives up after 100 frames without enough free bullets, like the rifle.
		int _G_MoveWait = 0;
		while (this.ninjaSwordBulletIdList.Count < _BulletNum)
		{
			int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, this.G_ObjIndex);
			if (_id != -1)
			{
				// A found id skips the yield through continue, so several free bullets can be
				// taken in the same frame; only misses count toward the limit.
				this.ninjaSwordBulletIdList.Add(_id);
				continue;
			}
			if (_G_MoveWait++ >= 100)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				this._EndCombo_NinjaSword();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		this.ChgChrIdleOFF();
		// Captured before the aim or slash animation and the knockback run, so every bullet leaves
		// from where the character stood at this moment.
		Vector3 myPos = this.G_Transform.localPosition;
		if (comboType == ComboData.Type.MagicBullet)
		{
			yield return base.StartCoroutine(this._MagicBulletTargetingAnim(myPos, SeqBattle.GetCharaPosi(this.G_TargetID)));
		}
		else
		{
			yield return base.StartCoroutine(this._NinjaSwordSlash());
		}
		// Every bullet in the list is given this one combo prefab.
		GameObject bulletObj = this._getComboPrefab(false);
		foreach (int bulletId in this.ninjaSwordBulletIdList)
		{
			Vector2 stPos = myPos.ToVector2();
			// The end point lies 1000 units along the attack angle from the start; the bullet's
			// animation moves toward it at the speed for the combo type.
			Vector2 edPos = stPos + NikuMath.GetAng2Vect(1000.0, this.G_AtkComAngle);
			BulletManager.SetComboGameObject(bulletId, bulletObj);
			BulletManager.SetBulletPos(bulletId, stPos);
			BulletManager.SetBulletRot(bulletId, (float)this.G_AtkComAngle, Bullet.DIRTYPE.NONE, 0f);
			BulletManager.Instance.SetBulletActive(bulletId);
			BulletManager.SetAnimeMovePos(bulletId, stPos, edPos, this._NinjaSwordGetBulletSpeed(comboType), Bullet.DIRTYPE.HEAD);
			// The knockback starts without being awaited, so it plays during the hit wait; bullets
			// fire one at a time, each after the previous wait returns.
			base.StartCoroutine(this._MagicBulletKnockBackMove());
			yield return base.StartCoroutine(this._WaitNinjaSwordEnd(bulletId));
		}
		this._EndCombo_NinjaSword();
	}

	/// <summary>
	/// Works like the assault rifle knockback but moves 20 units and uses Vector3 positions; both
	/// the ninja sword and the magic bullet use it.
	/// </summary>
	private IEnumerator _MagicBulletKnockBackMove()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		Vector2 startPos = this.GetPos().ToVector2();
		ChrStatus myStatus = SeqBattle.GetChrStatus(this.G_ObjIndex);
		Vector2 knockbackTargetPos = startPos + NikuMath.GetAng2Vect(20.0, this.G_AtkComAngle + 180.0);
		yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector3 nowPos = Fade.Lerp(startPos, knockbackTargetPos, _t, Easing.QuadInOut).ToVector3();
			myStatus.setNowPos(nowPos, false);
			this.G_Transform.localPosition = nowPos;
		}, 0.05f, false));
		this.ChgChrIdleOFF();
		yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector3 nowPos = Fade.Lerp(knockbackTargetPos, startPos, _t, Easing.QuadInOut).ToVector3();
			myStatus.setNowPos(nowPos, false);
			this.G_Transform.localPosition = nowPos;
		}, 0.02f, false));
		this.ChgChrIdleOFF();
		yield break;
	}

	/// <summary>
	/// Watches one fired bullet for at most 300 fixed steps. A ninja sword bullet is hit-checked
	/// every step with the blade's width and angle, but the result is not used, so it keeps flying
	/// until its animation ends. A magic bullet stops on its first hit against G_TargetID with a
	/// size of 20. Any other type only waits for the animation or the budget.
	/// </summary>
	private IEnumerator _WaitNinjaSwordEnd(int _BulletID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ComboData.Type comboType = this._NinjaSwordGetComboDataType();
		float hitSize = this._NinjaSwordGetHitSize(comboType, this.G_AtcComLevel);
		float _G_MoveWait = 300f;
		while (true)
		{
			if (BulletManager.ChkAnmEnd(_BulletID))
			{
				BulletManager.StopBullet(_BulletID);
				break;
			}
			if (comboType == ComboData.Type.NinjaSword)
			{
				// The attack angle minus 90; an attack angle of 90 gives 0.
				float bulletAngleZ = (float)((double)this.G_AtkComAngle - 90.0);
				SeqBattle.Instance.ComboNinjaSwordHitCheck(this.G_ObjIndex, _BulletID, hitSize, bulletAngleZ);
			}
			else if (comboType == ComboData.Type.MagicBullet && SeqBattle.Instance.ComboMagicBulletHitCheck(this.G_ObjIndex, _BulletID, this.G_TargetID, hitSize))
			{
				BulletManager.StopBullet(_BulletID);
				break;
			}
			_G_MoveWait -= 1f;
			if (_G_MoveWait <= 0f)
			{
				Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				// On timeout the whole combo ends here, which also stops every bullet still held
				// in ninjaSwordBulletIdList.
				this._EndCombo_NinjaSword();
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	/// <summary>
	/// Releases the bullets still listed and clears the combo flags and the status bit 8388608. It
	/// also returns the character to the WAIT pattern facing -90 with speed 0, turns idle back on
	/// and sets CONF_READY. A second call stops no bullets, because the list is already empty.
	/// </summary>
	private void _EndCombo_NinjaSword()
	{
		this.G_AtkComFrame = 0f;
		this.ninjaSwordBulletIdList.ForEach(delegate(int aBulletId)
		{
			BulletManager.StopBullet(aBulletId);
		});
		this.ninjaSwordBulletIdList.Clear();
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, (ulong)8388608u);
		this.ChgChrIdleON();
		this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// The type depends on the current break state, so the same character can run either NinjaSword
	/// or MagicBullet, and each helper that calls this reads it again.
	/// </summary>
	private ComboData.Type _NinjaSwordGetComboDataType()
	{
		bool isBreakOn = SeqBattle.GetChrStatus(this.G_ObjIndex).isBreakOn;
		return StageDataManager.Instance.GetCharaComboDataType(this.G_ObjIndex, isBreakOn);
	}

	private IEnumerator _NinjaSwordSlash()
	{
		// Plays the slash sound and then holds 0.1 seconds before the bullet fires.
		SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
		yield return this.WaitForFixedSeconds(0.1f);
		yield break;
	}

	/// <summary>
	/// Moves a target aim marker from the character to the target over 0.3 seconds, then holds
	/// another 0.3 seconds, giving a 0.6 second pause before the magic bullet fires. The fade is
	/// not awaited; the equal fixed wait covers it. With a null aim transform only the final 0.3
	/// seconds pass.
	/// </summary>
	private IEnumerator _MagicBulletTargetingAnim(Vector3 fromPos, Vector3 toPos)
	{
		TargetAim tmpTargetAim = TargetAimManager.GetIdleObj(this.G_ObjIndex);
		tmpTargetAim.ManualActive();
		this.G_AimTransform = tmpTargetAim.transform;
		if (null != this.G_AimTransform)
		{
			this.G_AimTransform.localPosition = fromPos;
			this.G_AimTransform.gameObject.SetActive(true);
			base.StartCoroutine(Fade.FloatFade(delegate(float _t)
			{
				this.G_AimTransform.localPosition = Fade.Lerp(fromPos, toPos, _t, Easing.QuadInOut);
			}, 0.3f, false));
			yield return this.WaitForFixedSeconds(0.3f);
		}
		yield return this.WaitForFixedSeconds(0.3f);
		yield break;
	}

	/// <summary>
	/// NinjaSword picks the shoot target from the character's position and MagicBullet picks the
	/// homing target; any other type returns -1, which makes SetCombo_NinjaSword return false.
	/// </summary>
	private int _NinjaSwordGetTargetId(ComboData.Type comboType)
	{
		int result = -1;
		Vector2 point = this.G_Transform.localPosition.ToVector2();
		if (comboType == ComboData.Type.NinjaSword)
		{
			result = SeqBattle.GetShootAttackTarget(point);
		}
		else if (comboType == ComboData.Type.MagicBullet)
		{
			result = SeqBattle.GetHomingAttackTarget();
		}
		return result;
	}

	/// <summary>
	/// The blade width for the rank for NinjaSword, a fixed 20 for MagicBullet, and 1 for any other
	/// type.
	/// </summary>
	private float _NinjaSwordGetHitSize(ComboData.Type comboType, int rank)
	{
		float result = 1f;
		if (comboType == ComboData.Type.NinjaSword)
		{
			result = this.ninjaSwordGetBulletWidth(rank);
		}
		else if (comboType == ComboData.Type.MagicBullet)
		{
			result = 20f;
		}
		return result;
	}

	/// <summary>
	/// Animation speeds are 12 for NinjaSword and 22 for MagicBullet, and 1 for any other type.
	/// </summary>
	private double _NinjaSwordGetBulletSpeed(ComboData.Type comboType)
	{
		double result = 1.0;
		if (comboType == ComboData.Type.NinjaSword)
		{
			result = 12.0;
		}
		else if (comboType == ComboData.Type.MagicBullet)
		{
			result = 22.0;
		}
		return result;
	}

	public void SetCombo_BigTuskDrill()
	{
		this.ChgChrIdleOFF();
		// Zeroed so the start delay loop in _StartCombo_BigTuskDrill is skipped.
		this.G_MoveWait = 0f;
		base.StartCoroutine(this._StartCombo_BigTuskDrill());
		this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Finds the shoot target and takes one pooled COMBOSHARE bullet, which gets no prefab and is
	/// used only for hit checks. It shows a rotated effect at the character and sweeps the bullet
	/// 200 units along the aim. It then destroys the effect and ends the combo.
	/// </summary>
	private IEnumerator _StartCombo_BigTuskDrill()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int BTDTargetID = -1;
		int BTDHitBulletID = -1;
		while (this.G_MoveWait > 0f)
		{
			this.G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Vector3 charaPosi = SeqBattle.GetCharaPosi(this.G_ObjIndex);
		float x = charaPosi.x;
		Vector3 charaPosi2 = SeqBattle.GetCharaPosi(this.G_ObjIndex);
		Vector2 _mypos = new Vector2(x, charaPosi2.y);
		BTDTargetID = SeqBattle.GetShootAttackTarget(_mypos);
		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		for (int _MoveWait = 0; _MoveWait < 100; _MoveWait++)
		{
			int _id = -1;
			_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, this.G_ObjIndex);
			if (_id != -1)
			{
				BTDHitBulletID = _id;
				break;
			}
			if (this.G_MoveWait >= 100f)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				this._EndCombo_BigTuskDrill();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Stopped right away so it stays parked until _BigTuskDrillHitCheck activates it.
		BulletManager.StopBullet(BTDHitBulletID);
		GameObject _tmpObj = OverParticleEffect.Instance.SetOhertEffect(this._getComboPrefab(false), 0f);
		double _zang = 0.0;
		if (null != _tmpObj)
		{
			if (BTDTargetID != -1)
			{
				// Adding 90 turns the character-to-target angle into the effect's z rotation; with
				// no target the drill aims at the fixed point (0, 85).
				_zang = (double)((float)(NikuMath.GetPoint2Ang(SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2, SeqBattle.GetChrStatus(BTDTargetID).nowpos2) + 90.0));
			}
			else
			{
				_zang = (double)((float)(NikuMath.GetPoint2Ang(SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2, new Vector2(0f, 85f)) + 90.0));
			}
			_tmpObj.transform.localPosition = SeqBattle.GetCharaPosi(this.G_ObjIndex);
			_tmpObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)_zang);
			_tmpObj.SetActive(true);
		}
		BulletManager.SetBulletPos(BTDHitBulletID, SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2);
		BulletManager.SetBulletRot(BTDHitBulletID, (float)_zang, Bullet.DIRTYPE.NONE, 0f);
		// Subtracting 90 undoes that offset, so an aim angle of 30 gives _zang 120 and a sweep
		// toward 30.
		Vector2 _ed_pos = SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2 + NikuMath.GetAng2Vect(200.0, _zang - 90.0);
		yield return base.StartCoroutine(this._BigTuskDrillHitCheck(BTDHitBulletID, SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos2, _ed_pos));
		if (null != _tmpObj)
		{
			// The effect instance is destroyed only after the sweep and its 1.1 second hold.
			Object.Destroy(_tmpObj);
			_tmpObj = null;
		}
		this._EndCombo_BigTuskDrill();
		yield break;
	}

	/// <summary>
	/// Performs the same reset as the ninja sword end, but with no bullet list to release and no
	/// G_AtkComFrame reset.
	/// </summary>
	private void _EndCombo_BigTuskDrill()
	{
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		this.ChgChrIdleON();
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, (ulong)8388608u);
		this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Activates the bullet and slides it from _st_pos to _ed_pos over 0.18 seconds with ease-out,
	/// running the drill hit check with radius 40 at every step. _first_hit is captured by the
	/// lambda, so the flag passed by ref keeps its value between steps. After the sweep the bullet
	/// stops, and 1.1 seconds pass before this returns.
	/// </summary>
	private IEnumerator _BigTuskDrillHitCheck(int _bulletID, Vector2 _st_pos, Vector2 _ed_pos)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		BulletManager.Instance.SetBulletActive(_bulletID);
		bool _first_hit = false;
		yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			Vector2 pos2 = Fade.Lerp(_st_pos, _ed_pos, _t, Easing.QuadOut);
			BulletManager.SetBulletPos(_bulletID, pos2);
			SeqBattle.Instance._BigTuskDrillHitCheck(this.G_ObjIndex, _bulletID, 40f, _st_pos, ref _first_hit);
		}, 0.18f, false));
		BulletManager.StopBullet(_bulletID);
		yield return this.WaitForFixedSeconds(1.1f);
		yield break;
	}

	public void SetCombo_ShikyouTaisatsu()
	{
		// The 0.6 second start delay is counted down in _StartCombo_ShikyouTaisatsu.
		this.G_MoveWait = 0.6f;
		base.StartCoroutine(this._StartCombo_ShikyouTaisatsu());
		this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// Instantiates a new copy of the combo prefab under OverParticleEffect and flies it from the
	/// character to the target picked by GetHumanizationRayTarget. It then applies a one-turn
	/// speed-down whose rate is read by comboRank. With no target the copy is made but never shown,
	/// and the combo simply ends.
	/// </summary>
	private IEnumerator _StartCombo_ShikyouTaisatsu()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (this.G_MoveWait > 0f)
		{
			this.G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Vector3 charaPosi = SeqBattle.GetCharaPosi(this.G_ObjIndex);
		float x = charaPosi.x;
		Vector3 charaPosi2 = SeqBattle.GetCharaPosi(this.G_ObjIndex);
		Vector2 _mypos = new Vector2(x, charaPosi2.y);
		int ST_TargetID = SeqBattle.GetHumanizationRayTarget(_mypos);
		GameObject _ComboObj = this._getComboPrefab(false);
		GameObject _tmpObj = null;
		Transform _tmptrans = null;
		ShikyouTaisatuFuuji _tmpEfc = null;
		int _G_MoveWait = 0;
		while (_G_MoveWait++ < 100)
		{
			if (_tmpObj == null)
			{
				_tmpObj = (UnityEngine.Object.Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject);
				if (_tmpObj == null)
				{
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_tmpObj != null)
			{
				_tmptrans = _tmpObj.transform;
				// Parenting under OverParticleEffect and copying its layer with NGUITools.SetLayer
				// places the effect in that parent's layer; it stays hidden until it flies.
				_tmptrans.transform.parent = OverParticleEffect.Instance.transform;
				_tmptrans.transform.Identify();
				_tmpEfc = _tmpObj.GetComponent<ShikyouTaisatuFuuji>();
				_tmpObj.SetActive(false);
				NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer);
				break;
			}
			if (_G_MoveWait >= 100)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				this._EndCombo_ShikyouTaisatsu();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		if (ST_TargetID != -1)
		{
			if (_tmpEfc != null && _tmpObj != null)
			{
				Vector3 _stpos = SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos;
				Vector3 _edpos = SeqBattle.GetChrStatus(ST_TargetID).nowpos;
				_tmptrans.localPosition = _stpos;
				_tmpObj.SetActive(true);
				yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
				{
					// The target position is read again at each step, so the effect follows a
					// moving target for 0.3 seconds and then sticks to it for another 0.15
					// seconds.
					_edpos = SeqBattle.GetChrStatus(ST_TargetID).nowpos;
					_tmptrans.localPosition = Fade.Lerp(_stpos, _edpos, _t, Easing.Linear);
				}, 0.3f, false));
				yield return base.StartCoroutine(Fade.FloatFade(delegate(float _t)
				{
					_edpos = SeqBattle.GetChrStatus(ST_TargetID).nowpos;
					_tmptrans.localPosition = _edpos;
				}, 0.15f, false));
			}
			int comboRank = this.chrStatus.battleCharacterData.comboRank;
			// SpeedDownRate is indexed by this character's comboRank, so it must cover every rank;
			// the speed-down applies even when the effect could not be set up.
			float speedDownRate = ChrBall.ShikyouTaisatuFuujiInfo.SpeedDownRate[comboRank];
			int speedDownTurns = 1;
			SeqBattle.Instance.ShikyouTaisatuFuujiAttackHitCheck(this.G_ObjIndex, ST_TargetID, speedDownTurns, speedDownRate);
		}
		this._EndCombo_ShikyouTaisatsu();
		yield break;
	}

	private void _EndCombo_ShikyouTaisatsu()
	{
		this.G_AtkComFrame = 0f;
		SeqBattle.ClrComboAtack(this.G_ObjIndex);
		SeqBattle.SetCharaPat(this.G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(this.G_ObjIndex, -90.0);
		SeqBattle.SetCharaSpeed(this.G_ObjIndex, 0.0);
		SeqBattle.ClrComboUse(this.G_ObjIndex);
		SeqBattle.ClrCharaStatus(this.G_ObjIndex, (ulong)8388608u);
		this.ChgChrIdleON();
		this.SetConf(ChrBall.CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// Hides the character's SP icon and sets a 0.6 second start delay. It clears the target and
	/// bullet id lists left from any previous run and adds four COMBOHOMING bullets to the pool
	/// before the main coroutine starts.
	/// </summary>
	public void SetCombo_EvilForGod()
	{
		this.ChgChrIdleOFF();
		SeqBattle.Instance.SetSpKkdIconOFF(this.G_ObjIndex);
		this.G_MoveWait = 0.6f;
		this.G_EFGTargetIDList.Clear();
		this.G_EFGBulletIDList.Clear();
		for (int i = 0; i < 4; i++)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOHOMING);
		}
		base.StartCoroutine(this._EFG_MainProc());
		this.SetConf(ChrBall.CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private IEnumerator _EFG_MainProc()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (this.G_MoveWait > 0f)
		{
			this.G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		bool retsts = false;
		// The coroutine cannot return a value, so the success flag comes back through this
		// callback.
		yield return base.StartCoroutine(this._EFG_CreateBullet(delegate(bool ret)
		{
			retsts = ret;
		}));
		if (!retsts)
		{
			this._EFG_ExitProc();
		}
		else
		{
			yield return base.StartCoroutine(this._EFG_ShotAnimation());
			yield return base.StartCoroutine(this._EFG_ShotAtack());
			this._EFG_ExitProc();
		}
		yield break;
	}

	/// <summary>
	/// Collects four free homing bullets, taking each found id without waiting. tmpwait is a 15
	/// second budget reduced by fixedDeltaTime per miss; at a 0.02 second step that allows 750
	/// missed steps. Each bullet then gets the prefab and an animation type equal to its index
	/// through the first Combo_3501 in its children, inactive ones included. Each is then stopped
	/// and stays parked until fired.
	/// </summary>
	private IEnumerator _EFG_CreateBullet(Action<bool> callback)
	{
		int id = -1;
		float tmpcnt = 0f;
		float tmpwait = 15f;
		while (4f > tmpcnt && tmpwait > 0f)
		{
			id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOHOMING, this.G_ObjIndex);
			if (id != -1)
			{
				this.G_EFGBulletIDList.Add(id);
				tmpcnt += 1f;
			}
			else
			{
				tmpwait -= Time.fixedDeltaTime;
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		if (tmpwait <= 0f)
		{
			callback(false);
			yield break;
		}
		GameObject _BulletObj = this._getComboPrefab(false);
		if (_BulletObj == null)
		{
			callback(false);
			yield break;
		}
		for (int i = 0; i < this.G_EFGBulletIDList.Count; i++)
		{
			BulletManager.SetComboGameObject(this.G_EFGBulletIDList[i], _BulletObj);
		}
		for (int i = 0; i < this.G_EFGBulletIDList.Count; i++)
		{
			GameObject chkbulletobj = BulletManager.GetBulletObj(this.G_EFGBulletIDList[i]);
			if (chkbulletobj == null)
			{
				callback(false);
				yield break;
			}
			Combo_3501[] efganimes = chkbulletobj.GetComponentsInChildren<Combo_3501>(true);
			efganimes[0].SetupBullet((Combo_3501.ANMTYPE)(0 + i));
			BulletManager.StopBullet(this.G_EFGBulletIDList[i]);
		}
		callback(true);
		yield break;
	}

	private IEnumerator _EFG_ShotAnimation()
	{
		// Targets are used index by index with the bullet list, so GetDoubleHomngTarget must
		// return at least as many entries as there are bullets; a value of -1 leaves the aim point
		// at zero.
		this.G_EFGTargetIDList = SeqBattle.GetDoubleHomngTarget(4);
		for (int i = 0; i < this.G_EFGBulletIDList.Count; i++)
		{
			Vector2 tgtpos = Vector2.zero;
			if (this.G_EFGTargetIDList[i] != -1)
			{
				tgtpos = (Vector2)SeqBattle.GetChrStatus(this.G_EFGTargetIDList[i]).nowpos;
			}
			Vector2 shotpos = (Vector2)SeqBattle.GetChrStatus(this.G_ObjIndex).nowpos;
			// The rotation passed to SetAnimeHorming fans out 22.5 degrees apart: 135, 112.5, 90
			// and 67.5 for bullets 0 to 3.
			float tmprot = 135f - 22.5f * (float)i;
			BulletManager.Instance.SetBulletActive(this.G_EFGBulletIDList[i]);
			BulletManager.SetBulletPos(this.G_EFGBulletIDList[i], shotpos);
			BulletManager.SetAnimeHorming(this.G_EFGBulletIDList[i], tgtpos, tmprot);
			yield return this.WaitForFixedSeconds(0.05f);
		}
		yield break;
	}

	/// <summary>
	/// Steers and hit-checks the four homing bullets every fixed step until all four report that
	/// their animation has ended. Bullets without a target are marked lost first. A bullet whose
	/// target is no longer valid takes a new one from _EFG_GetNewTarget, or is marked lost when
	/// none is returned. The damage rate is read once, before the loop.
	/// </summary>
	private IEnumerator _EFG_ShotAtack()
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.G_EFGTargetIDList[i] == -1)
			{
				BulletManager.SetHormingLost(this.G_EFGBulletIDList[i]);
			}
		}
		float dmgrate = RingCashManager.GetCharaComboAtackRate(this.G_ObjIndex, SeqBattle.GetChrStatus(this.G_ObjIndex).isBreakOn);
		for (;;)
		{
			// _execF stays false only when every bullet's animation has ended, which ends the
			// loop.
			bool _execF = false;
			for (int i = 0; i < 4; i++)
			{
				int bulletid = this.G_EFGBulletIDList[i];
				int targetid = this.G_EFGTargetIDList[i];
				if (!BulletManager.ChkAnmEnd(bulletid))
				{
					if (targetid == -1)
					{
						_execF = true;
					}
					else
					{
						if (!SeqBattle.isTargetChr(targetid))
						{
							int newtargetid = this._EFG_GetNewTarget();
							this.G_EFGTargetIDList[i] = newtargetid;
							if (newtargetid == -1)
							{
								BulletManager.SetHormingLost(bulletid);
								_execF = true;
								continue;
							}
						}
						BulletManager.SetHormingPos(bulletid, (Vector2)SeqBattle.GetChrStatus(this.G_EFGTargetIDList[i]).nowpos);
						// Hits are tested only while the bullet is in the NEWHOMING_SERCH state,
						// with a radius of 32; a hit stops that bullet while the others keep
						// flying.
						if (BulletManager.GetAnmStatus(bulletid) == Bullet.BULLETANM.NEWHOMING_SERCH && SeqBattle.CheckComboBulletHit(this.G_ObjIndex, bulletid, 32f, dmgrate))
						{
							BulletManager.StopBullet(bulletid);
						}
						_execF = true;
					}
				}
			}
			if (!_execF)
			{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}
}
