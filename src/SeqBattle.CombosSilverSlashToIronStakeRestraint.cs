/*
 * Runs the battle side of a group of combo attacks. For each combo, a player start records the
 * combo use on the caster's ChrStatus, raises its used count and tells the caster's ChrBall to
 * begin the move. An enemy start sets a status flag and begins the same ChrBall move without
 * recording usage. The hit methods here screen out non-targets and characters running a counter,
 * take damage from GetComboDmage or a bullet variant, and show the hit effect. They then pass the
 * figure through COMBO_UpdateDamageWithAddStatus, display that result with SetHitDmagePos and
 * knock the target back. Bullet combos record hits in HitManager under 20 plus a bullet id, and
 * skip characters already recorded under that key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Niku;
using Niku.Models.Data;
using UnityEngine;

public partial class SeqBattle : UIBase {
	/// <summary>
	/// Enemy start for SilverSlash: sets status bit 0x800000 on the caster instead of calling
	/// setComboDataUse, so an enemy's use is neither recorded nor counted.
	/// </summary>
	private void _EnemyComboSilverSlashStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_ChrBall[tmpmyid].SetCombo_SilverSlash();
	}
	
	/// <summary>
	/// Single-target SilverSlash hit. An id of -1 means nothing was struck and returns at once; any
	/// other id must index G_Ring.ChrList.
	/// </summary>
	public void _SilverSlashMainHitCheck(int _atkid, int _hitid)
	{
		if (_hitid == -1) {
			return;
		}
		ChrStatus rcvStatus = this.G_Ring.ChrList[_hitid];
		if (!rcvStatus.isTargetChr()) {
			return;
		}
		if (rcvStatus.isInCounterExe) {
			return;
		}
		bool isWeakPointHit = false;
		// isWeakPointHit starts false and is filled in by the damage call, so it must run before
		// SetComboHitEffect reads the flag.
		int dmg = (int)this.GetComboDmage(_atkid, _hitid, ref isWeakPointHit, false);
		this.SetComboHitEffect(_atkid, _hitid, rcvStatus.nowpos2, isWeakPointHit, rcvStatus);
		rcvStatus.setStatusFlag(0x80000ul);
		// The raw damage is passed through COMBO_UpdateDamageWithAddStatus, and only the returned
		// value is shown and applied by SetHitDmagePos; reordering these calls would display the
		// unadjusted number.
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg, -1);
		this.SetHitDmagePos(_hitid, _atkid, dmg, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
	}

	/// <summary>
	/// Area version of the SilverSlash hit: every id in the list is processed independently, and a
	/// skipped character does not stop the rest. An empty list does nothing.
	/// </summary>
	public void _SilverSlashAreaHitCheck(int _atkid, List<int> _hitIDList, Vector2 _centerPos, int _hitLength)
	{
		foreach (int i in _hitIDList) {
			ChrStatus rcvStatus = this.G_Ring.ChrList[i];
			if (!rcvStatus.isTargetChr()) {
				continue;
			}
			if (rcvStatus.isInCounterExe) {
				continue;
			}
			bool isWeakPointHit = false;
			// Damage here depends on where the character sits relative to _centerPos and on
			// _hitLength, unlike the single-target path, which uses GetComboDmage.
			int dmg = (int)this.GetComboBulletSizeDmage(_atkid, i, _centerPos, _hitLength, ref isWeakPointHit, false);
			this.SetComboHitEffect(_atkid, i, rcvStatus.nowpos2, isWeakPointHit, rcvStatus);
			rcvStatus.setStatusFlag(0x80000ul);
			dmg = (int)this.COMBO_UpdateDamageWithAddStatus(i, _atkid, dmg, -1);
			this.SetHitDmagePos(i, _atkid, dmg, true, false, true);
			rcvStatus.chrBall.SetKnockBack();
		}
	}

	/// <summary>
	/// Player start for LongHornSword. Every start of this kind shown here reports true, so callers
	/// cannot tell success from the return value.
	/// </summary>
	public bool ComboLongHornSwordStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboIronLongHornSwordStart(_myid, _combo_type);
	}

	private bool _ComboIronLongHornSwordStart(int _myid, ComboData.Type _combo_type)
	{
		// setComboDataUse and IncrementComboUsedCount run before the ChrBall move is set, so the
		// usage is on record by the time the move begins.
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_LongHornSword();
		return true;
	}

	public void EnemyComboLongHornSwordStart(int _myId)
	{
		this._EnemyComboLongHornSwordStart(_myId);
	}

	private void _EnemyComboLongHornSwordStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_LongHornSword();
	}

	/// <summary>
	/// LongHornSword hit. atkStatus is fetched but not read; both ids must be valid indices,
	/// because the list is indexed before the target check.
	/// </summary>
	public void _LongHornSwordHitCheck(int _atkid, int _hitid)
	{
		ChrStatus atkStatus = this.G_Ring.ChrList[_atkid];
		ChrStatus rcvStatus = this.G_Ring.ChrList[_hitid];
		// Uses the class-level isTargetChr(id) overload rather than the ChrStatus method, so the
		// screening comes from that overload.
		if (!isTargetChr(_hitid)) {
			return;
		}
		if (rcvStatus.isInCounterExe) {
			return;
		}
		var isWeakPointHit = false;
		int dmg = (int)this.GetComboDmage(_atkid, _hitid, ref isWeakPointHit, true);
		this.SetComboHitSelectEffect(_atkid, _hitid, rcvStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isWeakPointHit, rcvStatus, 0f);
		// Records this attacker and target pair in HitManager at the target's position, alongside
		// the visual hit effect.
		HitManager.setHit(_atkid, _hitid, rcvStatus.nowpos2);
		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
		rcvStatus.setStatusFlag(0x80000ul);
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg, -1);
		this.SetHitDmagePos(_hitid, _atkid, dmg, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
	}

	public bool ComboShuttlecockExplosionStart(int _myId, ComboData.Type _comboType)
	{
		return this._ComboShuttlecockExplosionStart(_myId, _comboType);
	}

	private bool _ComboShuttlecockExplosionStart(int _myId, ComboData.Type _comboType)
	{
		this.G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		this.G_Ring.ChrList[_myId].IncrementComboUsedCount();
		this.G_ChrBall[_myId].SetCombo_ShuttlecockExplosion();
		return true;
	}

	public void EnemyComboShuttlecockExplosionStart(int _myId)
	{
		this._EnemyComboShuttlecockExplosionStart(_myId);
	}

	private void _EnemyComboShuttlecockExplosionStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_ShuttlecockExplosion();
	}

	public bool ComboFuryFightStart(int _myId, ComboData.Type _comboType)
	{
		return this._ComboFuryFightStart(_myId, _comboType);
	}

	private bool _ComboFuryFightStart(int _myId, ComboData.Type _comboType)
	{
		this.G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		this.G_Ring.ChrList[_myId].IncrementComboUsedCount();
		this.G_ChrBall[_myId].SetCombo_FuryFight();
		return true;
	}

	public void EnemyComboFuryFightStart(int _myId)
	{
		this._EnemyComboFuryFightStart(_myId);
	}

	private void _EnemyComboFuryFightStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_FuryFight();
	}

	/// <summary>
	/// FuryFight hit. It is the only hit check here that validates both ids with IsValidIndex, and
	/// it reports false when no damage is dealt and true once the hit is applied.
	/// </summary>
	public bool _FuryFight_AttackHitCheck(int _atkid, int _hitid)
	{
		if (!this.G_Ring.ChrList.IsValidIndex(_atkid) || !this.G_Ring.ChrList.IsValidIndex(_hitid)) {
			return false;
		}
		ChrStatus atkStatus = this.G_Ring.ChrList[_atkid];
		ChrStatus rcvStatus = this.G_Ring.ChrList[_hitid];
		if (!rcvStatus.isTargetChr()) {
			return false;
		}
		if (rcvStatus.isInCounterExe) {
			return false;
		}
		var isWeakPointHit = false;
		int dmg = (int)this.GetComboDmage(_atkid, _hitid, ref isWeakPointHit, true);
		// The HitManager record uses nowpos rather than the nowpos2 used by most other hits here.
		HitManager.setHit(_atkid, _hitid, rcvStatus.nowpos);
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
		// The 0x80000 status bit is set on the attacker here, not on the receiver.
		atkStatus.setStatusFlag(0x80000ul);
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg, -1);
		this.SetHitDmagePos(_hitid, _atkid, dmg, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
		return true;
	}

	public bool ComboSkullCrushStart(int _myId, ComboData.Type _comboType)
	{
		return this.SkullCrushStart(_myId, _comboType);
	}

	/// <summary>
	/// Refuses to start when _ChkAllKill(1) is true. In that case it returns false and neither
	/// records the combo use nor starts the ChrBall move.
	/// </summary>
	private bool SkullCrushStart(int _myId, ComboData.Type _comboType)
	{
		if (this._ChkAllKill(1)) {
			return false;
		}
		this.G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		this.G_Ring.ChrList[_myId].IncrementComboUsedCount();
		this.G_ChrBall[_myId].SetComboSkullCrush();
		return true;
	}

	/// <summary>
	/// Coroutine for the SkullCrush impact. It waits one fixed step, then waits while the target is
	/// still alive and running a counter, and applies the hit afterwards.
	/// </summary>
	public IEnumerator SkullCrushHit(int _atkid, int _hitid)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ChrStatus attackerStatus = this.G_Ring.ChrList[_atkid];
		ChrStatus checkStatus = this.G_Ring.ChrList[_hitid];
		if (!checkStatus.isTargetChr()) {
			yield break;
		}
		// The wait cap takes the value of PB_1ST_JUMP_HEIGHT, treated as seconds and consumed by
		// fixedDeltaTime each step; if the cap runs out while the counter is still running, the
		// hit still lands.
		float maxWait = PB_1ST_JUMP_HEIGHT;
		// The decrement sits last in the condition, so the cap only shrinks on steps where the
		// target is alive and countering. For example, a cap of 0.1 with a 0.02 fixed step allows
		// at most 4 further waits.
		while (checkStatus.isEnemyAlive && checkStatus.isInCounterExe && (maxWait -= Time.fixedDeltaTime) > 0) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// A target that died during the wait takes no damage, effect or knockback.
		if (!checkStatus.isEnemyAlive) {
			yield break;
		}
		bool isHitWeakPoint = false;
		int damage = (int)this.GetComboDmage(_atkid, _hitid, ref isHitWeakPoint, true);
		this.SetComboHitEffect(_atkid, _hitid, checkStatus.nowpos2, isHitWeakPoint, checkStatus);
		attackerStatus.setStatusFlag(0x80000ul);
		this.SetComboHitEffect(_atkid, _hitid, checkStatus.nowpos2, isHitWeakPoint, checkStatus);
		damage = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, damage, -1);
		this.SetHitDmagePos(_hitid, _atkid, damage, true, false, true);
		// Knockback goes through G_ChrBall by id rather than through the ChrStatus's chrBall
		// reference, which the other hits use.
		this.G_ChrBall[_hitid].SetKnockBack();
	}

	public bool ComboSwallowtailLakeStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboSwallowtailLakeStart(_myid, _combo_type);
	}

	private bool _ComboSwallowtailLakeStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_SwallowtailLake();
		return true;
	}

	public void EnemyComboSwallowtailLakeStart(int _myId)
	{
		this._EnemyComboSwallowtailLakeStart(_myId);
	}

	private void _EnemyComboSwallowtailLakeStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_SwallowtailLake();
	}

	/// <summary>
	/// SwallowtailLake hit: follows the same steps as the LongHornSword hit, with its own sound.
	/// </summary>
	public void _SwallowtailLakeHitCheck(int _atkid, int _hitid)
	{
		ChrStatus atkStatus = this.G_Ring.ChrList[_atkid];
		ChrStatus rcvStatus = this.G_Ring.ChrList[_hitid];
		if (!isTargetChr(_hitid)) {
			return;
		}
		if (rcvStatus.isInCounterExe) {
			return;
		}
		var isWeakPointHit = false;
		int dmg = (int)this.GetComboDmage(_atkid, _hitid, ref isWeakPointHit, true);
		this.SetComboHitSelectEffect(_atkid, _hitid, rcvStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isWeakPointHit, rcvStatus, 0f);
		HitManager.setHit(_atkid, _hitid, rcvStatus.nowpos2);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
		rcvStatus.setStatusFlag(0x80000ul);
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg, -1);
		this.SetHitDmagePos(_hitid, _atkid, dmg, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
	}

	public bool ComboDeathShootingArrowStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboDeathShootingArrowStart(_myid, _combo_type);
	}

	private bool _ComboDeathShootingArrowStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_DeathShootingArrow();
		return true;
	}

	public void EnemyComboDeathShootingArrowStart(int tmpmyid)
	{
		this._EnemyComboDeathShootingArrowStart(tmpmyid);
	}

	private void _EnemyComboDeathShootingArrowStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_ChrBall[tmpmyid].SetCombo_DeathShootingArrow();
	}

	/// <summary>
	/// Checks one DeathShootingArrow bullet against character slots 0 to 19 and damages at most one
	/// character per call, because the loop breaks after the first hit.
	/// </summary>
	public void DeathShootingArrowUpdateDamage(int _atkId, int _bulletId, float _width, Vector2 _bulletStPos, Vector2 _bulletEDPos)
	{
		for (int i = 0; i < 20; i++) {
			if (!isTargetChr(i)) {
				continue;
			}
			ChrStatus rcvStatus = this.G_Ring.ChrList[i];
			if (rcvStatus.isInCounterExe) {
				continue;
			}
			// Characters already in knockback are skipped, and a hit below starts a knockback, so
			// the same character is not struck again while it is recoiling.
			if (this.G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK) {
				continue;
			}
			// The bullet checks sit inside the loop, so an id of -1 or an inactive bullet makes
			// every slot skip and the call does nothing.
			if (_bulletId == -1) {
				continue;
			}
			if (!BulletManager.ChkActiveBullet(_bulletId)) {
				continue;
			}
			Vector2 bulletPos = BulletManager.GetBulletPos(_bulletId);
			// Hits are keyed by 20 plus the bullet id, which keeps them apart from the 0 to 19
			// character slots used as attacker keys; bullet 3, for example, records under 23.
			int hitId = 20 + _bulletId;
			if (HitManager.chkHit(hitId, i)) {
				continue;
			}
			Vector2 rcvPos = rcvStatus.nowpos2;
			Vector2 hitPos = bulletPos;
			float dist = Vector2.Distance(rcvPos, bulletPos);
			double bulletAngle = NikuMath.GetPoint2Ang(_bulletStPos, bulletPos);
			// If the bullet head is out of reach, the bullet may have passed the character between
			// frames. The check projects the character's distance from the start onto the bullet's
			// heading and tests that point instead.
			if (dist > rcvStatus.sizeH + _width) {
				double rcvDist = NikuMath.GetPoint2Dist(_bulletStPos, rcvStatus.nowpos2);
				double bulletDist = NikuMath.GetPoint2Dist(_bulletStPos, bulletPos);
				// A character farther from the start than the bullet has travelled has not been
				// reached yet and is skipped.
				if (rcvDist >= bulletDist) {
					continue;
				}
				// For example, with the start at (0,0), the bullet at (300,0), the character at
				// (100,10), sizeH 20 and width 10: the head is about 200 away, beyond 30. The
				// projected point is about (100.5,0), about 10 away, so the shot hits.
				hitPos = NikuMath.GetAng2Vect(rcvDist, bulletAngle) + _bulletStPos;
				dist = Vector2.Distance(rcvPos, hitPos);
				if (dist > rcvStatus.sizeH + _width) {
					continue;
				}
			}
			// The hit point may be replaced by a weak point lying inside the arrow's band. It is
			// then used for the damage and weak-point calculation, while the effect stays at the
			// character's position.
			hitPos = this.DeathShootingArrowCheckWeakPointHit(i, hitPos, _bulletStPos, _bulletEDPos, bulletAngle, _width);
			SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
			bool isWeakPointHit = false;
			int dmg = (int)this.GetComboBulletDmage(_atkId, i, hitPos, ref isWeakPointHit, false);
			this.SetComboHitEffect(_atkId, i, rcvPos, isWeakPointHit, rcvStatus);
			HitManager.setHit(hitId, i, bulletPos);
			dmg = (int)this.COMBO_UpdateDamageWithAddStatus(i, _atkId, dmg, -1);
			this.SetHitDmagePos(i, _atkId, dmg, true, false, true);
			this.G_ChrBall[i].SetKnockBack();
			break;
		}
	}

	/// <summary>
	/// Returns the first weak point of the character that falls inside the arrow's band, or chkPos
	/// unchanged when the character has no active weak point or none qualifies.
	/// </summary>
	private Vector2 DeathShootingArrowCheckWeakPointHit(int chkId, Vector2 chkPos, Vector2 _bulletStPos, Vector2 _bulletEdPos, double _bulletAngle, float _bulletSize)
	{
		ChrStatus rcvStatus = this.G_Ring.ChrList[chkId];
		if (!hasActiveWeakPoint(chkId)) {
			return chkPos;
		}
		foreach (Vector2 weakPos in rcvStatus.AllWeakHitPos) {
			// The offset from _ArrowParallelPos is added to and subtracted from the start to give
			// two parallel edge lines of the band.
			Vector2 offset = this._ArrowParallelPos(_bulletStPos, _bulletEdPos, _bulletSize, rcvStatus.sizeH / 2f);
			Vector2 upperStPos = _bulletStPos + offset;
			Vector2 lowerStPos = _bulletStPos - offset;
			// Each edge runs 3000 units from its start along _bulletAngle, read in degrees as a
			// rotation about z applied to the right vector.
			Vector2 upperEdPos = (Vector2)(Quaternion.Euler(0f, 0f, (float)_bulletAngle) * Vector3.right * 3000f) + upperStPos;
			Vector2 lowerEdPos = (Vector2)(Quaternion.Euler(0f, 0f, (float)_bulletAngle) * Vector3.right * 3000f) + lowerStPos;
			if (this._checkTrumpBossHitWeak(_bulletStPos, _bulletEdPos, upperStPos, upperEdPos, lowerStPos, lowerEdPos, weakPos)) {
				return weakPos;
			}
		}
		return chkPos;
	}

	public bool ComboToppogiAttackStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboToppogiAttackStart(_myid, _combo_type);
	}

	private bool _ComboToppogiAttackStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_ToppogiAttack();
		return true;
	}

	public void EnemyComboToppogiAttackStart(int tmpmyid)
	{
		this._EnemyComboToppogiAttackStart(tmpmyid);
	}

	/// <summary>
	/// Enemy start for ToppogiAttack: unlike the other enemy starts, it also switches the
	/// character's display pattern to ATACK before the move begins.
	/// </summary>
	private void _EnemyComboToppogiAttackStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_Ring.ChrList[tmpmyid].SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		this.G_ChrBall[tmpmyid].SetCombo_ToppogiAttack();
	}

	/// <summary>
	/// ToppogiAttack hit at a given contact point. A character running a counter still takes damage
	/// and only the knockback is skipped, unlike hits that return early on isInCounterExe.
	/// </summary>
	public void _ToppogiAttack_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos)
	{
		if (!rcvStatus.isTargetChr()) {
			return;
		}
		var isHitWeak = false;
		int damage = (int)this.GetComboBulletDmage(atkStatus.chrid, rcvStatus.chrid, hitPos, ref isHitWeak, false);
		// The effect is drawn midway between the target's centre and the contact point.
		Vector2 effectPos = (rcvStatus.nowpos2 + hitPos) * 0.5f;
		this.SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, effectPos, isHitWeak, rcvStatus);
		if (!ChkCounterExec(rcvStatus.getChrid())) {
			rcvStatus.chrBall.SetKnockBack();
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);
		HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
		int viewDamage = (int)this.COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, damage, -1);
		this.SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, viewDamage, true, false, true);
	}

	public bool ComboGasExplosionStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboGasExplosionStart(_myid, _combo_type);
	}

	private bool _ComboGasExplosionStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_GasExplosion();
		return true;
	}

	public void EnemyComboGasExplosionStart(int tmpmyid)
	{
		this._EnemyComboGasExplosionStart(tmpmyid);
	}

	private void _EnemyComboGasExplosionStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_ChrBall[tmpmyid].SetCombo_GasExplosion();
	}

	/// <summary>
	/// GasExplosion hit. It applies damage without a target or counter check of its own, so any
	/// screening must happen before this is called.
	/// </summary>
	public void _GasExplosion_ApplyHit(ChrStatus atkStatus, GasExplosionHitInfo rcvInfo)
	{
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
		var isHitWeakPoint = false;
		int dmg = (int)this.GetComboDmage(atkStatus.chrid, rcvInfo.RcvStatus.chrid, ref isHitWeakPoint, false);
		this.SetComboHitEffect(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2, isHitWeakPoint, rcvInfo.RcvStatus);
		HitManager.setHit(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2);
		int viewDamage = (int)this.COMBO_UpdateDamageWithAddStatus(rcvInfo.RcvStatus.chrid, atkStatus.chrid, dmg, -1);
		this.SetHitDmagePos(rcvInfo.RcvStatus.chrid, atkStatus.chrid, viewDamage, true, false, true);
		// Knockback is skipped if the damage just applied killed the target, or if it is running a
		// counter.
		if (rcvInfo.RcvStatus.isEnemyAlive && !ChkCounterExec(rcvInfo.RcvId)) {
			rcvInfo.RcvStatus.chrBall.SetKnockBack();
		}
	}

	public bool ComboMeteorFallStart(int _myId, ComboData.Type _comboType)
	{
		return this._ComboMeteorFallStart(_myId, _comboType);
	}

	private bool _ComboMeteorFallStart(int _myId, ComboData.Type _comboType)
	{
		this.G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		this.G_Ring.ChrList[_myId].IncrementComboUsedCount();
		this.G_ChrBall[_myId].SetCombo_MeteorFall();
		return true;
	}

	public void EnemyComboMeteorFallStart(int _myId)
	{
		this._EnemyComboMeteorFallStart(_myId);
	}

	private void _EnemyComboMeteorFallStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_MeteorFall();
	}

	public bool ComboIronPillarBrandishStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboIronPillarBrandishStart(_myid, _combo_type);
	}

	private bool _ComboIronPillarBrandishStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_IronPillarBrandish();
		return true;
	}

	public void EnemyComboIronPillarBrandishStart(int _myId)
	{
		this._EnemyComboIronPillarBrandishStart(_myId);
	}

	private void _EnemyComboIronPillarBrandishStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_IronPillarBrandish();
	}

	/// <summary>
	/// IronPillarBrandish hit. It has no target or counter check, so the caller must pass a
	/// receiver that should be hit.
	/// </summary>
	public void _IronPillarBrandishHit(int _atkid, ChrStatus _hitStatus)
	{
		int _hitid = _hitStatus.chrid;
		bool isWeakPointHit = false;
		int dmg = (int)this.GetComboDmage(_atkid, _hitid, ref isWeakPointHit, true);
		this.SetComboHitSelectEffect(_atkid, _hitid, _hitStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, isWeakPointHit, _hitStatus, 0f);
		HitManager.setHit(_atkid, _hitid, _hitStatus.nowpos2);
		SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
		_hitStatus.setStatusFlag(0x80000ul);
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, dmg, -1);
		this.SetHitDmagePos(_hitid, _atkid, dmg, true, false, true);
		_hitStatus.chrBall.SetKnockBack();
	}

	public bool ComboApacheRoarStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboApacheRoarStart(_myid, _combo_type);
	}

	private bool _ComboApacheRoarStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_ApacheRoar();
		return true;
	}

	public void EnemyComboApacheRoarStart(int tmpmyid)
	{
		this._EnemyComboApacheRoarStart(tmpmyid);
	}

	private void _EnemyComboApacheRoarStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_ChrBall[tmpmyid].SetCombo_ApacheRoar();
	}

	/// <summary>
	/// Checks one ApacheRoar bullet against character slots 0 to 19 and hits at most one character
	/// per call; an id of -1 or an inactive bullet returns before the loop.
	/// </summary>
	public void ApacheRoarUpdateDamage(int _atkId, int _bulletId, float _width, int _firstBulletID)
	{
		if (_bulletId == -1) {
			return;
		}
		if (!BulletManager.ChkActiveBullet(_bulletId)) {
			return;
		}
		for (int i = 0; i < 20; i++) {
			ChrStatus rcvStatus = this.G_Ring.ChrList[i];
			if (!rcvStatus.isTargetChr()) {
				continue;
			}
			if (rcvStatus.isInCounterExe) {
				continue;
			}
			// The key uses _firstBulletID, so every bullet of one volley shares it, and a
			// character hit by one of them is skipped by the rest.
			int hitId = 20 + _firstBulletID;
			if (HitManager.chkHit(hitId, i)) {
				continue;
			}
			Vector2 bulletPos = BulletManager.GetBulletPos(_bulletId);
			// A hit needs the bullet centre within the character's sizeH plus the bullet width.
			float dist = (rcvStatus.nowpos2 - bulletPos).magnitude;
			if (dist > rcvStatus.sizeH + _width) {
				continue;
			}
			bool isWeakPointHit = false;
			int dmg = (int)this.GetComboBulletSizeDmage(_atkId, i, bulletPos, (int)_width, ref isWeakPointHit, false);
			SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1f);
			Vector2 centerPoint = NikuMath.GetMedPoint(rcvStatus.nowpos2, bulletPos);
			this.SetComboHitEffect(_atkId, i, centerPoint, isWeakPointHit, rcvStatus);
			// Applies a 0.2 hit stop through BulletManager, keyed by the attacker id.
			BulletManager.SetBulletHitStop(_atkId, 0.2f);
			HitManager.setHit(hitId, i, bulletPos);
			dmg = (int)this.COMBO_UpdateDamageWithAddStatus(i, _atkId, dmg, -1);
			this.SetHitDmagePos(i, _atkId, dmg, true, false, true);
			this.G_ChrBall[i].SetKnockBack();
			break;
		}
	}

	public bool ComboGaramMasalaThumbingStart(int _myId, ComboData.Type _comboType)
	{
		return this._ComboGaramMasalaThumbingStart(_myId, _comboType);
	}

	private bool _ComboGaramMasalaThumbingStart(int _myId, ComboData.Type _comboType)
	{
		this.G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		this.G_Ring.ChrList[_myId].IncrementComboUsedCount();
		this.G_ChrBall[_myId].SetCombo_GaramMasalaThumbing();
		return true;
	}

	public void EnemyComboGaramMasalaThumbingStart(int _myId)
	{
		this._EnemyComboGaramMasalaThumbingStart(_myId);
	}

	private void _EnemyComboGaramMasalaThumbingStart(int _myId)
	{
		this.G_Ring.ChrList[_myId].setStatusFlag(0x800000ul);
		this.G_ChrBall[_myId].SetCombo_GaramMasalaThumbing();
	}

	/// <summary>
	/// GaramMasalaThumbing hit. It has no counter check, and the 0x80000 bit goes on the attacker.
	/// </summary>
	public void _GaramMasalaThumbing_Damage(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		if (!rcvStatus.isTargetChr()) {
			return;
		}
		var isWeakPointHit = false;
		SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1f);
		int dmg = (int)this.GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref isWeakPointHit, true);
		// The last argument to SetComboHitEffect is the attacker's status, where the other hits
		// pass the receiver's.
		this.SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, isWeakPointHit, atkStatus);
		HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
		atkStatus.setStatusFlag(0x80000ul);
		dmg = (int)this.COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, dmg, -1);
		this.SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, dmg, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
	}

	public bool ComboOriginalMagnetPowerStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboOriginalMagnetPowerStart(_myid, _combo_type);
	}

	/// <summary>
	/// Reaches the ChrBall through the ChrStatus's chrBall reference rather than G_ChrBall. No
	/// enemy start for this combo is defined here.
	/// </summary>
	private bool _ComboOriginalMagnetPowerStart(int _myid, ComboData.Type _combo_type)
	{
		ChrStatus chrStatus = this.G_Ring.ChrList[_myid];
		chrStatus.setComboDataUse(_combo_type, _myid);
		chrStatus.IncrementComboUsedCount();
		chrStatus.chrBall.SetCombo_OriginalMagnetPower();
		return true;
	}

	/// <summary>
	/// Hits every eligible character near the line from the attacker to the shooter; there is no
	/// break and no HitManager record.
	/// </summary>
	public void OriginalMagnetPowerHitCheck(int atkId, int shooterId, float lineWidth)
	{
		ChrStatus atkStatus = this.G_Ring.ChrList[atkId];
		ChrStatus shooterStatus = this.G_Ring.ChrList[shooterId];
		for (int i = 0; i < 20; i++) {
			if (!isTargetChr(i)) {
				continue;
			}
			ChrStatus rcvStatus = this.G_Ring.ChrList[i];
			if (rcvStatus.isInCounterExe) {
				continue;
			}
			// Characters already in knockback are skipped, and each hit below starts a knockback,
			// which keeps a character from being struck on consecutive checks.
			if (rcvStatus.chrBall.IsConfKnockBack()) {
				continue;
			}
			// A character is hit when its distance from the line is within lineWidth plus its
			// sizeH.
			float dist = FWMath.LineToPointDistance(atkStatus.nowpos, shooterStatus.nowpos, rcvStatus.nowpos, true);
			if (dist > lineWidth + rcvStatus.sizeH) {
				continue;
			}
			SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);
			bool isWeakPointHit = false;
			// Counts a weak-point hit when any active weak point lies within lineWidth plus 24 of
			// the line. The flag is then passed by ref into GetComboDmage.
			if (hasActiveWeakPoint(i)) {
				isWeakPointHit = rcvStatus.AllWeakHitPos.Exists((Vector2 _wPos) => {
					float weakDist = FWMath.LineToPointDistance(atkStatus.nowpos, shooterStatus.nowpos, _wPos, true);
					return weakDist < lineWidth + 24f;
				});
			}
			int dmg = (int)this.GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref isWeakPointHit, false);
			// The effect is placed at the point on the line nearest the character.
			Vector2 pos = FWMath.NearestPointOnLine(atkStatus.nowpos, shooterStatus.nowpos, rcvStatus.nowpos, true);
			this.OriginalMagnetPowerHitEffect(pos, atkStatus, rcvStatus, isWeakPointHit, false);
			int viewDamage = (int)this.COMBO_UpdateDamageWithAddStatus(i, atkId, dmg, -1);
			this.SetHitDmagePos(i, atkId, viewDamage, true, false, true);
			rcvStatus.chrBall.SetKnockBack();
		}
	}

	/// <summary>
	/// Picks the hit effect: a killer effect when isInvokeKiller is set, a weak-point effect when
	/// isHitWeak is set, and the plasma effect only when neither is. The reduction effect is
	/// checked first in every case.
	/// </summary>
	private void OriginalMagnetPowerHitEffect(Vector3 pos, ChrStatus atkStatus, ChrStatus rcvStatus, bool isHitWeak, bool isInvokeKiller)
	{
		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid, 0.5f);
		if (isInvokeKiller) {
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, pos.x, pos.y, 0.5f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
		if (isHitWeak) {
			// The weak-point effect is rotated to the attacker's move direction minus 90 degrees.
			float moveDriection = (float)(atkStatus.getMoveDir() - 90.0);
			this.CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, pos.x, pos.y, 0.15f, moveDriection, 0f, 1f, 1f);
		}
		if (!isInvokeKiller && !isHitWeak) {
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_PLAZMA, pos.x, pos.y, 0f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
		}
	}

	public bool ComboIronStakeRestraintStart(int _myid, ComboData.Type _combo_type)
	{
		return this._ComboIronStakeRestraintStart(_myid, _combo_type);
	}

	/// <summary>
	/// Player start for IronStakeRestraint: records usage and count, then begins the ChrBall move,
	/// like the other player starts.
	/// </summary>
	private bool _ComboIronStakeRestraintStart(int _myid, ComboData.Type _combo_type)
	{
		this.G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		this.G_Ring.ChrList[_myid].IncrementComboUsedCount();
		this.G_ChrBall[_myid].SetCombo_IronStakeRestraint();
		return true;
	}

	public void EnemyComboIronStakeRestraintStart(int tmpmyid)
	{
		this._EnemyComboIronStakeRestraintStart(tmpmyid);
	}
	
	/// <summary>
	/// Enemy start for IronStakeRestraint: sets status bit 0x800000 and begins the move without
	/// recording usage.
	/// </summary>
	private void _EnemyComboIronStakeRestraintStart(int tmpmyid)
	{
		this.G_Ring.ChrList[tmpmyid].setStatusFlag(0x800000ul);
		this.G_ChrBall[tmpmyid].SetCombo_IronStakeRestraint();
	}
}
