/*
 * Resolves hits from combo attacks and starts combo animations for player and enemy characters.
 * Start methods record the combo's use, or set a status flag for enemies, and then tell the
 * character's ball object to begin the combo. Hit checks run through the 20 character slots and
 * use HitManager records so each receiver is hit once per contact. Each hit gets combo damage,
 * runs it through a COMBO_ update step, shows the damage number, plays a hit effect and sound, and
 * knocks the receiver back. Per-combo data such as hit counts, boss KO type, hit size and aura
 * type comes from ComboClasses.GetComboSetting, looked up by combo type.
 */
using Beltelio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	public void _OverheadKick_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		// Non-target receivers are skipped before any damage, effect or sound.
		if (!rcvStatus.isTargetChr())
		{
			return;
		}

		var killerActive = false;
		// killerActive is filled in by the damage call and then decides whether the hit effect
		// takes the weak-point path.
		var dmg = GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref killerActive, false);
		SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, killerActive, rcvStatus);

		// The receiver is always knocked back once here; the counter check at the end can add a
		// second knockback.
		rcvStatus.chrBall.SetKnockBack();
		// The sign is +1 when the attacker stands at or to the right of the receiver. For example,
		// attacker x=2 and receiver x=1 gives +1, so the head angle waves toward +60 degrees.
		var horizontalModifier = atkStatus.nowpos2.x >= rcvStatus.nowpos2.x ? 1 : -1;

		StartCoroutine(
				NORVIRIX.Fade.FloatFade(_t =>
					{
						// Runs for 0.3 seconds. The fade supplies progress _t, and LerpWave turns
						// it into a 0-to-±60 angle using the QuadOutInWave easing.
						float val = NikuEase.LerpWave (0f, 60f * horizontalModifier, _t,
										NikuEase.EASINGWAVE.QuadOutInWave, 1, 0);
						rcvStatus.chrBall.SetHeadOnlyAngle (val);
					}, 0.3f));
		Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_20, 1f );
		HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
		// The last argument here is -1, while the elbow barrage passes 1.
		shielded_int _dmg = COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, (shielded_int)dmg, -1);
		SetHitDmagePos (rcvStatus.chrid, atkStatus.chrid, (int)_dmg, true);

		// A second knockback is applied only when ChkCounterExec reports true for the receiver.
		if (ChkCounterExec(rcvStatus.getChrid()))
		{
			rcvStatus.chrBall.SetKnockBack();
		}
	}

	/// <summary>
	/// Public entry point that only forwards to the private implementation.
	/// </summary>
	public bool ComboKajibaElbowBarrageStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboKajibaElbowBarrageStart (_myid, _combo_type);
	}

	/// <summary>
	/// Player-side start: records the combo type as used, increments the used count, then starts
	/// the elbow barrage on the ball object. It always returns true.
	/// </summary>
	private bool _ComboKajibaElbowBarrageStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount ();
		G_ChrBall[_myid].SetCombo_KajibaElbowBarrage ();

		return true;
	}

	public void EnemyComboKajibaElbowBarrageStart(int tmpmyid)
	{
		_EnemyComboKajibaElbowBarrageStart (tmpmyid);
	}

	/// <summary>
	/// Enemy-side start: sets bit 23 of the status flags instead of recording combo usage, puts the
	/// character in the WAIT pattern, then starts the same ball animation.
	/// </summary>
	private void _EnemyComboKajibaElbowBarrageStart(int tmpmyid)
	{
		// The shift happens on an int and the result is then cast to ulong, giving 0x800000.
		G_Ring.ChrList[tmpmyid].setStatusFlag((ulong)(0x1 << 23));
		G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[tmpmyid].SetCombo_KajibaElbowBarrage ();
	}

	/// <summary>
	/// Same flow as the overhead kick hit, minus the head-angle animation and with the opposite
	/// counter condition.
	/// </summary>
	public void _KajibaElbowBarrage_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		if (!rcvStatus.isTargetChr()) {
			return;
		}

		bool killerActive = false;
		var dmg = GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref killerActive, false);
		SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, killerActive, rcvStatus);
		rcvStatus.chrBall.SetKnockBack ();
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
		HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
		// Here the second knockback happens when ChkCounterExec is false, the reverse of the
		// overhead kick.
		if (!ChkCounterExec (rcvStatus.getChrid ())) {
			rcvStatus.chrBall.SetKnockBack ();
		}

		shielded_int _dmg = COMBO_UpdateDamageWithAddStatus (rcvStatus.chrid, atkStatus.chrid, (shielded_int)dmg, 1);
		SetHitDmagePos (rcvStatus.chrid, atkStatus.chrid, (int)_dmg, true);
	}

	public bool ComboHornHellStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboHornHellStart (_myid, _combo_type);
	}

	/// <summary>
	/// Same pattern as the elbow barrage start: record use, count it, start the ball animation,
	/// return true.
	/// </summary>
	private bool _ComboHornHellStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount ();
		G_ChrBall[_myid].SetCombo_HornHell ();

		return true;
	}

	public void EnemyComboHornHellStart(int tmpmyid)
	{
		_EnemyComboHornHellStart (tmpmyid);
	}

	/// <summary>
	/// Enemies only get status bit 23 and the animation. There is no pattern change here, unlike
	/// the elbow barrage.
	/// </summary>
	private void _EnemyComboHornHellStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag((ulong)(0x1 << 23));
		G_ChrBall[tmpmyid].SetCombo_HornHell ();
	}

	/// <summary>
	/// Checks the tornado bullet against the receivers in slot order and damages at most one per
	/// call, because the loop breaks after the first hit.
	/// </summary>
	public void ComboHornHellTornadeHitCheck(int _char_id, int _bullet_id, float _hit_width, float _bullet_rot)
	{
		bool killer_active = false;
		int hit_num = 0;
		int dmg = 0;
		Vector2 laser_vect;
		for (int i = 0; i < 20; i++)
		{
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if (!rcvStatus.isTargetChr()) {
				continue;
			}
			if ( rcvStatus.isInCounterExe) {
				continue;
			}
			// The bullet checks sit inside the loop, so an invalid or inactive bullet makes every
			// slot continue and nothing is hit.
			if (_bullet_id == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bullet_id) == false) {
				continue;
			}
			Vector2 bulletVect = BulletManager.GetBulletPos (_bullet_id);
			// The hit key is 20 plus the bullet id. TORNADE equals WEA_01, so tornado bullets
			// share one key range with the other bullet checks.
			hit_num = (int)ENEMY_ARM_HIT_TYPE.TORNADE + _bullet_id;
			float vectMag = (rcvStatus.nowpos2 - bulletVect).magnitude;
			// The hit radius is receiver size plus bullet width. For example, sizeH 0.5 and width
			// 0.3 give 0.8, so a distance of 0.7 hits. Leaving the radius clears the record, which
			// allows a new hit on the next contact.
			if (vectMag > rcvStatus.sizeH + _hit_width)
			{
				HitManager.clrHit(hit_num, i);
				continue;
			}
			// A receiver already recorded for this bullet is not hit again while it stays inside
			// the radius.
			if (HitManager.chkHit(hit_num, i) == true) {
				continue;
			}
			dmg = (int)GetComboBulletDmage( _char_id, i, bulletVect, ref killer_active );
			Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1f );
			// The effect is placed at the midpoint between the receiver and the bullet, rotated by
			// the bullet's angle.
			laser_vect = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletVect);
			SetComboHitSelectEffect(_char_id, i, laser_vect, HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, killer_active, rcvStatus, _bullet_rot);
			// Pauses the bullet for 0.2 seconds on contact.
			BulletManager.SetBulletHitStop(_bullet_id, 0.2f);
			HitManager.setHit(hit_num, i, bulletVect);
			dmg = (int)COMBO_UpdateDamageWithAddStatus(i, _char_id, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _char_id, dmg, true);
			G_ChrBall[i].SetKnockBack();

			break;
		}
	}

	/// <summary>
	/// Maps the character's nowpos to a quadrant index 0 to 3 by the signs of x and y. The y=0
	/// boundary lands differently per side: (-1,0) gives 1, while (1,0) gives 3.
	/// </summary>
	private static int _getLariatPostId(int _myid)
	{
		float nowPosX = SeqBattle.GetChrStatus(_myid).nowpos.x;
		float nowPosY = SeqBattle.GetChrStatus(_myid).nowpos.y;

		if (0.0f > nowPosX) {
			if (0.0f > nowPosY) {	// 0,  0
				return 0;
			}
			else {					// 0,  1
				return 1;
			}
		}
		else {
			if (0.0f < nowPosY) {	// 1,  1
				return 2;
			}
			else {					// 1,  0
				return 3;
			}
		}
	}

	private bool isComboStartBranch(int _myid, int _hitid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting(_combo_type).isComboStart (_myid, _hitid);
	}

	/// <summary>
	/// Any result of isEnemyComboStart is discarded; the call is made only for its effect.
	/// </summary>
	private void isEnemyComboStartBranch(int _enemyId, Niku.Models.Data.ComboData.Type _combo_type)
	{
		ComboClasses.GetComboSetting(_combo_type).isEnemyComboStart (_enemyId);
	}

	/// <summary>
	/// Sets the attack pattern and turns the character to -90 degrees, but only for combo types
	/// whose setting enables the attack pose.
	/// </summary>
	private void _ComboAttackPose(Niku.Models.Data.ComboData.Type _combo_type, int _myid)
	{
		if (ComboClasses.GetComboSetting (_combo_type).isAttackPose) {
			SetCharaPat (_myid, NIKU_ENUMS.DISPPAT.ATACK);
			SetCharaDir (_myid, -90.0);
		}
	}

	/// <summary>
	/// The combo type is written back through ref on every call, chosen by the character's break
	/// state. The pose and the reset of the attacker's hit records happen only when the start check
	/// passes.
	/// </summary>
	private bool _CheckComboStart(int _myid, int _hitid, ref Niku.Models.Data.ComboData.Type _combo_type)
	{
		_combo_type = StageDataManager.Instance.GetCharaComboDataType(_myid, G_Ring.ChrList[_myid].isBreakOn);

		bool check_pass = isComboStartBranch(_myid, _hitid, _combo_type);
		if (check_pass) {
			_ComboAttackPose (_combo_type, _myid);
			HitManager.resetHit (_myid);
		}

		return check_pass;
	}

	/// <summary>
	/// These lookups return the combo setting's value for the given type unchanged.
	/// </summary>
	private NIKU_ENUMS.BOSS_KO_TYPE _GetComboBossKoType(Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting (_combo_type).GetBossKoType;
	}

	private bool _isHitWeakComboType(Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting (_combo_type).isBossWeakHit;
	}

	private shielded_int _GetComboHitNum(Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting (_combo_type).GetComboHitNum;
	}

	private shielded_int _GetDerivedComboHitNum(Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting (_combo_type).GetComboDerivedHitNum;
	}

	public float GetComboHitSize(Niku.Models.Data.ComboData.Type _combo_type, int _combolevel)
	{
		return ComboClasses.GetComboSetting (_combo_type).GetComboHitLen (_combolevel);
	}

	public ComboSetting.BackAuraEffectType GetBackAuraEffectType(Niku.Models.Data.ComboData.Type _combo_type)
	{
		return ComboClasses.GetComboSetting (_combo_type).GetBackAuraEffectType;
	}

	public bool ComboMadPhoenixWaveStart(int _myId, Niku.Models.Data.ComboData.Type _comboType) {
		return _ComboMadPhoenixWaveStart (_myId, _comboType);
	}

	private bool _ComboMadPhoenixWaveStart(int _myId, Niku.Models.Data.ComboData.Type _comboType) {
		G_Ring.ChrList[_myId].setComboDataUse (_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount ();
		G_ChrBall[_myId].SetCombo_MadPhoenixWave ();

		return true;
	}

	public void EnemyComboMadPhoenixWaveStart(int _myId) {
		_EnemyComboMadPhoenixWaveStart (_myId);
	}

	private void _EnemyComboMadPhoenixWaveStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag((ulong)(0x1 << 23));
		G_ChrBall[_myId].SetCombo_MadPhoenixWave ();
	}

	/// <summary>
	/// Uses the attacker's own position rather than a bullet, comparing distance to receiver size
	/// plus _hitlen in double precision. This method does not consult HitManager.chkHit before
	/// applying damage.
	/// </summary>
	public bool _MadPhoenixWave_HitCheck(int _atkId, int _rcvId, float _hitlen) {
		ChrStatus atkStatus = G_Ring.ChrList [_atkId];
		ChrStatus rcvStatus = G_Ring.ChrList [_rcvId];

		if (!rcvStatus.isTargetChr ()) {
			return false;
		}
		if (rcvStatus.isInCounterExe) {
			return false;
		}

		double length = NikuMath.GetPoint2Dist (atkStatus.nowpos2, rcvStatus.nowpos2);

		if (length <= (double)rcvStatus.sizeH + (double)_hitlen) {
			bool killerActive = false;
			// true is passed as the last argument here, unlike the other combo hits in this file.
			var dmg = GetComboDmage (_atkId, _rcvId, ref killerActive, true);

			// The hit is recorded under the attacker id, not a bullet key.
			HitManager.setHit (_atkId, _rcvId, rcvStatus.nowpos2);
			// Sets bit 19 on the attacker's status flags on every successful hit.
			atkStatus.setStatusFlag ((ulong)(0x1 << 19));
			shielded_int _dmg = COMBO_UpdateDamageWithAddStatus (_rcvId, _atkId, (shielded_int)dmg, -1);
			SetHitDmagePos (_rcvId, _atkId, (int)_dmg, true);
			// The effect uses rcvStatus.nowpos and the attacker's status. On the weak-hit path the
			// effect angle therefore follows the attacker's move direction.
			SetComboHitEffect (_atkId, _rcvId, rcvStatus.nowpos, killerActive, atkStatus);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Computes one receiver's combo damage, scaling it by the attacker's weak-hit rate when the
	/// weak point is hit. _weakHitChrIdSet is owned by the caller and shared across calls, so it
	/// tracks which receivers have already had a weak hit.
	/// </summary>
	private int GetComboWeakHitDamageForOneHitWeakPoint(
		ChrStatus _atkStatus,
		int _rcvId,
		HashSet<int> _weakHitChrIdSet,
		Vector2 _checkPos,
		ref bool _isHitWeak
	)
	{
		var atk_id	 = _atkStatus.chrid;
		var isBreak	 = _atkStatus.isBreakOn;
		int dmg		 = GetComboAtkDamage(atk_id, isBreak);
		Niku.Models.Data.ComboData.Type combo_type = RingCashManager.GetCharaComboType(atk_id, isBreak);
		int len		 = _getComboLen( atk_id, _rcvId, combo_type, false );
		// chkds is true only while this receiver is not yet in the set, so the weak check runs
		// differently after the first weak hit on it.
		bool chkds	 = !_weakHitChrIdSet.Contains(_rcvId);
		if (this._isHitWeakComboType(combo_type)
				&& this._ChkHitWeakProc(_rcvId, _checkPos, len, false, chkds)) {
			// _isHitWeak is only ever set to true here and never reset, so the caller must
			// initialise it.
			_isHitWeak = true;
			_weakHitChrIdSet.Add(_rcvId);
			dmg = (int)NikuMath.MulIntFloat(dmg, GetWeakHitDamageRate(atk_id));
		}
		// In debug builds, adds the computed damage, converted by _getAttackDamage using both
		// break states, to a running total.
		if (Config.isDebug) {
			debugFriendAttackDamage += (int)this._getAttackDamage (dmg, atk_id, _rcvId, isBreak, G_Ring.ChrList [_rcvId].isBreakOn);
		}
		return dmg;
	}

	/// <summary>
	/// Chooses the hit effect. A weak hit shows the weak-point effect, plus the killer effect if
	/// any killer is active. Otherwise an active killer shows only the killer effect. Otherwise the
	/// attacker's attribute picks an effect. _chrSts is dereferenced on the weak path, so it must
	/// be non-null whenever _tmpweak is true.
	/// </summary>
	public void	SetComboHitEffect( int _atkid, int _recid, Vector2 _pos, bool _tmpweak = false, ChrStatus _chrSts = null )
	{
		var atk_isBreak	 = G_Ring.ChrList[_atkid].isBreakOn;
		var rcv_isBreak	 = G_Ring.ChrList[_recid].isBreakOn;
		var reduction	 = RingCashManager.IsActiveAnyKiller (_atkid, _recid, atk_isBreak, rcv_isBreak);

		// Called on every path before the branch below.
		HitEffectHelper.ShowReductionHitEffectIfNeeded (_atkid, _recid);

		if (_tmpweak) {
			if (reduction) {
				HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
					_pos.x, _pos.y, 0.5f, 0, 0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON);
			}
			// The weak-point effect is rotated 90 degrees less than the move direction of _chrSts.
			var angle = (float)(_chrSts.getMoveDir () - 90);
			CallWeakPointHitEffect (_atkid, _recid, _pos.x, _pos.y,
						0.2f, angle, 0, 1, 1);
		}
		else if (reduction) {
			HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
				_pos.x, _pos.y, 0.5f, 0, 0, 1, 1,
				HitEffect.HIT_REGIST_MODE.COMMON);
		}
		else {
            // The break state falls back to false for an out-of-range attacker id when choosing
            // the attribute.
            bool atk_isBreakChecked = G_Ring.ChrList.Count > _atkid && _atkid > -1 ? G_Ring.ChrList[_atkid].isBreakOn : false;
            HeroAttribute atk_attribute = RingCashManager.GetCharaAttribute(_atkid, atk_isBreakChecked);
			// An attribute outside these five cases produces no attribute effect.
			switch (atk_attribute)
			{
			case HeroAttribute.Fire:
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_FIRE,
					_pos.x,
					_pos.y,
					0.2f, 0,
					0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON
				);
				break;
			case HeroAttribute.Water:
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_WATER,
					_pos.x,
					_pos.y,
					0.2f, 0,
					0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON
				);
				break;
			case HeroAttribute.Tree:
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_WOOD,
					_pos.x,
					_pos.y,
					0.2f, 0,
					0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON
				);
				break;
			case HeroAttribute.Light:
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_LIGHT,
					_pos.x,
					_pos.y,
					0.2f, 0,
					0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON
				);
				break;
			case HeroAttribute.Dark:
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_DARK,
					_pos.x,
					_pos.y,
					0.2f, 0,
					0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON
				);
				break;
			}
		}
	}



	/// <summary>
	/// Maps the attacker's attribute to an effect type, defaulting to HITEFFECT_01 for any other
	/// attribute.
	/// </summary>
	private HitEffectManager.HIT_TYPE_STS GetComboHitType(int _atkid, int _recid)
	{
		HitEffectManager.HIT_TYPE_STS hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_01;
        bool atk_isBreak = G_Ring.ChrList.Count > _atkid && _atkid > -1 ? G_Ring.ChrList[_atkid].isBreakOn : false;
        HeroAttribute atk_attribute = RingCashManager.GetCharaAttribute(_atkid, atk_isBreak);

        switch (atk_attribute)
        {
		case HeroAttribute.Fire:
			hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_FIRE;
			break;
		case HeroAttribute.Water:
			hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_WATER;
			break;
		case HeroAttribute.Tree:
			hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_WOOD;
			break;
		case HeroAttribute.Light:
			hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_LIGHT;
			break;
		case HeroAttribute.Dark:
			hit_type_sts = HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_DARK;
			break;
		}

		return hit_type_sts;
	}

	// @param _combo_id 背景オーラが表示されているキャラIDを指定する
	private IEnumerator FriendAttackBackEffectOn( int _combo_id )
	{
		// Ends immediately on a missing array or out-of-range id, so neither SetComboAttackExecute
		// nor SetComboAttackON runs.
		if (G_ChrBall == null || _combo_id < 0 || G_ChrBall.Length <= _combo_id) {
			yield break;
		}
		SetComboAttackExecute( _combo_id );

		if (G_ChrBall[_combo_id]) {
			// Waits one fixed update at a time until the ball or its hit effect tests false, or
			// the effect sets end_flg.
			while (G_ChrBall[_combo_id] &&
			       G_ChrBall[_combo_id].G_FAttackHitEffect &&
			       !G_ChrBall[_combo_id].G_FAttackHitEffect.end_flg) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		// The ball is checked again because it may have gone during the wait. SetComboAttackON
		// still runs either way.
		if (G_ChrBall [_combo_id]) {
			G_ChrBall [_combo_id].BackFireOFF ();
		}
		SetComboAttackON( _combo_id );
	}

	/// <summary>
	/// Same decision as SetComboHitEffect, except the last branch shows the caller's _hitType at
	/// scale 0.5, rotated by _angleZ, instead of an attribute effect.
	/// </summary>
	public void	SetComboHitSelectEffect( int _atkid, int _recid, Vector2 _pos, HitEffectManager.HIT_TYPE_STS _hitType, bool _tmpweak = false, ChrStatus _chrSts = null, float _angleZ = 0f )
	{
		var atk_isBreak	 = G_Ring.ChrList[_atkid].isBreakOn;
		var rcv_isBreak	 = G_Ring.ChrList[_recid].isBreakOn;
		var reduction	 = RingCashManager.IsActiveAnyKiller (_atkid, _recid, atk_isBreak, rcv_isBreak);

		HitEffectHelper.ShowReductionHitEffectIfNeeded (_atkid, _recid);

		if (_tmpweak) {
			if (reduction) {
				HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
					_pos.x, _pos.y, 0.5f, 0, 0, 1, 1,
					HitEffect.HIT_REGIST_MODE.COMMON);
			}
			var angle = (float)(_chrSts.getMoveDir () - 90);
			CallWeakPointHitEffect (_atkid, _recid, _pos.x, _pos.y,
						0.2f, angle, 0, 1, 1);
		}
		else if (reduction) {
			HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
				_pos.x, _pos.y, 0.5f, 0, 0, 1, 1,
				HitEffect.HIT_REGIST_MODE.COMMON);
		}
		else {
			HitEffectManager.Instance.SetHitEffectPos(_hitType,
				_pos.x,
				_pos.y,
				0.5f, _angleZ,
				0, 1, 1,
				HitEffect.HIT_REGIST_MODE.COMMON
			);
		}
	}

	[Obsolete("このメソッドは弱点ヒットを発射キャラ本体の位置を使用して行う、原則、弱点ヒットは玉の位置で行うはずなので、CheckComboNowBulletPosHitを使用してください")]
	private bool ComboBulletHitCheck( int _char_id, int _bullet_id, float _hit_len, float _combo_attack_rate )
	{
		int		hit_num		= 0;
		bool	killer_active	= false;
		int		dmg		= 0;
		Vector2	laser_vect;
		bool	first_hit	= false;

		for (int i = 0; i < 20; i++)
		{
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if (!rcvStatus.isTargetChr() ) {
				continue;
			}
			if ( G_Ring.ChrList[i].isInCounterExe) {
				continue;
			}
			// Unlike the tornado check, receivers currently in knockback are skipped.
			if ( G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ) {
				continue;
			}
			if (_bullet_id == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bullet_id) == false) {
				continue;
			}
			Vector2 bulletVect = BulletManager.GetBulletPos (_bullet_id);
			hit_num = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bullet_id;
			// Distance is measured from nowpos here, while the newer checks use nowpos2.
			float xx = rcvStatus.nowpos.x - bulletVect.x;
			float yy = rcvStatus.nowpos.y - bulletVect.y;
			double vect_mag = Math.Sqrt(xx * xx + yy * yy);
			if (vect_mag > (double)rcvStatus.sizeH + _hit_len)
			{
				HitManager.clrHit(hit_num, i);
				continue;
			}
			if (HitManager.chkHit(hit_num, i) == true) {
				continue;
			}
			Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_22, 1f );
			// Damage comes from the attacker through GetComboDmage, not from the bullet position,
			// and is then updated with COMBO_UpdateDmage.
			dmg = (int)GetComboDmage( _char_id, i, ref killer_active );
			first_hit = true;
			laser_vect = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletVect);
			SetComboHitEffect(_char_id, i, laser_vect, killer_active, rcvStatus);
			HitManager.setHit(hit_num, i, bulletVect);
			dmg = (int)COMBO_UpdateDmage(i, _char_id, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _char_id, dmg, true);
			G_ChrBall[i].SetKnockBack();

			break;
		}

		return first_hit;
	}

	/// <summary>
	/// Returns true only if one receiver was hit. Damage is computed at the bullet position, and
	/// the first qualifying slot ends the loop.
	/// </summary>
	public bool ComboNowBulletPosHitCheck( int _charId, int _bulletId, float _hitLen )
	{
		bool	killer_active	= false;
		int		dmg		= 0;
		Vector2	laser_vect;
		bool	first_hit	= false;

		for (int i = 0; i < 20; i++)
		{
			if ( !isTargetChr(i) ) {
				continue;
			}
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if ( rcvStatus.isInCounterExe) {
				continue;
			}
			if ( G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ) {
				continue;
			}
			if (_bulletId == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bulletId) == false) {
				continue;
			}
			Vector2 bulletVect = BulletManager.GetBulletPos (_bulletId);
			int hitkey = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bulletId;
			float vectMag = Vector2.Distance(rcvStatus.nowpos2, bulletVect);
			if (vectMag > rcvStatus.sizeH + _hitLen)
			{
				HitManager.clrHit(hitkey, i);
				continue;
			}
			if (HitManager.chkHit(hitkey, i) == true) {
				continue;
			}
			Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_22, 1f );
			dmg = (int)GetComboBulletDmage( _charId, i, bulletVect, ref killer_active );
			laser_vect = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletVect);
			SetComboHitEffect(_charId, i, laser_vect, killer_active, rcvStatus);
			HitManager.setHit(hitkey, i, bulletVect);
			dmg = (int)COMBO_UpdateDmage(i, _charId, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _charId, dmg, true);
			G_ChrBall[i].SetKnockBack();

			first_hit = true;

			break;
		}

		return first_hit;
	}

	/// <summary>
	/// Same as ComboNowBulletPosHitCheck, but the sound can be chosen and damage goes through
	/// COMBO_UpdateDamageWithAddStatus.
	/// </summary>
	public bool ComboNowBulletPosHitCheckWithAddStatus( int _charId, int _bulletId, float _hitLen,
		SeId _seID = SeId.SE_22)
	{
		bool	killer_active	= false;
		int		dmg		= 0;
		Vector2	laser_vect;
		bool	first_hit	= false;

		for (int i = 0; i < 20; i++)
		{
			if ( !isTargetChr(i) ) {
				continue;
			}
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if ( rcvStatus.isInCounterExe) {
				continue;
			}
			if ( G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ) {
				continue;
			}
			if (_bulletId == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bulletId) == false) {
				continue;
			}
			Vector2 bulletVect = BulletManager.GetBulletPos (_bulletId);
			int hitkey = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bulletId;
			float vectMag = Vector2.Distance(rcvStatus.nowpos2, bulletVect);
			if (vectMag > rcvStatus.sizeH + _hitLen)
			{
				HitManager.clrHit(hitkey, i);
				continue;
			}
			if (HitManager.chkHit(hitkey, i) == true) {
				continue;
			}
			Singleton<SoundManagerUI>.Instance.PlaySE( _seID, 1f );
			dmg = (int)GetComboBulletDmage( _charId, i, bulletVect, ref killer_active );
			laser_vect = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletVect);
			SetComboHitEffect(_charId, i, laser_vect, killer_active, rcvStatus);
			HitManager.setHit(hitkey, i, bulletVect);
			dmg = (int)COMBO_UpdateDamageWithAddStatus(i, _charId, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _charId, dmg, true);
			G_ChrBall[i].SetKnockBack();

			first_hit = true;

			break;
		}

		return first_hit;
	}

	/// <summary>
	/// Tests a single given target instead of looping. Every failed check returns false early with
	/// no side effects, except leaving the radius, which clears that target's hit record.
	/// </summary>
	public bool ComboNowBulletPosTargetHitCheckWithAddStatus(int _atkId, int _targetId,
		int _bulletId, float _hitLen, SeId _seID = SeId.SE_22)
	{
		bool	killer_active	= false;
		int		dmg		= 0;
		Vector2	laser_vect;
		bool	first_hit	= false;

		if ( !isTargetChr(_targetId) ) {
			return first_hit;
		}
		ChrStatus rcvStatus = G_Ring.ChrList[_targetId];
		if ( rcvStatus.isInCounterExe) {
			return first_hit;
		}
		if ( G_ChrBall[_targetId].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ) {
			return first_hit;
		}
		if (_bulletId == -1) {
			return first_hit;
		}
		if (BulletManager.ChkActiveBullet(_bulletId) == false) {
			return first_hit;
		}
		Vector2 bulletVect = BulletManager.GetBulletPos (_bulletId);
		int hitkey = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bulletId;
		float vectMag = Vector2.Distance(rcvStatus.nowpos2, bulletVect);
		if (vectMag > rcvStatus.sizeH + _hitLen)
		{
			HitManager.clrHit(hitkey, _targetId);
			return first_hit;
		}
		if (HitManager.chkHit(hitkey, _targetId) == true) {
			return first_hit;
		}
		Singleton<SoundManagerUI>.Instance.PlaySE( _seID, 1f );
		dmg = (int)GetComboBulletDmage( _atkId, _targetId, bulletVect, ref killer_active );
		laser_vect = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletVect);
		SetComboHitEffect(_atkId, _targetId, laser_vect, killer_active, rcvStatus);
		HitManager.setHit(hitkey, _targetId, bulletVect);
		dmg = (int)COMBO_UpdateDamageWithAddStatus(_targetId, _atkId, (shielded_int)dmg, -1);
		SetHitDmagePos(_targetId, _atkId, dmg, true);
		G_ChrBall[_targetId].SetKnockBack();

		first_hit = true;

		return first_hit;
	}

	// 対象は攻撃側が狙う敵
	// 自チームには当てない、特殊弾
	public void SetComboDamageAll( int _atkid )
	{
		// killer_active is shared across iterations, because each damage call receives the same
		// ref variable.
		int		dmg		= 0;
		bool	killer_active	= false;

		for (int i = 0; i < 20; i++)
		{
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			// Every target not in a counter is damaged. There is no distance check and no check of
			// existing hit records.
			if (!rcvStatus.isTargetChr()) {
				continue;
			}
			if (G_Ring.ChrList[i].isInCounterExe) {
				continue;
			}
			dmg = (int)GetComboDmage(_atkid, i, ref killer_active);
			// The effect is called with its defaults, so no weak-point effect is shown. The killer
			// effect still appears when a killer is active.
			SetComboHitEffect(_atkid, i, G_Ring.ChrList[i].nowpos2);
			HitManager.setHit(_atkid, i, G_Ring.ChrList[i].nowpos2);
			dmg = (int)COMBO_UpdateDmage(i, _atkid, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _atkid, dmg, true);
			G_ChrBall[i].SetKnockBack();
		}
	}

	/// <summary>
	/// Like the other bullet checks, but it also catches a receiver that the bullet passed between
	/// frames. _first_hit is only read here, to mute the sound, and is never set.
	/// </summary>
	public void _BigTuskHitCheck( int _atkid, int _bullet_id, double _ball_width, Vector2 _bulletstpos, ref bool _first_hit )
	{
		int hit_num = 0;
		bool killer_active = false;
		int dmg = 0;
		for (int i = 0; i < 20; i++)
		{
			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if (!rcvStatus.isTargetChr() ) {
				continue;
			}
			if ( G_Ring.ChrList[i].isInCounterExe) {
				continue;
			}
			if (_bullet_id == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bullet_id) == false) {
				continue;
			}
			Vector2 bulletVect = BulletManager.GetBulletPos (_bullet_id);
			hit_num = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bullet_id;
			float xx = rcvStatus.nowpos.x - bulletVect.x;
			float yy = rcvStatus.nowpos.y - bulletVect.y;
			double vect_mag = Math.Sqrt(xx * xx + yy * yy);
			// Outside the radius, the receiver can still be hit if it is nearer the start than the
			// bullet is. The method then takes the point on the start-to-bullet line at the
			// receiver's distance from the start. For example, start (0,0), bullet (10,0) and
			// receiver (5,0.2) give a point near (5,0), about 0.2 away.
			if (vect_mag > rcvStatus.sizeH + _ball_width)
			{
				double dist = NikuMath.GetPoint2Dist(_bulletstpos, rcvStatus.nowpos2);
				double dist2 = NikuMath.GetPoint2Dist(_bulletstpos, bulletVect);
				// A receiver farther from the start than the bullet has not been reached yet and
				// is skipped. This method never clears the hit record for it.
				if( dist < dist2 ) {
					double rad = NikuMath.GetPoint2Ang( _bulletstpos, bulletVect );
					Vector2 vect = NikuMath.GetAng2Vect( dist, rad ) + _bulletstpos;
					xx = rcvStatus.nowpos.x - vect.x;
					yy = rcvStatus.nowpos.y - vect.y;
					vect_mag = Math.Sqrt(xx * xx + yy * yy);
					if( vect_mag > rcvStatus.sizeH + _ball_width ) {
						continue;
					}
				}
				else {
					continue;
				}
			}
			if (HitManager.chkHit(hit_num, i) == true) {
				continue;
			}
			if ( !_first_hit ) {
				Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_33, 1f );
			}
			// The effect is placed at the receiver's position, not at the bullet.
			dmg = (int)GetComboDmage( _atkid, i, ref killer_active );
			SetComboHitEffect(_atkid, i, rcvStatus.nowpos2, killer_active, rcvStatus);
			HitManager.setHit(hit_num, i, bulletVect);
			dmg = (int)COMBO_UpdateDmage(i, _atkid, (shielded_int)dmg, -1);
			SetHitDmagePos(i, _atkid, dmg, true);
			G_ChrBall[i].SetKnockBack();
			break;
		}
	}

	/// <summary>
	/// Same swept check as _BigTuskHitCheck, but it also skips receivers in knockback and computes
	/// damage at the projected point. It returns true only when a hit happens while _firstHit is
	/// false, which is also the only case that plays the sound.
	/// </summary>
	public bool ComboPiercingHit(int _atkId, int _bulletId, double _width, Vector2 _bulletStartPos, bool _firstHit)
	{
		bool is_hit = false;

		for (int i = 0; i < 20; i++)
		{
			if (!isTargetChr(i)) {
				continue;
			}

			ChrStatus rcvStatus = G_Ring.ChrList[i];
			if (rcvStatus.isInCounterExe) {
				continue;
			}
			if (G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ) {
				continue;
			}
			if (_bulletId == -1) {
				continue;
			}
			if (BulletManager.ChkActiveBullet(_bulletId) == false) {
				continue;
			}

			Vector2 bulletVect = BulletManager.GetBulletPos(_bulletId);
			int hitKey = (int)ENEMY_ARM_HIT_TYPE.WEA_01 + _bulletId;
			Vector2 rcvPos = rcvStatus.nowpos2;
			Vector2 hitPos = bulletVect;
			float vectMag = Vector2.Distance(rcvPos, bulletVect);

			if (vectMag > rcvStatus.sizeH + _width)
			{
				double dist = NikuMath.GetPoint2Dist(_bulletStartPos, rcvStatus.nowpos2);
				double dist2 = NikuMath.GetPoint2Dist(_bulletStartPos, bulletVect);

				// Receivers at or beyond the bullet's distance from the start have not been passed
				// yet.
				if (dist >= dist2) {
					continue;
				}

				double rad = NikuMath.GetPoint2Ang(_bulletStartPos, bulletVect);
				// hitPos stays at the bullet position on a direct hit and moves to the projected
				// point on a swept hit. Either way it feeds the damage calculation below.
				hitPos = NikuMath.GetAng2Vect(dist, rad) + _bulletStartPos;
				vectMag = Vector2.Distance(rcvPos , hitPos);

				if (vectMag > rcvStatus.sizeH + _width) {
					continue;
				}
			}
			if (HitManager.chkHit(hitKey, i) == true) {
				continue;
			}
			if (!_firstHit) {
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
				is_hit = true;
			}

			bool killerActive = false;
			int Dmg = (int)GetComboBulletDmage(_atkId, i, hitPos, ref killerActive);

			SetComboHitEffect(_atkId, i, rcvPos, killerActive, rcvStatus);
			HitManager.setHit(hitKey, i, bulletVect);
			Dmg = (int)COMBO_UpdateDmage(i, _atkId, (shielded_int)Dmg, -1);
			SetHitDmagePos(i, _atkId, Dmg, true);
			G_ChrBall[i].SetKnockBack();
			break;
		}
		return is_hit;
	}

	// 弾ごとのヒット記録の番号の基点 (HitManager の 20 番以降が弾 ID ごとの枠)
	public enum ENEMY_ARM_HIT_TYPE { WEA_01 = 20, TORNADE = WEA_01 }
}
