/*
 * Sub-event master data: time-limited bonuses attached either to a single quest or to a whole
 * quest category, each targeting single play, multi play or both. SetDataList indexes the records
 * three ways. GetDataListByQuestData merges the quest-id and category matches, keeps only the open
 * ones, and reduces them to one entry per bonus type. IsOpen then narrows that set by play mode,
 * and labelText builds the display string from the type and value.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class QuestSubEventData : QuestSubEventDataGenerated
    {
        public enum Target : int
        {
            All = 0,
            Multi = 1,
            Single = 2,
        }

        public enum Type : int
        {
            None = 0,
            HeroDropRateUp = 1,
            MaterialDropRateUp = 2,
            MoneyRateUp = 3,
            StaminaSave = 4,
            KizunaUp = 5,
            NinnikuUp = 6,
            EXPUp = 7,
            TrophyDropRate = 8,
        }

        /// <summary>
        /// Index names for the two string-keyed groupings built in SetDataList and read back in
        /// GetDataListByQuestIdInner.
        /// </summary>
        private const string KeyName = "QuestId";
        private const string CategoryKeyName = "QuestCategory";

        public static void SetDataList(List<QuestSubEventData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById<QuestSubEventData>(dataList);
            // Groups records by questId and by questCategory as strings. A lookup by quest id and
            // a lookup by category each return every matching record, not just one.
            AbstractEntity.masterDataManager.SetDataListMultiByStrKey<QuestSubEventData>(KeyName, dataList, aData => aData.questId.ToString());
            AbstractEntity.masterDataManager.SetDataListMultiByStrKey<QuestSubEventData>(CategoryKeyName, dataList, aData => aData.questCategory.ToString());
        }

        public static QuestSubEventData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<QuestSubEventData>(id);
        }

        public static List<QuestSubEventData> GetDataListByIds(List<int> ids)
        {
            return ids.Select(aId => GetDataById(aId)).ToList();
        }

        public static List<QuestSubEventData> GetDataListByQuestData(QuestData questData)
        {
            // TermExtensions.IsOpen drops records outside their active term before deduplication,
            // so a closed record never displaces an open one.
            List<QuestSubEventData> questDataList = GetDataListByQuestIdInner(questData).FindAll(aData => TermExtensions.IsOpen(aData));
            List<int> typeIdList = new List<int>();

            List<QuestSubEventData> resultDataList = new List<QuestSubEventData>();

            // Keeps the first record of each type. A later record of an already-seen type replaces
            // all kept records of that type only when its questCategory is 0; otherwise it is
            // dropped. For example, A(type 1, category 5), B(type 1, category 0), C(type 2) gives
            // [A], then [B], then [B, C]. A replacing record is appended at the end, so the result
            // order can differ from the input order.
            for (int i = 0; i < questDataList.Count; i++)
            {
                if (!typeIdList.Contains(questDataList[i].type))
                {
                    resultDataList.Add(questDataList[i]);
                    typeIdList.Add(questDataList[i].type);
                    continue;
                }

                if(questDataList[i].questCategory == 0)
                {
                    resultDataList.RemoveAll(aId => aId.type == questDataList[i].type);
                    resultDataList.Add(questDataList[i]);
                    continue;
                }
            }
            return resultDataList;
        }

        private static List<QuestSubEventData> GetDataListByQuestIdInner(QuestData questData)
        {
            List<QuestSubEventData> subEventDataList = new List<QuestSubEventData>();
            // Quest-id matches come first and category matches are appended after them. This order
            // decides which record the loop in GetDataListByQuestData meets first for each type.
            subEventDataList = AbstractEntity.masterDataManager.GetDataListByStrKey<QuestSubEventData>(KeyName, questData.id.ToString());
            // Category 0 skips the category lookup, so an uncategorized quest gets only the
            // records keyed by its own id.
            if(questData.category != 0)
            {
                subEventDataList.AddRange(AbstractEntity.masterDataManager.GetDataListByStrKey<QuestSubEventData>(CategoryKeyName, questData.category.ToString()));
            }

            return subEventDataList;
        }
       
        public Type typeEnum { get { return (Type)type; } }
        public Target targetEnum { get { return (Target)target; } }
        /// <summary>
        /// Converts an integer percentage to a multiplier: value 150 gives 1.5 and 200 gives 2.
        /// </summary>
        public float valueRate { get { return (float)value / 100; } }

        public string labelText
        {
            get
            {
                string text = string.Empty;
                switch (typeEnum)
                {
                    case Type.HeroDropRateUp:
                        text = string.Format("超人ドロップ率{0}倍！", valueRate);
                        break;
                    case Type.MaterialDropRateUp:
                        text = string.Format("覚醒素材ドロップ率{0}倍！", valueRate);
                        break;
                    case Type.MoneyRateUp:
                        text = string.Format("ファイトマネードロップ率{0}倍！", valueRate);
                        break;
                    case Type.StaminaSave:
                        // The quest's category comes through the player's quest record for
                        // questId, not from this sub-event's own questCategory.
                        QuestData.Category category = PlayerQuestData.GetDataByQuestId(questId).questData.categoryEnum;
                        int eventQuestCategory = (int)QuestData.Category.NormalEvent;
                        int kyushuQuestCategory = (int)QuestData.Category.Kyushu;
                        // Non-beginners always get the stamina label. Beginners get it only when
                        // neither the quest's category nor this record's questCategory is Kyushu
                        // or NormalEvent. Otherwise, and for unlisted types, the text stays empty.
                        if (!PlayerDataManager.instance.playerData.isBeginner || (category != QuestData.Category.Kyushu && questCategory != kyushuQuestCategory && category != QuestData.Category.NormalEvent && questCategory != eventQuestCategory))
                            text = "消費スタミナ1/2！";
                        break;
                    case Type.KizunaUp:
                        text = string.Format("絆ボーナス+{0}！", this.value);
                        break;
                    case Type.NinnikuUp:
                        text = "にんにく大量！";
                        break;
                    case Type.EXPUp:
                        text = string.Format("獲得経験値{0}倍！", valueRate);
                        break;
                    case Type.TrophyDropRate:
                        text = string.Format("クリスタルトロフィードロップ率{0}倍!!",valueRate);
                        break;
                    default:
                        break;
                }
                return text;
            }
        }

        /// <summary>
        /// Maps the flag to Multi or Single. Calling the other overload with Target.All matches
        /// only records whose own target is All.
        /// </summary>
        public bool IsOpen(bool isMulti)
        {
            Target target = isMulti ? Target.Multi : Target.Single;
            return IsOpen(target);
        }

        public bool IsOpen(Target target)
        {
			bool ret = false;
			// An open term is required first. After that, All-targeted records match any mode, and
			// the rest must equal the requested mode exactly.
			if (TermExtensions.IsOpen(this)) {
				if(targetEnum == Target.All)
				{
					ret = true;
				}
				else if(targetEnum == target)
				{
					ret = true;
				}
			}
			return ret;
        }
    }
}
