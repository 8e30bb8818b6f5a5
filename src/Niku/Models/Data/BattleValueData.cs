/*
 * Supplies battle and game tuning numbers from a master table of integer values named by strings.
 * SetDataList indexes the rows by each row's parameterName. Every static property below looks up
 * one fixed name on each read, with no local cache, then returns the integer as is, divided by 100
 * as a float rate, or compared with zero or one as a flag. Reads depend on SetDataList having
 * registered the rows. Overloads taking a default test the row's isNull flag and fall back to that
 * default; the others read value from the looked-up row directly.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class BattleValueData : BattleValueDataGenerated
    {
        /// <summary>
        /// Name of the string index in masterDataManager. Registration in SetDataList and lookup in
        /// GetDataByParameterName both pass it, so changing it on one side alone would send them to
        /// different indexes.
        /// </summary>
        private const string KeyName = "ParameterName";

        public BattleValueData()
        {
        }

        // =========================
        // 内部処理
        // =========================

        private string key { get { return GetKey(parameterName); } }
        /// <summary>
        /// The key is the parameter name unchanged. Both the key property used when indexing and
        /// the lookup call this, so any change to the mapping applies to both sides alike.
        /// </summary>
        private static string GetKey(string parameterName) { return parameterName; }

        // マスタ処理

        public static void SetDataList(List<BattleValueData> dataList)
        {
            // Each row is indexed under its own parameterName, e.g. a row named kkd_rate is what
            // GetParameterValue("kkd_rate") later reads.
            masterDataManager.SetDataListByStrKey(KeyName, dataList, (aData) => aData.key);
        }

        private static BattleValueData GetDataByParameterName(string parameterName)
        {
            // Shared lookup for every reader below; depending on the overload, the result is used
            // directly or after an isNull check.
            return masterDataManager.GetDataByStrKey<BattleValueData>(KeyName, GetKey(parameterName));
        }

        // Data共通処理
        public static int GetParameterValue(string parameterName)
        {
            BattleValueData dataTmp = GetDataByParameterName(parameterName);

            // There is no isNull check here, so the value is whatever the returned row holds. Use
            // the overload with a default where a name may be missing from the master.
            return dataTmp.value;
        }

        public static int GetParameterValue(string parameterName, int defaultValue)
        {
            BattleValueData dataTmp = GetDataByParameterName(parameterName);

            // A row flagged isNull gives defaultValue, otherwise the stored value: with default
            // 60, a missing row gives 60 and a stored 30 gives 30.
            return dataTmp.isNull ? defaultValue : dataTmp.value;
        }

        public static bool GetParameterValueBool(string parameterName)
        {
            // Any nonzero value is true, negatives included: 2 and -1 give true, and only 0 gives
            // false.
            return !(GetParameterValue(parameterName) == 0);
        }

        public static float GetParameterValue100Rate(string parameterName)
        {
            // Float division turns a stored percentage into a rate: 150 gives 1.5 and 5 gives
            // 0.05.
            return GetParameterValue(parameterName) / 100f;
        }

        public static float GetParameterValue100Rate(string parameterName, float defaultValue)
        {
            BattleValueData dataTmp = GetDataByParameterName(parameterName);

            // The default is returned as given, not divided by 100, so defaults are written as
            // final rates. A missing attack_up_rate_cap yields float.MaxValue, while a stored 200
            // would yield 2.0.
            return dataTmp.isNull ? defaultValue : dataTmp.value / 100f;
        }

        // ==========
        // 以下、読み出しの定義
        // ==========
        // 有利／不利
        public static float attributeGood { get { return GetParameterValue100Rate("attribute_good"); } }
        public static float attributeBad { get { return GetParameterValue100Rate("attribute_bad"); } }
        /// <summary>
        /// These defaults are already rates: a stored 175 and a missing row both give 1.75.
        /// attributeGood and attributeBad above have no fallback.
        /// </summary>
        public static float attributeGoodOnEffectUp { get { return GetParameterValue100Rate("attribute_good_on_effect_up", 1.75f); } }
        public static float attributeBadOnEffectUp { get { return GetParameterValue100Rate("attribute_bad_on_effect_up", 0.5f); } }

        // キルキルドラ
        public static int kkdRate { get { return GetParameterValue("kkd_rate"); } }
        public static int kkdSuccessRate { get { return GetParameterValue("kkd_success_rate"); } }
        /// <summary>
        /// Each weight reads its own row. The numbers in these names are only part of the lookup
        /// keys, and nothing here treats them as values.
        /// </summary>
        public static int kkdWeight3000 { get { return GetParameterValue("kkd_weight_3000"); } }
        public static int kkdWeight3500 { get { return GetParameterValue("kkd_weight_3500"); } }
        public static int kkdWeight4000 { get { return GetParameterValue("kkd_weight_4000"); } }
        public static int kkdWeight4500 { get { return GetParameterValue("kkd_weight_4500"); } }
        public static int kkdWeight5000 { get { return GetParameterValue("kkd_weight_5000"); } }
        /// <summary>
        /// Goes through the percentage path, so a stored 30 gives 0.3.
        /// </summary>
        public static float kkdHealHpRatio { get { return GetParameterValue100Rate("kkd_heal_hp_ratio"); } }
        public static float kkdUpAttackRatio { get { return GetParameterValue100Rate("kkd_up_attack_ratio"); } }
        public static int kkdUpAttackTurn { get { return GetParameterValue("kkd_up_attack_turn"); } }

        // 爆弾箱
        public static int itemDropRate { get { return GetParameterValue("item_drop_rate"); } }
        /// <summary>
        /// Nothing here combines these weights into a draw; each property returns one stored
        /// integer unchanged.
        /// </summary>
        public static int healItemWeight { get { return GetParameterValue("heal_item_weight"); } }
        public static int attackItemWeight { get { return GetParameterValue("attack_item_weight"); } }
        public static int speedItemWeight { get { return GetParameterValue("speed_item_weight"); } }
        public static int countItemWeight { get { return GetParameterValue("count_item_weight"); } }
        public static int healItemMinWeight { get { return GetParameterValue("heal_item_min_weight"); } }
        public static int healItemMidWeight { get { return GetParameterValue("heal_item_mid_weight"); } }
        public static int healItemMaxWeight { get { return GetParameterValue("heal_item_max_weight"); } }
        public static int itemMinWeight { get { return GetParameterValue("item_min_weight"); } }
        public static int itemMaxWeight { get { return GetParameterValue("item_max_weight"); } }
        public static int skillCountItemMinWeight { get { return GetParameterValue("skill_count_item_min_weight"); } }
        public static int skillCountItemMidWeight { get { return GetParameterValue("skill_count_item_mid_weight"); } }
        public static int skillCountItemMaxWeight { get { return GetParameterValue("skill_count_item_max_weight"); } }
        public static int healItemMin { get { return GetParameterValue("heal_item_min"); } }
        public static int healItemMid { get { return GetParameterValue("heal_item_mid"); } }
        public static int healItemMax { get { return GetParameterValue("heal_item_max"); } }
        public static int attackItemMin { get { return GetParameterValue("attack_item_min"); } }
        public static int attackItemMax { get { return GetParameterValue("attack_item_max"); } }
        public static int speedItemMin { get { return GetParameterValue("speed_item_min"); } }
        public static int speedItemMax { get { return GetParameterValue("speed_item_max"); } }
        public static int countItemMin { get { return GetParameterValue("count_item_min"); } }
        public static int countItemMid { get { return GetParameterValue("count_item_mid"); } }
        public static int countItemMax { get { return GetParameterValue("count_item_max"); } }
        public static int attackItemTurn { get { return GetParameterValue("attack_item_turn"); } }

        // ステージID
        public static int tutorialStageId { get { return GetParameterValue("tutorial_stage_id"); } }
        public static int tutorial2StageId { get { return GetParameterValue("tutorial2_stage_id"); } }

        // 宝箱
        public static int boxMaxValue { get { return GetParameterValue("box_max_value"); } }

        // 爆弾ののドロップ率UP
        public static int itemDropRateUpHitValue { get { return GetParameterValue("item_drop_rate_up_hit_value"); } }
        public static int hitDropRateUpValue { get { return GetParameterValue("hit_drop_rate_up_value"); } }

        // ガチャ関係
        public static int gachaDefinitelyRate { get { return GetParameterValue("gacha_definitely_rate"); } } // ガチャでNが出現した場合、SRランク以上が確定入手される確率
        public static int gachaDefinitelyCutinRate { get { return GetParameterValue("gacha_cutin_rate"); } } // 小カットイン演出の発動確立
        public static int gachaRankupRate { get { return GetParameterValue("gacha_rankup_rate"); } } // ランクUP演出の発動確率
        public static int premiumNominateGachaType { get { return GetParameterValue("premium_nominate_gacha_type"); } }
        public static int premiumNominateEffectType { get { return GetParameterValue("premium_nominate_effect_type"); } }

        // コーププレイのフィルター内容
        public static int coopFilterRank { get { return GetParameterValue("coop_filter_rank"); } }

        // 正義ガチャのプレミアム所属キャラガチャID（チュートリアル用）
        public static int tutoriaSeigiGachaId { get { return GetParameterValue("tutorial_seigigacha_id"); } }

        // 悪魔ガチャのプレミアム所属キャラガチャID（チュートリアル用）
        public static int tutorialAkumaGachaId { get { return GetParameterValue("tutorial_akumagacha_id"); } }

        // 預かり所に預けられる最大数
        public static int maxReservableCount { get { return GetParameterValue("max_reservable_count"); } }

        // コーププレイ中の再接続アニメーションを表示するまでの時間
        public static int coopPhotonReconnectTime { get { return GetParameterValue("coop_photon_reconnect_time"); } }

        // 指令対戦中の再接続アニメーションを表示するまでの時間
        public static int pvpPhotonReconnectTime { get { return GetParameterValue("pvp_photon_reconnect_time"); } }

        /// <summary>
        /// The key is ope_enable_rank, which is shorter than the property name, so search by the
        /// key string when tracing this value in master data.
        /// </summary>
        public static int operationEnableRank { get { return GetParameterValue("ope_enable_rank"); } }

        public static int warsTowerEnableRank { get { return GetParameterValue("warstower_enable_rank"); } }

        // 戦いの塔のBGM
        public static int warsTowerBgm { get { return GetParameterValue("warstower_bgm"); } }

        public static int maxKpoint { get { return GetParameterValue("max_kpoint"); } }

        // Store Review
        public static bool isShowingStoreReview { get { return GetParameterValue("is_showing_store_review") == 1 ? true : false; } }

        // チュートリアルのデッキのヒーローID
        public static int tutorialDeckHeroId1 { get { return GetParameterValue("tutorial_deck_hero_id1", 1096); } }
        /// <summary>
        /// Each slot falls back to its own default independently when its row is missing.
        /// </summary>
        public static int tutorialDeckHeroId2 { get { return GetParameterValue("tutorial_deck_hero_id2", 3016); } }
        public static int tutorialDeckHeroId3 { get { return GetParameterValue("tutorial_deck_hero_id3", 6066); } }
        public static int tutorialDeckHeroId4 { get { return GetParameterValue("tutorial_deck_hero_id4", 14046); } }

        // 攻撃力アップ率の上限  // default:no limit
        public static float attackUpRateCap { get { return GetParameterValue100Rate("attack_up_rate_cap", float.MaxValue); } }

        public static int damarankaSuguruNum { get { return GetParameterValue("damaranka_suguru_num", 50); } }

        public static int madnessMaskOffDefaultSdCharacterId { get { return GetParameterValue("madness_mask_off_default_sd_character_id", 97015); } }

        public static int maxReturnMatchPoint { get { return GetParameterValue("max_return_match_point", 9); } }

        /// <summary>
        /// Returned unscaled, in whatever unit the master stores, with 60 when the row is missing.
        /// </summary>
        public static int updateHelperWaitTime { get { return GetParameterValue("update_helper_wait_time", 60); } }

        /// <summary>
        /// Only exactly 1 enables this. A missing row uses the default 1 and so enables it, while a
        /// stored 2 disables it, unlike GetParameterValueBool, which treats any nonzero value as
        /// true.
        /// </summary>
        public static bool coopSortEnable { get { return GetParameterValue("coop_sort_enable", 1) == 1; } }

        // シングルタップでのガチャを有効にするか
        public static bool gachaSingleClickEnable { get { return GetParameterValue("gacha_single_tap_enable", 0) == 1; } }

        // 素材の上限
        public static int materialMaxValue { get { return GetParameterValue("material_max_value", 300); } }

        //ガチャ排出上限
        public static int maxGachaHeroBoxCapacity { get { return GetParameterValue("max_gacha_hero_box_capacity", 3000); } }

        // 購入できるクリスタルの上限
        public static int paidCrystalLimit { get { return GetParameterValue("paid_crystal_limit"); } }
    }
}
