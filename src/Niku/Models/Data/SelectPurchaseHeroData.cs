/*
 * Builds a display-only PlayerHeroData for a purchasable hero from an optional JSON options
 * string. It reads level, kizuna and three stat bonuses from that string. Missing keys or
 * unparsable JSON fall back to defaults, and each value is capped at the hero's own maximum.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	/// <summary> 購入時に選択できるヒーローのデータ </summary>
	[Serializable]
	public class SelectPurchaseHeroData : SelectPurchaseHeroDataGenerated{

		public const string LEVEL_KEYWORD = "level";
		public const string KIZUNA_KEYWORD = "kizuna";
		public const string HP_BONUS_KEYWORD = "hp_bonus";
		public const string SPEED_BONUS_KEYWORD = "speed_bonus";
		public const string ATTACK_BONUS_KEYWORD = "attack_bonus";

		public SelectPurchaseHeroData ()
		{
		}

		public static Dictionary<string, object> GetItemOptJson (string itemOptJson)
		{
			// MiniJSON returns numbers as long. Anything other than a JSON object becomes null
			// through the as cast.
			return MiniJSON.Json.Deserialize (itemOptJson) as Dictionary<string, object>;
		}

		/// <summary> itemOptJson から指定キーの値を取得する。無ければ初期値を返す </summary>
		public static int GetBonusData (string itemOptJson, string keyword)
		{
			Dictionary<string, object> itemOpt = GetItemOptJson (itemOptJson);
			// A null or non-object result is treated as an empty map, so every key falls through
			// to the defaults.
			if (itemOpt == null) {
				itemOpt = new Dictionary<string, object> ();
			}
			if (itemOpt.ContainsKey (keyword)) {
				// Unboxes the long first and then narrows it to int. For example, {"level":5}
				// gives 5.
				return (int)(long)itemOpt [keyword];
			}

			// Level and kizuna default to 1. All bonuses, and any unknown key, default to 0.
			switch (keyword) {
			case KIZUNA_KEYWORD:
			case LEVEL_KEYWORD:
				return 1;
			case HP_BONUS_KEYWORD:
			case SPEED_BONUS_KEYWORD:
			case ATTACK_BONUS_KEYWORD:
			default:
				return 0;
			}
		}

		/// <summary> 表示用の PlayerHeroData を作る </summary>
		public static PlayerHeroData ShownPlayerHeroByData (HeroIcon heroIcon, string itemOptJson = "")
		{
			// For example, a level of 120 with maxLevel 100 becomes 100.
			PlayerHeroData playerHero = new PlayerHeroData (
				heroIcon.heroData.id,
				compareWithMax (GetBonusData (itemOptJson, LEVEL_KEYWORD), heroIcon.heroData.maxLevel),
				compareWithMax (GetBonusData (itemOptJson, KIZUNA_KEYWORD), heroIcon.heroData.maxKizuna),
				false);
			HeroData heroData = playerHero.heroData;
			playerHero.hpBonus = compareWithMax (GetBonusData (itemOptJson, HP_BONUS_KEYWORD), heroData.maxHpBonus);
			playerHero.attackBonus = compareWithMax (GetBonusData (itemOptJson, ATTACK_BONUS_KEYWORD), heroData.maxAttackBonus);
			playerHero.speedBonus = compareWithMax (GetBonusData (itemOptJson, SPEED_BONUS_KEYWORD), heroData.maxSpeedBonus);
			return playerHero;
		}

		private static int compareWithMax (int data, int maxData)
		{
			// Only an upper cap is applied. Values below zero pass through unchanged.
			return data > maxData ? maxData : data;
		}
	}
}
