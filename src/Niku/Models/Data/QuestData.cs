/*
 * Quest master-data record that adds lookups and derived flags on top of the generated fields.
 * Static methods read the shared AbstractEntity.masterDataManager store, which SetDataList fills
 * by id, so it must be loaded before any getter here is used. Instance properties recompute on
 * every access by calling other records' static lookups with this quest's ids. Each call therefore
 * costs a lookup and reflects whatever data is loaded at that moment. Two fixed id sets mark
 * special quests regardless of master data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class QuestData : QuestDataGenerated
    {
        /// <summary>
        /// Numeric values match the stored category field. categoryEnum casts that field without a
        /// range check, so an unlisted number yields an unnamed enum value.
        /// </summary>
        public enum Category : int
        {
            None = 0,
            NormalEvent = 1,
            Kyushu = 2,
            Moushu = 3,
            Iwao = 4,
            Natigron = 5,
            DayQuest = 6,
            Gekishu = 7,
            Story = 8,
            Ticket = 9,
            WarsTower = 10,
        }

        /// <summary>
        /// Read through typeEnum, which casts the raw type field the same unchecked way.
        /// </summary>
        public enum Type : int
        {
            None = 0,
            SingleAndMulti = 1,
            MultiOnly = 2,
            SingleOnly = 3,
        }

        public static void SetDataList(List<QuestData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById<QuestData>(dataList);
        }

        public static QuestData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<QuestData>(id);
        }

		public static List<QuestData> GetDataListByEpisodeId(int episodeId)
		{
            // The key embeds the episode id; for example, episode 3 gives
            // "QuestDataListByEpisodeId_EpisodeId=3". Each episode therefore gets its own cached
            // list, and the filter below runs only when the cache has no entry for that key.
            string key = string.Format("QuestDataListByEpisodeId_EpisodeId={0}", episodeId);
            List<QuestData> dataList = (List<QuestData>)AbstractEntity.masterDataManager.GetListFromCacheOrCreate(key,
                () =>
                {
                    return GetDataList().FindAll(delegate(QuestData aData) { return aData.episodeId == episodeId; });
                }
            );
			return dataList;
		}

        public static QuestData GetWarsTowerData()
        {
			int category = (int)Category.WarsTower;
            // List.Find returns the first quest with category 10 in list order, or null when none
            // exists.
            return GetDataList().Find(delegate(QuestData aData) { return aData.category == category; });
        }

        public bool isWarsTower { get { return (categoryEnum == Category.WarsTower); } }

        public bool isChallengeQuest
        {
            get
            {
                // Reads the latest my-page response. The result is false when the pickup-mission
                // data or its id list is absent; otherwise it is whether this quest's id is
                // listed.
                PlayerNotClearPickupMissionData data = MyPageApiManager.instance.mypageResponse.notClearPickupMissions;
                if (data != null && data.questIds != null) {
                    return data.questIds.Contains(id);
                } else {
                    return false;
                }
            }
        }

        public static List<QuestData> GetDataList()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<QuestData>();
        }
         
        public List<StageData> stageDataList { get { return StageData.GetDataListByQuestId(id); } }
        public QuestData.Type typeEnum { get { return (Type)type; } }
        public QuestData.Category categoryEnum { get { return (Category)category; } }
        public HeroData bossHeroData { get { return HeroData.GetDataById(heroId); } }
		public EpisodeData episodeData { get { return EpisodeData.GetDataById(episodeId); } }

        public EventScheduleData eventSchedule { get { return EventScheduleData.GetOpenDataByQuestId(id); } }
        public EpisodeData.Type episodeType { get { return episodeData.episodeType; } }
        public bool isEventQuest { get { return episodeType == EpisodeData.Type.Event; } }

        /// <summary>
        /// Fixed quest ids checked by IsTrainingQuest; membership does not depend on loaded master
        /// data.
        /// </summary>
        private static HashSet<int> trainingQuestIdSet = new HashSet<int>() { 1006, 1007, 1008, 1009, 1010, 1011, 1012 };

        public List < QuestSubEventData > questSubEventDataList
        {
            get
            {
                return QuestSubEventData.GetDataListByQuestData(this);
            }
        }

        /// <summary>
        /// Starts from the open, per-type deduplicated sub-events and keeps those whose target
        /// allows the requested play mode.
        /// </summary>
        public List<QuestSubEventData> GetQuestSubEventDataList(bool isMulti)
        {
            return questSubEventDataList.FindAll(aData => aData.IsOpen(isMulti));
        }

        /// <summary>
        /// True when at least one stage of this quest has unlockStageId 0, and false for a quest
        /// with no stages.
        /// </summary>
        public bool isDefaultOpen { get { return stageDataList.Exists(aData => aData.unlockStageId == 0); } }
        public bool isTicketQuest { get { return requiredTicketId != 0; } }
        public bool isTrainingQuest { get { return IsTrainingQuest(id); } }

        public HeroAttribute allowedHeroAttribute { get { return (HeroAttribute)allowedAttribute; } }

        public bool isAttributeEffectUp { get { return attributeUpFlag != 0; } }

        public List<int> droppableIds
        {
            get
            {
                // Zero marks an empty slot; for example, slots 5, 0, 7, 0 yield [5, 7]. A new list
                // is built on every access, so ContainsDroppableId rebuilds it on each call.
                List<int > idList = new List<int >() { droppableHeroId, droppableHeroId2, droppableHeroId3, droppableHeroId4 };
                idList.RemoveAll((int id) =>{ return id == 0; });
                return idList;
            }
        }

        /// <summary>
        /// Both ids also appear in trainingQuestIdSet, so every quest that passes
        /// MultipleArousalDecision is also a training quest.
        /// </summary>
        private static HashSet<int> multipleArousalSet = new HashSet<int>() { 1011, 1012 };
 
        public static bool IsTrainingQuest(int questId)
        {
            return trainingQuestIdSet.Contains(questId);
        }

        public static bool MultipleArousalDecision(int questId)
        {
            return multipleArousalSet.Contains(questId);
        }

        public bool ContainsDroppableId(int droppableId)
        {
            return droppableIds.Contains(droppableId);
        }
    }

    [Serializable]
    public class QuestDroppableHeroIdMapData : QuestDroppableHeroIdMapDataGenerated
    {
    }
}
