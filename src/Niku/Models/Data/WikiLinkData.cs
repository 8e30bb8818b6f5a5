/*
 * Wiki link master records, looked up by stage or by quest with a linear scan of the id list.
 */
using System.Collections.Generic;
namespace Niku.Models.Data
{
    [System.Serializable]
    public class WikiLinkData : WikiLinkDataGenerated
    {
        public static void SetDataList(List<WikiLinkData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }
        public static List<WikiLinkData> GetDataList()
        {
            return masterDataManager.GetIdDataList<WikiLinkData>();
        }

        /// <summary>
        /// Returns the first record in list order whose questId matches, or null.
        /// </summary>
        public static WikiLinkData GetWikiLinkByQuestID(int questId)
        {
            List<WikiLinkData> list = GetDataList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].questId == questId)
                {
                    return list[i];
                }
            }
            return null;
        }

        public static WikiLinkData GetWikiLinkByStageID(int stageId, int questId)
        {
            List<WikiLinkData> list = GetDataList();
            // A stageId of 0 skips the stage search. If no record has the stage, the quest lookup
            // decides, so stage 0 with quest 7 returns the first link for quest 7.
            if (stageId != 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].stageId == stageId)
                    {
                        return list[i];
                    }
                }
            }

            return GetWikiLinkByQuestID(questId);
        }
    }
}
