/*
 * Holds canvas pattern rows, each naming a board position and a timing for a pattern type.
 * SetDataList registers the rows by id. GetDataListByType filters them by type through a cache
 * keyed by the type number, and CanvasData uses it to find where its gimmicks fire.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class CanvasPatternData : CanvasPatternDataGenerated
    {
        public enum Position
        {
            UpperLeft   = 1,
            UpperRight  = 2,
            LowerLeft   = 3,
            LowerRight  = 4,
            Center      = 5,
        }

        public CanvasPatternData()
        {
        }

        // マスタ処理

        public static void SetDataList(List<CanvasPatternData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }
        public static List<CanvasPatternData> GetDataListByType(int type)
        {
            // The key embeds the type, e.g. type 3 gives "CanvasPatternDataListByType=3", so each
            // type gets its own cached list.
            var cacheKey = string.Format("CanvasPatternDataListByType={0}", type);
            var result = (List<CanvasPatternData>)masterDataManager.GetListFromCacheOrCreate(cacheKey, () =>
            {
                List<CanvasPatternData> dataList = GetDataList().FindAll(aData => aData.type == type);
                return dataList;
            });
            return result;
        }

        public static List<CanvasPatternData> GetDataList()
        {
            return masterDataManager.GetIdDataList<CanvasPatternData>();
        }

        // データ加工処理
        public Position positionEnum { get { return (Position)position; } }
    }
}
