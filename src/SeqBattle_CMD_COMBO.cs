/*
 * Starts combo special moves in the battle sequence and resolves their hits. Most moves have a
 * public player start that forwards to a private one. The private start records the combo on the
 * character's status with setComboDataUse, increments its use count, then starts the move routine
 * on the character's ball. Enemy starts skip both records: they only set a status flag and start
 * the same ball routine. Hit routines filter targets with isTargetChr and isInCounterExe, consult
 * the shared HitManager record so a pair is not damaged twice, then compute damage, show the
 * effect, play a sound, record the hit, display the updated damage and apply knockback. Bullet
 * scans walk the 20 character slots and key their hit records by 20 plus a bullet id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Point = UnityEngine.Vector2;
using Niku.Models.Data;

//--------------------------------------
// バトルシーケンス 共通系
//--------------------------------------

public partial class SeqBattle : UIBase
{
		// アイアンステーク　命中計算 ////////////////////////////////////////////////

		public void _IronStakeRestraint_ApplyHit (ChrStatus atkStatus, ChrStatus rcvStatus, Point hitPos)
		{

				// Resolves one iron-stake hit on rcvStatus, and does nothing unless the receiver
				// passes isTargetChr. There is no HitManager.chkHit test before damage, so every
				// call that reaches here deals damage; the hit is only recorded further down.
				if (rcvStatus.isTargetChr ()) { 
						bool isCounter = false;
						// GetComboBulletDmage works from the hit position and reports a counter
						// result through the ref flag, which is then handed to the hit effect.
						int dmage = (int)GetComboBulletDmage (atkStatus.chrid, rcvStatus.chrid, hitPos, ref isCounter);


						// The effect sits halfway between receiver and hit point: a receiver at
						// (100, 40) hit at (120, 60) shows the effect at (110, 50).
						Point hitEffectPos = (rcvStatus.nowpos2 + hitPos) / 2.0f;
						//ヒットエフェクト表示
						SetComboHitEffect (atkStatus.chrid, rcvStatus.chrid, hitEffectPos, isCounter, rcvStatus);

						//ダメージのめり込み移動
						if (ChkCounterExec (rcvStatus.getChrid ()) == false) {
								// Knockback is skipped while ChkCounterExec reports a counter
								// running for the receiver.
								rcvStatus.chrBall.SetKnockBack ();
						}


						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_22, 1.0f);


						// The record is keyed by the attacker's character id and the receiver's
						// id, with the receiver's position stored.
						HitManager.setHit (atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
						//ダメージ表示
						int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (rcvStatus.chrid, atkStatus.chrid, dmage, -1);
						// The popup shows the value returned by COMBO_UpdateDamageWithAddStatus,
						// which may differ from the raw dmage computed above.
						SetHitDmagePos (rcvStatus.chrid, atkStatus.chrid, dspDMG, true, false, true);
				}
				
		}



		////////////////////////////////////////////////////////////////
		// 開始合図
		// 魔多利タイガーキック　会心の螺旋キック


		public bool ComboMigGeneStart (int _myId, ComboData.Type _comboType)
		{		
				// Public entry that only forwards to the private start.
				return MigGeneStart (_myId, _comboType);
		}

		
		/// <summary>
		/// Returns false without changing any state when _ChkEneTeamKill reports the enemy team
		/// down. Otherwise it records the combo, bumps the use count and starts the ball routine
		/// before returning true.
		/// </summary>
		private bool MigGeneStart (int _myId, ComboData.Type _comboType)
		{
				//敵チームの全滅チェック
				if (this._ChkEneTeamKill () == true) {
						return false;
				}

				//データをセット
				G_Ring.ChrList [_myId].setComboDataUse (_comboType, _myId);
				G_Ring.ChrList [_myId].IncrementComboUsedCount ();

				//必殺技演出開始を行うコード
				this.G_ChrBall [_myId].SetComboMigGene ();

				return true;
		}

		/// <summary>
		/// Enemy path for the same move: no combo data or use count is recorded; only the status
		/// flag is set before the ball routine starts.
		/// </summary>
		public void EnemyComboMigGeneStart (int _myId)
		{
				_EnemyComboMigGeneStart (_myId);
		}
		
		private void _EnemyComboMigGeneStart (int _myId)
		{
				//必殺フラグON
				G_Ring.ChrList [_myId].setStatusFlag (8388608ul);
		
				//必殺技演出開始を行うコード
				this.G_ChrBall [_myId].SetComboMigGene ();
		}




//////////////////////////////////////////////////////////////// 
// 開始合図
// クロウファルコンキック　鷹羽根の蹴爆発

		public bool ComboFollowUpAttackStart (int _myid, ComboData.Type _combo_type)
		{
				return _ComboFollowUpAttackStart (_myid, _combo_type);
		}

		/// <summary>
		/// Same data, count, ball-routine order as the other starts. There is no enemy-team check
		/// here, and it returns true unconditionally.
		/// </summary>
		private bool _ComboFollowUpAttackStart (int _myid, ComboData.Type _combo_type)
		{
				//データセット
				G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
				G_Ring.ChrList [_myid].IncrementComboUsedCount ();
			
				//必殺技演出

				G_ChrBall [_myid].SetCombo_FollowUpAttack ();
			
				return true;
		}










		//////////////////////////////////////////////////////////////// 
		// 回転型　フォロー技
		// フェニックスソード　朱雀紅烈斬

		public bool ComboRotatingFollowUpAttackStart (int _myid, ComboData.Type _combo_type)
		{
				return _ComboRotatingFollowUpAttackStart (_myid, _combo_type);
		}

		/// <summary>
		/// Rotating follow-up start; same three steps, returns true.
		/// </summary>
		private bool _ComboRotatingFollowUpAttackStart (int _myid, ComboData.Type _combo_type)
		{
				//データセット
				G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
				G_Ring.ChrList [_myid].IncrementComboUsedCount ();
			
				//必殺技演出
				G_ChrBall [_myid].SetCombo_RotatingFollowUpAttack ();
			
				return true;
		}
		


		// フォロー技　命中計算
		// フェニックスソード　朱雀紅烈斬

		public void _RotatingFollowUpAttackHitCheck (int _atkid, int _hitid)
		{
				// Both characters are read straight from G_Ring.ChrList, so both ids must be valid
				// slot indexes.
				ChrStatus atk = G_Ring.ChrList [_atkid];
				ChrStatus chk = G_Ring.ChrList [_hitid];
			
				//対象じゃない場合はスルー

				bool isTarget = isTargetChr (_hitid);
				// Non-target characters leave the hit record untouched.
				if (isTarget == false) {
						return;
				}

				// Characters in counter execution are passed over before any distance or record
				// work.
				if (chk.isInCounterExe) {
						return;
				}
			
				//ある程度距離放してたらヒット判定クリアする				
				if (Point.Distance (atk.nowpos2, chk.nowpos2) > atk.sizeH + chk.sizeH) {
						// Once the pair is farther apart than the sum of their sizeH values (e.g.
						// 30 + 25 = 55), the record is cleared, so breaking contact and touching
						// again allows a fresh hit. The clear comes before the chkHit test so it
						// also applies to pairs already hit.
						HitManager.clrHit (_atkid, _hitid);
						return;
				}
			
				//すでにHIT済みならスルー
				if (HitManager.chkHit (_atkid, _hitid)) {
						return;
				}

				// The hit is recorded before damage is computed, so later calls during the same
				// contact stop at chkHit.
				HitManager.setHit (_atkid, _hitid, chk.nowpos2);
		
		
				//ダメージ計算
				bool isCounter = false;
				// Damage here comes from the two ids alone; no hit position is involved.
				int dmage = (int)this.GetComboDmage (_atkid, _hitid, ref isCounter);
		
		
				//ヒットエフェクト表示	
				SetComboHitEffect (_atkid, _hitid, chk.nowpos2, isCounter, chk);
		
		
				//SE
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_33, 1.0f);
						//流血時間回復
				chk.setStatusFlag (524288ul);
				//ダメージ表示
				int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (_hitid, _atkid, dmage, -1);
				// The displayed damage is the updated value, not the raw dmage.
				SetHitDmagePos (_hitid, _atkid, dspDMG, true, false, true);
		
				//ダメージのめり込み移動
				chk.chrBall.SetKnockBack ();
		}




		////////////////////////////////////////////////////////////////
		// 開始合図
		// しろがね星爆拳



		public bool ComboMagicPunchStart (int _myid, ComboData.Type _combo_type)
		{
				return _ComboMagicPunchStart (_myid, _combo_type);
		}

		/// <summary>
		/// Same start pattern for the magic punch; returns true.
		/// </summary>
		private bool _ComboMagicPunchStart (int _myid, ComboData.Type _combo_type)
		{
				//データをセット

				G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
				G_Ring.ChrList [_myid].IncrementComboUsedCount ();

				//必殺技演出			
				G_ChrBall [_myid].SetCombo_MagicPunch ();

				return true;
		}

		/// <summary>
		/// Enemy magic punch: status flag and ball routine only, with nothing recorded in the combo
		/// data.
		/// </summary>
		public void EnemyComboMagicPunchStart (int tmpmyid)
		{
				_EnemyComboMagicPunchStart (tmpmyid);
		}
		private void _EnemyComboMagicPunchStart (int tmpmyid)
		{
				//必殺フラグON
				G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);
				//必殺技演出
				G_ChrBall [tmpmyid].SetCombo_MagicPunch ();
		}



		////////////////////////////////////////////////////////////////
		// 開始合図
		// ハートカノンゲイボルグ


		public bool ComboHeartMakibishiStart (int _myId, ComboData.Type _comboType)
		{
				return _ComboHeartMakibishiStart (_myId, _comboType);
		}

		/// <summary>
		/// Records the combo and use count before the ball routine starts, then returns true.
		/// </summary>
		private bool _ComboHeartMakibishiStart (int _myId, ComboData.Type _comboType)
		{
		
				//データをセット
				G_Ring.ChrList [_myId].setComboDataUse (_comboType, _myId);
				G_Ring.ChrList [_myId].IncrementComboUsedCount ();
				//必殺技演出開始を行うコード


				this.G_ChrBall [_myId].SetCombo_HeartMakibishi ();
				return true;
		}



		////////////////////////////////////////////////////////////////
		// 開始合図
		// ハデス


		public bool ComboZeusWrathStart (int _myid, ComboData.Type _combo_type)
		{
				return _ComboZeusWrathStart (_myid, _combo_type);
		}

		/// <summary>
		/// Player start for this move; returns true after the ball routine starts.
		/// </summary>
		private bool _ComboZeusWrathStart (int _myid, ComboData.Type _combo_type)
		{
				//データをセット
				G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
				G_Ring.ChrList [_myid].IncrementComboUsedCount ();
				//必殺技演出			
				G_ChrBall [_myid].SetCombo_ZeusWrath ();
				return true;
		}

		/// <summary>
		/// Enemy start: flag and ball routine only.
		/// </summary>
		public void EnemyComboZeusWrathStart (int tmpmyid)
		{
				_EnemyComboZeusWrathStart (tmpmyid);
		}
		private void _EnemyComboZeusWrathStart (int tmpmyid)
		{
				//必殺フラグON
				G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);

				//必殺技演出
				G_ChrBall [tmpmyid].SetCombo_ZeusWrath ();
		}




		////////////////////////////////////////////////////////////////
		// 開始合図
		// フェニックスフレイムストライク

		public bool ComboPhoenixFlameAssaultWaveStart (int _myid, ComboData.Type _combo_type)
		{
				return _ComboPhoenixFlameAssaultWaveStart (_myid, _combo_type);
		}

		/// <summary>
		/// Phoenix wave start; same three steps.
		/// </summary>
		private bool _ComboPhoenixFlameAssaultWaveStart (int _myid, ComboData.Type _combo_type)
		{

				//データをセット
				G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
				G_Ring.ChrList [_myid].IncrementComboUsedCount ();
				//必殺技演出			
				G_ChrBall [_myid].SetCombo_PhoenixFlameAssaultWave ();
			
				return true;
		}

		/// <summary>
		/// Enemy wave start; flag only, no combo data or count.
		/// </summary>
		public void EnemyComboPhoenixFlameAssaultWaveStart (int tmpmyid)
		{
				_EnemyComboPhoenixFlameAssaultWaveStart (tmpmyid);
		}

		private void _EnemyComboPhoenixFlameAssaultWaveStart (int tmpmyid)
		{
				//必殺フラグON
				G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);

				//必殺技演出
				G_ChrBall [tmpmyid].SetCombo_PhoenixFlameAssaultWave ();
		}

		// 命中計算

		public void PhoenixFlameAssaultWaveUpdateDamage (int _atkId, int _bulletId, float _width)
		{
				// Returns at once for the -1 no-bullet id or for a bullet BulletManager reports
				// inactive.
				if (_bulletId == -1 || BulletManager.ChkActiveBullet (_bulletId) == false) {
						return;
				}
			
				// マルチ型の弾のため、プレイヤー数ループで当たり判定を行う。
				for (int i = 0; i < 20; i++) {

						// Scans the 20 character slots; the slot index serves as the character id
						// for every call below.
						ChrStatus target = this.G_Ring.ChrList [i];

						// 対象キャラが使われてなかったら無視
						int tmpTargetId = i;
						if (target.isTargetChr () == false) {
								continue;
						}

						// 無敵状態のキャラは除外する。
						if (target.isInCounterExe) {
								continue;
						}
				
						// 既に当たった判定だったら、ショート！
						int dblHitID = 20 + _bulletId;
						// Hits are keyed by 20 + _bulletId, which keeps bullet keys clear of the
						// character ids 0 to 19: bullet 3 uses key 23.
						if (HitManager.chkHit (dblHitID, tmpTargetId)) {
								continue;
						}
				
						Point bulletPos = BulletManager.GetBulletPos (_bulletId);
				
						// 距離が長かったらショート
						float cBallSize = target.sizeH;
						float dist = (target.nowpos2 - bulletPos).magnitude;
						// A target is touched when its centre is no farther than its sizeH plus
						// the wave width: sizeH 30 with width 40 hits up to 70 units away.
						if (dist > cBallSize + _width) {
								continue;
						}

						bool isCounter = false;
						// The float width is truncated to int for the damage call, so 40.9 is
						// passed as 40.
						int dmage = (int)this.GetComboBulletSizeDmage (_atkId, tmpTargetId, bulletPos, (int)_width, ref isCounter);
						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_33, 1.0f);
				
						Point hitMidPoint = NikuMath.GetMedPoint (target.nowpos2, bulletPos);
						SetComboHitEffect (_atkId, tmpTargetId, hitMidPoint, isCounter, target);
				
						//ヒットストップ
						BulletManager.SetBulletHitStop (_atkId, 0.2f);
				
						// Recording the hit under the bullet key stops the same bullet from
						// hitting this target again on later calls.
						HitManager.setHit (dblHitID, tmpTargetId, bulletPos);
						// ダメージを表示
						int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (tmpTargetId, _atkId, dmage, -1);
						SetHitDmagePos (tmpTargetId, _atkId, dspDMG, true, false, true);
				G_ChrBall[tmpTargetId].SetKnockBack();

				// Leaves after the first character hit, so one call damages at most one character,
				// checked in slot order from 0.
				break;
		}
}


////////////////////////////////////////////////////////////////
// 開始合図
// ガーリックタックル		
// オリジナルガーリックアタック	

public bool ComboGarlicStart (int _myid, ComboData.Type _combo_type)
{
		// When isNotPvpMode is true the garlic routine runs; otherwise the same public call starts
		// the combo through _ComboFlyingAttackStart.
		if (SeqBattle.isNotPvpMode) {
				return _ComboGarlicStart (_myid, _combo_type);
		} else {
				return _ComboFlyingAttackStart (_myid, _combo_type);
		}
}

/// <summary>
/// Same record, count and routine steps, reaching the ball through the status's chrBall instead of
/// G_ChrBall.
/// </summary>
private bool _ComboGarlicStart (int _myid, ComboData.Type _combo_type)
{
		ChrStatus chr = G_Ring.ChrList [_myid];

		chr.setComboDataUse (_combo_type, _myid);
		chr.IncrementComboUsedCount ();
		chr.chrBall.SetCombo_Garlic ();
		return true;
}

public void EnemyComboGarlicStart (int _myId)
{
		_EnemyComboGarlicStart (_myId);
}

/// <summary>
/// Enemy garlic start: flag and ball routine.
/// </summary>
private void _EnemyComboGarlicStart (int _myId)
{
		//必殺フラグON
		G_Ring.ChrList [_myId].setStatusFlag (8388608ul);

		//必殺技演出
		G_ChrBall [_myId].SetCombo_Garlic ();
}




////////////////////////////////////////////////////////////////
// 開始合図
// 応援幟
		

public bool ComboCheerStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboCheerStart (_myid, _combo_type);
}

/// <summary>
/// Cheer start; records the combo and count, then starts the ball routine.
/// </summary>
private bool _ComboCheerStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_Cheer ();

		return true;
}

/// <summary>
/// Checks one cheer bullet against the 20 slots. It can heal teammates or damage opponents, and
/// stops after the first character it acts on.
/// </summary>
public void CheerTextHitCheck (int _atkID, int _bulletID, float _width, int _firstBulletID)
{
		// 弾が存在しなかったら、リターン
		if (_bulletID == -1 || BulletManager.ChkActiveBullet (_bulletID) == false) {
				return;
		}

		for (int j = 0; j < 20; ++j) {
				ChrStatus target = G_Ring.ChrList [j];
				int tmpTargetId = j;

				// チームの人数分ループ
				if (target.chkUseChara () == false) {
						// Unlike the other scans there is no isTargetChr filter up front, so
						// teammates can also be reached; empty slots drop out here.
						continue;
				}

				// 生きてなかったら無視
				if (target.chkAliveChara (false) == false) {
						// Dead characters are dropped with chkAliveChara(false).
						continue;
				}

				// 無敵状態のキャラは除外する。
				if (target.isInCounterExe) {
						continue;
				}

				// 既に当たった判定だったら、ショート！
				int dblHitID = 20 + _firstBulletID;
				// The key uses _firstBulletID, not _bulletID. Every bullet passed with the same
				// first id therefore shares one record per character, and a character touched by
				// any of them is skipped by the rest.
				if (HitManager.chkHit (dblHitID, tmpTargetId)) {
						continue;
				}
		
				Point bulletPos = BulletManager.GetBulletPos (_bulletID);
				// 距離が長かったらショート
				float dist = (target.nowpos2 - bulletPos).magnitude;
				// Same reach rule as the wave: centre distance up to sizeH plus width.
				if (dist > target.sizeH + _width) {
						continue;
				}

				// 当たっていたら、ダメージ判定を行う
				ChrStatus self = G_Ring.ChrList [_atkID];				

				// The same-team branch includes the attacker itself. If the combo's addStatusType
				// is not LifeRecovery, a teammate touch does nothing and the scan continues
				// without breaking.
				if (target.team == self.team) {
						// 自分だったら、回復
						if (self.comboData.addStatusType == (int)AddStatusType.LifeRecovery) {
								CheerRecover (self, tmpTargetId, bulletPos, dblHitID);
								break;
						}
				} else {
						// 相手だったらダメージ
						if (target.isTargetChr ()) {
								// Opponents must also pass isTargetChr; those that fail are passed
								// over and the scan goes on to the next slot.
								CheerUpdateDamage (_atkID, tmpTargetId, bulletPos, dblHitID, (int)_width);
								break;
						}
				}
		}
}

private void CheerUpdateDamage (int _atkID, int _hitChrID, Point _bulletPos, int _hitFlgID, int _width)
{
		// Damage is sized by the bullet position and width, like the wave hit.
		ChrStatus target = G_Ring.ChrList [_hitChrID];

		bool isCounter = false;
		int dmage = (int)this.GetComboBulletSizeDmage (_atkID, _hitChrID, _bulletPos, _width, ref isCounter);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_33, 1.0f);

		Point hitMidPoint = NikuMath.GetMedPoint (target.nowpos2, _bulletPos);
		SetComboHitEffect (_atkID, _hitChrID, hitMidPoint, isCounter, target);

		//ヒットストップ
		BulletManager.SetBulletHitStop (_atkID, 0.2f);

		HitManager.setHit (_hitFlgID, _hitChrID, _bulletPos);
		// ダメージを表示
		int dspDMG = (int)this.COMBO_UpdateDmage (_hitChrID, _atkID, dmage, -1);
		SetHitDmagePos (_hitChrID, _atkID, dspDMG, true, false, true);

		// The power-down status is applied only if the target is still alive after the damage just
		// dealt.
		if(isChrAlive(_hitChrID)){
				_SetPowerDownStatus(_hitChrID, 1, 0.5f);
		}

	G_ChrBall[_hitChrID].SetKnockBack();
}


/// <summary>
/// Records the hit first, so later bullets sharing the key skip this teammate. The heal amount is
/// the attacker combo's addStatusValue.
/// </summary>
private void CheerRecover (ChrStatus _atkChrStatus, int _hitChrID, Point _bulletPos, int _hitFlgID)
{
		// 当たっている判定を入れる
		HitManager.setHit (_hitFlgID, _hitChrID, _bulletPos);

		ChrStatus healTarget = G_Ring.ChrList [_hitChrID];
		CommonChrRecover (healTarget, _atkChrStatus.comboData.addStatusValue);
}




////////////////////////////////////////////////////////////////
// 開始合図
// アトランティスの霧	



public bool ComboAtlantisMistStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboAtlantisMistStart (_myid, _combo_type);
}

/// <summary>
/// Mist start; same three steps, returns true.
/// </summary>
private bool _ComboAtlantisMistStart (int _myid, ComboData.Type _combo_type)
{
		//データセット
		this.G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		this.G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出開始を行うコード
		this.G_ChrBall [_myid].SetCombo_AtlantisMist ();
		return true;
}


public void EnemyComboAtlantisMistStart (int tmpmyid)
{
		_EnemyComboAtlantisMistStart (tmpmyid);
}

/// <summary>
/// Enemy mist start: flag and ball routine only.
/// </summary>
private void _EnemyComboAtlantisMistStart (int tmpmyid)
{

		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);

		//必殺技演出開始を行うコード
		G_ChrBall [tmpmyid].SetCombo_AtlantisMist ();
}




////////////////////////////////////////////////////////////////
// 開始合図
// マッスルインフェルノ

public bool ComboMuscleInfernoStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboMuscleInfernoStart (_myid, _combo_type);
}

/// <summary>
/// Records the combo and count, then starts the ball routine.
/// </summary>
private bool _ComboMuscleInfernoStart (int _myid, ComboData.Type _combo_type)
{
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		G_ChrBall [_myid].SetCombo_MuscleInferno ();
		return true;
}

public void EnemyComboMuscleInfernoStart (int tmpmyid)
{
		_EnemyComboMuscleInfernoStart (tmpmyid);
}

/// <summary>
/// Enemy start: only the flag is set before the routine.
/// </summary>
private void _EnemyComboMuscleInfernoStart (int tmpmyid)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);


		G_ChrBall [tmpmyid].SetCombo_MuscleInferno ();
}



/// <summary>
/// Same flow as the iron-stake hit: target check, effect at the midpoint, knockback unless a
/// counter is running, then record and display. Damage uses the size-based calculation with a fixed
/// width of 20.
/// </summary>
public void _MuscleInferno_ApplyHit (ChrStatus atkStatus, ChrStatus rcvStatus, Point hitPos)
{

		if (rcvStatus.isTargetChr ()) { 

				bool isCounter = false;
				// The literal 20 sits in the width position that the cheer and wave paths fill
				// from their bullet width.
				int dmage = (int)GetComboBulletSizeDmage (atkStatus.chrid, rcvStatus.chrid, hitPos, 20, ref isCounter);


				Point hitEffectPos = (rcvStatus.nowpos2 + hitPos) / 2.0f;
				//ヒットエフェクト表示
				SetComboHitEffect (atkStatus.chrid, rcvStatus.chrid, hitEffectPos, isCounter, rcvStatus);

				//ダメージのめり込み移動
				if (ChkCounterExec (rcvStatus.getChrid ()) == false) {
						rcvStatus.chrBall.SetKnockBack ();
				}


				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_22, 1.0f);


				// Recorded under the attacker's character id, not a bullet key, with no chkHit
				// test beforehand.
				HitManager.setHit (atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
				//ダメージ表示
				int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (rcvStatus.chrid, atkStatus.chrid, dmage, -1);
				SetHitDmagePos (rcvStatus.chrid, atkStatus.chrid, dspDMG, true, false, true);
		}
}


////////////////////////////////////////////////////////////////
// 開始合図
// メンヘラフィニッシュ	


public bool ComboSuicideDropStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboSuicideDropStart (_myid, _combo_type);
}

/// <summary>
/// Drop start; records the combo and count, then starts the routine.
/// </summary>
private bool _ComboSuicideDropStart (int _myid, ComboData.Type _combo_type)
{
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		G_ChrBall [_myid].SetCombo_SuicideDrop ();
		return true;
}

public void EnemyComboSuicideDropStart (int tmpmyid)
{
		_EnemyComboSuicideDropStart (tmpmyid);
}

/// <summary>
/// Enemy drop start: flag and routine only.
/// </summary>
private void _EnemyComboSuicideDropStart (int tmpmyid)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);

		G_ChrBall [tmpmyid].SetCombo_SuicideDrop ();
}

// 患部計算	

public void ComboSuicideDropUpdateDamage (ChrStatus _atkStatus, ChrStatus _hitStatus)
{
		// Direct hit on the drop's main target. With no chkHit test, the caller decides how often
		// this runs, and each call that passes the two filters deals damage.
		if (_hitStatus.isTargetChr () == false) {
				return;
		}
	
		if (_hitStatus.isInCounterExe) {
				return;
		}
	
		int hitID = _hitStatus.chrid;
	
		bool isCounter = false;
		// Damage is computed from ids only; the effect is placed at the target's own position.
		int dmage = (int)GetComboDmage (_atkStatus.chrid, hitID, ref isCounter);
		SetComboHitEffect (_atkStatus.chrid, hitID, _hitStatus.nowpos2, isCounter, _hitStatus);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_25, 1.0f);

		HitManager.setHit (_atkStatus.chrid, hitID, _hitStatus.nowpos2);
		// ダメージを表示
		int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (hitID, _atkStatus.chrid, dmage, -1);
		SetHitDmagePos (hitID, _atkStatus.chrid, dspDMG, true, false, true);

	// Knockback is applied through G_ChrBall by id.
	G_ChrBall[hitID].SetKnockBack();
}



/// <summary>
/// Splash from the drop bullet onto characters other than _targetID. The caller owns _hitChrIDList,
/// and this method appends each character it damages, so across calls a character takes this splash
/// at most once while the list is kept.
/// </summary>
public void ComboSuicideDropBulletHitCheck (int _atkID, int _targetID, int _bulletID, float _hitWidth, List<int> _hitChrIDList)
{
		// 弾が存在しなかったら、リターン
		if (_bulletID == -1 || BulletManager.ChkActiveBullet (_bulletID) == false) {
				return;
		}

		for (int j = 0; j < 20; ++j) {
				ChrStatus target = G_Ring.ChrList [j];
				
				// チームの人数分ループ
				if (target.isTargetChr() == false) { continue; }
				if (target.isInCounterExe == true) { continue; }
				
				// The id comes from target.chrid rather than the loop index j.
				int tmpTargetId = target.chrid;

				// ターゲットだった敵は判定しない。
				if (tmpTargetId == _targetID) {
						continue;
				}

				// 既に撃破ダメージ与えていたら、無視
				if (_hitChrIDList.Contains (tmpTargetId) == true) {
						// A character already in the list is skipped before any position or record
						// check.
						continue;
				}
		
				Point atkPos = BulletManager.GetBulletPos (_bulletID);
				// Same 20 + bullet id key scheme as the other bullet scans.
				int dblHitID = 20 + _bulletID;

				// 距離が長かったらショート
				float dist = (target.nowpos2 - atkPos).magnitude;
				if (dist > target.sizeH + _hitWidth) {
					
						// 範囲外だったら、判定を消します。
						HitManager.clrHit (dblHitID, tmpTargetId);
						continue;
				}

	
				// 既に当たった判定だったら、ショート！
				if (HitManager.chkHit (dblHitID, tmpTargetId)) {
						continue;
				}


				bool isCounter = false;
				int dmage = (int)this.GetComboBulletDmage (_atkID, tmpTargetId, atkPos, ref isCounter);

				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_25, 1.0f);
				SetComboHitEffect (_atkID, tmpTargetId, target.nowpos, isCounter, target);
				HitManager.setHit (dblHitID, tmpTargetId, atkPos);

				// ダメージを表示
				int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (tmpTargetId, _atkID, dmage, -1);
				SetHitDmagePos (tmpTargetId, _atkID, dspDMG, true, false, true);

				G_ChrBall[tmpTargetId].SetKnockBack();

				// Adding to the caller's list is what blocks this character on later calls; the
				// break then limits one call to one victim.
				_hitChrIDList.Add (tmpTargetId);
				break;
		}
}




////////////////////////////////////////////////////////////////
// 開始合図
// 投げつけパイプ椅子





public bool ComboPipeChairStrikeStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboPipeChairStrikeStart (_myid, _combo_type);
}

/// <summary>
/// Pipe chair start; same three steps.
/// </summary>
private bool _ComboPipeChairStrikeStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット

		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_PipeChairStrike ();

		return true;
}

public void EnemyComboPipeChairStrikeStart (int _myId)
{
		_EnemyComboPipeChairStrikeStart (_myId);
}

/// <summary>
/// Enemy pipe chair start: flag and routine only.
/// </summary>
private void _EnemyComboPipeChairStrikeStart (int _myId)
{
		//必殺フラグON
		G_Ring.ChrList [_myId].setStatusFlag (8388608ul);

		//必殺技演出
		G_ChrBall [_myId].SetCombo_PipeChairStrike ();
}

/// <summary>
/// Pipe chair hit. The chkHit test means each attacker-target pair is damaged once until its record
/// is cleared.
/// </summary>
public void _PipeChairStrikeHit (int _atkid, ChrStatus _hitStatus)
{
		if (_hitStatus.isTargetChr () == false) { 
				return;
		}
		
		if (_hitStatus.isInCounterExe) {
				return;
		}
		
		int hitID = _hitStatus.chrid;
		if (HitManager.chkHit (_atkid, hitID)) {
				return;
		}
		
		bool isCounter = false;
		// The trailing true passed to GetComboDmage is not given by the other callers in this
		// file.
		int dmage = (int)this.GetComboDmage (_atkid, hitID, ref isCounter, true);
		
		
		//最初の敵を打ちつける。
		SetComboHitEffect (_atkid, hitID, _hitStatus.nowpos2, isCounter, _hitStatus);
		
		//ヒットフカキセット..
		HitManager.setHit (_atkid, hitID, _hitStatus.nowpos2);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_40, 1.0f);
		
		
		//流血時間回復
		_hitStatus.setStatusFlag (524288ul);
		//ダメージ表示
		int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (hitID, _atkid, dmage, -1);
		// The displayed value is the updated damage, shown before knockback starts.
		SetHitDmagePos (hitID, _atkid, dspDMG, true, false, true);
		
		//ダメージのめり込み移動
		_hitStatus.chrBall.SetKnockBack ();
}




////////////////////////////////////////////////////////////////
// インスト軍人


public bool ComboWarsmanStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboWarsmanStart (_myid, _combo_type);
}

/// <summary>
/// Warsman start; records the combo and count, then starts the routine.
/// </summary>
private bool _ComboWarsmanStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();
		//必殺技演出			
		G_ChrBall [_myid].SetCombo_Warsman ();
		return true;
}

public void EnemyComboWarsmanStart (int tmpmyid, ComboData.Type _combo_type)
{
		_EnemyComboWarsmanStart (tmpmyid, _combo_type);
}

/// <summary>
/// Enemy Warsman start: flag and routine only.
/// </summary>
private void _EnemyComboWarsmanStart (int tmpmyid, ComboData.Type _combo_type)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);


		G_ChrBall [tmpmyid].SetCombo_Warsman ();
}




////////////////////////////////////////////////////////////////
// 開始合図
// 次元拘束地下鉄　電光スラッシュー

public bool ComboSlingBladeStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboSlingBladeStart (_myid, _combo_type);
}

/// <summary>
/// Sling blade start; returns true after the routine starts.
/// </summary>
private bool _ComboSlingBladeStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_SlingBlade ();

		return true;
}

public void EnemyComboSlingBladeStart (int tmpmyid)
{
		_EnemyComboSlingBladeStart (tmpmyid);
}

/// <summary>
/// Enemy sling blade start: flag and routine only.
/// </summary>
private void _EnemyComboSlingBladeStart (int tmpmyid)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);


		G_ChrBall [tmpmyid].SetCombo_SlingBlade ();
}

/// <summary>
/// Area damage around the attacker during the sling blade. There is no break, so one call can
/// damage every eligible character in range.
/// </summary>
public void SlingBladeAraundHitDamage (int _atkID, int _targetID)
{
		// Characters are read through G_instance rather than this.
		ChrStatus atk = G_instance.G_Ring.ChrList [_atkID];
		for(int i = 0; i < 20; i++){
				//まだ衝突していないなら。
				ChrStatus target = G_instance.G_Ring.ChrList [i];
				if (target.isTargetChr () == false) {
						continue;
				}
		
				if (target.isInCounterExe) {
						continue;
				}
		
				// Characters already in knockback are skipped for this call.
				if (target.chrBall.IsConfKnockBack ()) {
						continue;
				}
		
				// The main target is excluded; only the surrounding characters are handled.
				if (_targetID == i) {
						continue;
				}
		
				float dist = Point.Distance (atk.nowpos2, target.nowpos2);
				// Reach is attacker sizeH plus target sizeH, as in the rotating follow-up check.
				if (dist > atk.sizeH + target.sizeH) {
						continue;
				}
		

				//ヒットコウカ
				if (HitManager.chkHit (_atkID, i) == true) {
						// Pairs already recorded for this attacker are skipped, so each character
						// is hit once until its record is cleared.
						continue;
				}
		
				// The sound plays once per character hit in this call.
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_20, 1.0f);
		
				bool isCounter = false;
				int dmage = (int)this.GetComboDmage (_atkID, i, ref isCounter);
		
				//ヒットエフェクト
				SetComboHitEffect (_atkID, i, target.nowpos, isCounter, target);
		
				HitManager.setHit (_atkID, i, target.nowpos);

		
				// ダメージを表示
				int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (i, _atkID, dmage, -1);
				SetHitDmagePos (i, _atkID, dspDMG, true, false, true);

				//ダメージのめり込み移動
				target.chrBall.SetKnockBack ();
		}

}




////////////////////////////////////////////////////////////////
// 開始合図
// ドームウィップストリーム

public bool ComboHandshakeStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboHandshakeStart (_myid, _combo_type);
}

/// <summary>
/// Handshake start; same three steps.
/// </summary>
private bool _ComboHandshakeStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_Handshake ();
		return true;
}

public void EnemyComboHandshakeStart (int _myId)
{
		_EnemyComboHandshakeStart (_myId);
}

/// <summary>
/// Enemy handshake start: flag and routine only.
/// </summary>
private void _EnemyComboHandshakeStart (int _myId)
{
		//必殺フラグON
		G_Ring.ChrList [_myId].setStatusFlag (8388608ul);

		//必殺技演出
		G_ChrBall [_myId].SetCombo_Handshake ();
}



/// <summary>
/// Follows the pipe chair hit step for step, except GetComboDmage gets no extra argument and so
/// runs with its default.
/// </summary>
public void _HandshakeHit (int _atkid, ChrStatus _hitStatus)
{
		if (_hitStatus.isTargetChr () == false) { 
				return;
		}
		
		if (_hitStatus.isInCounterExe) {
				return;
		}
		
		int hitID = _hitStatus.chrid;
		if (HitManager.chkHit (_atkid, hitID)) {
				return;
		}
		
		//ダメージ計算
		bool isCounter = false;
		// Damage from ids only.
		int dmage = (int)this.GetComboDmage (_atkid, hitID, ref isCounter);
		
		
		//最初の敵を打ちつける。
		SetComboHitEffect (_atkid, hitID, _hitStatus.nowpos2, isCounter, _hitStatus);
		
		//ヒットフカキセット..
		HitManager.setHit (_atkid, hitID, _hitStatus.nowpos2);
		
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_40, 1.0f);
		
		
		//流血時間回復
		_hitStatus.setStatusFlag (524288ul);
		//ダメージ表示
		int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (hitID, _atkid, dmage, -1);
		SetHitDmagePos (hitID, _atkid, dspDMG, true, false, true);
		
		//ダメージのめり込み移動
		_hitStatus.chrBall.SetKnockBack ();
}




////////////////////////////////////////////////////////////////
// 開始合図
// カラスの羽根ブーメラン

public bool ComboCrowFeatherFireballStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboCrowFeatherFireballStart (_myid, _combo_type);
}

/// <summary>
/// Fireball start; records the combo and count, then starts the routine.
/// </summary>
private bool _ComboCrowFeatherFireballStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_CrowFeatherFireball ();
		return true;
}

public void EnemyComboCrowFeatherFireballlStart (int tmpmyid)
{
		_EnemyComboCrowFeatherFireballStart (tmpmyid);
}

/// <summary>
/// Enemy fireball start: flag and routine only.
/// </summary>
private void _EnemyComboCrowFeatherFireballStart (int tmpmyid)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);


		G_ChrBall [tmpmyid].SetCombo_CrowFeatherFireball ();
}

// 患部計算	

public void ComboCrowFeatherFireballUpdateDamage (ChrStatus _atkStatus, ChrStatus _hitStatus)
{
		// No chkHit test here either, so repeat hits are governed by the caller.
		if (_hitStatus.isTargetChr () == false) {
				return;
		}
	
		if (_hitStatus.isInCounterExe) {
				return;
		}

		int hitID = _hitStatus.chrid;
		
		bool isCounter = false;
		// Damage comes straight from the attack value, with no counter check; isCounter always
		// stays false, and the hit count is derived from the combo.
		int dmage = this.GetComboAtkDamage (_atkStatus.chrid, _atkStatus.isBreakOn);
		SetComboHitEffect (_atkStatus.chrid, hitID, _hitStatus.nowpos2, isCounter, _hitStatus);

		// The effect uses the always-false flag set above.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_28, 1.0f);

		HitManager.setHit (_atkStatus.chrid, hitID, _hitStatus.nowpos2);
		// ダメージを表示
		int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (hitID, _atkStatus.chrid, dmage);
		// The update call just above passes no trailing -1 argument, unlike the other hit paths.
		SetHitDmagePos (hitID, _atkStatus.chrid, dspDMG, true, false, true);
	G_ChrBall[hitID].SetKnockBack();
}




////////////////////////////////////////////////////////////////
// 開始合図
// 地獄の松風		

public bool ComboMatsukazeStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboMatsukazeStart (_myid, _combo_type);
}

/// <summary>
/// Matsukaze start; same three steps.
/// </summary>
private bool _ComboMatsukazeStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_Matsukaze ();
		return true;
}

public void EnemyComboMatsukazeStart (int tmpmyid)
{
		_EnemyComboMatsukazeStart (tmpmyid);
}

/// <summary>
/// Enemy Matsukaze start: flag and routine only.
/// </summary>
private void _EnemyComboMatsukazeStart (int tmpmyid)
{
		//必殺フラグON
		G_Ring.ChrList [tmpmyid].setStatusFlag (8388608ul);


		G_ChrBall [tmpmyid].SetCombo_Matsukaze ();
}

// 患部計算	

public void _Matsukaze_ApplyHit (ChrStatus atkStatus, ChrStatus rcvStatus)
{

		// The damage pattern is set on the receiver before any damage is computed; non-targets are
		// left unchanged.
		if (rcvStatus.isTargetChr ()) { 

				rcvStatus.SetCharaPat (NIKU_ENUMS.DISPPAT.DMAGE);

				//ダメージ計算

				bool isCounter = false;
				int dmage = (int)this.GetComboDmage (atkStatus.chrid, rcvStatus.chrid, ref isCounter);


				//ヒットエフェクト表示

				SetComboHitEffect (atkStatus.chrid, rcvStatus.chrid,  rcvStatus.nowpos2, isCounter, rcvStatus);
				//ダメージのめり込み移動
				if (ChkCounterExec (rcvStatus.getChrid ()) == false) {
						// Knockback is skipped while a counter runs for the receiver.
						rcvStatus.chrBall.SetKnockBack ();
				}


				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_29, 1.0f);


				// The hit is recorded under the attacker's id with no prior chkHit test.
				HitManager.setHit (atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);

				// ダメージを表示
				int dspDMG = (int)this.COMBO_UpdateDamageWithAddStatus (rcvStatus.chrid, atkStatus.chrid, dmage, -1);
				SetHitDmagePos (rcvStatus.chrid, atkStatus.chrid, dspDMG, true, false, true);
		}
}



////////////////////////////////////////////////////////////////
// 開始合図
// ブッとびロケットパンチ

public bool ComboRocketPunchStart (int _myId, ComboData.Type _comboType)
{
		//データをセット
		G_Ring.ChrList [_myId].setComboDataUse (_comboType, _myId);
		// This start does its work directly with no private forwarder; it still records the combo
		// and count before starting the routine.
		G_Ring.ChrList [_myId].IncrementComboUsedCount ();


		//必殺技演出開始を行うコード
		this.G_ChrBall [_myId].SetComboRocketPunch ();
		return true;
}


/// <summary>
/// Enemy rocket punch sets the flag and starts the routine directly.
/// </summary>
public void EnemyComboRocketPunchStart (int _myId)
{
		//必殺フラグON
		G_Ring.ChrList [_myId].setStatusFlag (8388608ul);

		//必殺技演出開始を行うコード
		G_ChrBall [_myId].SetComboRocketPunch ();
}



////////////////////////////////////////////////////////////////
// 開始合図
// ミンチの刑

public bool ComboMinceWrathStart (int _myid, ComboData.Type _combo_type)
{
		return _ComboMinceWrathStart (_myid, _combo_type);
}

/// <summary>
/// Mince start; records the combo and count, then starts the routine.
/// </summary>
private bool _ComboMinceWrathStart (int _myid, ComboData.Type _combo_type)
{
		//データをセット
		G_Ring.ChrList [_myid].setComboDataUse (_combo_type, _myid);
		G_Ring.ChrList [_myid].IncrementComboUsedCount ();

		//必殺技演出			
		G_ChrBall [_myid].SetCombo_MinceWrath ();
		return true;
}

/// <summary>
/// Enemy mince start forwards to the private enemy start.
/// </summary>
public void EnemyComboMinceWrathStart (int tmpmyid)
{
		_EnemyComboMinceWrathStart (tmpmyid);
}

}
