/*
 * Stores episode master rows and lists them by episode type, with the per-type lists cached in
 * `masterDataManager`. Each episode finds its quests by its id. An extension method turns an
 * episode type into a display label, with "-" for types that have none.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class EpisodeData : EpisodeDataGenerated
    {
        #region 定数,Enum

        /// <summary>
        /// エピソードの種類
        /// </summary>
        public enum Type
        {
            None = 0,               // 未選択
            KinnikuMan = 1,         // キン肉マン
            KinnikuMan2nd = 2,      // キン肉マンⅡ世
            Event = 3,              // イベント(スペシャル)
            Coop = 4,
            Tutorial =5             // 初心者のメニュー
        }

        #endregion

        #region メソッド

        //データセッター
        public static void SetDataList(List<EpisodeData> dataList)
        {
            masterDataManager.SetDataListById<EpisodeData>(dataList);
        }

        //データ取得
        public static new EpisodeData GetDataById(int id)
        {
            return masterDataManager.GetDataById<EpisodeData>(id);
        }

        public static List<EpisodeData> GetDataListByType(EpisodeData.Type episodeType)
        {
            // The key embeds the enum member name, giving one cache entry for each episode type.
            string listKey = string.Format("EpisodeDataListByType_EpisodeType={0}", episodeType);
            // Built once per type from the full id list, keeping master order. Later reads return
            // the cached list.
            List<EpisodeData> dataList = (List<EpisodeData>)masterDataManager.GetListFromCacheOrCreate(listKey, () =>
            {
                List<EpisodeData> tList = new List<EpisodeData>();
                List<EpisodeData> allDataList = masterDataManager.GetIdDataList<EpisodeData>();
                for (int i = 0; i < allDataList.Count; ++i)
                {
                    if (allDataList[i].episodeType == episodeType)
                    {
                        tList.Add(allDataList[i]);
                    }
                }
                return tList;
            });
            return dataList;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// エピソードに紐づくクエストのデータリスト
        /// </summary>
        public List<QuestData> questDataList
        {
            get
            {
                // Looked up again on every access by this episode's id.
                return QuestData.GetDataListByEpisodeId(id);
            }
        }
        /// <summary>
        /// エピソードタイプ
        /// </summary>
        public EpisodeData.Type episodeType
        {
            // A plain cast of the stored integer, so unknown values are not rejected.
            get { return (EpisodeData.Type)type; }
        }

        public bool isEventEpisode
        {
            get { return episodeType == EpisodeData.Type.Event; }
        }
        #endregion
    }
    /// <summary>
    /// EpisodeDataTypeの拡張メソッドクラス
    /// </summary>
    public static class EpisodeDataTypeExtesion
    {
        /// <summary>
        /// `None` and `Tutorial` have no entry, so `GetName` gives "-" for them.
        /// </summary>
        private static readonly Dictionary<EpisodeData.Type, string> episodeTypeNameDict
            = new Dictionary<EpisodeData.Type, string>() {
                {EpisodeData.Type.KinnikuMan, "キン肉マン"},
                {EpisodeData.Type.KinnikuMan2nd, "キン肉マンⅡ世"},
                {EpisodeData.Type.Event, "イベント"},
                {EpisodeData.Type.Coop, "共闘"}
            };
        /// <summary>
        /// エピソードの種類を表す文字列を取得する
        /// </summary>
        /// <param name="thisValue">エピソードの種類コード</param>
        /// <returns>エピソードの種類文字列</returns>
        public static string GetName(this EpisodeData.Type thisValue)
        {
            // Used for any type missing from the dictionary, including undefined values.
            string result = "-";
            if (episodeTypeNameDict.ContainsKey(thisValue))
            {
                result = episodeTypeNameDict[thisValue];
            }
            return result;
        }
    }
}
