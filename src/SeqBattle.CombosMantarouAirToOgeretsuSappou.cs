/*
 * Starts each combo attack for a character and resolves the hits that several of these combos
 * deal. Most combos here have a public start method that forwards to a private one, which records
 * the combo type on the character's status, counts the use and switches the character's ball to
 * that combo's animation. The matching enemy variant sets the CHR_USESTS_SPABLON status flag
 * before switching animation; for DevilShark it also sets the combo type. Hit-search methods scan
 * G_Ring.ChrList for targetable characters and return them sorted or as id lists. Apply-hit
 * methods then run one shared sequence on a single target: damage, hit effect, HitManager record,
 * COMBO_UpdateDmage, damage display and knockback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beltelio;
using Niku.Models.Data;
using Hit_int = System.Int32;

public partial class SeqBattle : UIBase {

	//==================================
	//============TOP【「魔太郎の晩鐘」】等
	//==================================

	public void _MantarouAir_ApplyHit(ChrStatus atkStatus, MantarouAirHitInfo rcvInfo, float radius)
	{
		// A receiver that is not a valid target gets no sound, no damage and no HitManager record,
		// so it can still be hit later.
		if (!rcvInfo.RcvStatus.isTargetChr()) return;

		float distance;

		// The size offset depends on the ring side. With attacker sizeH 20 and receiver sizeH 30,
		// the inner circle gives 30 - 20 = 10 and the outer circle gives 20 + 30 = 50.
		if (rcvInfo.IsInnerCircle)
		{
			distance = rcvInfo.RcvStatus.sizeH - atkStatus.sizeH;
		}
		else
		{
			distance = atkStatus.sizeH + rcvInfo.RcvStatus.sizeH;
		}

		// With radius 100, the example above gives a range of 110 for the inner circle and 150 for
		// the outer circle. The range is passed to the damage calculation as its third argument.
		float range = radius + distance;
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);
		Hit_int hit_Dmage = _MantarouAir_GetComboDmage(atkStatus.chrid, rcvInfo.RcvStatus.chrid, range);
		SetComboHitEffect(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2, false, rcvInfo.RcvStatus);
		HitManager.setHit(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2);
		// The value shown on screen is the one COMBO_UpdateDmage returns, not the raw combo
		// damage.
		Hit_int c_dmage = COMBO_UpdateDmage(rcvInfo.RcvStatus.chrid, atkStatus.chrid, hit_Dmage);
		SetHitDmagePos(rcvInfo.RcvStatus.chrid, atkStatus.chrid, c_dmage, false, false, true);

		// Knockback is applied only when ChkCounterExec reports no counter for the receiver, so a
		// countering character keeps its current motion.
		if (!ChkCounterExec(rcvInfo.RcvStatus.chrid))
		{
			rcvInfo.RcvStatus.chrBall.SetKnockBack();
		}
	}

	/// <summary>
	/// コンボ用のダメージを計算する.
	/// </summary>
	private shielded_int _MantarouAir_GetComboDmage(int _atkid, int _defid, float radius)
	{
		// An attacker id below zero counts as not being in break state, and G_Ring.ChrList is not
		// indexed in that case.
		bool atk_Break = _atkid >= 0 ? G_Ring.ChrList[_atkid].isBreakOn : false;
		int n_Dmage = GetComboAtkDamage(_atkid, atk_Break);
		Niku.Models.Data.ComboData.Type comboType = RingCashManager.GetCharaComboType(_atkid, atk_Break);

		// -- DEBUG パワーダウン無視で味方が出した場合に、もしも与えたらどの程度のダメージが入るのかを計算する
		if (Config.isDebug)
		{
			// Debug builds only: this adds up the damage the hit would deal through
			// _getAttackDamage, using the defender's break state. The amount goes into
			// debugFriendAttackDamage and does not change the value returned.
			bool def_HyperState = (_defid >= 0) ? G_Ring.ChrList[_defid].isBreakOn : false;
			debugFriendAttackDamage += (int)_getAttackDamage(n_Dmage, _atkid, _defid, atk_Break, def_HyperState);
		}

		// The returned damage is the base combo attack damage from GetComboAtkDamage for the
		// attacker's break state, with no defender-side adjustment.
		return (shielded_int)n_Dmage;
	}

	/// <summary>
	/// Finds characters lying on a ring of the given radius around center and returns them ordered
	/// by angle, so the sweep can hit them one after another.
	/// </summary>
	public List<MantarouAirHitInfo> _MantarouAir_OuterHitInfo(int initiatorId, Vector2 center, float radius)
	{
		List<MantarouAirHitInfo> targets = new List<MantarouAirHitInfo>();
		ChrStatus initiator = G_Ring.ChrList[initiatorId];

		// The ring band is widened by the initiator's size on both sides, and again per character
		// by that character's own size.
		float innerMissRange = radius - initiator.sizeH;
		float outerMissRange = radius + initiator.sizeH;

		G_Ring.ChrList.ForEach(chrStatus =>
		{
			float innerMissRange_all = innerMissRange - chrStatus.sizeH;
			float outerMissRange_all = outerMissRange + chrStatus.sizeH;

			if (!chrStatus.isTargetChr()) return;
			if (chrStatus.isInCounterExe) return;//カウンター処理判定中ならスキップ

			// For example, with radius 100, initiator sizeH 20 and character sizeH 30, the band is
			// 50 to 150. A character at distance 40 or 160 is skipped; one at 120 is kept.
			float distance = (center - chrStatus.nowpos2).magnitude;

			if (distance > outerMissRange_all || distance < innerMissRange_all) return;
			
			// The angle is turned back by 90 and a negative result is wrapped by adding
			// SD_ROT_RETURNJUMP. A raw -30 becomes SD_ROT_RETURNJUMP - 30, so all stored angles
			// sort from the same starting direction.
			float rawAngle = (float)NikuMath.GetPoint2Ang(center, chrStatus.nowpos2) - 90f;
			float translateAngle = rawAngle < 0f ? SD_ROT_RETURNJUMP + rawAngle : rawAngle;
			// Outer-ring entries are built with the flag false. _MantarouAir_ApplyHit reads that
			// flag as IsInnerCircle to choose the sum-of-sizes offset.
			targets.Add(new MantarouAirHitInfo(chrStatus, translateAngle, false));
		});

		// 角度の早いキャラ(小さい値)の順番
		return targets.OrderBy(hitInfo => hitInfo.Angle).ToList();
	}

	/// <summary>
	/// Finds characters inside a spiral whose reach grows with angle. The reach grows when
	/// isRollOut is true and shrinks from the full radius when it is false. Results come back
	/// sorted by angle, like the outer search.
	/// </summary>
	public List<MantarouAirHitInfo> _MantarouAir_InnerHitInfo(int initiatorId, Vector2 center, float radius, bool isRollOut)
	{
		List<MantarouAirHitInfo> targets = new List<MantarouAirHitInfo>();
		ChrStatus atkStatus = G_Ring.ChrList[initiatorId];

		G_Ring.ChrList.ForEach(chrStatus =>
		{
			float rawAngle = Vector2Extensions.GetAngle(chrStatus.nowpos2 - center) - 90f;
			float translateAngle = rawAngle < 0f ? SD_ROT_RETURNJUMP + rawAngle : rawAngle;

			// For example, if translateAngle is a quarter of SD_ROT_RETURNJUMP and radius is 200,
			// roll-out gives normAng 0.25 and a reach of 50. Otherwise normAng is 0.75 and the
			// reach is 150, before both sizes are added.
			float normAng = isRollOut ? translateAngle / SD_ROT_RETURNJUMP : (SD_ROT_RETURNJUMP - translateAngle) / SD_ROT_RETURNJUMP;
			float targetRadius = radius * normAng;
			
			// sizeH は誤差確保
			float maxDistance = targetRadius + atkStatus.sizeH + chrStatus.sizeH;

			// The angle and reach are computed before these checks, but only characters that pass
			// them can be added.
			if (!chrStatus.isTargetChr()) return;
			if (chrStatus.isInCounterExe) return;	// カウンター処理判定中ならスキップ

			float distance = (center - chrStatus.nowpos2).magnitude;

			// Only an upper bound is tested, so characters close to the center qualify at any
			// angle.
			if (distance > maxDistance) return;
			// Inner entries carry the flag true, which selects the size-difference offset when the
			// hit is applied.
			targets.Add(new MantarouAirHitInfo(chrStatus, translateAngle, true));
		});

		// 角度の早いキャラ(小さい値)の順番
		return targets.OrderBy(hitInfo => hitInfo.Angle).ToList();
	}

	//==================================
	//============ネジマスタースタート
	//==================================

	//コンボスタート処理
	public bool ComboScrewDriverStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		// The public start forwards to the private one. Callers get true from every path shown.
		return _ComboScrewDriverStart(_myid, _combo_type);
	}

	/// <summary>
	/// The combo type is set before the use count is incremented and the animation switched, so the
	/// animation starts with that combo's data already on the status.
	/// </summary>
	private bool _ComboScrewDriverStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_ScrewDriver();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboScrewDriverStart(int tmpmyid)
	{
		_EnemyComboScrewDriverStart(tmpmyid);
	}

	/// <summary>
	/// The enemy start sets only the status flag and the animation. It does not touch the use count
	/// or the combo type.
	/// </summary>
	private void _EnemyComboScrewDriverStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_ScrewDriver();
	}

	/// <summary>
	/// Bullet hit check for the screw-driver combo. It returns true if at least one character takes
	/// a new hit on this call, and it lowers remainHitCount by one for each such hit.
	/// </summary>
	public bool ComboScrewDriverHitCheck(int _charId, int _bulletId, float _hitLen, ref int remainHitCount)
	{
		bool rBool = false;

		// Only character slots 0 to 19 are scanned.
		for (int i = 0; i < 20; ++i)
		{
			// Once the remaining count reaches zero, the loop stops and later slots are not
			// examined at all, including the range clear below. For example, with remainHitCount 2
			// and three characters in range, the first two are hit and the third is never reached.
			if (remainHitCount <= 0)
				break;

			ChrStatus rockChara = G_Ring.ChrList[i];
			if (!rockChara.isTargetChr()) continue;	// 対象外なら次のキャラチェック
			if (rockChara.isInCounterExe) continue;	// カウンター処理中なら、次のキャラチェックへ
			// Characters already in a knockback motion are left out, so a character just sent
			// flying is not hit again by the same bullet.
			if (rockChara.chrBall.IsConfKnockBack()) continue; // NOTE: 吹き飛びモーション中キャラを判定対象から外す
			// The bullet's state is checked inside the loop, so a bullet that is gone makes every
			// remaining slot skip.
			if (!BulletManager.ChkActiveBullet(_bulletId)) continue;

			Vector2 n_bullet_pos = BulletManager.GetBulletPos(_bulletId);
			// The bullet's hit key is offset by 20, the number of slots scanned here. This keeps
			// bullet records apart from character-id keys in that range.
			int bullet_checkID = 20 + _bulletId;

			//射程外のキャラへの該当HitDataはここでクリア
			float dist = Vector2.Distance(rockChara.nowpos2, n_bullet_pos);
			// Leaving the bullet's reach clears the stored hit, so the same bullet can hit this
			// character again if it comes back into range.
			if (dist > rockChara.sizeH + _hitLen)
			{
				HitManager.clrHit(bullet_checkID, i);
				continue;
			}

			// While the record exists, a character that stays in range is hit only once.
			if (!HitManager.chkHit(bullet_checkID, i))
			{
				Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_22, 1f);
				bool hit_Break = false;
				Hit_int hit_Dmage = GetComboBulletDmage(_charId, i, n_bullet_pos, ref hit_Break, false);
				// The effect is drawn at the midpoint between the character and the bullet, while
				// the hit record stores the bullet position.
				Vector2 nHitPos = NikuMath.GetMedPoint(rockChara.nowpos2, n_bullet_pos);
				SetComboHitEffect(_charId, i, nHitPos, hit_Break, rockChara);
				HitManager.setHit(bullet_checkID, i, n_bullet_pos);
				Hit_int c_dmage = COMBO_UpdateDmage(i, _charId, hit_Dmage);
				SetHitDmagePos(i, _charId, c_dmage, true, false, true);
				rockChara.chrBall.SetKnockBack();

				// remainHitCount is a ref parameter, so the caller's budget is used up across
				// calls.
				rBool = true;

				// --以下追加
				remainHitCount = remainHitCount - 1;
			}
		}
		return rBool;
	}

	//==================================
	//============ダイヤモンドダスト2スタート
	//==================================

	public bool ComboDiamondDust2Start(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboDiamondDust2Start(_myid, _combo_type);
	}

	private bool _ComboDiamondDust2Start(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		ChrStatus comboSrc = G_Ring.ChrList[_myid];
		// Same start sequence as the other combos. In addition, the ball is set to head-only
		// display before the animation switch.
		comboSrc.setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		comboSrc.IncrementComboUsedCount();
		comboSrc.chrBall.SetCharaDispHeadOnly();	// 効果ベクトル線が残る問題をフラグで回避

							//コンボ用アニメーションへ変更
		comboSrc.chrBall.SetCombo_DiamondDust2();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboDiamondDust2Start(int tmpmyid)
	{
		_EnemyComboDiamondDust2Start(tmpmyid);
	}

	private void _EnemyComboDiamondDust2Start(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_DiamondDust2();
	}

	//==================================
	//============デビルシャークスタート
	//==================================

	//コンボスタート処理
	public bool ComboDevilSharkStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboDevilSharkStart(_myid, _combo_type);
	}

	private bool _ComboDevilSharkStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_DevilShark();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboDevilSharkStart(int tmpmyid)
	{
		_EnemyComboDevilSharkStart(tmpmyid);
	}

	private void _EnemyComboDevilSharkStart(int tmpmyid)
	{
		ChrStatus enemySrc = G_Ring.ChrList[tmpmyid];
		// This enemy start also forces the DevilShark combo type, which the other enemy starts
		// leave unchanged.
		enemySrc.setComboDataUse(Niku.Models.Data.ComboData.Type.DevilShark, tmpmyid);
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_DevilShark();
	}

	//==============================
	//           JSTデビルフィッシュ
	//==============================

	//コンボスタート処理
	public bool ComboGroundImpactStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboGroundImpactStart(_myid, _combo_type);
	}

	private bool _ComboGroundImpactStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_GroundImpact();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboGroundImpactStart(int tmpmyid)
	{
		_EnemyComboGroundImpactStart(tmpmyid);
	}

	private void _EnemyComboGroundImpactStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_GroundImpact();
	}

	/// <summary>
	/// Picks the targetable character nearest to _mypos. It returns -1 when no character is
	/// targetable.
	/// </summary>
	public static int GetGroundImpactTarget(double _hitarea, Vector2 _mypos)
	{
		List<int> hitchrlist = new List<int>();
		// When isNotPvpMode is true, 20 slots are searched; otherwise 8.
		int chr_count = (isNotPvpMode) ? 20 : 8;
		for (int idx = 0; idx < chr_count; ++idx)
		{
			if (SeqBattle.isTargetChr(idx))
			{
				hitchrlist.Add(idx);
			}
		}

		if (hitchrlist.Count <= 0)
		{
			return -1;
		}

		int chkCnt = hitchrlist.Count;

		// A single candidate is returned without any distance computation.
		if (chkCnt == 1)
		{
			return hitchrlist[0];
		}

		double nHitDist = NikuMath.GetPoint2Dist(_mypos, SeqBattle.GetChrStatus(hitchrlist[0]).nowpos2);
		int targetid = hitchrlist[0];

		foreach (int tmp_id in hitchrlist)
		{
			double nTmpDist = NikuMath.GetPoint2Dist(_mypos, SeqBattle.GetChrStatus(tmp_id).nowpos2);
			// The strict comparison keeps the earlier id on ties. For candidates 3 and 7 both at
			// distance 50, id 3 is returned.
			if (nHitDist > nTmpDist)
			{
				nHitDist = nTmpDist;
				targetid = tmp_id;
			}
		}

		return targetid;
	}


	//==============================
	//           JSTサツジンキリ
	//==============================

	//コンボスタート処理
	public bool ComboMurderMistStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboMurderMistStart(_myid, _combo_type);
	}

	private bool _ComboMurderMistStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_MurderMist();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboMurderMistStart(int tmpmyid)
	{
		_EnemyComboMurderMistStart(tmpmyid);
	}

	private void _EnemyComboMurderMistStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_MurderMist();
	}

	/// <summary>
	/// Collects enemies in a fan that opens from the attacker toward targetPosition. The fan uses
	/// the fixed 30.0f and the given radius, and results come back nearest first.
	/// </summary>
	public List<MurderMistHitInfo> _MurderMist_HitCheck(ChrStatus atkStatus, float radius, Vector2 targetPosition)
	{
		var simpleHits = GetAllEnemyInfoInFanShapedArea(atkStatus.chrid, atkStatus.nowpos2, targetPosition - atkStatus.nowpos2, 30.0f, radius, true, true, false);
		// Each hit records its distance from the attacker's current position; that distance is the
		// sort key below.
		List<MurderMistHitInfo> rets = simpleHits.Select(hitInfo => new MurderMistHitInfo(hitInfo.RcvStatus, Vector2.Distance(hitInfo.RcvStatus.nowpos2, atkStatus.nowpos2))).ToList();

		//ヒットした対象を距離が近い順にソートして返却
		return rets.OrderBy(hitInfo => hitInfo.Distance).ToList();
	}


	public void _MurderMist_ApplyHit(ChrStatus atkStatus, MurderMistHitInfo rcvInfo)
	{
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
		bool hit_Break = false;
		// The damage is computed once and used twice: as the amount of the poison status effect
		// and as the immediate combo damage.
		Hit_int hit_Dmage = GetComboDmage(atkStatus.chrid, rcvInfo.RcvStatus.chrid, ref hit_Break, false);
		rcvInfo.RcvStatus.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON, 2, hit_Dmage, false, -1, -1);
		SetComboHitEffect(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2, hit_Break, rcvInfo.RcvStatus);
		HitManager.setHit(atkStatus.chrid, rcvInfo.RcvStatus.chrid, rcvInfo.RcvStatus.nowpos2);
		Hit_int c_dmage = COMBO_UpdateDmage(rcvInfo.RcvStatus.chrid, atkStatus.chrid, hit_Dmage);
		SetHitDmagePos(rcvInfo.RcvStatus.chrid, atkStatus.chrid, c_dmage, true, false, true);
		// Knockback here does not depend on counter state, unlike the MantarouAir hit.
		rcvInfo.RcvStatus.chrBall.SetKnockBack();
	}



	//==================================
	//============グラサンチェーンソースタート
	//==================================

	//コンボスタート処理
	public bool ComboHandSawStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboHandSawStart(_myid, _combo_type);
	}

	/// <summary>
	/// Unlike most starts, this one switches the animation first and sets the combo type last.
	/// </summary>
	private bool _ComboHandSawStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_HandSaw();
		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		return true;
	}

	//sipanスタート処理
	public void EnemyComboHandSawStart(int tmpmyid)
	{
		_EnemyComboHandSawStart(tmpmyid);
	}

	private void _EnemyComboHandSawStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_HandSaw();
	}

	/// <summary>
	/// Applies one saw hit. Callers are expected to have already skipped receivers with an existing
	/// HitManager record; _HitCheckAroundLine does this check.
	/// </summary>
	public void _HandSaw_ApplyHit(ChrStatus atkStatus, ChrStatus rcvStatus)
	{
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_21, 1f);
		bool hit_Break = false;
		Hit_int hit_Dmage = GetComboDmage(atkStatus.chrid, rcvStatus.chrid, ref hit_Break, false);
		SetComboHitEffect(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2, hit_Break, rcvStatus);
		HitManager.setHit(atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
		Hit_int c_dmage = COMBO_UpdateDmage(rcvStatus.chrid, atkStatus.chrid, hit_Dmage);
		SetHitDmagePos(rcvStatus.chrid, atkStatus.chrid, c_dmage, true, false, true);
		rcvStatus.chrBall.SetKnockBack();
	}

	/// <summary>回転ノコギリ用. 攻撃範囲(center, direction, length, radius)</summary>
	public void _HitCheckAroundLine(ChrStatus atkStatus, Vector2 center, Vector2 direction, float length, float radius)
	{
		// Tests every character against a long cylinder that starts at center and runs along
		// direction. Each character inside it gets _HandSaw_ApplyHit once per HitManager record.
		G_Ring.ChrList.ForEach(rcvStatus =>
		{
			// faster when skipped
			if (!rcvStatus.isTargetChr()) return;
			if (rcvStatus.isInCounterExe) return;	// カウンター処理中？
			// Skipping receivers that already have a record stops the saw from hitting the same
			// character on every frame.
			if (HitManager.chkHit(atkStatus.chrid, rcvStatus.chrid)) return;

			// The cylinder's end point is pushed out by the receiver's size, so a large character
			// near the tip still counts.
			Vector2 rootPoint = center + direction.normalized * (length + rcvStatus.sizeH);	// 円柱の終点
			Vector2 enemyPoint = rcvStatus.nowpos2;
			Vector2 enemyNormalize = (enemyPoint - center).normalized;

			// https://www.nagoya-u.ac.jp/research-info/result/science/2009/06/post-363.html
			// 円柱の底面
			Vector3 center3 = center;
			// The points are lifted to Vector3 so that Vector3.Cross can give the area of the
			// parallelogram formed by the three points.
			Vector3 root3 = rootPoint;
			Vector3 enemy3 = enemyPoint;
			// Dividing that area by the base length gives the perpendicular distance from the
			// enemy to the line through center and rootPoint.
			float distance = Vector3.Cross(enemy3 - root3, enemy3 - center3).magnitude / (rootPoint - center).magnitude;
			float toCenter = (enemyPoint - center).magnitude - rcvStatus.sizeH;

			// 横に長い円柱で判定を行う
			if (distance > radius || toCenter > length || Vector2.Angle(direction, enemyNormalize) > 90.0f) return;
			{
				// All three conditions must hold: perpendicular distance within radius, near edge
				// within length, and the enemy not behind center (angle to direction at most 90).
				// For example, center (0,0), direction (1,0), length 100, radius 20, sizeH 10,
				// enemy (50,15): perpendicular distance 15, toCenter about 42.2, angle about 16.7,
				// so it hits.
				_HandSaw_ApplyHit(atkStatus, rcvStatus);
			}
		});
	}


	//==================================
	//============スパイダーウエブベルスタート
	//==================================

	public bool ComboSpiderWebBellStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboSpiderWebBellStart(_myid, _combo_type);
	}

	private bool _ComboSpiderWebBellStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_SpiderWebBell();

		return true;
	}

	//sipanスタート処理
	public void EnemySpiderWebBellStart(int tmpmyid)
	{
		_EnemyComboSpiderWebBellStart(tmpmyid);
	}

	private void _EnemyComboSpiderWebBellStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_SpiderWebBell();
	}

	/// <summary>
	/// Returns the ids of targetable characters within reach of the attacker. It does not check
	/// counter state and applies no damage.
	/// </summary>
	public List<int> SpiderWebBellHitCheck(int _atkID, float _hitlen)
	{
		List<int> rArray = new List<int>();
		for (int n_ID = 0; n_ID < 20; ++n_ID)
		{
			if (!SeqBattle.isTargetChr(n_ID))
			{
				continue;
			}
			ChrStatus c_Status = G_Ring.ChrList[n_ID];
			double n_Dist = NikuMath.GetPoint2Dist(G_Ring.ChrList[_atkID].nowpos2, c_Status.nowpos2);
			// The reach grows by one and a half times the target's size. With _hitlen 100 and
			// sizeH 20, anything within 130 is returned.
			float dist = _hitlen + (c_Status.sizeH * 1.5f);
			if (n_Dist > dist)
			{
				continue;
			}
			rArray.Add(n_ID);
		}
		return rArray;
	}


	//==================================
	//============巨大ハンドスタート
	//==================================

	public bool ComboGiantHandStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboGiantHandStart(_myid, _combo_type);
	}

	/// <summary>
	/// Like the saw start, this one switches the animation before setting the combo type and
	/// counting the use.
	/// </summary>
	private bool _ComboGiantHandStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_GiantHand();

		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboGiantHandStart(int tmpmyid)
	{
		_EnemyComboGiantHandStart(tmpmyid);
	}

	private void _EnemyComboGiantHandStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_GiantHand();
	}

	/// <summary>
	/// Applies one giant-hand hit to a single receiver. It also marks the attacker with
	/// CHR_USESTS_HITCOMBO, then applies a power-down to a surviving receiver.
	/// </summary>
	public void _GiantHandAttackHitCheck(int _atkId, int _rcvId, int _downTurn, float _downRate)
	{
		ChrStatus c_TagetStatus = G_Ring.ChrList[_rcvId];
		if (!SeqBattle.isTargetChr(_rcvId)) { return; }		//対象外なら抜ける
		if (G_Ring.ChrList[_rcvId].isInCounterExe) { return; }		//カウンター処理中なら、次のキャラチェックへ

		{
			bool hit_Break = false;
			Hit_int hit_Dmage = GetComboDmage(_atkId, _rcvId, ref hit_Break, true);
			SetComboHitSelectEffect(_atkId, _rcvId, c_TagetStatus.nowpos2, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, hit_Break, c_TagetStatus, 0f);
			HitManager.setHit(_atkId, _rcvId, c_TagetStatus.nowpos2);
			// The attacker's hit-combo flag is set only when a hit is actually applied, because
			// the guards above return first.
			G_Ring.ChrList[_atkId].setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
			Hit_int c_Dmage = COMBO_UpdateDmage(_rcvId, _atkId, hit_Dmage);
			SetHitDmagePos(_rcvId, _atkId, c_Dmage, true, false, true);
			G_ChrBall[_rcvId].SetKnockBack();
		}
		//死んでいない場合はパワーダウンを当てる
		if (isChrAlive(_rcvId))
		{
			// The alive check comes after the damage is applied, so a receiver knocked out by this
			// hit does not receive the power-down.
			_SetPowerDownStatus(_rcvId, _downTurn, _downRate);
		}
	}


	//==================================
	//============キャラ専用武器攻撃スタート
	//==================================

	public bool ComboWeaponAttackStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboWeaponAttackStart(_myid, _combo_type);
	}

	private bool _ComboWeaponAttackStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_WeaponAttack();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboWeaponAttackStart(int tmpmyid)
	{
		_EnemyComboWeaponAttackStart(tmpmyid);
	}

	private void _EnemyComboWeaponAttackStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_WeaponAttack();
	}

	//==================================
	//============影法師ボディプレスタート
	//==================================

	public bool ComboKagehoushiBodyPressStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		return _ComboKagehoushiBodyPressStart(_myid, _combo_type);
	}

	private bool _ComboKagehoushiBodyPressStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myid].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myid].SetCombo_KagehoushiBodyPress();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboKagehoushiBodyPressStart(int tmpmyid)
	{
		_EnemyComboKagehoushiBodyPressStart(tmpmyid);
	}

	private void _EnemyComboKagehoushiBodyPressStart(int tmpmyid)
	{
		G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[tmpmyid].SetCombo_KagehoushiBodyPress();
	}

	/// <summary>
	/// Applies one body-press hit. It follows the giant-hand sequence, but uses the standard hit
	/// effect and a sound and applies no power-down.
	/// </summary>
	public void KagehoushiBodyPressHitCheck(int _atkId, int _rcvId, Vector2 _effectPos)
	{
		ChrStatus c_TagetStatus = G_Ring.ChrList[_rcvId];
		if (!SeqBattle.isTargetChr(_rcvId)) { return; }        //対象外なら抜ける
		if (G_Ring.ChrList[_rcvId].isInCounterExe) { return; }     //カウンター処理中なら、次のキャラチェックへ

		{
			bool hit_Break = false;
			Hit_int hit_Dmage = GetComboDmage(_atkId, _rcvId, ref hit_Break, true);
			SetComboHitEffect(_atkId, _rcvId, c_TagetStatus.nowpos2, hit_Break, c_TagetStatus);
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
			HitManager.setHit(_atkId, _rcvId, c_TagetStatus.nowpos2);
			G_Ring.ChrList[_atkId].setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
			Hit_int c_Dmage = COMBO_UpdateDmage(_rcvId, _atkId, hit_Dmage);
			SetHitDmagePos(_rcvId, _atkId, c_Dmage, true, false, true);
			G_ChrBall[_rcvId].SetKnockBack();
		}
	}

    //==================================
    //============影法師ミサイルキックスタート
    //==================================

    public bool ComboKagehoushiMissileKickStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        return _ComboKagehoushiMissileKickStart(_myid, _combo_type);
    }

    private bool _ComboKagehoushiMissileKickStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        //コンボタイプ変更
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

        // Comboの発動回数を１加算する処理を入れていく
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        //コンボ用アニメーションへ変更
        G_ChrBall[_myid].SetCombo_KagehoushiMissileKick();

        return true;
    }

    //sipanスタート処理
    public void EnemyComboKagehoushiMissileKickStart(int tmpmyid)
    {
        _EnemyComboKagehoushiMissileKickStart(tmpmyid);
    }

    private void _EnemyComboKagehoushiMissileKickStart(int tmpmyid)
    {
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        //コンボ用アニメーションへ変更
        G_ChrBall[tmpmyid].SetCombo_KagehoushiMissileKick();
    }

    public void KagehoushiMissileKickHitCheck(int _atkId, int _rcvId, Vector2 _effectPos)
    {
        ChrStatus c_TagetStatus = G_Ring.ChrList[_rcvId];
        if (!SeqBattle.isTargetChr(_rcvId)) { return; }        //対象外なら抜ける
        if (G_Ring.ChrList[_rcvId].isInCounterExe) { return; }     //カウンター処理中なら、次のキャラチェックへ
        {
            bool hit_Break = false;
            Hit_int hit_Dmage = GetComboDmage(_atkId, _rcvId, ref hit_Break, true);
            // The effect appears halfway between the receiver and _effectPos, while the hit record
            // stores the receiver's own position.
            Vector2 nHitPos = NikuMath.GetMedPoint(c_TagetStatus.nowpos2, _effectPos);
            SetComboHitEffect(_atkId, _rcvId, nHitPos, hit_Break, c_TagetStatus);
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
            HitManager.setHit(_atkId, _rcvId, c_TagetStatus.nowpos2);
            G_Ring.ChrList[_atkId].setStatusFlag(ChrStatus.CHR_USESTS_HITCOMBO);
            Hit_int c_Dmage = COMBO_UpdateDmage(_rcvId, _atkId, hit_Dmage);
            SetHitDmagePos(_rcvId, _atkId, c_Dmage, true, false, true);
            G_ChrBall[_rcvId].SetKnockBack();
        }
    }


	//==================================
	//============ライジングドラゴンスタート
	//==================================

	//コンボスタート処理
	public bool ComboRisingDragonStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
	{
		return _ComboRisingDragonStart(_myId, _comboType);
	}

	/// <summary>
	/// Same start order as the other combos: combo type first, then use count, then animation.
	/// </summary>
	private bool _ComboRisingDragonStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myId].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myId].SetCombo_RisingDragon();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboRisingDragonStart(int _myId)
	{
		_EnemyComboRisingDragonStart(_myId);
	}

	private void _EnemyComboRisingDragonStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[_myId].SetCombo_RisingDragon();
	}


	//==================================
	//============看板スタート
	//==================================

	//コンボスタート処理
	public bool ComboHenshinPlacardStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
	{
		return _ComboHenshinPlacardStart(_myId, _comboType);
	}

	private bool _ComboHenshinPlacardStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
	{
		//コンボタイプ変更
		G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);

		// Comboの発動回数を１加算する処理を入れていく
		G_Ring.ChrList[_myId].IncrementComboUsedCount();

		//コンボ用アニメーションへ変更
		G_ChrBall[_myId].SetCombo_HenshinPlacard();

		return true;
	}

	//sipanスタート処理
	public void EnemyComboHenshinPlacardStart(int _myId)
	{
		_EnemyComboHenshinPlacardStart(_myId);
	}

	private void _EnemyComboHenshinPlacardStart(int _myId)
	{
		G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
		//コンボ用アニメーションへ変更
		G_ChrBall[_myId].SetCombo_HenshinPlacard();
	}

    //==================================
    //============盾プレスアタックスタート
    //==================================

    //コンボスタート処理
    public bool ComboShieldAttackStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
    {
        return _ComboShieldAttackStart(_myId, _comboType);
    }

    /// <summary>
    /// The combo type is set first, so the shield-attack animation starts with its combo data in
    /// place.
    /// </summary>
    private bool _ComboShieldAttackStart(int _myId, Niku.Models.Data.ComboData.Type _comboType)
    {
        //コンボタイプ変更
        G_Ring.ChrList[_myId].setComboDataUse(_comboType, _myId);

        // Comboの発動回数を１加算する処理を入れていく
        G_Ring.ChrList[_myId].IncrementComboUsedCount();

        //コンボ用アニメーションへ変更
        G_ChrBall[_myId].SetCombo_ShieldAttack();

        return true;
    }

    //sipanスタート処理
    public void EnemyComboShieldAttackStart(int _myId)
    {
        _EnemyComboShieldAttackStart(_myId);
    }

    private void _EnemyComboShieldAttackStart(int _myId)
    {
        G_Ring.ChrList[_myId].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        //コンボ用アニメーションへ変更
        G_ChrBall[_myId].SetCombo_ShieldAttack();
    }
    //==================================
    //==============桜 押忍さつえい
    //==================================

    public bool ComboOgeretsuSappouStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        return _ComboOgeretsuSappouStart(_myid, _combo_type);
    }

    /// <summary>
    /// Follows the common start order. The result is true, as with the other starts.
    /// </summary>
    private bool _ComboOgeretsuSappouStart(int _myid, Niku.Models.Data.ComboData.Type _combo_type)
    {
        //コンボタイプ変更
        G_Ring.ChrList[_myid].setComboDataUse(_combo_type, _myid);

        // Comboの発動回数を１加算する処理を入れていく
        G_Ring.ChrList[_myid].IncrementComboUsedCount();

        //コンボ用アニメーションへ変更
        G_ChrBall[_myid].SetCombo_OgeretsuSappou();

        return true;
    }

    //sipanスタート処理
    public void EnemyComboOgeretsuSappouStart(int tmpmyid)
    {
        _EnemyComboOgeretsuSappouStart(tmpmyid);
    }

    private void _EnemyComboOgeretsuSappouStart(int tmpmyid)
    {
        // Only the status flag and the animation change for the enemy variant; the combo type and
        // use count are left as they were.
        G_Ring.ChrList[tmpmyid].setStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        //コンボ用アニメーションへ変更
        G_ChrBall[tmpmyid].SetCombo_OgeretsuSappou();
    }


}
