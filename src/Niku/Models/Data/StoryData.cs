/*
 * Indexes story script lines two ways while loading, then rebuilds a story as lists of lines
 * grouped by timing. Each record is numbered in arrival order within its story number and timing,
 * under a "storyNumber_timing_count" key. It is also registered by id and under a
 * "stageId_stageTiming" key. Readers walk the counts and timings from 1 upward and stop at the
 * first missing entry. This makes load order decide line order, and a gap ends the sequence.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class StoryData : StoryDataGenerated
    {

        //
        // 番号定義
        //
        public enum ActionType
        {
            Idle = 0,
            EnterFromLeft,
            EnterFromRight,
            EnterFromBottom,
            Fadein,
            Speak,
            Shake,
            Sink,
            Jumping,
            ExitToLeft,
            ExitToRight,
            ExitToBottom,
            Fadeout,
            ShakeAndExitToBottom,
            MoveToLeft,
            MoveToCenter,
            MoveToRight,
        }

        public enum CharacterEffectType
        {
            Normal = 0,
            Exclamation,
            Question,
            Shocked,
            Perceive,
            Sweat,
            Embarrass,
        }

        public enum CutInActionType
        {
            None = 0,
            EnterFromLeft,
            EnterFromRight,
            EnterFromBotton,
            Popup,
            Fadein,
            ExitToLeft,
            ExitToRight,
            ExitToBottom,
            Popdown,
            Fadeout,
        }

        public enum FaceType
        {
            Normal = 0,
            Angry,
            Damaged,
            Smile,

        }

        public enum FukidashiType
        {
            None = 0,
            Normal,
            Strong,
            SuperStrong,
            Monolog,
            Announce,
            Automatic,
        }

        public enum ScreenEffectType
        {
            None = 0,
            SaturatedLinework,
            Flash,
            BlackOut,
            WhiteOut,
            BlackIn,
            WhiteIn,
            Shake,
            BlackSheld,
        }

        public enum StageTiming
        {
            None = 0,
            OnStageSelect,  // ステージ選択時
            OnStageClear,   // ステージクリア時
        }

        /// <summary>
        /// Counts run from 1 to 99, so at most 99 lines can be indexed for one story number and
        /// timing.
        /// </summary>
        private const int CountMax = 100;

        /// <summary>
        /// Timings are likewise scanned from 1 to 99.
        /// </summary>
        private const int TimingMax = 100;

        private const string Key1Name = "StoryNumber_Timing_Count";
        /// <summary>
        /// The format is built by GetKey2, for example stage 105 with OnStageClear gives "105_2".
        /// </summary>
        private const string Key2Name = "StageId_StageTiming";


        public StoryData()
        {
        }

        private string GetKey1(int count)
        {
            return GetKey1(storyNumber, timing, count);
        }

        private static string GetKey1(int storyNumber, int timing, int count)
        {
            return string.Format("{0}_{1}_{2}", storyNumber, timing, count);
        }

        private string key2
        {
            get
            {
                return GetKey2(stageId, stageTimingEnum);
            }
        }

        private static string GetKey2(int stageId, StoryData.StageTiming stageTimingEnum)
        {
            return string.Format("{0}_{1}", stageId, (int)stageTimingEnum);
        }

        public static void SetDataList(List<StoryData> dataList)
        {
            // A null list is logged and replaced by an empty one, so the registrations below still
            // run.
            if (dataList == null)
            {
                Debug.LogError("SetDataList StoryData dataCollection is null");
                dataList = new List<StoryData>();
            }

            // Each record is numbered into the Key1 index here, before the whole list is
            // registered by id and by Key2.
            dataList.ForEach(aData =>
                {
                    AddData(aData);
                });

            AbstractEntity.masterDataManager.SetDataListById(dataList);
            AbstractEntity.masterDataManager.SetDataListByStrKey(Key2Name, dataList, aData => aData.key2);
        }

        private static void AddData(StoryData data)
        {
            // Takes the first unused count for this record's story number and timing. Example:
            // with "7_2_1" and "7_2_2" already present, the next such record becomes "7_2_3". When
            // all 99 are taken, the record is left out of this index.
            for (int i = 1; i < CountMax; i++)
            {
                string key = data.GetKey1(i);
                if (AbstractEntity.masterDataManager.GetStrKeyDataDictionary<StoryData>(Key1Name).ContainsKey(key))
                    continue;
                AbstractEntity.masterDataManager.GetStrKeyDataDictionary<StoryData>(Key1Name)[key] = data;
                break;
            }
        }

        public static int GetStoryNumber(int stageId, StoryData.StageTiming stageTiming)
        {
            // Only the record stored under this stage and timing key is read for its story number.
            var key = GetKey2(stageId, stageTiming);
            var data = AbstractEntity.masterDataManager.GetDataByStrKey<StoryData>(Key2Name, key);
            var storyNumber = data.storyNumber;
            return storyNumber;
        }

        private static StoryData GetDataByStoryNumberTimingCount(int storyNumber, int timing, int count)
        {
            return AbstractEntity.masterDataManager.GetDataByStrKey<StoryData>(Key1Name, GetKey1(storyNumber, timing, count));
        }

        private static List<StoryData> GetDataByStoryIdTiming(int storyNumber, int timing)
        {
            List<StoryData> dataList = new List<StoryData>();
            for (int i = 1; i < CountMax; i++)
            {
                var data = GetDataByStoryNumberTimingCount(storyNumber, timing, i);
                if (data.isNull)
                    break;
                dataList.Add(data);
            }

            return dataList;
        }

        public static List<List<StoryData>> GetDataListByStoryNumber(int storyNumber)
        {
            var dataListList = new List<List<StoryData>>();
            for(int i = 1; i < TimingMax; i++)
            {
                var data = GetDataByStoryNumberTimingCount(storyNumber, i, 1);
                if (data.isNull)
                    break;
                dataListList.Add(GetDataByStoryIdTiming(storyNumber, i));
            }

            return dataListList;
        }

        public ActionType actionType
        {
            // These casts do not check the raw value, so a number outside the enum becomes an
            // unnamed enum value.
            get { return (ActionType)action; }
        }
        public FaceType faceType
        {
            get { return (FaceType)face; }
        }
        public CharacterEffectType charEffectType
        {
            get { return (CharacterEffectType)characterEffect; }
        }
        public ScreenEffectType screenEffectType
        {
            get { return (ScreenEffectType)screenEffect; }
        }
        public FukidashiType fukidashiType
        {
            get { return (FukidashiType)balloon; }
        }
        public CutInActionType cutInActionType
        {
            get { return (CutInActionType)cutInAction; }
        }

        public StageData stageData
        {
            get{ return StageData.GetDataById(stageId); }
        }

        public StageTiming stageTimingEnum
        {
            get { return (StageTiming)stageTiming; }
        }
    }
}
