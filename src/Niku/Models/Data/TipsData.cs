/*
 * Tip master records, from which a random description is picked among the tips currently open.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtetec.Models.Data;
namespace Niku.Models.Data {

	[System.Serializable]
	public class TipsData : TipsDataGenerated {
		public static void SetDataList(List<TipsData> dataList)
		{
			masterDataManager.SetDataListById(dataList);
		}

		public static List<TipsData> GetTipsDataList()
		{
			// Copies the values of the by-id dictionary and keeps records whose IsOpen is true;
			// the order follows dictionary enumeration.
			List<TipsData> dataList = new List<TipsData>(masterDataManager.GetIdDataDictionary<TipsData>().Values).FindAll(aResult => aResult.IsOpen()); 
			return dataList;
		}

		public static string GetMessageByRandom()
		{
			List<TipsData> dataList = GetTipsDataList(); 
			// Random.Range with int bounds excludes the upper bound, so the index is valid
			// whenever at least one tip is open.
			int randint = Random.Range(0, dataList.Count);
			TipsData retData = dataList[randint];
			return retData.description;
		}

	}
}
