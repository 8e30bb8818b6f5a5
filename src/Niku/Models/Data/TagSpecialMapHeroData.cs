/*
 * Maps heroes to the tag specials they unlock from a minimum level. Records are indexed by heroId,
 * and GetTagSpecialDataByHeroIdLevel resolves the tag special a hero has at a given level, falling
 * back through the hero's degraded forms.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data;


namespace Niku.Models.Data {
	[System.Serializable]
	public class TagSpecialMapHeroData: TagSpecialMapHeroDataGenerated {

		public TagSpecialData tagSpecialData
		{
			get
			{
				return TagSpecialData.GetDataById(tagSpecialId);
			}
		}

		/// <summary>
		/// Inclusive: true once level reaches minLevel.
		/// </summary>
		public bool IsLevelOver(int level)
		{
			return minLevel <= level;
		}
		
		public static void SetDataList(List<TagSpecialMapHeroData> dataList)
		{
			masterDataManager.heroIdTagSpecialMapHeroDictionary.Clear();

			dataList.ForEach(aData => masterDataManager.heroIdTagSpecialMapHeroDictionary.Add(aData.heroId, aData));
		}

		// 指定されたヒーローIDのタグスペシャルマップデータのリストを返す。
		public static List<TagSpecialMapHeroData> GetDataListByHeroId(int heroId)
		{
			List<TagSpecialMapHeroData> result = new List<TagSpecialMapHeroData>();
			// An unknown hero gets a new empty list; a known hero gets the stored list itself.
			if(masterDataManager.heroIdTagSpecialMapHeroDictionary.ContainsKey(heroId))
			{
				result = masterDataManager.heroIdTagSpecialMapHeroDictionary[heroId];
			}
			return result;
		}

		// 指定されたヒーローIDとレベルに対するタグスペシャルデータを返す
		public static TagSpecialData  GetTagSpecialDataByHeroIdLevel(int heroId, int level)
		{
			TagSpecialMapHeroData result = TagSpecialMapHeroDataGenerated.Null;
			HeroData heroData = HeroData.GetDataById(heroId);
			int currentLevelLimit = level;
			// Each step keeps the record with the highest minLevel not above the limit. If none is
			// found, it moves to degradedHeroData with that hero's maxLevel as the limit. E.g.
			// records at minLevel 1 and 40 with level 35 select the one at 1.
			for(int i = 0; i < 10; ++i) // 無限ループ防止
			{
				foreach(TagSpecialMapHeroData data in  GetDataListByHeroId(heroData.id))
				{
					if(data.minLevel <= currentLevelLimit && result.minLevel < data.minLevel)
					{
						result = data;
					}
				}

				heroData = heroData.degradedHeroData;
				currentLevelLimit = heroData.maxLevel;

				if(!result.isNull || heroData.isNull)
				{
					break;
				}
			}

			
			return result.tagSpecialData;
		}
	}
}
