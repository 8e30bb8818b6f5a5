/*
 * Reads the story index table to map a stage and timing to a story number, and a story number back
 * to its stage. It also lists all story numbers or one story's entries. Every query scans the full
 * id-registered list. When nothing matches, a missing match gives story number 0, and the stage
 * lookup uses stage id 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class StoryIndexData : StoryIndexDataGenerated
    {
        public static void SetDataList(List<StoryIndexData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static int GetStoryNumber(int stageId, StoryData.StageTiming timing)
        {
            // The first entry matching both stage and timing wins; with no match the method
            // returns 0.
            var aData = GetDataList().FirstOrDefault(data => data.stageId == stageId && data.stageTiming == (int)timing);
            int storyNumber = 0;
            if (aData != null)
            {
                storyNumber = aData.storyNumber;
            }
            return storyNumber;
        }

        public static List<StoryIndexData> GetStoryIndexList(int storyNumber)
        {
            return GetDataList().Where(data => data.storyNumber == storyNumber).ToList();
        }

        public static List<int> GetStoryNumberList()
        {
            // The set removes repeated numbers, and sorting gives ascending order; for example
            // entries numbered 3, 1, 3 give [1, 3].
            var storyNumberSet = new HashSet<int>();
            GetDataList().ForEach(aData =>
            {
                storyNumberSet.Add(aData.storyNumber);
            });

            var storyNumberList = new List<int>(storyNumberSet);
            storyNumberList.Sort();
            return storyNumberList;
        }

        public static StageData GetStageData(int storyNumber)
        {
            // The first entry with this story number supplies the stage; with none, stage id 0 is
            // looked up instead.
            var aData = GetDataList().FirstOrDefault(data => data.storyNumber == storyNumber);
            int stageId = 0;
            if (aData != null)
            {
                stageId = aData.stageId;
            }
            return masterDataManager.GetDataById<StageData>(stageId);
        }
        
        private static List<StoryIndexData> GetDataList()
        {
            return masterDataManager.GetIdDataList<StoryIndexData>();
        }
    }
}
