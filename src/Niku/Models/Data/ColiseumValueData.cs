namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	
	/// <summary>
	/// コロシアム調整用パラメータ
	/// </summary>
	[Serializable]
	public class ColiseumValueData : ColiseumValueDataGenerated {
		
		private const string KeyColiseumValue = "ColiseumValueKey";   // 検索キー

		public static void SetDataList (List<ColiseumValueData> coliseumValueDataList) {
			// IDで紐付ける
			masterDataManager.SetDataListById<ColiseumValueData>(coliseumValueDataList);
			// パラメータ名で紐付ける
			masterDataManager.SetDataListByStrKey<ColiseumValueData>(KeyColiseumValue, coliseumValueDataList, aData => aData.parameterName);
		}
		
		public new static ColiseumValueData GetDataById (int id) {
			return masterDataManager.GetDataById<ColiseumValueData>(id);
		}

		/// <summary>
		/// パラメータ名からデータを返す
		/// </summary>
		private static ColiseumValueData GetDataByParameterName (string parameterName) {
			return masterDataManager.GetDataByStrKey<ColiseumValueData>(KeyColiseumValue, parameterName);
		}
		
		/// <summary>
		/// パラメータ名から値を返す
		/// </summary>
		public static int GetParameterValue (string parameterName) {
			// No missing-data check here. A missing parameter name relies on whatever the lookup
			// returns, so use the overload with a default when the row may be absent.
			return masterDataManager.GetDataByStrKey<ColiseumValueData>(KeyColiseumValue, parameterName).value;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <param name="defaultValue">該当データが無い時に使用されるデフォルト値</param>
		public static int GetParameterValue (string parameterName, int defaultValue) {
			var data    = GetDataByParameterName(parameterName);

			// The default is returned unchanged only when the record reports isNull.
			return data.isNull ? defaultValue : data.value;
		}

		/// <summary>
		/// 値を返す(計算がんたんのため、100で割った値を返す)
		/// </summary>
		public static float GetParameterValue100Rate (string parameterName) {
			// The stored value is in hundredths: 175 becomes 1.75.
			return GetParameterValue(parameterName) / 100f;
		}

		public static float GetParameterValue100Rate (string parameterName, float defaultValue) {
			var data    = GetDataByParameterName(parameterName);

			// The default is already a rate and is not divided by 100. The stored value is
			// divided, so 175 gives 1.75.
			return data.isNull ? defaultValue : data.value / 100f;
		}

		/// <summary>
		/// コロシアムの開放条件 （昇級試験倒した数）
		/// </summary>
		public static int releaseRank {get {
            // Each property below repeats the string lookup on every access. Nothing is cached, so
            // a reloaded table takes effect immediately.
            return GetParameterValue("release_rank");
		}}
		
		/// <summary>
		/// 成立さていない時に使用されるデフォルトバッジID （金バッジ）
		/// </summary>
		public static int currentMedalId {get {
            return GetParameterValue("current_medal_id");
		}}
		
		/// <summary>
		/// 成立さていない時に使用されるデフォルトバッジID （肉バッジ）
		/// </summary>
		public static int currentNikuMedalId {get {
            return GetParameterValue("current_niku_medal_id");
		}}

		/// <summary>
		/// 攻撃力アップ時使用　得意時の倍率
		/// </summary>
		public static float attributeGood {get { return GetParameterValue100Rate("attribute_good"); }}

		/// <summary>
		/// 攻撃力アップ時使用　不得意時の倍率
		/// </summary>
		public static float attributeBad {get { return GetParameterValue100Rate("attribute_bad"); }}

		/// <summary>
		/// 得意技３倍時使用　得意時の倍率
		/// </summary>
		public static float attributeGoodOnEffectUp {get { return GetParameterValue100Rate("attribute_good_on_effect_up", 1.75f); }}

		/// <summary>
		/// 得意技３倍時使用　不得意時の倍率
		/// </summary>
		public static float attributeBadOnEffectUp {get { return GetParameterValue100Rate("attribute_bad_on_effect_up", 0.50f); }}
		
		/// <summary>
		/// 回復アイテム抽選ウェイト（小）
		/// </summary>
		public static int healItemMinWeight {get { return GetParameterValue("heal_item_min_weight"); }}
		
		/// <summary>
		/// 回復アイテム抽選ウェイト（中）
		/// </summary>
		public static int healItemMidWeight {get { return GetParameterValue("heal_item_mid_weight"); }}
		
		/// <summary>
		/// 回復アイテム抽選ウェイト（大）
		/// </summary>
		public static int healItemMaxWeight {get { return GetParameterValue("heal_item_max_weight"); }}

		/// <summary>
		/// アイテム抽選ウェイト
		/// </summary>
		public static int itemMinWeight {get { return GetParameterValue("item_min_weight"); }}
		
		/// <summary>
		/// アイテム抽選ウェイト
		/// </summary>
		public static int itemMaxWeight {get { return GetParameterValue("item_max_weight"); }}
		
		/// <summary>
		/// 回復アイテムが帰ってくる確率（小）
		/// </summary>
		public static int healItemMin {get { return GetParameterValue("heal_item_min"); }}
		
		/// <summary>
		/// 回復アイテムが帰ってくる確率（中）
		/// </summary>
		public static int healItemMid {get { return GetParameterValue("heal_item_mid"); }}
		
		/// <summary>
		/// 回復アイテムが帰ってくる確率（大）
		/// </summary>
		public static int healItemMax {get { return GetParameterValue("heal_item_max"); }}
		
		/// <summary>
		/// 攻撃アイテム上昇ターン（最小）
		/// </summary>
		public static int attackItemMin {get { return GetParameterValue("attack_item_min"); }}
		
		/// <summary>
		/// 攻撃アイテム上昇ターン（最大）
		/// </summary>
		public static int attackItemMax {get { return GetParameterValue("attack_item_max"); }}
		
		/// <summary>
		/// 速度アイテム上昇ターン（最小）
		/// </summary>
		public static int speedItemMin {get { return GetParameterValue("speed_item_min"); }}
		
		/// <summary>
		/// 速度アイテム上昇ターン（最大）
		/// </summary>
		public static int speedItemMax {get { return GetParameterValue("speed_item_max"); }}
		
		/// <summary>
		/// 攻撃アイテム効果が存続するターン
		/// </summary>
		public static int attackItemTurn {get { return GetParameterValue("attack_item_turn"); }}
		
		/// <summary>
		/// アイテムドロップ率上昇ダメージ
		/// </summary>
		public static int itemDropRateUpDamage {get { return GetParameterValue("item_drop_rate_up_damage"); }}
		
		/// <summary>
		/// アイテムドロップ率上下上昇率
		/// </summary>
		public static int itemDropRateUpRate {get { return GetParameterValue("item_drop_rate_up_rate"); }}
		
		/// <summary>
		/// 必殺アイテム１発目抽選ターン
		/// </summary>
		public static int hdDropTurn1 {get { return GetParameterValue("hd_drop_turn_1"); }}
		
		/// <summary>
		/// 必殺アイテム２発目抽選ターン
		/// </summary>
		public static int hdDropTurn2 {get { return GetParameterValue("hd_drop_turn_2"); }}
		
		/// <summary>
		/// スナッチ抽選回数 
		/// </summary>
		/// <value>The snatch hit.</value>
		public static int hdSnatchHit {get { return GetParameterValue("hd_snatch_hit"); }}
		
		/// <summary>
		/// 最大ターン数 
		/// </summary>
		public static int totalTurn {get { return GetParameterValue("total_turn"); }}
		
		/// <summary>
		/// １ターンのインターバル
		/// </summary>
		public static int turnWaitSec {get { return GetParameterValue("turn_wait_sec"); }}
		
		/// <summary>
		/// ゲージ単位 
		/// </summary>
		public static int lifeBarNum {get { return GetParameterValue("life_bar_num"); }}

		/// <summary>
		/// 必殺HP最小割合
		/// </summary>
		public static int kkdActionHpMinRate {get { return GetParameterValue("kkd_action_hp_min_rate"); }}
		
		/// <summary>
		/// 必殺HP最大割合
		/// </summary>
		public static int kkdActionHpMaxRate {get { return GetParameterValue("kkd_action_hp_max_rate"); }}
		
		/// <summary>
		/// 必殺発動時にバッドステータス回復 
		/// </summary>
		public static bool isKkdBadstatusRecover {get {return GetParameterValue("is_kkd_badstatus_recover") == 0 ? false: true;}}
		
		/// <summary>
		/// 開始時に消費するスタミナ
		/// </summary>
		public static int startStamina {get {return GetParameterValue("start_stamina");}}
		
		/// <summary>
		/// キャンセル時に消費するスタミナ 
		/// </summary>
		public static int cancelStamina {get {return GetParameterValue("cancel_stamina");}}
		
		/// <summary>
		/// 勝ったとき使用されるプレイヤー経験値
		/// </summary>
		public static int winPlayerExp {get {return GetParameterValue("win_player_exp");}}
		
		/// <summary>
		/// 負けた時使用されるプレイヤー経験値
		/// </summary>
		public static int losePlayerExp {get {return GetParameterValue("lose_player_exp");}}
		
		/// <summary>
		///  引き分け時に使用されるプレイヤー経験値
		/// </summary>
		public static int drawPlayerExp {get {return GetParameterValue("draw_player_exp");}}

		/// <summary>
		/// 勝ったとき使用される賞金
		/// </summary>
		public static int winMoney {get {return GetParameterValue("win_money");}}
		
		/// <summary>
		///  負けた時使用される賞金
		/// </summary>
		public static int loseMoney {get {return GetParameterValue("lose_money");}}
		
		/// <summary>
		/// 引き分け時に使用される賞金
		/// </summary>
		public static int drawMoney {get {return GetParameterValue("draw_money");}}
		
		/// <summary>
		/// 攻撃反射時の減速率
		/// </summary>
		public static int reflectionDecelerationRate {get {return GetParameterValue("reflection_deceleration_rate");}}
		
		/// <summary>
		/// 攻撃Piece（貫通）時の減速率
		/// </summary>
		public static int pierceDecelerationRate {get {return GetParameterValue("pierce_deceleration_rate");}}
		
		/// <summary>
		/// 敵キャラ段位レベル補正
		/// </summary>
		public static float totalHPRate {get {return GetParameterValue100Rate("total_hp_rate");}}
		
		/// <summary>
		/// アイテムドロップ率
		/// </summary>
		public static int itemDropRate {get {return GetParameterValue("item_drop_rate");}}
		
		/// <summary>
		/// 回復アイテムドロップウェイト
		/// </summary>
		public static int healItemDropWeight {get {return GetParameterValue("heal_item_drop_weight");}}
		
		/// <summary>
		/// 攻撃アイテムドロップウェイト
		/// </summary>
		public static int attackItemDropWeight {get {return GetParameterValue("attack_item_drop_weight");}}
		
		/// <summary>
		/// 速度アイテムドロップウェイト
		/// </summary>
		public static int speedItemDropWeight {get {return GetParameterValue("speed_item_drop_weight");}}

		/// <summary>
		/// きずなゲージ回復アイテムドロップウェイト
		/// </summary>
		public static int kizunaHealItemRate {get {return GetParameterValue("kizuna_heal_item_rate");}}

		/// <summary>
		/// きずなゲージ攻撃アイテムドロップウェイト
		/// </summary>
		public static int kizunaAttackItemRate {get {return GetParameterValue("kizuna_attack_item_rate");}}

		/// <summary>
		/// きずなゲージ速度アイテムドロップウェイト
		/// </summary>
		public static int kizunaSpeedItemRate {get {return GetParameterValue("kizuna_speed_item_rate");}}

		/// <summary>
		/// 必殺アイテム抽選開始ターン
		/// </summary>
		public static int kizunaLotteryStartTurn {get {return GetParameterValue("kizuna_lottery_start_turn");}}

		/// <summary>
		/// マッチングリトライの時間
		/// </summary>
		public static int gradeMatchingRetryTime {get {return GetParameterValue("grade_matching_retry_time");}}

		/// <summary>
		/// マッチングリトライの時間
		/// </summary>
		public static int gradeGroupMatchingRetryTime {get {return GetParameterValue("grade_group_matching_retry_time");}}

		/// <summary>
		/// 全体マッチングリトライの時間
		/// </summary>
		public static int allMatchingRetryTime {get {return GetParameterValue("all_matching_retry_time");}}

		/// <summary>
		/// 勝利で上がるポイント数
		/// </summary>
		public static int winGradePoint {get {return GetParameterValue("win_grade_point");}}

		/// <summary>
		/// 敗北で減るポイント数
		/// </summary>
		public static int loseGradeMinusPoint {get {return GetParameterValue("lose_grade_minus_point");}}

		/// <summary>
		/// 引き分けで上がるポイント数
		/// </summary>
		public static int drawGradePoint {get {return GetParameterValue("draw_grade_point");}}

		/// <summary>
		/// 勝利で上がる連勝ポイント数
		/// </summary>
		public static int winStreakGradePoint {get {return GetParameterValue("win_streak_grade_point");}}

		/// <summary>
		/// 攻撃力アップの最大値
		/// </summary>
		public static float attackUpRateCap {get {
			// The fallback of 3 is already a rate. A stored value of 300 is needed to get the same
			// cap from data.
			return GetParameterValue100Rate("attack_up_rate_cap", 3f);
		}}

    }
}
