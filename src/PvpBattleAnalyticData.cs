/*
 * Collects per-match analytics for a Pvp battle and serializes them with Json.NET using the
 * JsonProperty key names. Records are keyed by turn instead of round, there is no quest hash or
 * tag, and clear_hp_left and battle_duration are added. The constructor reads no outside state.
 * Log methods append records in call order, and GetAnalyticDataJson serializes the whole object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class PvpBattleAnalyticData
{
	[System.Serializable]
	public struct HeroUsingSpecialData
	{
		[JsonProperty("turn")]
		public int turn;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("hero_id")]
		public int heroId;
	}

	[System.Serializable]
	public struct HeroUsingTagSpecialData
	{
		[JsonProperty("turn")]
		public int turn;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("hero_id")]
		public int heroId;
	}

	[System.Serializable]
	public struct RecoveryHPData
	{
		[JsonProperty("turn")]
		public int turn;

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
		[JsonProperty("turn")]
		public int turn;

		[JsonProperty("player_hero_id")]
		public long playerHeroId;

		[JsonProperty("battle_item_id")]
		public int battleItemId;

		[JsonProperty("flag")]
		public int flag;
	}

	/// <summary>
	/// clearTurn, clearHPLeft and battleDuration start at 0 and change only when callers write
	/// these public fields.
	/// </summary>
	[JsonProperty("clear_turn")]
	public int clearTurn;

	[JsonProperty("clear_hp_left")]
	public int clearHPLeft;

	[JsonProperty("battle_duration")]
	public int battleDuration;

	[JsonProperty("special")]
	public List<HeroUsingSpecialData> heroUsingSpecialData;

	[JsonProperty("tag_special")]
	public List<HeroUsingTagSpecialData> heroUsingTagSpecialData;

	[JsonProperty("battle_item")]
	public List<UsedBattleItemData> usedBattleItemData;

	[JsonProperty("recovery_hp")]
	public List<RecoveryHPData> recoveryHPData;

	public PvpBattleAnalyticData()
	{
		clearTurn = 0;
		clearHPLeft = 0;
		battleDuration = 0;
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
	public void LogHeroUsingSpecialData(int turn, Niku.Models.Data.PlayerHeroData playerHeroData)
	{
		HeroUsingSpecialData item = new HeroUsingSpecialData
		{
			turn = turn,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId
		};
		heroUsingSpecialData.Add(item);
	}

	public void LogHeroUsingTagSpecialData(int turn, Niku.Models.Data.PlayerHeroData playerHeroData)
	{
		HeroUsingTagSpecialData item = new HeroUsingTagSpecialData
		{
			turn = turn,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId
		};
		heroUsingTagSpecialData.Add(item);
	}

	/// <summary>
	/// The round argument is stored in the record's turn field, and the null hero gives
	/// playerHeroId 0 and flag 0.
	/// </summary>
	public void LogDropBattleItemData(int round, int battleItemId)
	{
		LogUsedBattleItemData(round, null, battleItemId, false);
	}

	/// <summary>
	/// Passing true marks the record as obtained, which serializes as flag 1.
	/// </summary>
	public void LogGetBattleItemData(int round, Niku.Models.Data.PlayerHeroData playerHeroData, int battleItemId)
	{
		LogUsedBattleItemData(round, playerHeroData, battleItemId, true);
	}

	private void LogUsedBattleItemData(int turn, Niku.Models.Data.PlayerHeroData playerHeroData, int battleItemId, bool isGet)
	{
		UsedBattleItemData item = new UsedBattleItemData
		{
			turn = turn,
			playerHeroId = ((playerHeroData != null) ? playerHeroData.id : 0L),
			battleItemId = battleItemId,
			flag = (isGet ? 1 : 0)
		};
		usedBattleItemData.Add(item);
	}

	public void LogRecoveryHPData(int turn, Niku.Models.Data.PlayerHeroData playerHeroData, int type, int recoveredHP)
	{
		RecoveryHPData item = new RecoveryHPData
		{
			turn = turn,
			playerHeroId = playerHeroData.id,
			heroId = playerHeroData.heroId,
			type = type,
			recoveredHP = recoveredHP
		};
		recoveryHPData.Add(item);
	}
}
