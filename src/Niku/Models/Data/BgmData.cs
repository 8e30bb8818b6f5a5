/*
 * Holds background music rows, indexed twice (by row id and by bgmId), and turns raw integer
 * columns into playback values. Volume is divided by 100 and loop points by 1000, e.g. a loop
 * start of 2500 becomes 2.5, and the clip name is built from bgmId.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class BgmData : BgmDataGenerated
    {
        private const string keyBgmIdName = "bgm_id";

        public BgmData()
        {
        }

        public static void SetDataList(List<BgmData> dataList)
        {
            // Indexed by row id for GetDataList and by bgmId for GetDataByBgmId.
            masterDataManager.SetDataListById(dataList);
            masterDataManager.SetDataListByIntKey(keyBgmIdName, dataList, (aData) => aData.bgmId);
        }

        public static BgmData GetDataByBgmId(int bgmId)
        {
            return masterDataManager.GetDataByIntKey<BgmData>(keyBgmIdName, bgmId);
        }
        public static List<BgmData> GetDataList()
        {
            return masterDataManager.GetIdDataList<BgmData>();
        }
        public static List<string> GetBgmName()
        {
            // Gives one name per row, in the order GetIdDataList returns, e.g. bgmId 12 gives
            // "BGM_12".
            return GetDataList().Select(n => n.clipName).ToList<string>();
        }

        // データ加工処理
        public float volumeData { get { return volume / 100f; } }
        public float loopStart { get { return loopStartPoint / 1000f; } }
        public float loopEnd { get { return loopEndPoint / 1000f; } }
        public string clipName { get { return "BGM_" + bgmId.ToString(); } }
    }
}
