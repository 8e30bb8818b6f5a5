/*
 * Starts combo moves and resolves their hits inside the battle sequence. Player starts record the
 * combo as used and bump its use count. Enemy starts set the CHR_USESTS_SPABLON status flag
 * instead. Both then hand the move to the character's ChrBall through a SetCombo_ call. Hit checks
 * usually scan the 20 character slots in G_Ring.ChrList, filter them, run a distance test and use
 * HitManager so one contact deals damage once. Each hit runs a fixed chain: raw damage, hit
 * effect, setHit, COMBO_UpdateDmage, SetHitDmagePos, and usually knockback.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio;

#region Debug
#endregion

public partial class SeqBattle : UIBase
{
	//敵の忍法
	public void EnemyComboNinjaSwordStart(int tmpmyid)
	{
		_EnemyComboNinjaSwordStart(tmpmyid);
	}

	/// <summary>
	/// The enemy version sets the SPABLON flag only when the ball accepts the ninja sword move.
	/// Like every enemy start here, it does not record the combo as used or count it.
	/// </summary>
	private void _EnemyComboNinjaSwordStart(int tmpmyid)
	{
		if (G_ChrBall[tmpmyid].SetCombo_NinjaSword() == true)
		{
			G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		}
	}

	/// <summary>
	/// Scans the slots in order and damages at most one character per call, the first that passes
	/// every filter. Returns true only when a hit landed, so false also covers a missing or
	/// inactive bullet.
	/// </summary>
	public bool ComboNinjaSwordHitCheck(int _char_id, int _bullet_id, float _hit_width, float _bullet_rot)
	{
		int _damage = 0;
		int _hit_id = 0;
		Vector2 _hit_pos;
		bool _critical = false;
		bool hasHit = false;

		// The 20 here matches the slot count assumed everywhere in this file, and it is also the
		// offset added to bullet ids below.
		for (int loop = 0; loop < 20; ++loop)
		{
			ChrStatus _c_ref = G_Ring.ChrList[loop];
			if (_c_ref.isTargetChr() == false) continue;

			if (G_Ring.ChrList[loop].isInCounterExe == true) continue;

			// A character already in a confirmed knockback is skipped, so the sword cannot stack a
			// second hit onto a knockback in progress.
			if (G_ChrBall[loop].IsConfKnockBack() == true) continue;

			// The bullet checks sit inside the loop, so an id of -1 just makes every slot fail and
			// the method returns false.
			if (_bullet_id == -1) continue;

			if (BulletManager.ChkActiveBullet(_bullet_id) == false) continue;

			Vector2 _b_pos = BulletManager.GetBulletPos(_bullet_id);

			// Bullet keys are moved past the 0–19 range that contact checks use as attacker keys,
			// so bullet 3 becomes key 23. This keeps a bullet's hit record apart from a
			// character's.
			_hit_id = 20 + _bullet_id;

			//距離判定
			float _len = (_c_ref.nowpos2 - _b_pos).magnitude;

			// This is a circle overlap test. With sizeH 40 and _hit_width 20, a distance of 70
			// exceeds 60 and counts as out of range. Clearing the record here lets the same bullet
			// hit this character again after leaving and re-entering.
			if (_len > _c_ref.sizeH + _hit_width)
			{
				//あたり無効
				HitManager.clrHit(_hit_id, loop);
				continue;
			}

			//ヒット済なら終了
			if (HitManager.chkHit(_hit_id, loop) == true) continue;

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21);

			//ダメージ計算
			_damage = (int)GetComboBulletDmage(_char_id, loop, _b_pos, ref _critical);

			// The effect is drawn halfway between the character centre and the bullet, not on
			// either one.
			_hit_pos = NikuMath.GetMedPoint(_c_ref.nowpos2, _b_pos);

			//ヒットエフェクト（おのまトペ）
			SetComboHitSelectEffect(_char_id, loop, _hit_pos, HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, _critical, _c_ref, _bullet_rot);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_hit_id, loop, _b_pos);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(loop, _char_id, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(loop, _char_id, _damage);

			//向き
			G_ChrBall[loop].SetKnockBack();

			hasHit = true;
			// Stopping here limits each call to one victim even if several characters overlap the
			// bullet.
			break;
		}

		return hasHit;
	}

	/// <summary>
	/// Follows the same steps as the ninja sword check. The differences are that only the character
	/// whose chrid equals targetCharId can be hit, the sound is SE_22, and the plain combo effect
	/// is used with no bullet rotation.
	/// </summary>
	public bool ComboMagicBulletHitCheck(int _char_id, int _bullet_id, int targetCharId, float _hit_width)
	{
		int _damage = 0;
		int _hit_id = 0;
		Vector2 _hit_pos;
		bool _critical = false;
		bool hasHit = false;

		for (int loop = 0; loop < 20; ++loop)
		{
			ChrStatus _c_ref = G_Ring.ChrList[loop];
			if (_c_ref.isTargetChr() == false) continue;

			if (G_Ring.ChrList[loop].isInCounterExe == true) continue;

			if (G_ChrBall[loop].IsConfKnockBack() == true) continue;

			// This compares the character's chrid, not the slot index, so callers must pass the
			// chrid.
			if (_c_ref.chrid != targetCharId) continue;

			if (_bullet_id == -1) continue;

			if (BulletManager.ChkActiveBullet(_bullet_id) == false) continue;

			Vector2 _b_pos = BulletManager.GetBulletPos(_bullet_id);

			_hit_id = 20 + _bullet_id;

			//距離判定
			float _len = (_c_ref.nowpos2 - _b_pos).magnitude;

			if (_len > _c_ref.sizeH + _hit_width)
			{
				//あたり無効
				HitManager.clrHit(_hit_id, loop);
				continue;
			}

			//ヒット済なら終了
			if (HitManager.chkHit(_hit_id, loop) == true) continue;

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

			//ダメージ計算
			_damage = (int)GetComboBulletDmage(_char_id, loop, _b_pos, ref _critical);

			_hit_pos = NikuMath.GetMedPoint(_c_ref.nowpos2, _b_pos);

			SetComboHitEffect(_char_id, loop, _hit_pos, _critical, _c_ref);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_hit_id, loop, _b_pos);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(loop, _char_id, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(loop, _char_id, _damage);

			//向き
			G_ChrBall[loop].SetKnockBack();

			hasHit = true;
			break;
		}

		return hasHit;
	}

	//「大牙ドリル」overridecsの実装動作をソースに引用
	//忍法処理
	public bool ComboBigTuskDrillStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboBigTuskDrillStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboBigTuskDrillStart(int _myid, ComboData.Type _combo_type)
	{
		// Every player start of this shape records the use, then counts it, then starts the ball
		// action. It returns true without checking whether the ball accepted the move.
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_BigTuskDrill();
		return true;
	}

	//敵の忍法
	public void EnemyComboBigTuskDrillStart(int tmpmyid)
	{
		_EnemyComboBigTuskDrillStart(tmpmyid);
	}

	private void _EnemyComboBigTuskDrillStart(int tmpmyid)
	{
		// Unlike the ninja sword, this enemy start sets the flag before and regardless of the ball
		// call.
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_BigTuskDrill();
	}

	//「大牙ドリル」攻撃判定発生
	public void _BigTuskDrillHitCheck(int _atkid, int _bullet_id, float _hit_len, Vector2 _bulletstpos, ref bool _first_hit)
	{
		// Sweeps for the tusk drill bullet and damages the first valid target. Its filters differ
		// from the other bullet checks: it tests alive, summon and team-attack state and
		// invisibility, and skips no knockback check. It never calls clrHit.
		int _damage;
		int _hit_id;
		bool _critical = false;

		for (int i = 0; i < 20; i++)
		{
			//ダウン中はあたり無し
			if (this.isChrAlive(i) == false) continue;

			ChrStatus _c_ref = G_Ring.ChrList[i];

			//召喚体は攻撃の対象外
			if (_c_ref.chkSummonsChara() == true) continue;

			//チームアタックで味方だったらだめ
			if (ChkTeamAtack(i) == true) continue;

			if (G_Ring.ChrList[i].isInCounterExe == true) continue;
			//透明忍法中はあたり無効
			if (G_Ring.ChrList[i].IsInvisible == true) continue;

			//あたり判定生成
			if (_bullet_id == -1) continue;

			if (BulletManager.ChkActiveBullet(_bullet_id) == false) continue;

			Vector2 _b_pos = BulletManager.GetBulletPos(_bullet_id);

			_hit_id = 20 + _bullet_id;

			float _x = _c_ref.nowpos.x - _b_pos.x;
			float _y = _c_ref.nowpos.y - _b_pos.y;

			// The distance here uses nowpos, while the sweep below measures from nowpos2.
			double _len = System.Math.Sqrt(_x * _x + _y * _y);

			//最も近いポイント座標
			Vector2 _nearpos = _b_pos;

			// When the bullet centre misses, this tests whether the bullet passed the target
			// between frames. If the target is 51 from _bulletstpos and the bullet is now 100
			// away, 51 < 100. _nearpos is then rebuilt at the target's distance along the
			// start-to-bullet angle and tested again.
			if (_len > (double)_c_ref.sizeH + _hit_len)
			{
				//前回起動時からの、
				double _oldlen = NikuMath.GetPoint2Dist(_bulletstpos, _c_ref.nowpos2);
				double _newlen = NikuMath.GetPoint2Dist(_bulletstpos, _b_pos);

				// When the bullet has not yet travelled as far as the target, the sweep cannot
				// apply, so it counts as a miss.
				if (_oldlen < _newlen)
				{
					double _sct_ang = NikuMath.GetPoint2Ang(_bulletstpos, _b_pos);

					_nearpos = NikuMath.GetAng2Vect(_oldlen, _sct_ang) + _bulletstpos;

					// もう一度チェック
					_x = _c_ref.nowpos.x - _nearpos.x;
					_y = _c_ref.nowpos.y - _nearpos.y;

					_len = System.Math.Sqrt(_x * _x + _y * _y);

					//やっぱだめ
					if (_len > _c_ref.sizeH + _hit_len) continue;
				}
				else
				{
					//あたり無効
					continue;
				}

			}

			//ヒット済なら終了
			if (HitManager.chkHit(_hit_id, i) == true) continue;

			// _first_hit is read here but never written by this method. The caller decides whether
			// the sound plays.
			if (_first_hit == false)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
			}

			// Damage is taken at the swept point _nearpos, while the effect is drawn at the
			// target's own position.
			_damage = (int)GetComboBulletDmage(_atkid, i, _nearpos, ref _critical);

			SetComboHitEffect(_atkid, i, _c_ref.nowpos2, _critical, _c_ref);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_hit_id, i, _b_pos);

			//バトルステータス減少値計算
			_damage = (int)COMBO_UpdateDmage(i, _atkid, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(i, _atkid, _damage);

			G_ChrBall[i].SetKnockBack();
			// At most one target is damaged per call, even when several are in range.
			break;
		}
	}

	//「四牙たいさつ風車」overridecsの実装動作をソースに引用
	//忍法処理
	public bool ComboShikyouTaisatuFuujiStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboShikyouTaisatuFuujiStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboShikyouTaisatuFuujiStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_ShikyouTaisatsu();
		return true;
	}

	//敵の忍法
	public void EnemyComboShikyouTaisatuFuujiStart(int tmpmyid)
	{
		_EnemyComboShikyouTaisatuFuujiStart(tmpmyid);
	}

	private void _EnemyComboShikyouTaisatuFuujiStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_ShikyouTaisatsu();
	}

	/// <summary>
	/// Applies one direct hit to a receiver chosen by the caller. There is no distance or
	/// already-hit test here, so gating is up to the caller. The HitManager key is the attacker id
	/// rather than a bullet key. A speed-down is added afterward if the receiver survives.
	/// </summary>
	public void ShikyouTaisatuFuujiAttackHitCheck(int _atkId, int _rcvId, int _downTurn, float _downRate)
	{
		ChrStatus _atkcref = G_Ring.ChrList[_atkId];
		ChrStatus _revcref = G_Ring.ChrList[_rcvId];

		//ダウン中はあたり無し
		if (isTargetChr(_rcvId) == false) return;

		if (G_Ring.ChrList[_rcvId].isInCounterExe == true) return;

		//ダメージ計算
		bool _critical = false;
		// The extra true argument makes this one of the GetComboDmage calls that differ from the
		// plain three-argument form used by Tesla and Crow Beak.
		int _damage = (int)GetComboDmage(_atkId, _rcvId, ref _critical, true);

		//ヒットエフェクト（おのまトペ）
		SetComboHitSelectEffect(_atkId, _rcvId,
							_revcref.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, false, _revcref);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
		//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
		HitManager.setHit(_atkId, _rcvId, _revcref.nowpos2);

		// The attacker, not the receiver, is marked with HITCOMBO after connecting.
		_atkcref.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

		//この攻撃によるダメージの計算、更新を行う
		_damage = (int)COMBO_UpdateDmage(_rcvId, _atkId, _damage);

		//メイン処理ダメージ
		SetHitDmagePos(_rcvId, _atkId, _damage);

		//向き
		_revcref.chrBall.SetKnockBack();

		//相手の行動速度下げる
		if (this.isChrAlive(_rcvId) == true)
		{
			_SetSpeedDownStatus(_rcvId, _downTurn, _downRate);
		}
	}

	public bool ComboJaakuChojinSinStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboJaakuChojinSinStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboJaakuChojinSinStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		// The combo type is recorded under its own name, but the ball action invoked is
		// SetCombo_EvilForGod.
		G_ChrBall[_myid].SetCombo_EvilForGod();
		return true;
	}

	//敵の忍法
	public void EnemyComboJaakuChojinSinStart(int tmpmyid)
	{
		_EnemyComboJaakuChojinSinStart(tmpmyid);
	}

	private void _EnemyComboJaakuChojinSinStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_EvilForGod();
	}

	//プレイヤーの忍法
	public bool ComboTeslaPower2Start(int _myid, ComboData.Type _combo_type)
	{
		return _ComboTeslaPower2Start(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboTeslaPower2Start(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_TeslaPower2();
		return true;
	}

	//敵の忍法
	public void EnemyComboTeslaPower2Start(int _myid)
	{
		_EnemyComboTeslaPower2Start(_myid);
	}

	private void _EnemyComboTeslaPower2Start(int _myid)
	{
		G_Ring.ChrList[_myid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[_myid].SetCombo_TeslaPower2();
	}

	/// <summary>
	/// Tests the distance from the attacker itself to one target, with no bullet involved. With
	/// sizeH 30 and _hitlen 100, a distance of 120 is within 130 and hits. There is no chkHit here,
	/// so repeat gating is the caller's job.
	/// </summary>
	public void _TeslaPower2HitCheck(int _atkid, int _hitid, double _hitlen, int _electoric_cnt)
	{
		ChrStatus _acref = G_Ring.ChrList[_atkid];
		ChrStatus _hcref = G_Ring.ChrList[_hitid];

		//ダウンを倒してない状態でヒットすることもあり得る
		if (this.isChrAlive(_hitid) == false) return;

		if (G_Ring.ChrList[_hitid].isInCounterExe == true) return;

		if (G_Ring.ChrList[_hitid].IsInvisible == true) return;

		double _len = NikuMath.GetPoint2Dist(_acref.nowpos2, _hcref.nowpos2);

		if (_len <= _hcref.sizeH + _hitlen)
		{
			//ダメージ計算
			bool _critical = false;
			int _damage = (int)GetComboDmage(_atkid, _hitid, ref _critical);

			//ヒットエフェクト（おのまトペ）
			SetComboHitSelectEffect(_atkid, _hitid,
							_hcref.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, _critical, _hcref);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51);
			// Draws two onomatopoeia effects, 60 units either side of the attacker's x, both at
			// the attacker's height.
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_12,
				_acref.nowpos.x + 60.0f, _acref.nowpos.y, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
			//逆側も出す
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_12,
				_acref.nowpos.x - 60.0f, _acref.nowpos.y, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_atkid, _hitid, _hcref.nowpos2);

			G_Ring.ChrList[_atkid].setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(_hitid, _atkid, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(_hitid, _atkid, _damage);

			//向き
			G_ChrBall[_hitid].SetKnockBack();

			//プレイヤーキャラの場合、ステータス異常アイコンON
			if (ChkCharaPlayer(_hitid) == true)
			{
				// Only player characters get the electric status icon, shown with the count the
				// caller passed in.
				G_ChrBall[_hitid].SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, _electoric_cnt);
			}
		}
	}
	public bool ComboVitalRiotoGeneticStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboVitalRiotoGeneticStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboVitalRiotoGeneticStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_VitalRiotoGenetic();
		return true;
	}

	//敵の忍法
	public void EnemyComboVitalRiotoGeneticStart(int tmpmyid)
	{
		_EnemyComboVitalRiotoGeneticStart(tmpmyid);
	}

	private void _EnemyComboVitalRiotoGeneticStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_VitalRiotoGenetic();
	}

	//プレイヤーの忍法
	public bool ComboSuspensionBootsStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboSuspensionBootsStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboSuspensionBootsStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_SuspensionBoots();
		return true;
	}

	//敵の忍法
	public void EnemyComboSuspensionBootsStart(int tmpmyid)
	{
		_EnemyComboSuspensionBootsStart(tmpmyid);
	}

	private void _EnemyComboSuspensionBootsStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_SuspensionBoots();
	}

	//プレイヤーの忍法
	public bool ComboCrowBeakStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboCrowBeakStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboCrowBeakStart(int _myid, ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		G_ChrBall[_myid].SetCombo_CrowBeak();
		return true;
	}

	//敵の忍法
	public void EnemyComboCrowBeakStart(int tmpmyid)
	{
		_EnemyComboCrowBeakStart(tmpmyid);
	}

	private void _EnemyComboCrowBeakStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_CrowBeak();
	}

	public void _CrowBeakHit(int initiatorId, int targetId)
	{
		ChrStatus targetRef = G_Ring.ChrList[targetId];

		// Crow Beak applies its hit with no alive, counter or distance checks. Callers must filter
		// targets first.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

		bool critical = false;

		int damage = (int)GetComboDmage(initiatorId, targetId, ref critical);

		//ヒットエフェクト（おのまトペ）
		SetComboHitEffect(initiatorId, targetId,
						targetRef.nowpos2, false, targetRef);
		// This sets the damage pose directly and never calls SetKnockBack, unlike most hits here.
		targetRef.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
		HitManager.setHit(initiatorId, targetId, targetRef.nowpos2);

		damage = (int)COMBO_UpdateDmage(targetId, initiatorId, damage);

		SetHitDmagePos(targetId, initiatorId, damage);
	}

	//プレイヤーの忍法
	public bool ComboTurbinStormStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboTurbinStormStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboTurbinStormStart(int _myid, ComboData.Type _combo_type)
	{
		// The use is recorded and counted only after the ball accepts the move. When it refuses,
		// false is returned and nothing is counted.
		if (G_ChrBall[_myid].SetCombo_TurbinStorm() == true)
		{
			G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
			G_Ring.ChrList[_myid].IncrementComboUsedCount();
			return true;
		}

		return false;
	}

	//敵の忍法
	public void EnemyComboTurbinStormStart(int tmpmyid)
	{
		_EnemyComboTurbinStormStart(tmpmyid);
	}

	private void _EnemyComboTurbinStormStart(int tmpmyid)
	{
		if (G_ChrBall[tmpmyid].SetCombo_TurbinStorm() == true)
		{
			G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		}
	}

	//ヒットチェック
	public void ComboTurbinStormHitCheck(int _char_id, int _bullet_id, float _hit_width, float _bullet_rot)
	{
		// Uses the same scan as the ninja sword check, with two differences. A 0.2 hit stop is put
		// on the bullet itself, and no knockback is applied. One target at most is hit per call,
		// and the method returns nothing.
		int _damage = 0;
		int _hit_id = 0;
		Vector2 _hit_pos;
		bool _critical = false;

		for (int loop = 0; loop < 20; ++loop)
		{
			ChrStatus _c_ref = G_Ring.ChrList[loop];
			if (_c_ref.isTargetChr() == false) continue;

			if (G_Ring.ChrList[loop].isInCounterExe == true) continue;

			// Knockback state is read through the character's own chrBall here, not through
			// G_ChrBall.
			if (_c_ref.chrBall.IsConfKnockBack() == true) continue;

			if (_bullet_id == -1) continue;

			if (BulletManager.ChkActiveBullet(_bullet_id) == false) continue;

			Vector2 _b_pos = BulletManager.GetBulletPos(_bullet_id);

			_hit_id = 20 + _bullet_id;

			//距離判定
			float _len = (_c_ref.nowpos2 - _b_pos).magnitude;

			if (_len > _c_ref.sizeH + _hit_width)
			{
				//あたり無効
				HitManager.clrHit(_hit_id, loop);
				continue;
			}

			//ヒット済なら終了
			if (HitManager.chkHit(_hit_id, loop) == true) continue;

			//ダメージ計算
			_damage = (int)GetComboBulletDmage(_char_id, loop, _b_pos, ref _critical);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21);

			_hit_pos = NikuMath.GetMedPoint(_c_ref.nowpos2, _b_pos);

			//ヒットエフェクト（おのまトペ）
			SetComboHitSelectEffect(_char_id, loop, _hit_pos, HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, _critical, _c_ref, _bullet_rot);

			//直線状のエフェクトのヒットストップは中心点でする
			BulletManager.SetBulletHitStop(_bullet_id, 0.2f);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_hit_id, loop, _b_pos);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(loop, _char_id, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(loop, _char_id, _damage);

			break;
		}
	}

	//プレイヤーの忍法
	public bool ComboAshuraGyoraiStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboAshuraGyoraiStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboAshuraGyoraiStart(int _myid, ComboData.Type _combo_type)
	{
		//汎用
		return _ComboFlyingAttackStart(_myid, _combo_type);
	}

	//敵の忍法
	public void EnemyComboAshuraGyoraiStart(int tmpmyid)
	{
		_EnemyComboAshuraGyoraiStart(tmpmyid);
	}

	//敵の忍法
	private void _EnemyComboAshuraGyoraiStart(int tmpmyid)
	{
		// The enemy version does its own setup instead of the shared flying-attack start. It aims
		// at the nearest entry of ComboPostArea, forces the combo in, sets the flag and slows
		// movement before starting the drop kick.
		ChrStatus _mycref = G_Ring.ChrList[tmpmyid];

		//近距離ステージを探す
		int _tgtstg = 0;
		// Starting at float.MaxValue lets the first entry always become the candidate. An empty
		// array leaves index 0.
		float _stgdst = float.MaxValue;
		for (int i = 0; i < COMBO_DATA.ComboPostArea.Length; i++)
		{
			float _stdn = Vector2.Distance(_mycref.nowpos2, COMBO_DATA.ComboPostArea[i]);
			if (_stdn < _stgdst)
			{
				_stgdst = _stdn;
				_tgtstg = i;
			}
		}

		//強制的に使う
		_mycref.setComboDataUse(ComboData.Type.AshuraGyorai, tmpmyid);

		_mycref.setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);

		// Movement speed becomes a tenth of the base speed, for the current break state. A base of
		// 50 gives 5.0.
		_mycref.setMoveSpd(RingCashManager.GetCharaBaseSpd(tmpmyid, _mycref.isBreakOn) / 10.0);

		// The nearest area's index is cast straight to ROPEINF, so the order of ComboPostArea must
		// match that enum.
		G_ChrBall[tmpmyid].SetCombo_DropKick(tmpmyid, (NIKU_ENUMS.ROPEINF)_tgtstg);
	}

	/// <summary>
	/// Resolves body contact between the attacker and every overlapping target, without stopping at
	/// the first. Hits are recorded in both directions, a 0.03 hit stop is applied to the attacker
	/// for each hit, and true is returned if any landed.
	/// </summary>
	public bool _AshuraGyoraiAttackHitCheck(int _atkid)
	{
		ChrStatus _mycref = G_Ring.ChrList[_atkid];

		bool hasHit = false;

		for (int i = 0; i < 20; i++)
		{
			ChrStatus _c_ref = G_Ring.ChrList[i];
			if (_c_ref.isTargetChr() == false) continue;

			if (G_Ring.ChrList[i].isInCounterExe == true) continue;

			//あたり判定生成
			double _target_len = Vector2.Distance(_c_ref.nowpos2, _mycref.nowpos2);
			// The contact radius is the sum of both sizes. With sizes 40 and 30, targets within 70
			// are touching.
			double _sizeHlen = _mycref.sizeH + _c_ref.sizeH;

			if (_target_len > _sizeHlen)
			{
				// Both directions are cleared on separation, so either side can register contact
				// again next time they touch.
				HitManager.clrHit(_atkid, i);
				HitManager.clrHit(i, _atkid);
				continue;
			}

			//ヒット済なら終了
			if (HitManager.chkHit(_atkid, i) == true) continue;

			bool _critical = false;
			int _damage = (int)GetComboDmage(_atkid, i, ref _critical, true);

			SetComboHitEffect(_atkid, i, _c_ref.nowpos2, _critical, _c_ref);

			HitManager.setHit(_atkid, i, _c_ref.nowpos2);
			// The reverse entry keys the pair with the target as attacker, marking the contact
			// from both sides.
			HitManager.setHit(i, _atkid, _c_ref.nowpos2);

			_mycref.setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(i, _atkid, _damage);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23);

			//メイン処理ダメージ
			SetHitDmagePos(i, _atkid, _damage);

			G_ChrBall[i].SetKnockBack();

			HitStop.Instance.SetHitStopRaw(_atkid, 0.03f);

			hasHit = true;
		}

		return hasHit;
	}

	//プレイヤーの忍法
	public bool ComboElkHornScissorsStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboElkHornScissorsStart(_myid, _combo_type);
	}

	//コンボの使用
	private bool _ComboElkHornScissorsStart(int _myid, ComboData.Type _combo_type)
	{
		// Here the ball action starts before the use is recorded, and the method always returns
		// true.
		G_ChrBall[_myid].SetCombo_ElkHornScissors();

		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		return true;
	}

	//敵の忍法
	public void EnemyComboElkHornScissorsStart(int tmpmyid)
	{
		_EnemyComboElkHornScissorsStart(tmpmyid);
	}

	private void _EnemyComboElkHornScissorsStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_ElkHornScissors();
	}

	public void _ElkHornScissors_Hit(int initiatorId, int targetId, bool isHitWeak)
	{
		ChrStatus targetRef = G_Ring.ChrList[targetId];

		// Dead or down targets and those performing a counter are ignored before any sound or
		// damage.
		if (targetRef.isTargetChr() == false) return;

		if (targetRef.isInCounterExe == true) return;

		int _damage;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21);

		// The damage is computed from the attacker alone, through GetSelfAdjustedComboDmage, not
		// the usual combo formula. isHitWeak is also passed on as the effect's critical flag.
		_damage = (int)GetSelfAdjustedComboDmage(initiatorId, targetId, isHitWeak);

		//ヒットエフェクト（おのまトペ）
		SetComboHitEffect(initiatorId, targetId, targetRef.nowpos2, isHitWeak, targetRef);

		//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
		HitManager.setHit(initiatorId, targetId, targetRef.nowpos2);

		//この攻撃によるダメージの計算、更新を行う
		_damage = (int)COMBO_UpdateDmage(targetId, initiatorId, _damage);

		//メイン処理ダメージ
		SetHitDmagePos(targetId, initiatorId, _damage, false);

		targetRef.chrBall.SetKnockBack();
	}

	/// <summary>
	/// Gets damage from the attacker's stats only. itemBaseRate is cut to an int before scaling, so
	/// 120.7 becomes 120, and the result is then scaled by getComboAtkRate. A weak-point hit scales
	/// again by GetWeakHitDamageRate. The defender id matters only to the debug tally.
	/// </summary>
	private shielded_int GetSelfAdjustedComboDmage(int _atkid, int _defid, bool isHitWeak = false)
	{
		int damage = 0;

		bool isBreakOn = _atkid >= 0 ? G_Ring.ChrList[_atkid].isBreakOn : false;

		float comboAtkRate = G_Ring.ChrList[_atkid].getComboAtkRate();

		float itemBaseRate = RingCashManager.GetCharaComboAtackRate(_atkid, isBreakOn);

		damage = (int)NikuMath.MulIntFloat((int)itemBaseRate, comboAtkRate);

		if (isHitWeak) damage = (int)NikuMath.MulIntFloat(damage, GetWeakHitDamageRate(_atkid));

		#region Debug
		// In debug builds the running total debugFriendAttackDamage is updated, but the returned
		// damage stays the same.
		if (Config.isDebug == true)
		{
			bool isDefBreakOn = _defid >= 0 ? G_Ring.ChrList[_defid].isBreakOn : false;
			debugFriendAttackDamage += (int)_getAttackDamage((shielded_int)damage, _atkid, _defid, isBreakOn, isDefBreakOn);
		}
		#endregion

		return (shielded_int)damage;
	}

	//プレイヤーの忍法
	public bool ComboDefendBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
	{
		return _ComboDefendBoostStart(_myid, _hitid, _combo_type);
	}

	//コンボの使用
	private bool _ComboDefendBoostStart(int _myid, int _hitid, ComboData.Type _combo_type)
	{
		// Defend Boost records the use on the caster but buffs _hitid. The buff coefficient is 1
		// minus the caster's combo rate A, so a rate of 0.3 gives 0.7. The defence effect
		// coroutine runs on _hitid, and the caster is set to wait.
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		// 守備力アップ
		G_Ring.ChrList[_hitid].SetBuffDefenceupComboCoef((shielded_float)(1 - StageDataManager.Instance.GetCharaComboRateA(_myid, -1)), (shielded_int)3, false);
		// The effect runs as a coroutine started from this component, at the target's character
		// size.
		base.StartCoroutine(G_ChrBall[_hitid].DefenceUpEffectOn(true, RingCashManager.GetCharaSize(_hitid)));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);

		// 硬化終了まで待つ
		G_ChrBall[_myid].SetComboWait();

		return true;
	}

	// プレイヤーの忍法
	public bool ComboPolaNailStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboPolaNailStart(_myid, _combo_type);
	}

	// コンボの使用
	private bool _ComboPolaNailStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		ChrStatus mycref = G_Ring.ChrList[_myid];

		// The combo type is passed to the ball. Use is recorded and counted only when the ball
		// accepts the move.
		if (mycref.chrBall.SetCombo_PolaNail(_combo_type) == true)
		{
			mycref.setComboDataUse(_combo_type, _myid);
			mycref.IncrementComboUsedCount();

			return true;
		}

		return false;
	}

	// 敵の忍法
	public void EnemyComboPolaNailStart(int tmpmyid,  ComboData.Type _combo_type)
	{
		_EnemyComboPolaNailStart(tmpmyid, _combo_type);
	}

	private void _EnemyComboPolaNailStart(int tmpmyid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		ChrStatus mycref = G_Ring.ChrList[tmpmyid];

		if (mycref.chrBall.SetCombo_PolaNail(_combo_type) == true)
		{
			mycref.setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		}
	}

	/// <summary>
	/// Matches the magic bullet check with a few changes. The chrid filter runs before the down
	/// check, knockback is read through GetConf, damage comes from GetComboDmage rather than the
	/// bullet formula, and no knockback is applied. The first hit ends the scan and returns true.
	/// </summary>
	public bool PolaNailBulletHitCheck(int _charId, int _bulletId, int _targetId, float _hitLen)
	{
		Vector2 _hit_pos;
		int _hit_id = 0;
		bool _critical = false;
		int _damage = 0;
		bool _flg = false;

		for (int loop = 0; loop < 20; ++loop)
		{
			ChrStatus _c_ref = G_Ring.ChrList[loop];

			if (_c_ref.chrid != _targetId) continue;
			if (isTargetChr(loop) == false) continue; // ダウン中はあたり無し

			if (G_Ring.ChrList[loop].isInCounterExe == true) continue;

			if (G_ChrBall[loop].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK) continue;

			if (_bulletId == -1) continue;

			if (BulletManager.ChkActiveBullet(_bulletId) == false) continue;

			Vector2 _b_pos = BulletManager.GetBulletPos(_bulletId);

			_hit_id = 20 + _bulletId;

			//距離判定
			float _len = Vector2.Distance(_c_ref.nowpos2, _b_pos);

			if (_len > _c_ref.sizeH + _hitLen)
			{
				//あたり無効
				HitManager.clrHit(_hit_id, loop);
				continue;
			}
			// The already-hit test follows the range test, so a bullet that left the target and
			// came back has had its record cleared and can hit again.
			if (HitManager.chkHit(_hit_id, loop) == true) continue;	//ヒット済なら終了

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22);

			//ダメージ計算
			_damage = (int)GetComboDmage(_charId, loop, ref _critical);

			_hit_pos = NikuMath.GetMedPoint(_c_ref.nowpos2, _b_pos);

			SetComboHitEffect(_charId, loop, _hit_pos, _critical, _c_ref);

			//相手に対してヒット済として登録(HitCheckList:HitCheckを使うとヒット済リストに入れ忘れる恐れあり)
			HitManager.setHit(_hit_id, loop, _b_pos);

			//この攻撃によるダメージの計算、更新を行う
			_damage = (int)COMBO_UpdateDmage(loop, _charId, _damage);

			//メイン処理ダメージ
			SetHitDmagePos(loop, _charId, _damage);

			_flg = true;
			break;
		}

		return _flg;
	}

	// プレイヤーの忍法：帝王「ジャバラシュ」
	public bool ComboTeiohJabarashuStart(int _myid, ComboData.Type _combo_type)
	{
		return _ComboTeiohJabarashuStart(_myid, _combo_type);
	}

	// コンボの使用
	private bool _ComboTeiohJabarashuStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();
		// This follows the common player start order: record, count, then start the ball action.
		G_ChrBall[_myid].SetCombo_TeiohJabarashu();

		return true;
	}

	// 敵の忍法：帝王「ジャバラシュ」
	public void EnemyComboTeiohJabarashuStart(int tmpmyid)
	{
		_EnemyComboTeiohJabarashuStart(tmpmyid);
	}

	private void _EnemyComboTeiohJabarashuStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_TeiohJabarashu();
	}

	// プレイヤーの忍法：万太郎の風
	public bool ComboMantarouAirStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboMantarouAirStart(_myid, _combo_type);
	}

	// コンボの使用
	private bool _ComboMantarouAirStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		// As with Elk Horn, the ball action starts first and the use is recorded afterward. The
		// method always returns true.
		G_ChrBall[_myid].SetCombo_MantarouAir();

		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		return true;
	}

	// 敵の忍法：万太郎の風
	public void EnemyComboMantarouAirStart(int tmpmyid)
	{
		_EnemyComboMantarouAirStart(tmpmyid);
	}

	private void _EnemyComboMantarouAirStart(int tmpmyid)
	{
		// The enemy start sets the SPABLON flag unconditionally and then starts the same ball
		// action the player version uses.
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		G_ChrBall[tmpmyid].SetCombo_MantarouAir();
	}
}
