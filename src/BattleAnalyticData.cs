/*
 * Collects per-battle analytics and serializes them with Json.NET under the snake_case keys given
 * by the JsonProperty attributes. The constructor copies the quest hash and room tag from the
 * current battle section data, so it must run while that data is set. The Log methods then append
 * one record per event to their lists, in call order, and GetAnalyticDataJson turns the whole
 * object into a JSON string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class BattleAnalyticData
{
	[System.Serializable]
	public struct HeroUsingSpecialData
	{
		[JsonProperty("round")]
		public int round;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("hero_id")]
		public int heroId;
	}

	[System.Serializable]
	public struct HeroUsingTagSpecialData
	{
		[JsonProperty("round")]
		public int round;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("hero_id")]
		public int heroId;
	}

	[System.Serializable]
	public struct RecoveryHPData
	{
		[JsonProperty("round")]
		public int round;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("hero_id")]
		public int heroId;

		[JsonProperty("type")]
		public int type;

		[JsonProperty("recovered_hp")]
		public int recoveredHP;
	}

	[System.Serializable]
	public struct UsedBattleItemData
	{
		[JsonProperty("round")]
		public int round;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("battle_item_id")]
		public int battleItemId;

		[JsonProperty("flag")]
		public int flag;
	}

	[JsonProperty("quest_hash")]
	public string questHash;

	/// <summary>
	/// Starts at 0, and no method here writes it after construction, so callers must set it through
	/// the public field.
	/// </summary>
	[JsonProperty("clear_turn")]
	public int clearTurn;

	[JsonProperty("kizuna_drop_player_hero_ids")]
	public List<long> kizunaDropPlayerHeroIds;

	[JsonProperty("give_up_player_ids")]
	public List<int> giveUpPlayerIds;

	[JsonProperty("tag_id")]
	public string tagId;

	[JsonProperty("special")]
	public List<HeroUsingSpecialData> heroUsingSpecialData;

	[JsonProperty("tag_special")]
	public List<HeroUsingTagSpecialData> heroUsingTagSpecialData;

	[JsonProperty("battle_item")]
	public List<UsedBattleItemData> usedBattleItemData;

	[JsonProperty("recovery_hp")]
	public List<RecoveryHPData> recoveryHPData;

	public BattleAnalyticData()
	{
		BattleSectionData battleSectionData = SectionDataManager.instance.battleSectionData;
		questHash = battleSectionData.questHash;
		clearTurn = 0;
		// These two lists are filled only through their public fields; no Log method appends to
		// them.
		kizunaDropPlayerHeroIds = new List<long>();
		giveUpPlayerIds = new List<int>();
		// The room tag is recorded only when useRoomTagID is set; otherwise the key serializes as
		// an empty string rather than null.
		tagId = ((!battleSectionData.useRoomTagID) ? string.Empty : battleSectionData.roomTagID);
		heroUsingSpecialData = new List<HeroUsingSpecialData>();
		heroUsingTagSpecialData = new List<HeroUsingTagSpecialData>();
		usedBattleItemData = new List<UsedBattleItemData>();
		recoveryHPData = new List<RecoveryHPData>();
	}

	public string GetAnalyticDataJson()
	{
		return JsonConvert.SerializeObject(this);
	}

	/// <summary>
	/// playerHeroData must be non-null because its id and heroId are read directly; the tag special
	/// and recovery loggers have the same requirement.
	/// </summary>
	public void LogHeroUsingSpecialData(int round, Niku.Models.Data.PlayerHeroData playerHeroData)
	{
		HeroUsingSpecialData item = new HeroUsingSpecialData
		{
			round = round,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId
		};
		heroUsingSpecialData.Add(item);
	}

	public void LogHeroUsingTagSpecialData(int round, Niku.Models.Data.PlayerHeroData playerHeroData)
	{
		HeroUsingTagSpecialData item = new HeroUsingTagSpecialData
		{
			round = round,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId
		};
		heroUsingTagSpecialData.Add(item);
	}

	public void LogDropBattleItemData(int round, int battleItemId)
	{
		// A drop has no receiving hero, so null is passed and the record gets playerHeroId 0 and
		// flag 0.
		LogUsedBattleItemData(round, null, battleItemId, false);
	}

	public void LogGetBattleItemData(int round, Niku.Models.Data.PlayerHeroData playerHeroData, int battleItemId)
	{
		LogUsedBattleItemData(round, playerHeroData, battleItemId, true);
	}

	private void LogUsedBattleItemData(int round, Niku.Models.Data.PlayerHeroData playerHeroData, int battleItemId, bool isGet)
	{
		UsedBattleItemData item = new UsedBattleItemData
		{
			round = round,
			playerHeroId = ((playerHeroData != null) ? playerHeroData.id : 0L),
			battleItemId = battleItemId,
			flag = (isGet ? 1 : 0)
		};
		usedBattleItemData.Add(item);
	}

	public void LogRecoveryHPData(int round, Niku.Models.Data.PlayerHeroData playerHeroData, int type, int recoveredHP)
	{
		RecoveryHPData item = new RecoveryHPData
		{
			round = round,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId,
			type = type,
			recoveredHP = recoveredHP
		};
		recoveryHPData.Add(item);
	}
}
