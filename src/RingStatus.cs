//--------------------------------------------------------------
// リング状態管理
//--------------------------------------------------------------
using UnityEngine;
using System;
using System.Collections.Generic;

using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundEnemyData = Valtetec.Models.Data.RoundEnemyData;

/// <summary>
/// Holds the battle ring's shared state: the 20 character slots in ChrList, both sides' life pools,
/// the phase ids, turn state, attack side and boss slots. The first instance constructed becomes
/// the static Instance that the static life getters read. resetRing or resetRingPvP fills the slots
/// for a round, and SaveState and LoadState write and check the same fields in the same order.
/// </summary>
public class RingStatus : ISerializableState
{
		// ロープ情報
		public enum ROPEINF
		{
				/// <summary>
				/// Even values are ropes and odd values are posts. ROPE_NONE marks no rope or post,
				/// and ROPE_CNT equals the number of entries, 8.
				/// </summary>
				ROPE_NONE = -1,
				ROPE_UP = 0,
				POST_RU,
				ROPE_RT,
				POST_RD,
				ROPE_DW,
				POST_LD,
				ROPE_LT,
				POST_LU,
				ROPE_CNT
		}
	
		public const int DefaultEntryTurn = 1;

		// ChrStatus のフラグ under the names the ring's callers use: NOT_SORT keeps a character at its
		// fixed priority (CHR_USESTS_SPPRI), IS_STOP_ABILITY is the locked-ability bit.
		public static class BIT
		{
			public const ulong NOT_SORT = ChrStatus.CHR_USESTS_SPPRI;
			public const ulong IS_STOP_ABILITY = ChrStatus.CHR_USESTS_AB_LOCK_STS;
		}

		// 列ごとの固定X座標: the centres of the ring's three columns (NikuMath.PostoAreaNumX, 200
		// wide from x -300), indexed by ChrStatus.X_ID - 1.
		public readonly float[] G_FIXED_X_POS = { -200f, 0f, 200f };

		// キャラ無し: the id GetTargetChr gives back when there is no character.
		public const int NONE = -1;

		// ドラゴンスープレックス: how many characters the dash caught, and the direction and speed
		// of the dash, which GetTargetChr searches along.
		public int dragonSuplexcarryCount;
		/// <summary>
		/// GetTargetChr turns this angle into a direction vector, so the dash must set it before a
		/// target search; the speed is kept beside it.
		/// </summary>
		public double hitCharaMoveDir;
		public double hitCharaMoveSpd;
	
		/////////////////////////////////////////////////
		// メンバ
		public Niku.Models.Data.CanvasData.Type G_RingType;						// リングタイプ
		/// <summary>
		/// The constructor sets this to 20 to match the slots it builds, and each reset recounts
		/// only the slots it activates.
		/// </summary>
		public int G_CharaCnt;													// 参戦キャラ数(退場可能な味方/敵は-1で計算される。)

		/// <summary>
		/// The phase id and the saved PC/EN ids start at -1 here. resetRingPvP sets the saves to 3
		/// and 7, resetRing sets them to 0 on round one or a restore, and a round where an enemy
		/// acts first puts that enemy's id in both G_PhaseID and G_PhaseSaveENID.
		/// </summary>
		public int G_PhaseID;
		public int G_PhaseSavePCID;
		public int G_PhaseSaveENID;

		public NIKU_ENUMS.TURNSTATE G_TurnState;								// ターンの状態
		public int G_LastHitID;													// ラスト攻撃者ID
		public int G_BossSlotL;													// ボススロット大
		public List<int> G_BossSlotM;											// ボススロット中
		/// <summary>
		/// These are the team life pools, not per-character HP. SubLifeVal and AddLifeVal keep the
		/// PC pair between 0 and G_LifePCMAX, and the PvP variants do the same for the EN pair.
		/// </summary>
		public shielded_int G_LifePCMAX;										// ライフMAX
		public shielded_int G_LifePCNOW;										// ライフ現在
		public shielded_int G_LifeENMAX;										// ライフMAX
		public shielded_int G_LifeENNOW;										// ライフ現在
		public int G_HitCount;													// 味方と相手の交互の攻撃数
		/// <summary>
		/// ChgAtkSide flips this between 0 and 1, and SaveState and LoadState carry it unchanged.
		/// </summary>
		public int G_AtkSide;													// 攻撃側 0:味方 1:敵
		/// <summary>
		/// Holds 20 entries after construction, indexed by character id. After a reset, slots 0-3
		/// are team A and slots 4-19 are team B.
		/// </summary>
		public List<ChrStatus> ChrList;											// キャラクターステータス
		public UISprite G_MatSprite;											// 背景スプライト

		/////////////////////////////////////////////////
		// メソッド
		public RingStatus ()
		{
				// インスタンス取得
				if (null != _instance) {
						//強制終了
						return;
				}
				// Only the first RingStatus constructed registers itself. A later one returns
				// before this point, so its own ChrList stays null and Instance still points to
				// the first, until ClearResorce sets _instance back to null.
				_instance = this;
				
				// 変数の初期化。
				G_RingType = Niku.Models.Data.CanvasData.Type.Normal;					// リングタイプ
				G_CharaCnt = 20;														// 参戦キャラ数
				G_PhaseID = 0;
				G_PhaseSavePCID = -1;
				G_PhaseSaveENID = -1;

				G_BossSlotL = -1;														// ボススロット大
				G_BossSlotM = new List<int> ();											// ボススロット中
				G_LifePCMAX = 0;														// ライフMAX
				G_LifePCNOW = 0;														// ライフ現在
				G_LifeENMAX = 0;														// ライフMAX
				G_LifeENNOW = 0;														// ライフ現在
				G_HitCount = 0;															// 攻撃数
				G_AtkSide = 0;															// 攻撃側
				ChrList = new List<ChrStatus> ();										// キャラクターステータス
				// Slots are appended in order 0..19, so each list index equals the id that
				// initChara gives that character.
				for (int ii=0; ii<20; ii++) {
			
						initChara (ii);
				}
				G_MatSprite = null;														// スプライトオブジェクト
				G_LastHitID = -1;														// ラスト攻撃者ID
		}
		/// <summary>
		/// Static so that Instance and the static life getters can reach the ring without a
		/// reference. ClearResorce sets it back to null.
		/// </summary>
		private static RingStatus _instance = null;												// インスタンス変数

		#region PvP
		/// <summary>
		/// マットタイプ設定
		/// </summary>
		private void SetMatTypePvP ()
		{
			//対象のリングを決定する [テーブルに登録があるもの]
			this.G_RingType = StageDataManager.Instance.GetRingTypePvP ();

			//Matスプライトを更新する
			if (this.G_MatSprite != null) {
				// The sprite is repainted only when one was registered through SetMatSpriteObj and
				// the ring atlas list exists. PvP always uses PvPRingAtlas and its sprite named
				// "background".
				if (StageDataManager.Instance.RingAtlasList != null) { 
					this.G_MatSprite.atlas = StageDataManager.Instance.PvPRingAtlas;
					//アトラスは一つだけ
					this.G_MatSprite.spriteName = "background";
					this.G_MatSprite.MakePixelPerfect ();
				}
			}
		}

		/// <summary>
		/// PvPのリング状態初期化
		/// </summary>
		public void resetRingPvP (bool _restoreF = false)
		{
			// Both life pools start at 0 in PvP. Slots 0-7 take part (0-3 team A, 4-7 team B) with
			// stats looked up by slot, and slots 8-19 are switched off. Unlike resetRing, every
			// active slot's HP comes from GetCharaHP, whichever team it is on.
			SetMatTypePvP ();
			//ライフ初期化
			G_LifePCMAX = G_LifePCNOW = 0;
			G_LifeENMAX = G_LifeENNOW = 0;
			G_PhaseID = 0;

			// PCスロットは3、対戦相手スロットは7で開始
			G_PhaseSavePCID = 3;
			G_PhaseSaveENID = 7;

			// myTeam only feeds SetPvPHitPoint; the turn-state choice below asks SeqBattle again.
			NIKU_ENUMS.BTL_TEAM myTeam = SeqBattle.GetMyClientTeam ();
			//ヒット数設定
			StageDataManager.Instance.SetPvPHitPoint (myTeam);

			// ギミック初期化
			MapGimic.Instance.resetGimic ();
	
			// キャラ初期化
			G_CharaCnt = 0;
			G_BossSlotL = -1;															// ボススロット大
			G_BossSlotM = new List<int> ();												// ボススロット中
			// ターンは先頭側から
			SetAtkSide (0);

			// The client on team A gets PCSTART and the client on team B gets ENSTART, so each
			// peer's state mirrors the other's. LoadState depends on this mirror when it flips a
			// turn state written by the other team.
			if (SeqBattle.GetMyClientTeam () == NIKU_ENUMS.BTL_TEAM.TEAM_A)
				SetTurnState (NIKU_ENUMS.TURNSTATE.PCSTART);
			else
				SetTurnState (NIKU_ENUMS.TURNSTATE.ENSTART);

			// The move counts of the team that acts first are placed first. Example: with four
			// counts per team and team B faster, indexes 0-3 hold team B's counts and 4-7 hold
			// team A's, and slot ii reads unifiedMoveCnt[ii] below.
			int[] unifiedMoveCnt = new int[NIKU_DATA.PlayerMoveCntPvPTeamA.Length + NIKU_DATA.PlayerMoveCntPvPTeamB.Length];
			if (CheckIsTeamAFirst ()) {
				NIKU_DATA.PlayerMoveCntPvPTeamA.CopyTo (unifiedMoveCnt, 0);
				NIKU_DATA.PlayerMoveCntPvPTeamB.CopyTo (unifiedMoveCnt, NIKU_DATA.PlayerMoveCntPvPTeamA.Length);
			} else {
				NIKU_DATA.PlayerMoveCntPvPTeamB.CopyTo (unifiedMoveCnt, 0);
				NIKU_DATA.PlayerMoveCntPvPTeamA.CopyTo (unifiedMoveCnt, NIKU_DATA.PlayerMoveCntPvPTeamB.Length);
			}
			for (int ii=0; ii<20; ii++) {
				// 敵味方の設定
				if (ii < 4)
					ChrList [ii].setTeam (NIKU_ENUMS.BTL_TEAM.TEAM_A);
				else
					ChrList [ii].setTeam (NIKU_ENUMS.BTL_TEAM.TEAM_B);
			
				// Only eight slots take part in PvP, so G_CharaCnt ends at 8.
				if (ii >= 8) {
					ChrList [ii].setUseSts (0);
				} else {
					G_CharaCnt++;
					ChrList [ii].setUseSts (3);		// 参戦/表示

					Vector2 pos2 = StageDataManager.Instance.GetPlayerStartPos2 (ii);			// 開始位置

					ChrList [ii].setNowPos (new Vector3 (pos2.x, pos2.y, 0), false);							// 座標

					ChrList [ii].setMoveSpd (0);																	// 移動スピード
					ChrList [ii].setMoveDir (-90);																	// 移動方向
					ChrList [ii].setDispPat (NIKU_ENUMS.DISPPAT.WAIT);												// 表示パターン
					ChrList [ii].setPatternCntEN (0);																// パターン回数初期値(パターンAIのINDEXとして利用)
					// unifiedMoveCnt is as long as the two team tables together, so the active
					// slots 0-7 must stay below that sum.
					ChrList [ii].setSkillCnt ((int)unifiedMoveCnt [ii]);											// スキルカウンタ
					
					int temp_hp = StageDataManager.Instance.GetCharaHP (ii, -1, ChrList[ii].isBreakOn);	// ライフ
					ChrList [ii].setHitpoint (temp_hp);															// ヒットポイント
					ChrList [ii].setHitmax (temp_hp);																// ヒットマックスポイント
					ChrList [ii].setEnemyAliveTurn (0);																// 残りターン数を初期化

					ChrList [ii].setAtkPow (StageDataManager.Instance.GetCharaAtkPow (ii));									// 攻撃力
					ChrList [ii].setSkillType1 (StageDataManager.Instance.GetCharaSkillType1 (ii)); 						// スキルタイプ
					ChrList [ii].setSkillType2 (StageDataManager.Instance.GetCharaSkillType2 (ii));						// スキルタイプ
					ChrList [ii].setSkillRate1 (StageDataManager.Instance.GetCharaSkillRate1 (ii)); 						// スキルレート
					ChrList [ii].setSkillRate2 (StageDataManager.Instance.GetCharaSkillRate2 (ii));							// スキルレート
					ChrList [ii].setCombo (StageDataManager.Instance.GetCharaComboType (ii)); 								// コンボタイプ
					ChrList [ii].setComboRate (StageDataManager.Instance.GetCharaComboAtackRate (ii)); 						// コンボレート
					ChrList [ii].setPatturnMax (0);
					ChrList [ii].setMovturnMax (0);
					ChrList [ii].setSklturnMax (0);
					ChrList [ii].setDefence (0);
					
					AbilityData.Type _eAbilityType = AbilityData.Type.None;
					shielded_int chrArmor = StageDataManager.Instance.GetChrArmor (ii, ref _eAbilityType);	

					// Armor and its ability type are written only when the value is positive;
					// otherwise the slot keeps its existing armor fields.
					if(chrArmor > 0)
					{
						ChrList [ii].setArmor(chrArmor);
						ChrList [ii].ability_armor_type = _eAbilityType;
					}
					
					// ダメージアタックアップ処理
					shielded_int chrDamageAttackUp = 0;
					shielded_float chrDamageAttackUpRate = 0f;
					AbilityData.Type _eAbilityDamageAttackUpType = AbilityData.Type.None;
					chrDamageAttackUp = StageDataManager.Instance.GetDamageAttackUpData (ii, ref _eAbilityDamageAttackUpType, ref chrDamageAttackUpRate);

					// The damage-up amount and rate are always written, but the ability type only
					// when the amount is positive.
					ChrList [ii].setDamageAttackUp (chrDamageAttackUp);
					ChrList [ii].setDamageAttackUpRate (chrDamageAttackUpRate);

					if(chrDamageAttackUp > 0)
						ChrList [ii].ability_damage_attackup_type = _eAbilityDamageAttackUpType;
					
					// 回避スキル
					AbilityData.Type _eAbilityTypeEvasion = AbilityData.Type.None;
					int evasionLimit = StageDataManager.Instance.GetEvasionUsageLimit (ii, ref _eAbilityTypeEvasion);
					// Like armor, the evasion and stun-evasion limits are written only when
					// positive.
					if (evasionLimit > 0) {
						ChrList[ii].abilityEvasionType = _eAbilityTypeEvasion;
							ChrList [ii].EvasionUsageLimit = evasionLimit;
					}
					
					// スタン回避史紋
					int stunEvasionLimit = StageDataManager.Instance.GetStunEvasionUsageLimit (ii);
					if (stunEvasionLimit > 0) {
						ChrList [ii].StunEvasionUsageLimit = stunEvasionLimit;
					}

					// 停止全体史紋。
					ChrList[ii].stopAbilityType = StageDataManager.Instance.GetStopAbility(ii);
					ChrList [ii].ability_stop_cnt = StageDataManager.Instance.GetStopAbilityParam(ii);

					// 初手の攻撃力上昇
					ChrList[ii].abilityInitialAttackBuffType= StageDataManager.Instance.GetInitialAttackBuffAbility(ii);
					int initialAttackBuffLimit = StageDataManager.Instance.GetInitialAttackBuffUsageLimit(ii);
					// The buff's max and remaining turn usage start equal, so each battle begins
					// with the full count.
					if(initialAttackBuffLimit > 0)
					{
						{
							ChrList[ii].initialAttackBuffMaxTurnUsage = initialAttackBuffLimit;
							ChrList[ii].initialAttackBuffTurnUsageLeft = initialAttackBuffLimit;
							ChrList[ii].initialAttackBuffRawRate = StageDataManager.Instance.GetInitialAttackBuffMaxBuff(ii);
						}
					}

					// 正義スキル
					int actualDutyLimitCount = ChrList[ii].DutyOfJusticeLimitCount();
					// The justice counter is zeroed and then refilled from its limit even when
					// restoring. The speed boost below, by contrast, stays 0 when _restoreF is
					// set.
					ChrList[ii].SetNumberOfJusticeToServe(0);
					if (actualDutyLimitCount > 0)
					{
						ChrList[ii].SetNumberOfJusticeToServe(actualDutyLimitCount);
					}				


					// 自己強化史紋。
					int choujinPowerLimit = ChrList[ii].ChoujinPowerControlUsageLimit();
					ChrList[ii].InitialSpeedBoostUsageLimit = 0;
					if(!_restoreF && choujinPowerLimit > 0)
					{
						ChrList[ii].InitialSpeedBoostUsageLimit = choujinPowerLimit;
					}

				}
			}
		}

		/// <summary>
		/// TeamA側が先に行動するかチェックする
		/// </summary>
		public bool CheckIsTeamAFirst(){
			//初期素材確認
			float totalSpeedA = 0.0f;
			float totalSpeedB = 0.0f;
			// Sums the base speed of slots 0-3 (team A) against slots 4-7 (team B).
			for (int ii=0; ii<8; ii++) {
				if (ii < 4)
					totalSpeedA += StageDataManager.Instance.GetCharaBaseSpd (ii);
				else
					totalSpeedB += StageDataManager.Instance.GetCharaBaseSpd (ii);
			}
			// Ties go to team A: totals of 40 and 40 return true.
			return totalSpeedA >= totalSpeedB;
		}

		#region PvP対戦相手ライフ

		/// <summary>
		/// 対戦相手素材のライフ取得。
		/// </summary>
		/// <returns>素材のライフ</returns>
		public static shielded_int GetLifeValPvPEN ()
		{
			// The static getters read through _instance, so they need a live ring. After
			// ClearResorce they throw NullReferenceException.
			return _instance.G_LifeENNOW;
		}

		/// <summary>
		/// 対戦相手素材のライフMAX取得。
		/// </summary>
		/// <returns>素材のライフMAX</returns>
		public static shielded_int GetLifeMaxPvPEN ()
		{
			return _instance.G_LifeENMAX;
		}

		/// <summary>
		/// 素材のライフ設定
		/// </summary>
		/// <param name="life">素材のライフ</param>
		public void SetLifeValPvPEN (shielded_int _life)
		{
			G_LifeENNOW = _life;
		}
		
		/// <summary>
		/// 対戦相手に素材のライフ減少させよう。
		/// </summary>
		/// <param name="vul">素材のライフの減少値</param>
		public void SubLifeValPvPEN (shielded_int subvul)
		{
			shielded_int oldlife = G_LifeENNOW;

			// 素材のライフ現在減
			G_LifeENNOW = G_LifeENNOW - (int)subvul;
			if (G_LifeENNOW < 0) {
				// 素材のライフ現在破綻補正
				G_LifeENNOW = 0;
			}
		}
		
		/// <summary>
		/// 対戦相手に素材のライフ増加させよう。
		/// </summary>
		/// <param name="vul">素材のライフの増加値</param>
		public void AddLifeValPvPEN (shielded_int addvul)
		{
			shielded_int oldlife = G_LifeENNOW;

			// 素材のライフ現在加算
			G_LifeENNOW = G_LifeENNOW + (int)addvul;
			if (G_LifeENNOW > G_LifeENMAX) {
				// 素材のライフ現在溢れ補正
				G_LifeENNOW = G_LifeENMAX;
			}
		}

		#endregion


		/// <summary>
		/// Reloads the six skill and combo fields of slot ii from StageDataManager. LoadState calls
		/// this for every slot after restoring them, so these fields come from the stage tables,
		/// not from the stream.
		/// </summary>
		public void _setCharaSkill (int ii)
		{
			ChrList [ii].setSkillType1 (StageDataManager.Instance.GetCharaSkillType1 (ii));
			ChrList [ii].setSkillType2 (StageDataManager.Instance.GetCharaSkillType2 (ii));																
			ChrList [ii].setSkillRate1 (StageDataManager.Instance.GetCharaSkillRate1 (ii));															
			ChrList [ii].setSkillRate2 (StageDataManager.Instance.GetCharaSkillRate2 (ii));															
			ChrList [ii].setCombo (StageDataManager.Instance.GetCharaComboType (ii));												
			ChrList [ii].setComboRate (StageDataManager.Instance.GetCharaComboAtackRate (ii));
		}

		/// <summary>
		/// Refreshes slot ii's combat stats from StageDataManager. With _restoreF set, ability
		/// types are refreshed but the usage counters (armor value, evasion and stun-evasion
		/// limits, first-attack buff turns) keep their restored values. The justice and speed-boost
		/// counters are zeroed on restore.
		/// </summary>
		public void _setCharaParameter (int ii, bool _restoreF)
		{
			// The slot's isBreakOn is passed on to the attack, move-turn, skill-turn and defence
			// lookups.
			int chrAtkPow = StageDataManager.Instance.GetCharaAtkPow (ii, -1, ChrList[ii].isBreakOn);
			ChrList [ii].setAtkPow (chrAtkPow);

			_setCharaSkill (ii);

			ChrList [ii].setPatturnMax (StageDataManager.Instance.GetCharaPatternCnt (ii, false, -1, false));
			ChrList [ii].setMovturnMax (StageDataManager.Instance.GetCharaMovturnCnt (ii, false, -1, ChrList[ii].isBreakOn, 1));
			ChrList [ii].setSklturnMax (StageDataManager.Instance.GetCharaSklturnCnt (ii, false, -1, ChrList[ii].isBreakOn));
			ChrList [ii].setDefence (StageDataManager.Instance.GetChrDefence (ii, ChrList[ii].isBreakOn));


			// アーマアップ処理
			AbilityData.Type _eAbilityTypeArmor = AbilityData.Type.None;
			shielded_int chrArmor = StageDataManager.Instance.GetChrArmor (ii, ref _eAbilityTypeArmor);			// アーマ
			// When the stage grants no armor, both the armor value and its type are cleared, even
			// on restore.
			if (chrArmor > 0) {
				if (!_restoreF) {
					ChrList [ii].setArmor (chrArmor);
				}
				ChrList [ii].ability_armor_type = _eAbilityTypeArmor;
			} else {
				ChrList [ii].setArmor (0);
				ChrList [ii].ability_armor_type = AbilityData.Type.None;
			}
			
			// ダメージアタックアップ処理
			shielded_int chrDamageAttackUp = 0;
			shielded_float chrDamageAttackUpRate = 0f;
			AbilityData.Type _eAbilityDamageAttackUpType = AbilityData.Type.None;
			chrDamageAttackUp = StageDataManager.Instance.GetDamageAttackUpData (ii, ref _eAbilityDamageAttackUpType, ref chrDamageAttackUpRate);

			ChrList [ii].setDamageAttackUp (chrDamageAttackUp);
			ChrList [ii].setDamageAttackUpRate (chrDamageAttackUpRate);

			// The else branch clears the type when there is no damage-up, so a type from an
			// earlier round does not stay behind.
			if (chrDamageAttackUp > 0)
				ChrList [ii].ability_damage_attackup_type = _eAbilityDamageAttackUpType;
			else
				ChrList [ii].ability_damage_attackup_type = AbilityData.Type.None;
			
			// 回避スキル
			AbilityData.Type _eAbilityTypeEvasion = AbilityData.Type.None;
			int evasionLimit = StageDataManager.Instance.GetEvasionUsageLimit (ii, ref _eAbilityTypeEvasion);
			// Both branches store the evasion type the lookup returned. On restore, the remaining
			// usage count is left untouched.
			if (evasionLimit > 0) {
				ChrList[ii].abilityEvasionType = _eAbilityTypeEvasion;
				if (!_restoreF) {
					ChrList [ii].EvasionUsageLimit = evasionLimit;
				}
			} else {
				ChrList[ii].abilityEvasionType = _eAbilityTypeEvasion;
				if (!_restoreF) {
					ChrList [ii].EvasionUsageLimit = 0;
				}
			}
			
			// スタン回避史紋
			int stunEvasionLimit = StageDataManager.Instance.GetStunEvasionUsageLimit (ii);
			if (stunEvasionLimit > 0) {
				if (!_restoreF) {
					ChrList [ii].StunEvasionUsageLimit = stunEvasionLimit;
				}
			} else {
				if (!_restoreF) {
					ChrList [ii].StunEvasionUsageLimit = 0;
				}
			}
			
			// 初手の攻撃力上昇
			ChrList[ii].abilityInitialAttackBuffType = StageDataManager.Instance.GetInitialAttackBuffAbility(ii);
			int initialAttackBuffLimit = StageDataManager.Instance.GetInitialAttackBuffUsageLimit(ii);
			if(initialAttackBuffLimit > 0)
			{
				if (!_restoreF) {
					ChrList [ii].initialAttackBuffMaxTurnUsage = initialAttackBuffLimit;
					ChrList [ii].initialAttackBuffTurnUsageLeft = initialAttackBuffLimit;
					ChrList [ii].initialAttackBuffRawRate = StageDataManager.Instance.GetInitialAttackBuffMaxBuff(ii);
				}
			} else {
				if (!_restoreF) {
					ChrList [ii].initialAttackBuffMaxTurnUsage = 0;
					ChrList [ii].initialAttackBuffTurnUsageLeft = 0;
					ChrList [ii].initialAttackBuffRawRate = 0;
				}
			}
						
			// 停止全体史紋。
			ChrList [ii].stopAbilityType = StageDataManager.Instance.GetStopAbility (ii);
			ChrList [ii].ability_stop_cnt = StageDataManager.Instance.GetStopAbilityParam (ii);


			// 正義スキル
			int actualDutyLimitCount = ChrList[ii].DutyOfJusticeLimitCount();
			// Zeroed first and refilled only on a fresh start, so a restore leaves no justice
			// count.
			ChrList[ii].SetNumberOfJusticeToServe(0);
			if (!_restoreF && actualDutyLimitCount > 0)
			{
				ChrList[ii].SetNumberOfJusticeToServe(actualDutyLimitCount);
			}				


			// 自己強化史紋。
			int choujinPowerCount = ChrList[ii].ChoujinPowerControlUsageLimit();
			ChrList[ii].InitialSpeedBoostUsageLimit = 0;
			if (!_restoreF && choujinPowerCount > 0)
			{
				ChrList[ii].InitialSpeedBoostUsageLimit = choujinPowerCount;
			}

		}


		//------------------------------------------------------
		// インスタンス
		public static RingStatus Instance {
				get {
						return _instance;
				}
		}
	
		/// <summary>
		/// Builds a new list on each call, holding the slots whose isPlayer is true. Changing the
		/// list does not change ChrList, but the ChrStatus objects are the same ones.
		/// </summary>
		public List<ChrStatus> pcChrList {
				get {
						return ChrList.FindAll (aChrStatus => {
				return aChrStatus.isPlayer;
		});
				}
		}
	
		#endregion
		/// <summary>
		/// マットタイプ設定
		/// </summary>
		/// <param name="_type">マットタイプ</param>
		private void SetMatType (Niku.Models.Data.CanvasData.Type _type = Niku.Models.Data.CanvasData.Type.Normal)
		{

				//対象のリングを決定する [テーブルに登録があるもの]
				G_RingType = StageDataManager.Instance.GetRingType (StageDataManager.Instance.NowRoundInt);
		

				//Matスプライトを更新する
				if (StageDataManager.Instance.RoundDataList.ContainsKey (StageDataManager.Instance.NowRoundInt)
						&& G_MatSprite != null) {

						// The ring type always comes from GetRingType for NowRoundInt. The sprite
						// changes only when there is round data for that round, a registered
						// sprite, and an atlas keyed by the round's canvas image number; otherwise
						// the old mat remains.
						RoundData _roundData = StageDataManager.Instance.RoundDataList[StageDataManager.Instance.NowRoundInt];

						if(_roundData != null && StageDataManager.Instance.RingAtlasList.ContainsKey(_roundData.canvasData.imageNumber))
						{
							G_MatSprite.atlas = StageDataManager.Instance.RingAtlasList[_roundData.canvasData.imageNumber];
							//アトラスは一つだけ
							G_MatSprite.spriteName = "background";
							G_MatSprite.MakePixelPerfect ();
						}
				}
		}

		/// <summary>
		/// リングオブジェクト取得
		/// </summary>
		/// <param name="_obj">リングオブジェクト</param>/
		public void SetMatSpriteObj (UISprite _obj, int RoundNum)
		{
				// Registers the sprite that SetMatType and SetMatTypePvP repaint. Until this is
				// called, those methods leave the mat alone.
				G_MatSprite = _obj;
		}

		/// <summary>
		/// キャラクター初期化。
		/// </summary>
		/// <param name="ii">キャラクターID</param>
		public void initChara (int ii)
		{
				// Builds a default slot and appends it, so the slot sits at index ii only when ii
				// equals ChrList.Count, as in the constructor's 0..19 loop.
				ChrStatus _char = new ChrStatus ();
				// キャラをエリア外にする。
				_char.setChrid (ii);
		
				// CharaPosTbl[0] holds x,y pairs in one flat row: slot 3 reads entries 6 and 7.
				_char.setNowPos (new Vector3 ((float)NIKU_DATA.CharaPosTbl [0] [ii * 2], (float)NIKU_DATA.CharaPosTbl [0] [ii * 2 + 1], 0), false);
				_char.setMoveSpd(0d);			// 移動スピード
				_char.setMoveDir(-90d);			// 移動方向
				_char.setDispPat (NIKU_ENUMS.DISPPAT.WAIT);		// 表示パターン
				_char.setSkillCnt (0);			// スキルカウンタ
				_char.setHitpoint (1000);		// ヒットポイント
				_char.setHitmax (1000);			// ヒットマックスポイント
				_char.setUseSts (3);			// 表示状態
				ChrList.Add (_char);
		}
	
		/// <summary>
		/// リングクリア。
		/// </summary>
		public void ClearResorce ()
		{
				// Nulling _instance as well lets the next RingStatus constructed become Instance
				// again.
				if (ChrList != null){
						ChrList.Clear ();
						ChrList = null;
				}
				_instance = null;
		}

		/// <summary>
		/// リング状態初期化
		/// </summary>
		public void resetRing (bool _restoreF = false)
		{
				// A round-one start (NONE or R01) or a restore resets the PC life pool and the
				// phase ids and calls SetPlayerHP; later rounds keep them. A slot takes part when
				// its index is below heroes plus enemies and it is not InOverBody.
				NIKU_ENUMS.ROUNDNO _round = StageDataManager.Instance.GetRoundNo ();

				SetMatType ();
		
				// ラウンド１開始の場合ライフ初期化
				if (_round == NIKU_ENUMS.ROUNDNO.NONE
						|| _round == NIKU_ENUMS.ROUNDNO.R01
						|| _restoreF) {
						//ライフ初期化
						G_LifePCMAX = 0;
						G_LifePCNOW = 0;
						G_PhaseID = 0;
						G_PhaseSavePCID = 0;
						G_PhaseSaveENID = 0;
				}

				List<PlayerHeroData> _herolist = StageDataManager.Instance.GetBattleDeckHerosListData;
				List<RoundEnemyData> _enemylist = null;
				if (StageDataManager.Instance.RoundEnemyDataList.ContainsKey (StageDataManager.Instance.NowRoundInt))
						_enemylist = StageDataManager.Instance.RoundEnemyDataList [StageDataManager.Instance.NowRoundInt];
				// A missing hero or enemy list counts as 0, so a round with no enemy data
				// activates only hero slots.
				int _hero_cnt = (_herolist != null) ? _herolist.Count : 0;
				int _enemy_cnt = (_enemylist != null) ? _enemylist.Count : 0;

				//プレイヤーHP設定
				if (_round == NIKU_ENUMS.ROUNDNO.NONE
						|| _round == NIKU_ENUMS.ROUNDNO.R01
						|| _restoreF) {
						StageDataManager.Instance.SetPlayerHP ();
			
				}

				// ギミック初期化
				MapGimic.Instance.resetGimic ();
				// キャラ初期化
				G_CharaCnt = 0;
				G_BossSlotL = -1;															// ボススロット大
				G_BossSlotM = new List<int> ();												// ボススロット中
				// ターンは先頭側から
				SetTurnState (NIKU_ENUMS.TURNSTATE.PCSTART);

				// Gathered across all enemy slots: a single enemy with a first attack action makes
				// the whole round enemy-first.
				bool _EnemyFirstFlag = false;
		
				// Example: 4 heroes and 3 enemies activate slots 0-6 and switch off slots 7-19.
				// Slots 0-3 are team A and slots 4-6 are team B.
				for (int ii=0; ii<20; ii++) {
						// 敵味方の設定
						if (ii < 4)
								ChrList [ii].setTeam (NIKU_ENUMS.BTL_TEAM.TEAM_A);
						else
								ChrList [ii].setTeam (NIKU_ENUMS.BTL_TEAM.TEAM_B);

						// ２キャラ３キャラへの対応
						// !事前に参戦可能数を決めている。!
						// InOverBody とその他の不参加。
						if (StageDataManager.Instance.CheckIsInOverBody (ii)) {
								ChrList [ii].setUseSts (0);
						} else if (ii >= (_hero_cnt + _enemy_cnt)) {
								ChrList [ii].setUseSts (0);
						} else {
								G_CharaCnt++;
								ulong old_flag = 0;
								// In rounds after the first, player slots carry bits 26 and 2 of
								// their previous status into the new value; all other slots start
								// from 3.
								if (StageDataManager.Instance.GetRoundNo () != NIKU_ENUMS.ROUNDNO.NONE
					&& StageDataManager.Instance.GetRoundNo () != NIKU_ENUMS.ROUNDNO.R01
					&& SeqBattle.ChkCharaPlayer (ii)) {
										old_flag = (ChrList [ii].getUseSts () & ((0x1UL << 26) | (0x1UL << 2)));
								}
								ChrList [ii].setUseSts (3 | old_flag);		// 参戦/表示
						
								// A bomber rebuilds its status from the base value and re-adds bit
								// 33 if it is also a summon, so it keeps both the summon and the
								// bomb flags.
								if (StageDataManager.Instance.CheckSummonsChr (ii)) {
										//召喚フラグ立てる
										ChrList [ii].setUseSts (3 | old_flag | (0x1UL << 33));	// 特殊/召喚
								}
						
								if (StageDataManager.Instance.CheckBomberChr (ii)) {
										//爆弾フラグ立てる
										ulong bombSts = 3 | old_flag | (0x1UL << 39) | (0x1UL << 40);	// 特殊/爆弾
										if (StageDataManager.Instance.CheckSummonsChr (ii)) {
												//召喚フラグを立てる
												bombSts |= (0x1UL << 33);	// 特殊/召喚
										}
										ChrList [ii].setUseSts (bombSts);

										// On restore, the bomb countdown keeps its saved value.
										if (!_restoreF) {
												//爆破までのターンを設定する
												ChrList [ii].BombCount = StageDataManager.Instance.GetBomberTurn (ii);
										}
								}
						
								// 座標テーブルを見て、座標取得。
								Vector2 temp_pos;

								// Round one uses the table start position. In later rounds, hero
								// slots 0-3 keep their current position only when the round has no
								// enemy entries (_enemy_cnt 0); otherwise every slot uses the
								// table.
								if (_round == NIKU_ENUMS.ROUNDNO.NONE
				|| _round == NIKU_ENUMS.ROUNDNO.R01) {
										temp_pos = StageDataManager.Instance.GetCharaPOS (ii);					// 開始位置
								} else {
										if ((ii < 4 && _enemy_cnt - 1 < 0) && _round != NIKU_ENUMS.ROUNDNO.NONE && (_round != NIKU_ENUMS.ROUNDNO.R01)) {
												temp_pos = ChrList [ii].nowpos2;
										} else {
												temp_pos = StageDataManager.Instance.GetCharaPOS (ii);					// 開始位置
										}
								}
				

								ChrList [ii].setNowPos (new Vector3 (temp_pos.x, temp_pos.y, 0), false);							// 座標

								ChrList [ii].setMoveSpd (0);																	// 移動スピード
								ChrList [ii].setMoveDir (-90);																	// 移動方向
								ChrList [ii].setDispPat (NIKU_ENUMS.DISPPAT.WAIT);												// 表示パターン
								ChrList [ii].setPatternCntEN (StageDataManager.Instance.GetCharaPatternCnt (ii));				// パターン回数初期値(パターンAIのINDEXとして利用)

								// On restore, the skill counter stays as restored. Otherwise
								// heroes keep their counter in later rounds, while enemies, and
								// heroes in round one, start from the first skill-turn count when
								// their pattern index is 0 and from the first move-turn count
								// otherwise.
								if(_restoreF){
								// 復帰の時は〜
								}else{
									// 初手が敵の場合スキルカウンタ初期化
									if (SeqBattle.ChkCharaPlayer(ii) && (_round != NIKU_ENUMS.ROUNDNO.NONE
											&& _round != NIKU_ENUMS.ROUNDNO.R01)) {
											//味方かレベル開始じゃねぇ場合
									} else {
											int enPtn = ChrList [ii].getPatternCntEN ();
											if (enPtn == 0) {
													// 敵が1パターン目の場合スキルカウンタに攻撃へ移る
																ChrList [ii].setSkillCnt (StageDataManager.Instance.GetCharaFirstSklturnCnt (ii));
											} else {
															ChrList [ii].setSkillCnt (StageDataManager.Instance.GetCharaFirstMovturnCnt (ii));
											}
									}
								}

				
								// temp_hp is used only for enemy slots. Heroes get the pooled
								// TotalPlayerHp in round one and otherwise keep the HP they had.
								int temp_hp = StageDataManager.Instance.GetCharaHP (ii, -1, ChrList[ii].isBreakOn);	// ライフ
				
								// パラメータのセット
								_setCharaParameter (ii, _restoreF);


								// 味方の場合
								if (SeqBattle.ChkCharaPlayer (ii)) {
				
										// ライフ初期化
										if (_round == NIKU_ENUMS.ROUNDNO.NONE
					|| _round == NIKU_ENUMS.ROUNDNO.R01) {
												ChrList [ii].setHitpoint (StageDataManager.Instance.TotalPlayerHp);				// ヒットポイント
												ChrList [ii].setHitmax (StageDataManager.Instance.TotalPlayerHp);	// ヒットマックスポイント

										}

								} else {
										ChrList [ii].setHitpoint (temp_hp);				// ヒットポイント
										ChrList [ii].setHitmax (temp_hp);	// ヒットマックスポイント
								}

								// _chkEnemyFirst zeroes the skill and move turn maxima that
								// _setCharaParameter set just above. It therefore must run after
								// that call, and it may set _EnemyFirstFlag.
								if (!SeqBattle.ChkCharaPlayer (ii)) {

										// 残りターン数を初期化
										int _turn = 1;
										ChrList [ii].setEnemyAliveTurn (_turn);

										_chkEnemyFirst (ii, ref _EnemyFirstFlag, _restoreF);

										ChrList [ii].setMyDamageAll (0);

										SeqBattle.Instance.ResetAllDamageAttackUpEffect (ii);
										
								}
								
								// The property is matched exactly. 4096 fills the large boss slot,
								// and a later slot overwrites an earlier one. 2048 joins the
								// middle boss list. Any other value clears both flags.
								ulong _prop = StageDataManager.Instance.GetCharaProperty (ii);
								//大ボスフラグ
								if (_prop == 4096UL) {
										ChrList [ii].setStatusFlag (4096UL);
										G_BossSlotL = ii;
								}
								//中ボスフラグ
								else if (_prop == 2048UL) {
										ChrList [ii].setStatusFlag (2048UL);
										G_BossSlotM.Add (ii);
								} else {
										ChrList [ii].clrStatusFlag (2048UL);
										ChrList [ii].clrStatusFlag (4096UL);
								}
						}
				}
		
				//敵が先に行動する設定がされているので行動を変更
				if (_EnemyFirstFlag) {
						// The enemy named by GetEnemyFirstAttakChrId opens the phase, and in round
						// one the PC save id is set to 3. Without an enemy-first slot, the attack
						// side stays with the player and SeqBattle's flag is cleared.
						G_PhaseSaveENID = StageDataManager.Instance.GetEnemyFirstAttakChrId ();
						G_PhaseID = G_PhaseSaveENID;

						if(_round == NIKU_ENUMS.ROUNDNO.NONE
							|| _round == NIKU_ENUMS.ROUNDNO.R01)
						{
							// キャラを3番にして、その攻撃を受けているように行動
							G_PhaseSavePCID = 3;
						}
						SetTurnState (NIKU_ENUMS.TURNSTATE.ENSTART);
						SetAtkSide (1);
						SeqBattle.Instance.G_EnemyFirstFlag = true;
				} else {
						SetAtkSide (0);

						SeqBattle.Instance.G_EnemyFirstFlag = false;
				}
		}
	
		#region ライフ

		/// <summary>
		/// 素材のライフ取得。
		/// </summary>
		/// <returns>素材のライフ</returns>
		public static shielded_int GetLifeVal ()
		{
				// Like the PvP getters, this needs a live _instance.
				return _instance.G_LifePCNOW;
		}

		/// <summary>
		/// 素材のライフMAX取得。
		/// </summary>
		/// <returns>素材のライフMAX</returns>
		public static shielded_int GetLifeMax ()
		{
				return _instance.G_LifePCMAX;
		}

		/// <summary>
		/// 素材のライフ設定
		/// </summary>
		/// <param name="life">素材のライフ</param>
		public void SetLifeVal (shielded_int _life)
		{
				G_LifePCNOW = _life;
		}
		
		/// <summary>
		/// 素材のライフ減少させよう。
		/// </summary>
		/// <param name="vul">素材のライフの減少値</param>
		public void SubLifeVal (shielded_int subvul)
		{
				shielded_int oldlife = G_LifePCNOW;

				// 素材のライフ現在減
				G_LifePCNOW = G_LifePCNOW - (int)subvul;
				if (G_LifePCNOW < 0) {
						// 素材のライフ現在破綻補正
						G_LifePCNOW = 0;
				}
		}
		
		/// <summary>
		/// 素材のライフ増加させよう。
		/// </summary>
		/// <param name="vul">素材のライフの増加値</param>
		public void AddLifeVal (shielded_int addvul)
		{
				shielded_int oldlife = G_LifePCNOW;

				// 素材のライフ現在加算
				G_LifePCNOW = G_LifePCNOW + (int)addvul;
				if (G_LifePCNOW > G_LifePCMAX) {
						// 素材のライフ現在溢れ補正
						G_LifePCNOW = G_LifePCMAX;
				}
		}
	
		#endregion
	
		#region HIT/攻撃側
		/// <summary>
		/// 攻撃回数初期化
		/// </summary>
		public void ClrHitCount ()
		{
				G_HitCount = 0;
		}
	
		/// <summary>
		/// 攻撃回数カウントアップ
		/// </summary>
		public void IncHitCount ()
		{
				++G_HitCount;
		}
	
		/// <summary>
		/// 攻撃回数取得
		/// </summary>
		public int GetHitCount ()
		{
				return(G_HitCount);
		}
	
		/// <summary>
		/// 攻撃側取得
		/// </summary>
		public int GetAtkSide ()
		{
				return(G_AtkSide);
		}
	
		/// <summary>
		/// 攻撃側を設定
		/// </summary>
		public void SetAtkSide (int side)
		{
				G_AtkSide = side;
		}
	
		/// <summary>
		/// 攻撃側逆転
		/// </summary>
		public void ChgAtkSide ()
		{
				// Any value other than 0 becomes 0, so a side outside 0 and 1 flips to 0.
				if (G_AtkSide == 0) {
						G_AtkSide = 1;
				} else {
						G_AtkSide = 0;
				}		
		}
		#endregion
	
		#region 状態
		/// <summary>
		/// A character taken out of the ring by a special move: the ring's hits pass through it
		/// (CHR_USESTS_XTHROUGH) until ChrTypeRingIn puts it back.
		/// </summary>
		public void ChrTypeRingOut (int _id)
		{
				ChrList [_id].setStatusFlag (ChrStatus.CHR_USESTS_XTHROUGH);
		}

		public void ChrTypeRingIn (int _id)
		{
				ChrList [_id].clrStatusFlag (ChrStatus.CHR_USESTS_XTHROUGH);
		}

		/// <summary>
		/// 移動方向から対象を探す: of the opponents of _team still in the fight, those ahead of _pos
		/// along hitCharaMoveDir come first, nearest first, then those behind. The first is _rcvId;
		/// when the dash caught two (dragonSuplexcarryCount) the second is _subId, else NONE.
		/// _rankGrp is the attacker's ring row (ChrStatus.rankGrp); every row is searched.
		/// </summary>
		public void GetTargetChr (int _chrid, NIKU_ENUMS.BTL_TEAM _team, int _rankGrp, Vector3 _pos, out int _rcvId, out int _subId)
		{
				// Built from hitCharaMoveDir, so the search direction is the one the dash last
				// recorded.
				Vector2 dir = NikuMath.GetAng2Vect (1.0, hitCharaMoveDir);
				// Candidates exclude the attacker itself, its own team and any slot whose
				// isEnemyAlive is false. _rankGrp is not used as a filter.
				List<ChrStatus> found = ChrList.FindAll (chr => chr.chrid != _chrid && chr.team != _team && chr.isEnemyAlive);
				found.Sort ((a, b) => {
						// A dot product of 0, straight to the side, counts as ahead. Example: for
						// a dash along +x from (0,0), a target at (300,0) sorts before one at
						// (-50,0) even though it is farther, and (0,100) counts as ahead.
						bool aheadA = Vector2.Dot (dir, (Vector2)(a.nowpos - _pos)) >= 0f;
						bool aheadB = Vector2.Dot (dir, (Vector2)(b.nowpos - _pos)) >= 0f;
						if (aheadA != aheadB) {
								return aheadA ? -1 : 1;
						}
						// Within the ahead group or the behind group, the nearer target comes
						// first. The Vector2 conversion drops z, so only x and y are measured.
						return Vector2.Distance (a.nowpos, _pos).CompareTo (Vector2.Distance (b.nowpos, _pos));
				});
				_rcvId = (found.Count > 0) ? found [0].chrid : NONE;
				// A second target needs a carry count of 2 or more and a second candidate;
				// otherwise _subId is NONE.
				_subId = (dragonSuplexcarryCount >= 2 && found.Count > 1) ? found [1].chrid : NONE;
		}

		/// <summary>
		/// ターン状態取得
		/// </summary>
		public NIKU_ENUMS.TURNSTATE GetTurnState ()
		{
				return(G_TurnState);
		}
	
		/// <summary>
		/// ターン状態を設定
		/// </summary>
		public void SetTurnState (NIKU_ENUMS.TURNSTATE status)
		{
				G_TurnState = status;
		}
		#endregion

		#region ボススロット

		/// <summary>
		/// 大ボススロットIDを取得
		/// </summary>
		public int GetBossSlotL ()
		{
				return(G_BossSlotL);
		}
		#endregion
		
		/// <summary>
		/// フリーポジション取得
		/// </summary>
		public static Vector3 GetFreePos ()
		{
				// The ring spans 600 in x (-300..300) and 700 in y (-260..440). Taking 100 off
				// each leaves 500 and 600 for GetRandLogic, and the results are then shifted by
				// -250 and -210.
				int x_temp = (int)(Mathf.Abs (-300f) + Mathf.Abs (300f));
				int y_temp = (int)(Mathf.Abs (440f) + Mathf.Abs (-260f));
				x_temp -= 100;
				y_temp -= 100;
		
				int x = (int)NikuMath.GetRandLogic (x_temp, 0, true);
				int y = (int)NikuMath.GetRandLogic (y_temp, 0, true);
		
				x = -250 + x;
				y = -210 + y;
				return new Vector3 (x, y, 0);
		}

		/// <summary>
		/// 敵が先に行動する設定か確認する
		/// </summary>
		/// <param name="_chr_id">キャラクターID</param>
		private void _chkEnemyFirst (int _chr_id, ref bool _enemyFirstFlag, bool _restoreF)
		{
				// On restore the first-attack setup is skipped, so the turn maxima and the
				// enemy-first flag stay as they were.
				if (_restoreF) {
						return;
				}

				AttackAction _first = StageDataManager.Instance.GetFirstAttackAction (_chr_id);

				// Any first action other than None zeroes both turn maxima of this enemy and marks
				// the round as enemy-first.
				if (_first != AttackAction.None) {

						ChrList [_chr_id].setSklturnMax (0);
						ChrList [_chr_id].setMovturnMax (0);
						//敵が先に行動する設定がされている
						_enemyFirstFlag = true;
				}
		}
	
		/// <summary>
		/// Reads back in SaveState's order: team byte, the writer's life pair, the other life pair
		/// only in PvP, three phase ids, attack side, turn state, then the 20 slots. Each value is
		/// read against the current one as the expected value, and a mismatch is logged as a
		/// desync.
		/// </summary>
		public void LoadState (ByteStream readOnlyData)
		{
				byte team = (byte)SeqBattle.GetMyClientTeam();
				// In PvP the team byte is read without a desync log, because the writer may be on
				// the other team and isOwnTeam below handles that case.
				if (SeqBattle.isPvpMode) {
						readOnlyData.Read (ref team, team);
				}
				else {
						readOnlyData.Read (ref team, team, assertFailLog =>
								BattleLogger.LogException(string.Format("Desynchronized teamNumber: {0}", assertFailLog)));
				}
				// When the stream comes from the other team, its PC values are this client's EN
				// values. The expected values below are swapped so like is compared with like, and
				// the read values are swapped back when stored.
				var isOwnTeam = team == (byte)SeqBattle.GetMyClientTeam();

				var lifePCNow = (int)(isOwnTeam ? G_LifePCNOW : G_LifeENNOW);
				var lifePCMax = (int)(isOwnTeam ? G_LifePCMAX : G_LifeENMAX);
				var lifeENNow = (int)(isOwnTeam ? G_LifeENNOW : G_LifePCNOW);
				var lifeENMax = (int)(isOwnTeam ? G_LifeENMAX : G_LifePCMAX);
				readOnlyData.Read(ref lifePCNow, lifePCNow,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_Life{1}NOW: {0}", assertFailLog, isOwnTeam ? "PC" : "EN")));
				readOnlyData.Read(ref lifePCMax, lifePCMax,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_Life{1}MAX: {0}", assertFailLog, isOwnTeam ? "PC" : "EN")));
				if (SeqBattle.isPvpMode) {
						readOnlyData.Read(ref lifeENNow, lifeENNow,
								assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_Life{1}NOW: {0}", assertFailLog, isOwnTeam ? "EN" : "PC")));
						readOnlyData.Read(ref lifeENMax, lifeENMax,
								assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_Life{1}MAX: {0}", assertFailLog, isOwnTeam ? "EN" : "PC")));
						G_LifeENNOW = isOwnTeam ? lifeENNow : lifePCNow;
						G_LifeENMAX = isOwnTeam ? lifeENMax : lifePCMax;
				}
				G_LifePCNOW = isOwnTeam ? lifePCNow : lifeENNow;
				G_LifePCMAX = isOwnTeam ? lifePCMax : lifeENMax;

				readOnlyData.Read(ref G_PhaseID, G_PhaseID,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_PhaseID: {0}", assertFailLog)));
				readOnlyData.Read(ref G_PhaseSavePCID, G_PhaseSavePCID,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_PhaseSavePCID: {0}", assertFailLog)));
				readOnlyData.Read(ref G_PhaseSaveENID, G_PhaseSaveENID,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_PhaseSaveENID: {0}", assertFailLog)));
				readOnlyData.Read(ref G_AtkSide, G_AtkSide,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_AtkSide: {0}", assertFailLog)));
				var turnState = 0;
				// Turn states are mirrored as 0 and 1 between teams. If this client holds 1 and
				// the stream comes from the other team, 0 is expected, and a read 0 is stored as
				// (0+1)%2 = 1.
				var expectedTurnState = isOwnTeam ? (int)G_TurnState : ((int)G_TurnState == 0 ? 1 : 0);
				readOnlyData.Read(ref turnState, expectedTurnState,
						assertFailLog => BattleLogger.LogException(string.Format("Desynchronized G_TurnState: {0}", assertFailLog)));
				G_TurnState = (NIKU_ENUMS.TURNSTATE)(isOwnTeam ? turnState : ((turnState + 1) % 2));

				// All 20 slots load before any skill refresh; _setCharaSkill then overwrites the
				// skill and combo fields from StageDataManager.
				for (var ii = 0; ii < 20; ++ii) {
						ChrList[ii].LoadState(readOnlyData);
				}
				for (var ii = 0; ii < 20; ++ii) {
						// Goes through Instance rather than this, so it refreshes the registered
						// ring's slots.
						Instance._setCharaSkill(ii);
				}
		}

		public void SaveState (ByteStream writeOnlyData)
		{
				// The writer's team goes first so that LoadState can tell whose point of view the
				// life and turn values are written from.
				writeOnlyData.Write((byte)SeqBattle.GetMyClientTeam());
			
				writeOnlyData.Write(ref G_LifePCNOW);
				writeOnlyData.Write(ref G_LifePCMAX);
				// EN life is written only in PvP, matching LoadState's PvP-only reads. Both ends
				// must agree on isPvpMode, or every later value is read from the wrong place.
				if (SeqBattle.isPvpMode) {
						writeOnlyData.Write(ref G_LifeENNOW);
						writeOnlyData.Write(ref G_LifeENMAX);
				}
				writeOnlyData.Write(ref G_PhaseID);
				writeOnlyData.Write(ref G_PhaseSavePCID);
				writeOnlyData.Write(ref G_PhaseSaveENID);
				writeOnlyData.Write(ref G_AtkSide);
				int turnState = (int)G_TurnState;
				writeOnlyData.Write(ref turnState);
				// Writes exactly 20 slots, so ChrList must hold 20 entries here.
				for (var ii = 0; ii < 20; ++ii) {
						ChrList[ii].SaveState(writeOnlyData);
				}
		}
		
		/// <summary>
		/// デバッグ用ダンプ
		/// </summary>
		/// <params>文章</params>
		public string GetDumpText ()
		{
				// Lists only the four life values, the hit count and the attack side.
				System.Text.StringBuilder log = new System.Text.StringBuilder ();
				log.Append ("G_LifePCNOW=" + G_LifePCNOW).Append ("\n");
				log.Append ("G_LifePCMAX=" + G_LifePCMAX).Append ("\n");
				log.Append ("G_LifeENNOW=" + G_LifeENNOW).Append ("\n");
				log.Append ("G_LifeENMAX=" + G_LifeENMAX).Append ("\n");
				log.Append ("G_HitCount=" + G_HitCount).Append ("\n");
				log.Append ("G_AtkSide=" + G_AtkSide).Append ("\n");
				return log.ToString ();
		}
}
