/*
 * News rows with id lookup, an image check, and seen-state tracking through NewNewsManager. A
 * static forced news id is compared with a value saved in player prefs.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public class NewsData : NewsDataGenerated
	{
		/// <summary>
		/// お知らせの強制発行
		/// </summary>
		public static int forcedNewsId = 0;

		/// <summary>
		/// NewsDataリストをセット
		/// MasterDataManagerから取得
		/// </summary>
		public static void SetDataList(List<NewsData> dataList)
		{
			masterDataManager.SetDataListById<NewsData>(dataList);
		}

		/// <summary>
		/// NewsDataを取得
		/// </summary>
		public static NewsData GetDataById(int id)
		{
			return masterDataManager.GetDataById<NewsData>(id);
		}

		public bool hasImage{
			get{
				// The check is case-sensitive, so a name ending in ".PNG" counts as having no
				// image.
				return !string.IsNullOrEmpty(imageName) &&
						(imageName.EndsWith(".png") ||
						imageName.EndsWith(".jpg"));
			}
		}
		public bool isNew{
			get{
				return !NewNewsManager.instance.IsShown(id);
			}
		}
    public void SetShown()
    {
        NewNewsManager.instance.SetShown(id);
    }

		public static bool IsForceShowNews(){
			// The saved id is compared first and then overwritten with forcedNewsId. With a saved
			// 3 and a forced 5 the call returns true and saves 5, so the next call returns false
			// unless forcedNewsId rises again.
			var result = PlayerPrefsX.GetInt("niku_forced_news_id", 0)<forcedNewsId;
			PlayerPrefsX.SetInt("niku_forced_news_id", forcedNewsId);
			return result;
		}
	}
}
