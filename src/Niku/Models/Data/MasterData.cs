/*
 * Holds the master tables as named caches. SetDataLists pushes cached tables into their per-type
 * lists. The enemy_attack_pattern table is listed as deferred and loaded only when
 * LoadEnemyAttackPattern is called. Merge copies one table's cache from another MasterData
 * instance and then refreshes just that table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using Beltelio.Util;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class MasterData : MasterDataGenerated
	{
		public MasterData()
		{
		}

		static MasterData()
		{
			// The static constructor fills this set once per type, before first use.
			deferredLoadTables = new HashSet<string> {
				"enemy_attack_pattern",
			};
		}

		public void SetDataLists(params string[] tableName)
		{
			for (int i = 0; i < caches.Length; i++)
			{
				// A null or empty name list refreshes every cache; otherwise only caches whose
				// tableName is in the list are refreshed.
				if (tableName == null || tableName.Length == 0 || tableName.Contains(caches[i].tableName))
				{
					caches[i].SetDataList();
				}
			}
		}

		public static HashSet<string> deferredLoadTables { get; private set; }

		public void LoadEnemyAttackPattern()
		{
			// The guard makes repeated calls do nothing while the list is already filled.
			if (enemyAttackPattern == null || enemyAttackPattern.Count == 0)
			{
				var cache = GetCacheByTableName("enemy_attack_pattern");
				cache.Load();
				EnemyAttackPatternData.SetDataList(enemyAttackPattern);
			}
		}

		public override List<EnemyAttackPatternData> enemyAttackPattern { get; set;}


		public void Merge(MasterData otherMasterData, string tableName)
		{
			Debug.Log("Merge data list " + tableName);
			var cache = GetCacheByTableName(tableName);
			var otherCache = otherMasterData.GetCacheByTableName(tableName);

			cache.LoadObjectFrom(otherCache);

			// Only the merged table is pushed back into its per-type list.
			SetDataLists(tableName);
		}
	}
}
