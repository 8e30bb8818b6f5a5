/*
 * Keeps the player's hero collection state in the player data manager, under the "HeroId" key,
 * with one record per hero id. The status is stored as an int and read back through the Status
 * enum. Records are put individually or as a list, and marking a hero collected overwrites its
 * record. The collected set and the collected count both scan every stored record for the
 * Collected status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Niku.Models.Data
{
	[Serializable]
	public class PlayerHeroCollectionData : PlayerHeroCollectionDataGenerated
	{
		const string KeyName = "HeroId";

		public PlayerHeroCollectionData()
		{
		}

		public PlayerHeroCollectionData(int heroId, Status status)
			: base()
		{
			this.heroId = heroId;
			// The enum is stored as its int value; statusEnum casts it back.
			this.status = (int)status;
		}

		public static PlayerHeroCollectionData GetDataByHeroId(int heroId)
		{
			return AbstractEntity.playerDataManager.GetDataByIntKey<PlayerHeroCollectionData>(KeyName, heroId);
		}

		public static List<PlayerHeroCollectionData> GetDataList()
		{
			return AbstractEntity.playerDataManager.GetIntKeyDataList<PlayerHeroCollectionData>(KeyName);
		}

		public static void PutData(PlayerHeroCollectionData data)
		{
			// Null entries are skipped. A record with the same hero id replaces the earlier one.
			if (data != null)
			{
				int heroId = data.heroId;
				AbstractEntity.playerDataManager.GetIntKeyDataDictionary<PlayerHeroCollectionData>(KeyName)[heroId] = data;
			}
		}

		public static void SetHeroCollected(int heroId)
		{
			// Replaces any existing record for this hero, including its other fields, with a new
			// record whose status is Collected.
			PutData(new PlayerHeroCollectionData(heroId, Status.Collected));
		}

		public static void PutDataList(List<PlayerHeroCollectionData> dataList)
		{
			dataList.ForEach(aData => PutData(aData));
		}

		public static HashSet<int> GetCollectedHeroIdSet()
		{
			var ret = new HashSet<int>();
			PlayerHeroCollectionData.GetDataList().ForEach(aData => {
				if (aData.statusEnum == Status.Collected) {
					ret.Add(aData.heroId);
				}
			});
			return ret;
		}

		public static int collectedCount {
			get {
				// Scans all records on every access; only the Collected status is counted.
				return PlayerHeroCollectionData.GetDataList().Count(aData => aData.statusEnum == Status.Collected);
			}
		}

		public enum Status
		{
			Unknown = 0,
			Accompanied = 1,
			Collected = 2,
		}

		public HeroData heroData {
			get {
				return HeroData.GetDataById(this.heroId);
			}
		}

		public Status statusEnum {
			get {
				// A stored int outside 0 to 2 casts to an unnamed enum value, which never equals
				// Collected.
				return (Status)this.status;
			}
		}
	}
}
