/*
 * Adds lookups, cross-table links and battle-dependent values to the generated stage master
 * record. The static methods register and read stage records through the shared master data
 * manager, and list them by quest, unlock chain or tutorial id. Instance properties resolve the
 * linked quest, comic, reward and sub-event records by id on every access. While the current
 * battle section has a matching NinnikuUp quest sub-event, the drop rate and drop weights are
 * replaced. Otherwise they return the stored values. GetDumpedData reads through these same
 * getters, so a dump taken during such a battle shows the replaced values.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    [Serializable]
    public class StageData : StageDataGenerated
    {
        public static void SetDataList(List<StageData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById(dataList);
        }

        public static StageData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<StageData>(id);
        }

        public static List<StageData> GetDataList()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<StageData>();
        }

        /// <summary>
        /// 選択したステージ(解放ステージ)の次に開放された漫画があるステージを探す
        /// </summary>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public static StageData GetNextOpenComicStageData(int stageId)
        {
            // List.Find returns the first stage, in master list order, that names stageId as its
            // unlock stage and whose comic is open; it returns null when no stage matches.
            return GetDataList().Find(
                aData => aData.unlockStageId == stageId && aData.comicData.IsOpen()
                );
        }

        public static StageData GetTutorialStageData()
        {
            // Only the stage id held in BattleValueData.tutorial2StageId is used for the lookup.
            int id = BattleValueData.tutorial2StageId;
            var stageData = GetDataById(BattleValueData.tutorial2StageId);
            return stageData;
        }

        public static List<StageData> GetDataListByQuestId(int questId)
        {
            // The cache key embeds the quest id, so each quest gets its own cached list; for
            // example quest 12 uses "StageDataListByQuestId_QuestId=12".
            var key = string.Format("StageDataListByQuestId_QuestId={0}", questId);
            var dataList = (List<StageData>)AbstractEntity.masterDataManager.GetListFromCacheOrCreate(key, () =>
                {
                    // This factory scans every stage and keeps those whose questId matches; it is
                    // handed to the cache manager under the key above.
                    var stageDataList = GetDataList().FindAll(
                        aData => aData.questId == questId
                        );

                    return stageDataList;
                });
            return dataList;
        }

        /// <summary>
        /// ニンニクアップ対象か
        /// </summary>
        private bool isNinnikuUpInThisBattle
        {
            get
            {
                // The sub-events come from the static current battle section, not from this stage.
                // The property is true when any NinnikuUp sub-event there names this stage's quest
                // id or its quest's category, so the result changes with the active battle.
                var canTargetThisBattle = battleSectionData.questSubEventDataList
                                                           .FindAll(aData => aData.typeEnum == QuestSubEventData.Type.NinnikuUp)
                                                           .Exists(aData => aData.questId == questId || aData.questCategory == questData.category);
                return canTargetThisBattle;
            }
        }

        //// ◆========================◆ プロパティ ◆========================◆ ////

        // ドロップ率

        public override int itemDorpRate
        {
            get
            {
                // During a NinnikuUp battle the rate is fixed at 100 whatever the master value is.
                if (isNinnikuUpInThisBattle)
                {
                    return 100;
                }
                return base.itemDorpRate;
            }

            set
            {
                // The setter always writes to the base value, so the master value stays intact and
                // returns once the boost no longer applies.
                base.itemDorpRate = value;
            }
        }

        public override int healItemDropWeight
        {
            get
            {
                // The four boosted weights are 6, 2, 2 and 90, which add up to 100; outside a
                // boosted battle each weight falls back to its stored base value.
                if (isNinnikuUpInThisBattle)
                {
                    return 6;
                }
                return base.healItemDropWeight;
            }

            set
            {
                base.healItemDropWeight = value;
            }
        }

        public override int attackItemDropWeight
        {
            get
            {
                if (isNinnikuUpInThisBattle)
                {
                    return 2;
                }
                return base.attackItemDropWeight;
            }

            set
            {
                base.attackItemDropWeight = value;
            }
        }

        public override int speedItemDropWeight
        {
            get
            {
                if (isNinnikuUpInThisBattle)
                {
                    return 2;
                }
                return base.speedItemDropWeight;
            }

            set
            {
                base.speedItemDropWeight = value;
            }
        }

        public override int countItemDropWeight
        {
            get
            {
                if (isNinnikuUpInThisBattle)
                {
                    return 90;
                }
                return base.countItemDropWeight;
            }

            set
            {
                base.countItemDropWeight = value;
            }
        }

        // 他テーブル

        public QuestData questData
        {
            get
            {
                // The quest record is looked up again on every access, and so are the properties
                // below that read through it.
                return QuestData.GetDataById(questId);
            }
        }

        public List<QuestSubEventData> questSubEventDataList
        {
            get
            {
                return questData.questSubEventDataList;
            }
        }

        /// <summary>
        /// 該当するクエストに発生しているクエストサブイベントリスト
        /// </summary>
        public List<QuestSubEventData> GetQuestSubEventDataList(bool isMulti)
        {
            return questSubEventDataList.FindAll(aData => aData.IsOpen(isMulti));
        }

        public List<StageSubEventData> stageSubEventDataList
        {
            get
            {
                // The list is built on every access and holds at most one sub-event per type, so
                // the Exists checks below test per type.
                return StageSubEventData.GetDataListByStageId(this);
            }
        }

        public StageRewardData stageRewardData
        {
            get
            {
                return StageRewardData.GetDataByStageId(id);
            }
        }

        public StageClearCountRewardData stageClearCountRewardData
        {
            get
            {
                return StageClearCountRewardData.GetDataByStageId(id);
            }
        }

        public EpisodeData.Type episodeType
        {
            get
            {
                return questData.episodeType;
            }
        }

        public bool isEventStage
        {
            get
            {
                return episodeType == EpisodeData.Type.Event;
            }
        }

        public QuestData.Type questType
        {
            get
            {
                return questData.typeEnum;
            }
        }

        public QuestData.Category questCategory
        {
            get
            {
                return questData.categoryEnum;
            }
        }

        public ComicData comicData
        {
            get
            {
                return ComicData.GetDataById(comicId);
            }
        }

        /// <summary>
        /// This is static and comes from the section data manager, so every stage instance sees the
        /// same battle section.
        /// </summary>
        public static BattleSectionData battleSectionData
        {
            get
            {
                return sectionDataManager.battleSectionData;
            }
        }

        /// <summary>
        /// クエストチャレンジに参加しているか
        /// </summary>
        public bool isChallengeQuest
        {
            get
            {
                // The result is true only when the My Page response lists this stage's id among
                // the uncleared pickup mission stages. When that object or its stage id list is
                // null, it is false.
                var notClearPickupMissions = MyPageApiManager.instance.mypageResponse.notClearPickupMissions;
                if (notClearPickupMissions != null && notClearPickupMissions.stageIds != null)
                {
                    return notClearPickupMissions.stageIds.Contains(id);
                }
                // 参加していない
                return false;
            }
        }

        /// <summary>
        /// 属性効果アップ状態であるか
        /// </summary>
        public bool isAttributeEffectUp
        {
            get
            {
                // These flag properties are true when at least one sub-event of the matching type
                // is attached to the stage.
                return stageSubEventDataList.Exists(_sse => _sse.isAttributeEffectUp);
            }
        }

        /// <summary>
        /// No Continue状態であるか
        /// </summary>
        public bool isNoContinue
        {
            get
            {
                return stageSubEventDataList.Exists(_sse => _sse.isNoContinue);
            }
        }

        /// <summary>
        /// ソロ限定状態であるか
        /// </summary>
        public bool isSingleOnly
        {
            get
            {
                return stageSubEventDataList.Exists(_sse => _sse.isSoloOnly);
            }
        }

        /// <summary>
        /// 最大レアリティ（0 or 5)
        /// </summary>
        public int maxRarity
        {
            get
            {
                // Example: a stage with a Rarity5AndBelow sub-event gives 5, and a stage without
                // one gives 0.
                return stageSubEventDataList.Exists(_sse => _sse.isRarity5AndBelow) ? 5 : 0;
            }
        }

        /// <summary>
        /// Builds one "field=value" line per field in a fixed order; the rate and weight fields
        /// read through the overriding getters above.
        /// </summary>
        public string GetDumpedData()
        {
            var sb = new StringBuilder();

            sb.Append("name=" + this.name + "\n");
            sb.Append("stageNo=" + this.stageNo + "\n");
            sb.Append("roundNum=" + this.roundNum + "\n");
            sb.Append("attribute=" + this.attribute + "\n");
            sb.Append("stamina=" + this.stamina + "\n");
            sb.Append("exp=" + this.exp + "\n");
            sb.Append("playerExp=" + this.playerExp + "\n");
            sb.Append("money=" + this.money + "\n");
            sb.Append("backgroundId=" + this.backgroundId + "\n");
            sb.Append("unlockStageId=" + this.unlockStageId + "\n");
            sb.Append("clearTurn=" + this.clearTurn + "\n");
            sb.Append("clearTurnRewardType=" + this.clearTurnRewardType + "\n");
            sb.Append("itemDorpRate=" + this.itemDorpRate + "\n");
            sb.Append("hpRatioItemRate=" + this.hpRatioItemRate + "\n");
            sb.Append("riskyHpItemDorpRate=" + this.riskyHpItemDorpRate + "\n");
            sb.Append("healItemDropWeight=" + this.healItemDropWeight + "\n");
            sb.Append("attackItemDropWeight=" + this.attackItemDropWeight + "\n");
            sb.Append("speedItemDropWeight=" + this.speedItemDropWeight + "\n");
            sb.Append("countItemDropWeight=" + this.countItemDropWeight + "\n");
            sb.Append("noContinueRewardType=" + this.noContinueRewardType + "\n");

            return sb.ToString();
        }

        //// ‐----------------------------------------------------------------‐ ////
    }
}
