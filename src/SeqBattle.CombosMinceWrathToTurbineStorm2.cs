using System;
using System.Collections.Generic;
using UnityEngine;
using static NIKU_ENUMS;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	// 敵の必殺技 : 血で血を輝かせろ.
	// ※自分の場合は _EnemyComboMinceWrathStart() を直接を呼ぶ.
	private void _EnemyComboMinceWrathStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_MinceWrath();
	}

	public bool ComboHeavyBlowStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetCombo_HeavyBlow();
		return true;
	}

	public void EnemyComboHeavyBlowStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_HeavyBlow();
	}

	public bool ComboHundredTearHariteStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetComboHundredTearHarite();
		return true;
	}

	public void EnemyComboHundredTearHariteStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetComboHundredTearHarite();
	}

	// 百裂撃（痛手）用、当たり判定の処理のみ.
	public void HundredTearHariteHitDamage(int _atkid, int _hitid)
	{
		ChrStatus atk_inf = G_Ring.ChrList[_atkid];
		ChrStatus hit_inf = G_Ring.ChrList[_hitid];

		if (!isComboTargetChr(_hitid)) {
			return;    // ターゲットチケット以外には当たらない.
		}

		bool is_kanzen_taihi = false;
		int atk_damage = (int)GetComboDmage(_atkid, _hitid, ref is_kanzen_taihi);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40);

		// ダメージ表示の座標をずらす
		Vector2 offset = new Vector2( NikuMath.GetRandF(45.0f, -45.0f ), NikuMath.GetRandF(45.0f, -45.0f) );

		Vector2 pos = hit_inf.nowpos2 + offset;
		SetComboHitEffect(_atkid, _hitid, pos, is_kanzen_taihi, hit_inf);

		atk_damage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, atk_damage);
		SetHitDmagePos(_hitid, _atkid, atk_damage);

		G_ChrBall[_hitid].SetKnockBack();
		
	}
	
	// コンボ技: 剛脳爆転
	public bool ComboGlobalBrainSpinStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetCombo_GlobalBrainSpin();
		return true;
	}

	public void EnemyComboGlobalBrainSpinStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_GlobalBrainSpin();
	}

	public void ComboDamageAreaWithAddStatusForGlobalBrainSpin(HashSet<int> _weekHitIdSet, int _atkId, int _targetId, Vector2 _areaCenter, float _areaRadius, SeId _se = SeId.SE_20)
	{
		var isSE = true;
		for (int _rcvId=0; _rcvId<CHARA_MAX; ++_rcvId){
			ChrStatus tmprcvinf = SeqBattle.Instance.G_Ring.ChrList[_rcvId];

			if (!isComboTargetChr(_rcvId, true)) {
				 continue;	//ターゲットチェック
			}

			var distance = Vector2.Distance(_areaCenter, tmprcvinf.nowpos2);
			if (distance > _areaRadius + tmprcvinf.sizeH) {
				continue;
			}

			if (HitManager.chkHit(_atkId, _rcvId)) {
				continue;
			}

			if (isSE) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( _se );
				isSE = false;
			}

			var isKanzentaihi = false;
			var _damage = (int)GetComboBulletDamageForGlobalBrainSpin(_weekHitIdSet, _atkId, _rcvId, _targetId, _areaCenter, Mathf.RoundToInt( _areaRadius ), ref isKanzentaihi);
			SetComboHitEffect(_atkId, _rcvId, tmprcvinf.nowpos, isKanzentaihi, tmprcvinf);

			_damage = (int)COMBO_UpdateDamageWithAddStatus( _rcvId, _atkId, _damage );
			SetHitDmagePos(_rcvId, _atkId, _damage);
			tmprcvinf.chrBall.SetKnockBack();
		}
	}

	public void ComboTargetSurehitDamageForGlobalBrainSpin(HashSet<int> _weekHitIdSet, ChrStatus _atkStatus, ChrStatus _hitStatus, int _targetId)
	{
		var _atkId = _atkStatus.chrid;
		var _rcvId = _hitStatus.chrid;

		if (!isComboTargetChr(_rcvId))
			return;
		
		HitManager.clrHit(_atkId, _rcvId);

		var isKanzentaihi = false;
		var _damage = (int)GetComboBulletDamageForGlobalBrainSpin(_weekHitIdSet, _atkId, _rcvId, _targetId, _hitStatus.nowpos2, Mathf.RoundToInt(_atkStatus.sizeH), ref isKanzentaihi);
		SetComboHitEffect( _atkId, _rcvId, _hitStatus.nowpos2, isKanzentaihi, _hitStatus );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
		HitManager.setHit(_atkId, _rcvId, _hitStatus.nowpos2);

		_damage = (int)COMBO_UpdateDamageWithAddStatus(_rcvId, _atkId, _damage);
		SetHitDmagePos(_rcvId, _atkId, _damage);
		G_ChrBall[_rcvId].SetKnockBack();
	}

	shielded_int GetComboBulletDamageForGlobalBrainSpin(HashSet<int> _weekHitIdSet, int _atkId, int _rcvId, int _targetId, Vector2 _checkPos, int _checkSize, ref bool _isHitWeak)
	{
		bool isatkch = _atkId >= 0 ? G_Ring.ChrList[_atkId].isBreakOn : false;
		int _damage = GetComboAtkDamage(_atkId, isatkch);

		var cb_type = RingCashManager.GetCharaComboType(_atkId, isatkch);
		var hit_enableflag = !_weekHitIdSet.Contains(_rcvId);
		if (_rcvId == _targetId && hasActiveWeakPoint(_rcvId))
		{
			// ヒットした場合に、ボールの位置を修正するための情報をセット.
			_checkPos   = G_Ring.ChrList[_rcvId].GetWeakHitPos();
		}

		// _rcvの弱体化判定
		if (this._isHitWeakComboType( cb_type ) && this._ChkHitWeakProc(_rcvId, _checkPos, _checkSize, false, hit_enableflag) )
		{
			_isHitWeak = true;
			_weekHitIdSet.Add(_rcvId);
			_damage = NikuMath.MulIntFloat( _damage, GetWeakHitDamageRate(_atkId) );
		}

#if true
		if ( Config.isDebug ) {
			var debugIsRcvCh = _rcvId >= 0 ? G_Ring.ChrList[_rcvId].isBreakOn : false;
			debugFriendAttackDamage += (int)_getAttackDamage( _damage, _atkId, _rcvId, isatkch, debugIsRcvCh );
		}
#endif
		return _damage;
	}

	// コンボ技: エキスパンド.
	public bool ComboBigFistStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_BigFist();

		return true;
	}

	public void EnemyComboBigFistStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_BigFist();
	}

	public void BigFistAreaWithAddStatus(int _atkId, Vector2 _areaCenter, float _areaRadius)
	{
		var isSE = true;
		for (int _rcvId=0; _rcvId<CHARA_MAX; ++_rcvId){
			ChrStatus tmprcvinf = SeqBattle.Instance.G_Ring.ChrList[_rcvId];

			if (!isComboTargetChr(_rcvId, true)) {
				 continue;	//ターゲットチェック
			}

			var distance = Vector2.Distance(_areaCenter, tmprcvinf.nowpos2);
			if (distance > _areaRadius + tmprcvinf.sizeH) {
				continue;
			}

			if (HitManager.chkHit(_atkId, _rcvId)) {
				continue;
			}

			if (isSE) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);
				isSE = false;
			}

			var isKanzentaihi = false;
			int _damage = (int)GetComboBulletSizeDmage(_atkId, _rcvId, _areaCenter, (int)_areaRadius, ref isKanzentaihi, false);
			SetComboHitEffect(_atkId, _rcvId, tmprcvinf.nowpos, isKanzentaihi, tmprcvinf);
			HitManager.setHit(_atkId, _rcvId, tmprcvinf.nowpos);

			// ビッグフィスト攻撃力減衰
			float fistDuryokuModifier = GetBigFistDamageRate(_areaCenter, _areaRadius, tmprcvinf);
			_damage = (int)COMBO_UpdateDamageWithAddStatus( _rcvId, _atkId, (int)(_damage*fistDuryokuModifier) );
			SetHitDmagePos(_rcvId, _atkId, _damage);
			tmprcvinf.chrBall.SetKnockBack();
		}
	}

	float GetBigFistDamageRate(Vector3 _centerPos, float _areaRadius, ChrStatus hitChrStatus)
	{
		var distance = Vector2.Distance(_centerPos, hitChrStatus.nowpos);
		float modifier = 1f;
		if ( ( hitChrStatus.sizeH + (_areaRadius*2.0f/3.0f) ) < distance)
		{
			modifier = 0.5f;
		}
		else if ( ( hitChrStatus.sizeH + (_areaRadius*1.0f/3.0f) ) < distance )
		{
			modifier = 0.75f;
		}
		else
		{
			modifier = 1f;
		}

		return modifier;
	}
	
	// コンボ技: スーパー防御アップ.
	public bool ComboSuperDefenceBoostStart(int _myId, int _hitId, ComboData.Type _comboType)
	{
		return _ComboSuperDefenceBoostStart( _myId, _hitId, _comboType );
	}

	private bool _ComboSuperDefenceBoostStart(int _myId, int _hitId, ComboData.Type _comboType)
	{
		// プレイヤーのコンボステータスを発動中の状態に設定しておく.
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();

		// 発動側に防御アップ効果を付与.
		G_Ring.ChrList[_hitId].SetBuffDefenceupComboCoef( (shielded_float)(1.0f - StageDataManager.Instance.GetCharaComboRateA(_myId)), (shielded_int)3, true );

		StartCoroutine( G_ChrBall[_hitId].DefenceUpEffectOn(true, RingCashManager.GetCharaSize(_hitId)) );

		G_ChrBall[_myId].SetComboWait();

		return true;
	}
	
	// コンボ技: 電撃リング
	public bool ComboElectricRingStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboElectricRingStart( _myid, _combo_type );
	}

	private bool _ComboElectricRingStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_ElectricRing();
		return true;
	}

	// 敵の必殺技 : 電撃リング
	// ※自分の場合は _EnemyComboElectricRingStart() を直接を呼ぶ.
	public void EnemyComboElectricRingStart(int tmpmyid)
	{
		_EnemyComboElectricRingStart( tmpmyid );
	}

	private void _EnemyComboElectricRingStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_ElectricRing();
	}	
	
	// 電撃りんぐのヒット処理(当たり判定後のもの).
	public void _ElectricRing_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus, Vector2 hitPos)
	{
		// ターゲットチケット以外にはヒットしない.
		if (rcvStatus.isTargetChr() ) {
			bool is_kanzentaihi = false;
			int damage = (int)GetComboBulletDmage(atkStatus.chrid, rcvStatus.chrid, hitPos, ref is_kanzentaihi, false);

			var hit_point = ( rcvStatus.nowpos2 + hitPos ) / 2.0f;
			SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, hit_point, is_kanzentaihi, rcvStatus);

			if( !ChkCounterExec( rcvStatus.getChrid() ) )
			{
				rcvStatus.chrBall.SetKnockBack();
			}

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);
			HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
			damage = (int)COMBO_UpdateDamageWithAddStatus(rcvStatus.chrid, atkStatus.chrid, damage);
			SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, damage);
		}
	}	

	// コンボ技 : 二段階ブーステッドビーム
	public bool ComboDoubleBoilingShotStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_DoubleBoilingShot();
		return true;
	}

	public void EnemyComboDoubleBoilingShotStart(int _myid)
	{
		G_Ring.ChrList[_myid].setComboDataUse(ComboData.Type.DoubleBoilingShot, _myid);
		G_Ring.ChrList[_myid].setStatusFlag(8388608ul);
		G_ChrBall[_myid].SetCombo_DoubleBoilingShot();
	}

	/// <summary>オプション１</summary>
	public void ComboDoubleBoilingShotBeamHitCheck(ChrBall.DoubleBoilingShotInfo _execInfo, int _bulletId, float _hitSize, Vector2 _bulletPosST, Vector2 _bulletPosED)
	{
		for (int rcvId = 0; rcvId < CHARA_MAX; rcvId++) {

			if (!isComboTargetChr(rcvId, true)) {
				continue;	//ターゲットチェック
			}

			int bulletObjId = CHARA_MAX + _bulletId;	//弾のIDは　弾の番号＋20

			if( !isValidHitBullet( _bulletId, bulletObjId, rcvId) ){
				continue;
			}

			Vector2 bulletPos	= BulletManager.GetBulletPos( _bulletId );

			ChrStatus rcvStatus	= SeqBattle.Instance.G_Ring.ChrList[rcvId];
			Vector2 rcvPos		= rcvStatus.nowpos2;
			var rcvSize			= rcvStatus.sizeH;

			float distance = Vector2.Distance( rcvPos, bulletPos );

			
			double hitAng = NikuMath.GetPoint2Ang(_bulletPosST, bulletPos);
			
			// 弾の位置じゃなくて、レーザー直線上の位置で当たるかを判定する
			if (distance > rcvSize + _hitSize) {
				
				
				double distanceToRcv = Vector2.Distance(_bulletPosST, rcvStatus.nowpos2);
				double distanceToBullet = Vector2.Distance(_bulletPosST, bulletPos);
				
				// あたっていないか 当たってもオーバーキルしてしまうので除外
				if (distanceToRcv >= distanceToBullet) {
					continue;
				}

				//座標をずらしてチェック
				bulletPos = _bulletPosST + NikuMath.GetAng2Vect(distanceToRcv, hitAng);

				distance = Vector2.Distance( rcvPos, bulletPos );

				if (distance > rcvSize + _hitSize) {
					continue;
				}
			}
			
			bulletPos = ComboBulletPiercingBulletCheckWeakPointHit(rcvId, bulletPos, _bulletPosST, _bulletPosED, hitAng, _hitSize);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
			bool isKanzentaihi = false;
			int damage				= GetComboBulletDamageForDoubleBoilingShot(_execInfo, rcvId, bulletPos, ref isKanzentaihi);
			
			SetComboHitEffect(_execInfo.myChrId, rcvId, rcvStatus.nowpos2, isKanzentaihi, rcvStatus);

			HitManager.setHit(bulletObjId, rcvId, bulletPos);

			damage = (int)COMBO_UpdateDamageWithAddStatus(rcvId, _execInfo.myChrId, damage);
			SetHitDmagePos(rcvId, _execInfo.myChrId, damage);

			G_ChrBall[rcvId].SetKnockBack();
			
			break;
		}
	}
	
	private int GetComboBulletDamageForDoubleBoilingShot(ChrBall.DoubleBoilingShotInfo _execInfo, int _rcvId, Vector2 _checkPos, ref bool _isHitWeak)
	{
		var _atkId = _execInfo.myChrId;
		var isatkch = _execInfo.myStatus.isBreakOn;
		int _damage = GetComboAtkDamage(_atkId, isatkch);

		var cb_type = RingCashManager.GetCharaComboType(_atkId, isatkch);
		int _x = this._getComboLen( _atkId, _rcvId, cb_type, false );

		// 中弾の無視:弱体化判定
		var hit_enableflag = !_execInfo.weakHitChrIdSet.Contains( _rcvId );
		if (this._isHitWeakComboType( cb_type ) && Instance._ChkHitWeakProc( _rcvId, _checkPos, _x, false, hit_enableflag ) )
		{
			_isHitWeak = true;
			_execInfo.weakHitChrIdSet.Add( _rcvId );
			_damage = NikuMath.MulIntFloat( _damage, GetWeakHitDamageRate(_atkId) );
		}

		// Debug
#if true
		if ( Config.isDebug ) {
			debugFriendAttackDamage += (int)this._getAttackDamage( _damage, _atkId, _rcvId, _execInfo.myStatus.isBreakOn, G_Ring.ChrList[_rcvId].isBreakOn );
		}
#endif
		return _damage;
	}
	
	// コンボ技 : スモーキングジンギスカン
	public bool ComboSpitfireGeneticStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_SpitfireGenetic();

		return true;
	}

	public void EnemyComboSpitfireGeneticStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_SpitfireGenetic();
	}
	
	/// <summary>オプションA,B,C,D</summary>
	///
	/// <description>範囲ダメージ処理 //敵と味方の処理が統合され冗長になっていますが、
	/// 処理を共通化しようとすると条件が大幅に増えバグを山程生みそうだったのでひとまず現状で</description>
	public void ComboDamageAreaWithAddStatusForSpitfireGenetic(HashSet<int> _weekHitIdSet, int _atkId, Vector2 _areaCenter, float _areaRadius)
	{

		var isSE = true;
		HitManager.resetHit(_atkId);
		for (int _rcvId=0; _rcvId<CHARA_MAX; ++_rcvId){
			ChrStatus tmprcvinf = SeqBattle.Instance.G_Ring.ChrList[_rcvId];

			if (!isComboTargetChr(_rcvId, true)) {
				 continue;	//ターゲットチェック
			}

			var distance = Vector2.Distance(_areaCenter, tmprcvinf.nowpos2);
			if (distance > _areaRadius + tmprcvinf.sizeH) {
				continue;
			}

			if (HitManager.chkHit(_atkId, _rcvId)) {
				continue;
			}

			if (isSE) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
				isSE = false;
			}

			var isKanzentaihi = false;
			int _damage = (int)GetComboDamageForSpitfireGenetic(_weekHitIdSet, _atkId, _rcvId, _areaCenter, Mathf.RoundToInt( _areaRadius ), ref isKanzentaihi);
			SetComboHitEffect(_atkId, _rcvId, tmprcvinf.nowpos, isKanzentaihi, tmprcvinf);

			_damage = (int)COMBO_UpdateDamageWithAddStatus( _rcvId, _atkId, _damage );
			SetHitDmagePos(_rcvId, _atkId, _damage);

			tmprcvinf.chrBall.SetKnockBack();
		}
	}
	
	shielded_int GetComboDamageForSpitfireGenetic(HashSet<int> _weekHitIdSet, int _atkId, int _rcvId, Vector2 _checkPos, int _checkSize, ref bool _isHitWeak)
	{
		bool isatkch = _atkId >= 0 ? G_Ring.ChrList[_atkId].isBreakOn : false;
		int _damage = GetComboAtkDamage(_atkId, isatkch );

		var cb_type = RingCashManager.GetCharaComboType(_atkId, isatkch);
		var hit_enableflag = !_weekHitIdSet.Contains(_rcvId);

		// _rcvの弱体化判定
		if (this._isHitWeakComboType( cb_type ) && this._ChkHitWeakProc(_rcvId, _checkPos, _checkSize, false, hit_enableflag) )
		{
			_isHitWeak = true;
			_weekHitIdSet.Add(_rcvId);
			_damage = NikuMath.MulIntFloat( _damage, GetWeakHitDamageRate(_atkId) );
		}

		// Debug
#if true
		if ( Config.isDebug ) {
			var debugIsRcvCh = _rcvId >= 0 ? G_Ring.ChrList[_rcvId].isBreakOn : false;
			debugFriendAttackDamage += (int)_getAttackDamage( _damage, _atkId, _rcvId, isatkch, debugIsRcvCh );
		}
#endif
		return _damage;
	}

	
	// コンボ技: アフェクションフォッシル
	public bool ComboFossilManiaStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboFossilManiaStart( _myid, _combo_type );
	}

	private bool _ComboFossilManiaStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_FossilMania();
		return true;
	}

	// 敵の必殺技 : コンボ技: アフェクションフォッシル
	// ※自分の場合は _EnemyComboFossilManiaStart() を直接を呼ぶ.
	public void EnemyComboFossilManiaStart(int tmpmyid)
	{
		_EnemyComboFossilManiaStart( tmpmyid );
	}

	private void _EnemyComboFossilManiaStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_Ring.ChrList[tmpmyid].SetCharaPat(DISPPAT.WAIT);
		G_ChrBall[tmpmyid].SetCombo_FossilMania();
	}	
	
	// コンボ技: スイングダイナマイト2
	public bool ComboSingDemolitionWaveStart(int _myId, ComboData.Type _comboType)
	{
		return _ComboSingDemolitionWaveStart(_myId, _comboType);
	}

	bool _ComboSingDemolitionWaveStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetCombo_SingDemolitionWave();
		return true;
	}

	public void EnemyComboSingDemolitionWaveStart(int _myId)
	{
		_EnemyComboSingDemolitionWaveStart(_myId);
	}

	void _EnemyComboSingDemolitionWaveStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_SingDemolitionWave();
	}
	
	// コンボ技: エイトワンダーブラシ
	public bool ComboWashAssShowerStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetComboWashAssShower();
		return true;
	}

	public void EnemyComboWashAssShowerStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetComboWashAssShower();
	}

	public void WashAssShowerShotDamageHitCheck(ChrBall.WashAssShowerComboInfo _comboInfo, int _bulletId, Vector2 _bulletStartPos, Vector2 _bulletEndPos)
	{
		float _hitSize = SM_BULLET_SPEED;

		var _atkId = _comboInfo.myChrId;
		for (int rcvId = 0; rcvId < CHARA_MAX; rcvId++) {
			if (!isComboTargetChr(rcvId, true)) {
				continue;	//ターゲットチェック
			}

			var bulletObjId = CHARA_MAX + _bulletId;	//弾のIDは　弾の番号＋20
			if (!isValidHitBullet(_bulletId, bulletObjId, rcvId)) {
				continue;
			}

			Vector2 bulletPos = BulletManager.GetBulletPos(_bulletId);

			ChrStatus rcvStatus = SeqBattle.Instance.G_Ring.ChrList[rcvId];
			Vector2 rcvPos = rcvStatus.nowpos2;
			float rcvSize = rcvStatus.sizeH;

			float distance = Vector2.Distance(rcvPos, bulletPos);

			
			double hitAng = NikuMath.GetPoint2Ang(_bulletStartPos, bulletPos);
			
			// 弾の位置じゃなくて、レーザー直線上の位置で当たるかを判定する
			if (distance > rcvSize + _hitSize ) {
				
				
				double distanceToRcv = Vector2.Distance(_bulletStartPos, rcvStatus.nowpos2);
				double distanceToBullet = Vector2.Distance(_bulletStartPos, bulletPos);
				
				// あたっていないか 当たってもオーバーキルしてしまうので除外
				if (distanceToRcv >= distanceToBullet) {
					continue;
				}

				//座標をずらしてチェック
				bulletPos = _bulletStartPos + NikuMath.GetAng2Vect(distanceToRcv, hitAng);

				distance = Vector2.Distance(rcvPos, bulletPos);

				if (distance > rcvSize + _hitSize) {
					continue;
				}
			}
			
			bulletPos = ComboBulletPiercingBulletCheckWeakPointHit(rcvId, bulletPos, _bulletStartPos, _bulletEndPos, hitAng, _hitSize);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
			bool is_kanzentaihi = false;
			int _damage = GetComboWeakHitDamageForOneHitWeakPoint(_comboInfo.myStatus, rcvId, _comboInfo.WeakHitChrIdSet, bulletPos, ref is_kanzentaihi );

			SetComboHitEffect(_atkId, rcvId, rcvStatus.nowpos2, is_kanzentaihi, rcvStatus);

			HitManager.setHit(bulletObjId, rcvId, bulletPos);

			_damage = (int)COMBO_UpdateDamageWithAddStatus(rcvId, _atkId, _damage);
			SetHitDmagePos(rcvId, _atkId, _damage);
			
			/*非カウンター攻撃を受けた*/
			G_ChrBall[rcvId].SetKnockBack();
			
			break;
		}
	}
	
	// コンボ技: ZERO悲劇2
	public bool ComboZeroTragedy2Start(int _myid, ComboData.Type _combo_type)
	{
		return _ComboZeroTragedy2Start( _myid, _combo_type );
	}
	
	bool _ComboZeroTragedy2Start(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_ZeroTragedy2();
		return true;
	}
	
	// 敵の必殺技 : コンボ技: ZERO悲劇2
	// ※自分の場合は _EnemyComboZeroTragedy2Start() を直接を呼ぶ.
	public void EnemyComboZeroTragedy2Start(int _myId)
	{
		_EnemyComboZeroTragedy2Start(_myId);
	}
	
	void _EnemyComboZeroTragedy2Start(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_ZeroTragedy2();
	}

	// ZERO悲劇2のヒットチェック.
	public void _ZeroTragedy2Hit( int _atkid, ChrStatus _hitStatus)
	{
		if ( !_hitStatus.isTargetChr() ) {
			return;	// ターゲットチェック.
		}

		if ( _hitStatus.isInCounterExe ) {
			return; // カウンター発動中にはZEROをぶつけると謎の気絶をする.
		}

		int _hitid = _hitStatus.chrid;

		if( HitManager.chkHit(_atkid, _hitid) ) {
			return; 
		}
		
		bool is_kanzentaihi = false;
		int atk_damage = (int)GetComboDmage(_atkid, _hitid, ref is_kanzentaihi);
		
		// ヒットエフェクト.
		SetComboHitEffect( _atkid, _hitid, _hitStatus.nowpos2, is_kanzentaihi, _hitStatus );
		
		// 連続ヒット防止.
		HitManager.setHit(_atkid, _hitid, _hitStatus.nowpos2);
		
		// SE.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40);

		// ZERO悲劇2で死んだ.
		_hitStatus.setStatusFlag(524288ul);

		// 補正いれてダメージ.
		atk_damage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, atk_damage);
		SetHitDmagePos(_hitid, _atkid, atk_damage);
		
		// くの字にさせる
		_hitStatus.chrBall.SetKnockBack();
	}

	// コンボ技 : スモークディスチャージャー.
	public bool ComboSmokeDischagerStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetCombo_SmokeDischager();
		return true;
	}

	public void EnemyComboSmokeDischagerStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_SmokeDischager();
	}

	public void SmokeDischagerSmokeHitCheck(ChrStatus _atkStatus, Vector2 _areaCenter, List<int> _bulletHitIdList)
	{
		float _areaRadius = 20 * 3.5f;
		for (int _rcvId=0; _rcvId<CHARA_MAX; ++_rcvId){
			ChrStatus tmprcvinf = SeqBattle.Instance.G_Ring.ChrList[_rcvId];

			// ターゲットチェック.
			if ( !tmprcvinf.isTargetChr() ) {
				 continue;	
			}

			// カウンター中にはヒットしない.
			if ( tmprcvinf.isInCounterExe ) {
				 continue;	
			}

			// くの字中はヒットしない.
			if ( tmprcvinf.chrBall.IsConfKnockBack() ) {
				 continue;	
			}

			// 弾の煙にヒットした場合はこの段階ではダメージを与えない.
			if ( _bulletHitIdList.Contains( _rcvId ) ) {
				continue;
			}			

			var distance = Vector2.Distance(_areaCenter, tmprcvinf.nowpos2);
			if (distance > _areaRadius + tmprcvinf.sizeH) {
				continue;
			}

			COMBO_UpdateDamageWithAddStatus( _rcvId, _atkStatus.chrid, 0, 0 );
		}
	}

	// コンボ技 : バーベルドロップ.
	public bool ComboBarbellDropStart(int _myId, ComboData.Type _comboType)
	{
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);
		G_Ring.ChrList[_myId].IncrementComboUsedCount();
		G_ChrBall[_myId].SetCombo_BarbellDrop();
		return true;
	}

	public void EnemyComboBarbellDropStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_BarbellDrop();
	}
	
	// コンボ技: 極ミョーの頭
	public bool ComboKinkotsuHeadStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_KinkotsuHead();

		return true;
	}
	
	// 敵コンボ技 : 極ミョーの頭.
	// ※自分の場合は ComboKinkotsuHeadStart() を直接を呼ぶ.
	public void EnemyComboKinkotsuHeadStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(8388608ul);
		G_ChrBall[tmpmyid].SetCombo_KinkotsuHead();
	}

	public void KinkotsuHeadUpdateDamageWithAddStatus(int _atkId, Vector2 _atkPos)
	{
		var isSE = true;
		ChrStatus tmpatkinf = SeqBattle.Instance.G_Ring.ChrList[_atkId];
		for (int _rcvId=0; _rcvId<CHARA_MAX; ++_rcvId){
			ChrStatus tmprcvinf = SeqBattle.Instance.G_Ring.ChrList[_rcvId];

			if (!isComboTargetChr(_rcvId)) {
				 continue;	//ターゲットチェック
			}

			var distance = Vector2.Distance(_atkPos, tmprcvinf.nowpos2);
			if (distance > tmpatkinf.sizeH + tmprcvinf.sizeH) {
				HitManager.clrHit(_atkId, _rcvId);
				continue;
			}

			if (HitManager.chkHit(_atkId, _rcvId)) {
				continue;
			}

			if (isSE) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
				isSE = false;
			}

			var isKanzentaihi = false;
			var _damage = (int)GetComboDmage( _atkId, _rcvId, ref isKanzentaihi );
			SetComboHitEffect(_atkId, _rcvId, tmprcvinf.nowpos, isKanzentaihi, tmprcvinf);
			HitManager.setHit(_atkId, _rcvId, tmprcvinf.nowpos);

			_damage = (int)COMBO_UpdateDamageWithAddStatus( _rcvId, _atkId, _damage );
			SetHitDmagePos(_rcvId, _atkId, _damage);

			tmprcvinf.chrBall.SetKnockBack();
		}
	}
	
	// コンボ技: ターニングストーム2
	public bool ComboTurbineStorm2Start(int _myid, ComboData.Type _combo_type)
	{
		return _ComboTurbineStorm2Start( _myid, _combo_type );
	}

	private bool _ComboTurbineStorm2Start(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_TurbineStorm2();
		return true;
	}

	public void EnemyComboTurbineStorm2Start(int _myId)
	{
		_EnemyComboTurbineStorm2Start( _myId);
	}

	private void _EnemyComboTurbineStorm2Start(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(8388608ul);
		G_ChrBall[_myId].SetCombo_TurbineStorm2();
	}

	// ターニングストーム2のヒットチェック.
	public void _TurbineStorm2Hit( int _atkid, ChrStatus _hitStatus, Vector2 hitPos)
	{
		if ( !_hitStatus.isTargetChr() ) {
			return;	// ターゲットチェック.
		}

		if ( _hitStatus.isInCounterExe ) {
			return; // カウンター発動中にはZEROをぶつけると謎の気絶をする.
		}

		int _hitid = _hitStatus.chrid;
		
		bool is_kanzentaihi = false;
		int atk_damage = (int)GetComboBulletDmage(_atkid, _hitid, hitPos, ref is_kanzentaihi);
		
		// ヒットエフェクト.
		SetComboHitEffect( _atkid, _hitid, _hitStatus.nowpos2, is_kanzentaihi, _hitStatus );
		
		// 連続ヒット防止.
		HitManager.setHit(_atkid, _hitid, _hitStatus.nowpos2);
		
		// SE.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

		// ターニングストーム2で死んだ
		_hitStatus.setStatusFlag(524288ul);

		// 補正いれてダメージ.
		atk_damage = (int)COMBO_UpdateDamageWithAddStatus(_hitid, _atkid, atk_damage);
		SetHitDmagePos(_hitid, _atkid, atk_damage);
		
		// くの字にさせる
		_hitStatus.chrBall.SetKnockBack();
	}

}
