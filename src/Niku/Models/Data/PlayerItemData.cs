/*
 * Serializable item-stack model with a helper that copies lists of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public class PlayerItemData : PlayerItemDataGenerated
	{
	
		public PlayerItemData()
		{
		}
	
		/// <summary>
		/// Creates new objects that copy only currentAmount, itemType and max, so changing a copy
		/// leaves the source entries untouched.
		/// </summary>
		public static List<PlayerItemData> CopyDataList(List<PlayerItemData> dataList)
		{
			var toList = new List<PlayerItemData>();
			for (int i = 0; i < dataList.Count; i++)
			{
				var item = new PlayerItemData();

				item.currentAmount = dataList[i].currentAmount;
				item.itemType = dataList[i].itemType;
				item.max = dataList[i].max;
				
				toList.Add(item);
			}
			return toList;
		}
	}
}
