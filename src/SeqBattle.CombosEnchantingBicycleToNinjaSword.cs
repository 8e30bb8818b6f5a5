/*
 * Combo attacks for the battle sequence, written as parts of SeqBattle: start routines that arm a
 * combo on a character's ChrBall, and hit handlers that turn a contact into damage. Player starts
 * record the combo on the attacker's ChrStatus, bump its used count and then start the ball
 * motion; enemy starts set CHR_USESTS_SPABLON instead. Hit handlers share one order: reject
 * non-targets and characters mid-counter, consult HitManager, compute damage (which also yields
 * the bonus flag), show the effect, record the hit, play a sound, pass the damage through a
 * COMBO_Update routine, display it and knock the receiver back. Area and bullet checks loop over
 * every character slot and clear the hit record of anyone out of range, so that character can be
 * hit again after re-entering. Bullet hits are recorded under CHARA_MAX plus the bullet id, which
 * keeps them apart from character attacker ids.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using static NIKU_ENUMS;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Single-receiver hit for TurbineStorm2. HitManager.chkHit runs before any damage, so a
	/// receiver already recorded for this attacker takes nothing until that record is cleared
	/// elsewhere. The final argument to COMBO_UpdateDamageWithAddStatus is -1 here, whereas
	/// _SuguruBallHit passes 2.
	/// </summary>
	public void _TurbineStorm2Hit(int _atkid, ChrStatus _hitStatus)
	{
		// Non-target receivers return before the hit record is touched, so they stay eligible
		// later.
		if(!_hitStatus.isTargetChr()) {
			return;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}

		int tmprcvid = _hitStatus.chrid;
		
		// ヒット取得
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return;
		}


		// コンボダメージ取得
		bool bBonus = false;
		// bBonus is filled through ref by the damage call and then handed to SetComboHitEffect, so
		// the effect must come after this line; the result is truncated to int.
		int tmpDmage = (int)GetComboDmage(_atkid, tmprcvid, ref bBonus);

		// The effect is placed at the receiver's nowpos2, not at the attacker.
		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);
		
		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);
		
		// SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);

		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );

		// コンボダメージ更新
		tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(tmprcvid, _atkid, tmpDmage, -1);

		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);

		// Knockback comes last, after damage has been updated and displayed.
		_hitStatus.chrBall.SetKnockBack ();
	}
	
	/// <summary>
	/// Public entry; the private start it wraps always returns true.
	/// </summary>
	public bool ComboEnchantingBicycleStart(int _myid, ComboData.Type _combo_type) {
		return _ComboEnchantingBicycleStart(_myid, _combo_type);
	}

	/// <summary>
	/// Marks the combo as in use on the attacker's status and increments its used count before the
	/// ChrBall begins the EnchantingBicycle motion.
	/// </summary>
	private bool _ComboEnchantingBicycleStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_EnchantingBicycle();

		return true;
	}

	/// <summary>
	/// Enemy-side start; it records no combo use and no used count.
	/// </summary>
	public void EnemyComboEnchantingBicycleStart(int _myId) {
		_EnemyComboEnchantingBicycleStart(_myId);
	}

	/// <summary>
	/// The SPABLON flag stands in for the setComboDataUse/IncrementComboUsedCount pair used by the
	/// player start.
	/// </summary>
	private void _EnemyComboEnchantingBicycleStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );
		G_ChrBall[_myId].SetCombo_EnchantingBicycle();
	}

	/// <summary>
	/// 自転車競輪攻撃の当たり判定
	/// </summary>
	public void EnchantingBicycleHit(int _atkid, ChrStatus _hitStatus, Vector2 hitPos)
	{
		// Same flow as _TurbineStorm2Hit, except that damage comes from GetComboBulletDmage with
		// the contact point, and SE_25 plays.
		if(!_hitStatus.isTargetChr()) {
			return;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}

		// ヒット取得
		int tmprcvid = _hitStatus.chrid;
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return;
		}
		
		// コンボダメージ取得
		bool bBonus = false;
		// hitPos feeds only the damage calculation; the effect and hit record below still use the
		// receiver's nowpos2.
		int tmpDmage = (int)GetComboBulletDmage(_atkid, tmprcvid, hitPos, ref bBonus);

		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);

		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);
		
		// SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
		
		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );
		
		// コンボダメージ更新 : 実行しているコンボのHitCountを加算しない。
		tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(tmprcvid, _atkid, tmpDmage, -1);
		
		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);
		
		_hitStatus.chrBall.SetKnockBack ();
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboPromiscuousHipAttackStart(int _myid, ComboData.Type _combo_type) {
		return _ComboPromiscuousHipAttackStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the PromiscuousHipAttack motion on the ball.
	/// </summary>
	private bool _ComboPromiscuousHipAttackStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_PromiscuousHipAttack ();

		return true;
	}

	public void EnemyComboPromiscuousHipAttackStart(int tmpmyid) {
		_EnemyComboPromiscuousHipAttackStart(tmpmyid);
	}

	/// <summary>
	/// Enemy-side start for PromiscuousHipAttack.
	/// </summary>
	private void _EnemyComboPromiscuousHipAttackStart (int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		// Unlike the other enemy starts, this one also sets the WAIT display pattern before the
		// ball motion starts.
		G_Ring.ChrList[tmpmyid].SetCharaPat (DISPPAT.WAIT);
		G_ChrBall[tmpmyid].SetCombo_PromiscuousHipAttack ();
	}

	/// <summary>
	/// Takes both statuses rather than ids. There is no isInCounterExe or HitManager.chkHit gate
	/// here and no CHR_USESTS_HITCOMBO flag, so every call on a target character applies damage and
	/// records a hit.
	/// </summary>
	public void _PromiscuousHipAttack_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		if(rcvStatus.isTargetChr()) {
			// ダメージ
			bool bBonus = false;
			int tmpDmage = (int)GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref bBonus);
			
			SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, bBonus, rcvStatus);
			
			// カウンタ発動ならヒットアニメ抑止
			if(!ChkCounterExec(rcvStatus.getChrid())) {
				// Knockback runs only when ChrCounterExec reports no counter for the receiver;
				// damage is applied either way.
				rcvStatus.chrBall.SetKnockBack();
			}
			SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);
			
			// ヒット
			HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
			
			// コンボダメージ更新
			tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, tmpDmage, -1);
			
			SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, tmpDmage, true);
		}
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboSuguruBallStart(int _myid, ComboData.Type _combo_type) {
		return _ComboSuguruBallStart(_myid, _combo_type);
	}
	/// <summary>
	/// Records combo use and count, then starts the SuguruBall motion.
	/// </summary>
	private bool _ComboSuguruBallStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_SuguruBall();
		
		return true;
	}
	
	/// <summary>
	/// Enemy-side start for SuguruBall; it sets SPABLON instead of recording use.
	/// </summary>
	public void EnemyComboSuguruBallStart(int _myId) {
		_EnemyComboSuguruBallStart(_myId);
	}
	
	private void _EnemyComboSuguruBallStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myId].SetCombo_SuguruBall();
	}
	
	/// <summary>
	/// Single-receiver hit for SuguruBall with SE_40. It is the only handler here that passes 2,
	/// not -1, as the last argument to COMBO_UpdateDamageWithAddStatus.
	/// </summary>
	public void _SuguruBallHit(int _atkid, ChrStatus _hitStatus)
	{
		if(!_hitStatus.isTargetChr()) {
			return;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}
		
		// ヒット取得
		int tmprcvid = _hitStatus.chrid;
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return;
		}
		
		// コンボダメージ取得
		bool bBonus = false;
		// Computed before the effect, so the bonus flag is set when SetComboHitEffect reads it.
		int tmpDmage = (int)GetComboDmage(_atkid, tmprcvid, ref bBonus);
		
		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);
		
		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);
		
		// SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_40, 1f);
		
		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );
		
		// コンボダメージ更新。
		tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(tmprcvid, _atkid, tmpDmage, 2);
		
		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);
		
		_hitStatus.chrBall.SetKnockBack ();
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboTrueShoulderTackleStart(int _myid, ComboData.Type _combo_type) {
		return _ComboTrueShoulderTackleStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the TrueShoulderTackle motion.
	/// </summary>
	private bool _ComboTrueShoulderTackleStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_TrueShoulderTackle();

		return true;
	}

	/// <summary>
	/// Enemy-side start for TrueShoulderTackle.
	/// </summary>
	public void EnemyComboTrueShoulderTackleStart(int _myId) {
		_EnemyComboTrueShoulderTackleStart(_myId);
	}

	private void _EnemyComboTrueShoulderTackleStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myId].SetCombo_TrueShoulderTackle();
	}

	/// <summary>
	/// Shared single-receiver handler whose caller picks the sound, the update routine (bAddStatus)
	/// and the hit count forwarded to it. This lets successive tackle stages reuse one path with
	/// different settings.
	/// </summary>
	public void _TrueShoulderTackleHit(int _atkid, ChrStatus _hitStatus, SeId se, bool bAddStatus, int hitcnt)
	{
		if(!_hitStatus.isTargetChr()) {
			return;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}

		// ヒット取得
		int tmprcvid = _hitStatus.chrid;
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return;
		}

		// コンボダメージ取得
		bool bBonus = false;
		int tmpDmage = (int)GetComboDmage(_atkid, tmprcvid, ref bBonus);

		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);

		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);

		// SE
		SoundManagerUI.Instance.PlaySE(se, 1f);

		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );

		// コンボダメージ更新
		if (bAddStatus) {
			// bAddStatus true goes through the AddStatus variant; hitcnt is forwarded unchanged to
			// whichever routine runs.
			tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(tmprcvid, _atkid, tmpDmage, hitcnt);
		} else {
			tmpDmage = (int)COMBO_UpdateDmage(tmprcvid, _atkid, tmpDmage, hitcnt);
		}

		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);

		_hitStatus.chrBall.SetKnockBack ();

	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboCrossFireAttackStart(int _myid, ComboData.Type _combo_type) {
		return _CrossFireAttackStart(_myid, _combo_type);
	}
	
	/// <summary>
	/// Records combo use and count, then starts the CrossFireAttack motion.
	/// </summary>
	private bool _CrossFireAttackStart(int _myid, ComboData.Type _combo_type) {
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_CrossFireAttack();
		
		return true;
	}
	
	/// <summary>
	/// Enemy-side start for CrossFireAttack.
	/// </summary>
	public void EnemyComboCrossFireAttackStart(int _myId) {
		_EnemyComboCrossFireAttackStart(_myId);
	}
	
	private void _EnemyComboCrossFireAttackStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myId].SetCombo_CrossFireAttack();
	}
	
	/// <summary>
	/// Bullet-driven single-receiver hit: damage uses bulletPos, the effect uses the receiver
	/// position, and SE_38 plays.
	/// </summary>
	public void _CrossFireAttackHit(int _atkid, ChrStatus _hitStatus, Vector2 bulletPos)
	{
		if(!_hitStatus.isTargetChr()) {
			return;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}
		
		// ヒット取得
		int tmprcvid = _hitStatus.chrid;
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return;
		}
		
		// コンボダメージ取得
		bool bBonus = false;
		// bulletPos reaches only the damage calculation.
		int tmpDmage = (int)GetComboBulletDmage(_atkid, tmprcvid, bulletPos, ref bBonus);
		
		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);
		
		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);
		
		// SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_38, 1f);
		
		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );
		
		// コンボダメージ更新
		tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(tmprcvid, _atkid, tmpDmage, -1);
		
		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);
		
		_hitStatus.chrBall.SetKnockBack ();
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboMaskHuntingStart(int _myid, ComboData.Type _combo_type) {
		return _ComboMaskHuntingStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the MaskHunting motion.
	/// </summary>
	private bool _ComboMaskHuntingStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_MaskHunting();

		return true;
	}

	/// <summary>
	/// Enemy-side start for MaskHunting.
	/// </summary>
	public void EnemyComboMaskHuntingStart(int _myId) {
		_EnemyComboMaskHuntingStart(_myId);
	}

	private void _EnemyComboMaskHuntingStart(int _myId) {
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myId].SetCombo_MaskHunting();
	}

	/// <summary>
	/// マスクハンティング の当たり判定
	/// </summary>
	public bool _MaskHuntingHit(int _atkid, ChrStatus _hitStatus)
	{
		// Returns false on each rejection and true only after damage is applied, so the caller can
		// tell whether this call landed. Damage goes through COMBO_UpdateDmage, not the AddStatus
		// variant.
		if(!_hitStatus.isTargetChr()) {
			return false;
		}
		if(_hitStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return false;
		}

		// ヒット取得
		int tmprcvid = _hitStatus.chrid;
		if(HitManager.chkHit(_atkid, tmprcvid)) {	// ヒット済み、ダメージなし
			return false;
		}
		
		// コンボダメージ取得
		bool bBonus = false;
		int tmpDmage = (int)GetComboDmage(_atkid, tmprcvid, ref bBonus);

		SetComboHitEffect(_atkid, tmprcvid, _hitStatus.nowpos2, bBonus, _hitStatus);

		// ヒット設定
		HitManager.setHit(_atkid, tmprcvid, _hitStatus.nowpos2);
		
		// SE
		SoundManagerUI.Instance.PlaySE(SeId.SE_22, 1f);

		// ステータス設定：判定LOG活用
		_hitStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );

		// コンボダメージ更新
		tmpDmage = (int)COMBO_UpdateDmage(tmprcvid, _atkid, tmpDmage, -1);

		// ダメージ表示
		SetHitDmagePos(tmprcvid, _atkid, tmpDmage, true);
		
		_hitStatus.chrBall.SetKnockBack ();

		// Reached only after the full hit sequence has run.
		return true;
	}


	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboRengeRushStart(int _myid, ComboData.Type _combo_type) {
		return _ComboRengeRushStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the RengeRush motion.
	/// </summary>
	private bool _ComboRengeRushStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_RengeRush();

		return true;
	}

	/// <summary>
	/// Enemy-side start for RengeRush.
	/// </summary>
	public void EnemyComboRengeRushStart(int tmpmyid) {
		_EnemyComboRengeRushStart(tmpmyid);
	}

	private void _EnemyComboRengeRushStart (int tmpmyid)
	{
		// Here the ball motion starts before the SPABLON flag is set, the reverse of the other
		// enemy starts.
		G_ChrBall[tmpmyid].SetCombo_RengeRush();
		G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
	}

	/// <summary>
	/// リズミカルすりすりマジカル の当たり判定
	/// </summary>
	/// <param name="_atkid">Attackid.</param>
	/// <param name="_hitlen">Hitlen.</param>
	public void _RengeRushHitJudge(int _atkid, int _hitlen)
	{
		//	攻撃判定
		int atkdmg = 0;
		// Area check around the attacker's position, run across every character slot. There is no
		// HitManager.chkHit test, so each call damages every target in range again.
		ChrStatus atkchr = G_Ring.ChrList[_atkid];
		bool tmpBonus = false;
		for (int i = 0; i < CHARA_MAX; i++)
		{
			ChrStatus chr = G_Ring.ChrList[i];
			if(!chr.isTargetChr()) {			// 戦闘中以外 or カウンタ反撃実行中
				continue;
			}
			if(G_Ring.ChrList[i].isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
				continue;
			}

			// ヒット有無判定：ヒット
			float xx = chr.nowpos.x - atkchr.nowpos.x;
			float yy = chr.nowpos.y - atkchr.nowpos.y;
			double dist = System.Math.Sqrt(xx * xx + yy * yy);
			// Hit range is the receiver's sizeH plus _hitlen. With sizeH 20 and _hitlen 30, a
			// distance of 50 hits and 50.1 clears the record.
			if (dist > chr.sizeH + _hitlen)
			{
				//	ヒットクリア
				HitManager.clrHit(_atkid, i);
				// Out-of-range characters get their hit record cleared before being skipped.
				continue;
			}
			
			//	ダメージ計算
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40, 1f);
			// The extra true argument separates this damage call from the single-receiver
			// handlers. The value goes straight to SetHitEffect with no COMBO_Update pass.
			atkdmg = (int)GetComboDmage(_atkid, i,ref tmpBonus, true);
			
			// Hit-effect type is taken from the combo, not fixed as in the HumanizationRay and
			// IronPole checks.
			HitEffectManager.HIT_TYPE_STS hts = GetComboHitType(_atkid, i);
			
			//	ヒット処理
			HitManager.setHit(_atkid, i, atkchr.nowpos2);
			
			// The HITCOMBO flag goes on the attacker here, not on the receiver as in the
			// single-receiver handlers.
			G_Ring.ChrList[_atkid].setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );	// 判定LOG活用
			
			// When this receiver is G_SklHitID and the current phase character is in a skill,
			// SetHitEffect gets 1 in place of 0 for that argument; everything else is identical.
			if (G_SklHitID == i && G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill)
			{
				//	必殺技状態
				SetHitEffect(i, _atkid, hts, 0.15f, atkdmg, tmpBonus, 1, false, ComboData.Type.RengeRush);
			}
			else
			{
				SetHitEffect(i, _atkid, hts, 0.15f, atkdmg, tmpBonus, 0, false, ComboData.Type.RengeRush);
			}
		}
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboXWaterBallStart(int _myid, ComboData.Type _combo_type) {
		return _ComboXWaterBallStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the XWaterBall motion.
	/// </summary>
	private bool _ComboXWaterBallStart(int _myid, ComboData.Type _combo_type) {
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_XWaterBall();

		return true;
	}
	
	/// <summary>
	/// Enemy-side start for XWaterBall.
	/// </summary>
	public void EnemyComboXWaterBallStart(int tmpmyid) {
		_EnemyComboXWaterBallStart(tmpmyid);
	}
	
	private void _EnemyComboXWaterBallStart (int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[tmpmyid].SetCombo_XWaterBall();
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboHumanizationRayStart(int _myid, ComboData.Type _combo_type) {
		return _ComboHumanizationRayStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the HumanizationRay motion.
	/// </summary>
	private bool _ComboHumanizationRayStart(int _myid, ComboData.Type _combo_type) {
		
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		
		G_ChrBall[_myid].SetCombo_HumanizationRay();
		
		return true;
	}

	/// <param name="_atkId">Attackid.</param>
	/// <param name="_rcvId">Recieveid.</param>
	/// <param name="_hitlen">Hitlen.</param>
	public void _HumanizationRayHitCheck(int _atkId, int _rcvId, double _hitlen)
	{
		// Distance check between one attacker and one receiver by id. There is no
		// HitManager.chkHit gate, so each in-range call applies damage.
		ChrStatus atkStatus = G_Ring.ChrList[_atkId];
		ChrStatus rcvStatus = G_Ring.ChrList[_rcvId];
		if(!rcvStatus.isTargetChr()) {
			return;
		}
		if(rcvStatus.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}
		
		double dist = NikuMath.GetPoint2Dist(atkStatus.nowpos2, rcvStatus.nowpos2);
		
		// The boundary is inclusive: a distance exactly equal to sizeH + _hitlen counts as a hit.
		if (dist <= rcvStatus.sizeH + _hitlen){
			bool tmpBonus = false;
			int tmpDmage = (int)GetComboDmage(_atkId, _rcvId, ref tmpBonus, true);
			
			// The effect type is fixed to HITEFFECT_01 and false is passed for bonus, whatever
			// tmpBonus holds.
			SetComboHitSelectEffect(_atkId, _rcvId, rcvStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, false, rcvStatus);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
			
			HitManager.setHit(_atkId, _rcvId, rcvStatus.nowpos2);
			
			// The flag is set on the attacker, not the receiver.
			atkStatus.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );	// 判定LOG活用
			
			// コンボダメージ更新
			tmpDmage = (int)COMBO_UpdateDamageWithAddStatus(_rcvId, _atkId, tmpDmage, -1);
			
			SetHitDmagePos(_rcvId, _atkId, tmpDmage, true);

			rcvStatus.chrBall.SetKnockBack();
		}
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboControlLoopTireStart(int _myid, ComboData.Type _combo_type) {
		return _ComboControlLoopTireStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the ControlLoopTire motion.
	/// </summary>
	private bool _ComboControlLoopTireStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_ControlLoopTire();
		
		return true;
	}
	
	/// <summary>
	/// Enemy-side start for ControlLoopTire.
	/// </summary>
	public void EnemyComboControlLoopTireStart(int tmpmyid) {
		_EnemyComboControlLoopTireStart(tmpmyid);
	}


	private void _EnemyComboControlLoopTireStart (int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		
		G_ChrBall[tmpmyid].SetCombo_ControlLoopTire();
	}
	

	/// <returns>当たり判定があるか</returns>
	/// <param name="_atkid">Attackid.</param>
	/// <param name="_hitlen">Hitlen.</param>
	public bool _ControlLoopTireHitCheck(int _atkid, float _hitlen, float _misslen)
	{
		// Ring-shaped hit area: a target must lie within _hitlen + sizeH but farther than
		// _misslen. With _hitlen 100, sizeH 20 and _misslen 40, distances of 30 and 130 clear the
		// record, while 80 hits.
		int tmpDamage = 0;
		bool bnusFlg = false;
		bool bHitCheck = false;
		
		// Every in-range target is damaged on each call; there is no chkHit gate.
		for (int i = 0; i < CHARA_MAX; i++)
		{
			ChrStatus chr = G_Ring.ChrList[i];
			if(!chr.isTargetChr()) {			// 戦闘中以外 or カウンタ反撃実行中
				continue;
			}
			if(G_Ring.ChrList[i].isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
				continue;
			}

			// ヒット判定
			float xx = chr.nowpos.x - G_Ring.ChrList[_atkid].nowpos.x;
			float yy = chr.nowpos.y - G_Ring.ChrList[_atkid].nowpos.y;
			double dist = System.Math.Sqrt(xx * xx + yy * yy);
			// Inside the inner hole or beyond the outer edge, the hit record is cleared, so a
			// target crossing back into the ring is hit again.
			if (dist > _hitlen + chr.sizeH || dist <= _misslen)
			{
				HitManager.clrHit(_atkid, i);
				continue;
			}
			
			// ダメージ
			tmpDamage = (int)GetComboDmage(_atkid, i, ref bnusFlg, true);

			SetComboHitEffect(_atkid, i, chr.nowpos2, bnusFlg, chr);
			
			HitManager.setHit(_atkid, i, chr.nowpos2);
			
			G_Ring.ChrList[_atkid].setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );	// 判定LOG活用
			
			// コンボダメージ更新
			tmpDamage = (int)COMBO_UpdateDmage(i, _atkid, tmpDamage, -1);
			
			SetHitDmagePos(i, _atkid, tmpDamage, true);
			
			// Knockback goes through G_ChrBall by index rather than chr.chrBall.
			G_ChrBall[i].SetKnockBack();
			
			bHitCheck = true;
		}
		
		// True when at least one target was hit during this pass.
		return bHitCheck;
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboIronPoleAttackStart(int _myid, ComboData.Type _combo_type) {
		return _ComboIronPoleAttackStart(_myid, _combo_type);
	}

	/// <summary>
	/// Records combo use and count, then starts the IronPoleAttack motion.
	/// </summary>
	private bool _ComboIronPoleAttackStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_IronPoleAttack ();

		return true;
	}

	/// <summary>
	/// Enemy-side start for IronPoleAttack.
	/// </summary>
	public void EnemyComboIronPoleAttackStart(int _myId) {
		_EnemyComboIronPoleAttackStart(_myId);
	}

	private void _EnemyComboIronPoleAttackStart (int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myId].SetCombo_IronPoleAttack ();
	}

	/// <summary>
	/// ステッキアタック の当たり判定
	/// </summary>
	public void _IronPoleAttackHitCheck(int _atkid, int _hitid)
	{
		//	攻撃判定
		int atkdmg = 0;
		ChrStatus atkchr = G_Ring.ChrList[_atkid];
		// Caller supplies the receiver id. No HitManager.chkHit test is made here before damage.
		ChrStatus hitchr = G_Ring.ChrList[_hitid];
		
		if(!hitchr.isTargetChr()) {			// 戦闘中以外
			return;
		}
		if(hitchr.isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
			return;
		}

		//	ダメージ計算
		bool bnusFlg = false;
		atkdmg = (int)GetComboDmage(_atkid, _hitid, ref bnusFlg, true);
		
		// HITEFFECT_01 is fixed, but the computed bonus flag is passed, unlike HumanizationRay.
		SetComboHitSelectEffect(_atkid, _hitid, hitchr.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, bnusFlg, hitchr);
		
		//	ヒット処理
		HitManager.setHit(_atkid, _hitid, hitchr.nowpos2);
	
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
		
		hitchr.setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );	// 判定LOG活用

		// The handler serves several combos. The attacker's active comboType decides the update
		// routine: HeavyHarisen and TenaciousAnkleSweep use the AddStatus variant, all others
		// COMBO_UpdateDmage.
		if (atkchr.comboData.comboType == ComboData.Type.HeavyHarisen ||
		    atkchr.comboData.comboType == ComboData.Type.TenaciousAnkleSweep) {
			// コンボダメージ更新
			atkdmg = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, atkdmg, -1);
		} else {
			// コンボダメージ更新
			atkdmg = (int)COMBO_UpdateDmage(_hitid, _atkid, atkdmg, -1);
		}

		SetHitDmagePos(_hitid, _atkid, atkdmg, true);
		
		hitchr.chrBall.SetKnockBack();
	}

	/// <summary>
	/// Public entry; the wrapped start always returns true.
	/// </summary>
	public bool ComboTsutenkakuStart(int _myid, ComboData.Type _combo_type) {
		return _ComboTsutenkakuStart(_myid, _combo_type);
	}
	
	/// <summary>
	/// Records combo use and count, then starts the Tsutenkaku motion.
	/// </summary>
	private bool _ComboTsutenkakuStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_Tsutenkaku();
		
		return true;
	}
	
	/// <summary>
	/// Enemy-side start for Tsutenkaku.
	/// </summary>
	public void EnemyComboTsutenkakuStart(int tmpmyid) {
		_EnemyComboTsutenkakuStart(tmpmyid);
	}
	
	private void _EnemyComboTsutenkakuStart (int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[tmpmyid].SetCombo_Tsutenkaku();
	}

	/// <summary>
	/// Picks the target nearest to _mypos among characters that pass isTargetChr, or -1 when there
	/// are none.
	/// </summary>
	public static int GetTsutenkakuTarget(double _hitarea, Vector2 _mypos)
	{
		List<int> selectableChrList = new List<int>();
		
		int enemyid;
		int nearestid;
		double nearestDist;
		double tmpdist;
		// The number of slots scanned depends on whether PvP mode is active.
		int chrNum = isNotPvpMode ? BattleManager.COMBAT_UNIT_COUNT : BattleManager.PVP_UNIT_COUNT;
		for (enemyid = 0; enemyid < chrNum; enemyid++) {
			if (isTargetChr(enemyid)) {
				selectableChrList.Add(enemyid);
			}
		}

		if(selectableChrList.Count <= 0) {
			return -1;
		}

		int size = selectableChrList.Count;
		if (size == 1) {
			return selectableChrList[0];
		}
		
		// Comparison is strict, so ties keep the earlier id. Distances 5, 3, 3 for ids 0, 2, 4
		// give id 2.
		nearestid = selectableChrList[0];
		nearestDist = NikuMath.GetPoint2Dist(_mypos, GetChrStatus(nearestid).nowpos2);
		foreach (int id in selectableChrList) {
			tmpdist = NikuMath.GetPoint2Dist(_mypos, GetChrStatus(id).nowpos2);
			if (nearestDist > tmpdist) {
				nearestDist = tmpdist;
				nearestid = id;
			}
		}
		
		return nearestid;
	}


	public bool ComboDoubleBazookaStart(int _myid, ComboData.Type _combo_type) {
		return _ComboDoubleBazookaStart(_myid, _combo_type);
	}

	private bool _ComboDoubleBazookaStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_DoubleBazooka();
		
		return true;
	}
	
	public void EnemyComboDoubleBazookaStart(int _myid) {
		_EnemyComboDoubleBazookaStart(_myid);
	}
	
	private void _EnemyComboDoubleBazookaStart(int _myid) {
		G_Ring.ChrList[_myid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		G_ChrBall[_myid].SetCombo_DoubleBazooka();
	}

	/// <summary>
	/// Returns two target ids for the two shots, null when no target exists, and the same id twice
	/// when exactly one exists.
	/// </summary>
	public static List<int> GetDoubleBazookaTarget(Vector2 _mypos)
	{
		List<int> selectableChrList = new List<int>();
		
		int enemyid;
		double tmpdist;
		List<int> tryList = new List<int>(2);
		int chrNum = isNotPvpMode ? BattleManager.COMBAT_UNIT_COUNT : BattleManager.PVP_UNIT_COUNT;
		for (enemyid = 0; enemyid < chrNum; enemyid++)
		{
			if (isTargetChr(enemyid))
			{
				selectableChrList.Add(enemyid);
			}
		}

		if (selectableChrList.Count <= 0)
		{
			return null;
		}

		int size = selectableChrList.Count;
		if (size == 1)
		{
			return new List<int>(){selectableChrList[0], selectableChrList[0]};
		}
		
		// The first two candidates fill the list. After that, each candidate replaces the first
		// listed entry farther than itself. For example, A at 10, B at 4 and C at 6 give [A, B],
		// then [B, C].
		foreach (int id in selectableChrList)
		{
			tmpdist = NikuMath.GetPoint2Dist(_mypos, GetChrStatus(id).nowpos2);
			if (tryList.Count < 2){
				tryList.Add(id);
			} else {
				foreach (int i in tryList) {
					double dist = NikuMath.GetPoint2Dist(_mypos, GetChrStatus(i).nowpos2);
					if (dist > tmpdist) {
						// The break is required: continuing the foreach after Remove/Add would
						// throw on the modified list.
						tryList.Remove(i);
						tryList.Add(id);
						break;
					}
				}
			}
		}
		
		return tryList;
	}

	/// <summary>
	/// Test-only pass: reports whether the bullet touches any target it has not already hit,
	/// stopping at the first one, without applying damage.
	/// </summary>
	public bool DoubleBazookaBulletHitCheck(int _char_id, int _bullet_id, float _hit_len)
	{
		bool bHitCheck = false;
		
		for (int enm_id = 0; enm_id < CHARA_MAX; enm_id++)
		{
			ChrStatus chr = G_Ring.ChrList[enm_id];
			if(!isTargetChr(enm_id)) {			// 戦闘中以外
				continue;
			}
			if(G_Ring.ChrList[enm_id].isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
				continue;			
			}

			// With bullet id -1 or an inactive bullet, every slot is skipped and the result is
			// false.
			if (_bullet_id == -1){
				continue;
			}

			if (!BulletManager.ChkActiveBullet(_bullet_id))
				continue;
			
			Vector2 b_pos = BulletManager.GetBulletPos(_bullet_id);
			
			// Offsetting by CHARA_MAX keeps bullet hit records separate from those keyed by
			// character attackers.
			int hit_id = CHARA_MAX + _bullet_id;

			// ヒット判定
			float xx = chr.nowpos.x - b_pos.x;
			float yy = chr.nowpos.y - b_pos.y;
			double dist = System.Math.Sqrt(xx * xx + yy * yy);
			// Leaving range clears this bullet's record for the character, so re-entry can hit
			// again.
			if (dist > chr.sizeH + _hit_len)
			{
				HitManager.clrHit(hit_id, enm_id);
				continue;
			}
			
			if (HitManager.chkHit(hit_id, enm_id))
				continue;

			bHitCheck = true;
			break;
		}

		return bHitCheck;
	}

	/// <summary>
	/// Damage pass for one bazooka bullet. It repeats the checks of DoubleBazookaBulletHitCheck
	/// but, instead of stopping, damages every in-range target this bullet has not yet hit.
	/// </summary>
	public void DoubleBazookaBulletDamage(int _char_id, int _bullet_id, float _hit_len, float _combo_attack_rate)
	{
		for (int enm_id = 0; enm_id < CHARA_MAX; enm_id++)
		{
			ChrStatus chr = G_Ring.ChrList[enm_id];
			if(!isTargetChr(enm_id)) {			// 戦闘中以外
				continue;
			}
			if(G_Ring.ChrList[enm_id].isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
				continue;			
			}
			
			if (_bullet_id == -1) {
				continue;
			}
			
			if (!BulletManager.ChkActiveBullet(_bullet_id))
				continue;
			
			Vector2 b_pos = BulletManager.GetBulletPos(_bullet_id);
			
			int hit_id = CHARA_MAX + _bullet_id;
			
			// ヒット判定
			float xx = chr.nowpos.x - b_pos.x;
			float yy = chr.nowpos.y - b_pos.y;
			double dist = System.Math.Sqrt(xx * xx + yy * yy);
			if (dist > chr.sizeH + _hit_len)
			{
				HitManager.clrHit(hit_id, enm_id);
				continue;
			}

			if (HitManager.chkHit(hit_id, enm_id))
				continue;
			

			bool bnusFlg = false;
			int atkdmg = (int)GetComboDmage(_char_id, enm_id, ref bnusFlg);
			// The effect appears at the midpoint between the receiver and the bullet.
			Vector2 P4 = NikuMath.GetMedPoint(chr.nowpos2, b_pos);
			SetComboHitEffect(_char_id, enm_id, P4, bnusFlg, chr);
			
			// ヒット設定
			HitManager.setHit(hit_id, enm_id, b_pos);
			
			// コンボダメージ更新
			atkdmg = (int)COMBO_UpdateDmage(enm_id, _char_id, atkdmg, -1);
			
			// ダメージ表示
			SetHitDmagePos(enm_id, _char_id, atkdmg, true);
			
			// The hit is recorded under the bullet's id, so the same bullet will not damage this
			// character again until it leaves range.
			G_ChrBall[enm_id].SetKnockBack();
		}
	}


	/// <summary>
	/// Public entry; returns false when the ball refuses the start.
	/// </summary>
	public bool ComboAssaultRifleStart(int _myid, ComboData.Type _combo_type) {
		return _ComboAssaultRifleStart(_myid, _combo_type);
	}
	
	/// <summary>
	/// The ball is asked first. Only when SetCombo_AssaultRifle succeeds are combo use and count
	/// recorded, so a failed start leaves the count unchanged.
	/// </summary>
	private bool _ComboAssaultRifleStart(int _myid, ComboData.Type _combo_type)
	{
		// 弾なし
		if (!G_ChrBall[_myid].SetCombo_AssaultRifle(_combo_type)) {
			return false;
		} else {
			G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
			G_Ring.ChrList[_myid].IncrementComboUsedCount();
			return true;
		}
	}
	
	public void EnemyComboAssaultRifleStart(int tmpmyid, ComboData.Type _combo_type) {
		_EnemyComboAssaultRifleStart(tmpmyid, _combo_type);
	}
	
	private void _EnemyComboAssaultRifleStart (int tmpmyid, ComboData.Type _combo_type)
	{
		// The enemy flag is set only when the ball accepts the start.
		if(G_ChrBall[tmpmyid].SetCombo_AssaultRifle(_combo_type)){
			G_Ring.ChrList[tmpmyid].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );	// 判定LOG活用
		}
	}

	/// <summary>
	/// Ring-stone bullet hit: damages at most one character per call, since the loop breaks after
	/// the first hit. No knockback is applied.
	/// </summary>
	public bool RingStoneBulletHitCheck(int _char_id, int _bullet_id, float _hit_len)
	{
		int atkdmg = 0;
		bool bnusFlg = false;
		bool bHitCheck = false;
		
		for (int enm_id = 0; enm_id < CHARA_MAX; enm_id++)
		{
			ChrStatus chr = G_Ring.ChrList[enm_id];
			if(!isTargetChr(enm_id)) {			// 戦闘中以外
				continue;
			}
			if(G_Ring.ChrList[enm_id].isInCounterExe) {		// カウンタ反撃実行中はヒットさせない。
				continue;			
			}
			// Characters already in the knockback state are skipped entirely, and their hit record
			// is left untouched.
			if (G_ChrBall[enm_id].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK) {
				continue;
			}
			if (_bullet_id == -1){
				continue;
			}
			
			if (!BulletManager.ChkActiveBullet(_bullet_id)) {
				continue;
			}
			
			Vector2 b_pos = BulletManager.GetBulletPos(_bullet_id);
			
			// CharacterCamの弾は攻撃相手の配列[20~69]
			int hit_id = CHARA_MAX + _bullet_id;
			
			// ヒット判定
			float dist = Vector2.Distance(chr.nowpos2, b_pos);
			// The distance is computed with Vector2.Distance in float, unlike the bazooka checks,
			// which use double.
			if (dist > chr.sizeH + _hit_len)
			{
				HitManager.clrHit(hit_id, enm_id);
				continue;				
			}
			
			if (HitManager.chkHit(hit_id, enm_id))
				continue;

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22, 1f);

			atkdmg = (int)GetComboDmage(_char_id, enm_id, ref bnusFlg);
			
			Vector2 P4 = NikuMath.GetMedPoint(chr.nowpos2, b_pos);
			
			SetComboHitEffect(_char_id, enm_id, P4, bnusFlg, chr);
			
			// ヒット設定
			HitManager.setHit(hit_id, enm_id, b_pos);

			// コンボダメージ更新
			atkdmg = (int)COMBO_UpdateDmage(enm_id, _char_id, atkdmg, -1);
			
			// ダメージ表示
			SetHitDmagePos(enm_id, _char_id, atkdmg, true);
			
			bHitCheck = true;
			break;
		}

		return bHitCheck;
	}

	/// <summary>
	/// Public entry; returns false when the ball refuses the start.
	/// </summary>
	public bool ComboNinjaSwordStart(int _myid, ComboData.Type _combo_type) {
		return _ComboNinjaSwordStart(_myid, _combo_type);
	}
	
	/// <summary>
	/// As with AssaultRifle, combo use and count are recorded only after the ball accepts the
	/// NinjaSword start.
	/// </summary>
	private bool _ComboNinjaSwordStart(int _myid, ComboData.Type _combo_type)
	{
		if (!G_ChrBall[_myid].SetCombo_NinjaSword()) {
			return false;
		} else {
			G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
			G_Ring.ChrList[_myid].IncrementComboUsedCount();
			return true;
		}
	}
}
