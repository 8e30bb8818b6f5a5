/*
 * Player mission records live in one string-keyed dictionary under keys of the form
 * "missionId_termInfoId", so a mission can hold separate state for each term type. The listing
 * methods walk the master mission list, take the stored or newly made record for each row, then
 * filter by status, unlock and open state and sort. SetDataList(List<int>, type) marks missions
 * achieved and remembers their ids and term id in static fields; RemovePlantedData later uses
 * those to overwrite the entries with Null, so the two must run in that order. Unlock state
 * follows prerequisite missions that are read under term id 0.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerMissionData : PlayerMissionDataGenerated
    {
        const string KeyName = "MissionId";
        /// <summary>
        /// Name of the dictionary that holds every record; the keys come from GetTermKey.
        /// </summary>
        const string MissionIdInTermIdKey = "MissionIdInTermIdKey";

        public PlayerMissionData(int missionId)
        {
            this.missionId = missionId;
            // New records start in progress (Init) and as Normal missions.
            status = (int)Status.Init;
            missionType = (int)MissionType.Normal;
        }

        public PlayerMissionData() : this(0)
        {
        }
        /// <summary>
        /// Mission ids that the last SetDataList(List&lt;int&gt;, type) call changed;
        /// RemovePlantedData reads this list.
        /// </summary>
        static List<int> PlantedMissionDataResetList = new List<int>();
        /// <summary>
        /// Term id that goes with those ids; it is shared static state, so a later SetDataList call
        /// replaces it.
        /// </summary>
        static int PlantedMissionTermInfoId = 0;
        public bool isNormalMission
        {
            get
            {
                // Any type other than Daily or Monthly counts as normal, including values outside
                // the enum.
                var result = !(missionType == (int)MissionType.Daily || missionType == (int)MissionType.Monthly);
                return result;
            }
        }
        public int stageId
        {
            get
            {
                // Daily and Monthly missions take their stage from the term master tables, and all
                // other types from MissionData; every table is looked up by missionId.
                switch ((PlayerMissionData.MissionType)missionType)
                {
                case PlayerMissionData.MissionType.Daily:
                    return termDailyMissionData.value;
                case PlayerMissionData.MissionType.Monthly:
                    return termMonthlyMissionData.value;
                }
                return missionData.value;
            }
        }

        #region enum
        //missionのタイプ
        public enum MissionType : int
        {
            Normal = 1,
            Daily = 2,
            Monthly = 3
        }

        public enum Status : int
        {
            /// <summary>
            /// 進行中.
            /// </summary>
            Init = 0,

            /// <summary>
            /// 達成済み.
            /// </summary>
            Achieved = 1,

            /// <summary>
            /// 報酬配布済み.
            /// </summary>
            Recieved = 2,
        }
        #endregion enum

        #region data
        public PlayerStageData playerStageData
        {
            get
            {
                return PlayerStageData.GetDataByStageId(stageId);
            }
        }

        public PlayerQuestData playerQuestData
        {
            get
            {
                // Chains stageId, then the player's stage record, then its quest, so a broken link
                // at any step affects the result.
                return PlayerQuestData.GetDataByQuestId(playerStageData.questId);
            }
        }
        #endregion data

        //対象ステージのクエストがイベントのものかどうか
        public bool isEventQuest
        {
            get
            {
                // Goes through the same stage and quest chain and compares the episode type with
                // Event.
                return PlayerQuestData.GetDataByQuestId(playerStageData.questId).episodeType == EpisodeData.Type.Event;
            }
        }

        int key
        {
            get
            {
                return GetKey(missionId);
            }
        }
        static int GetKey(int missionId)
        {
            // The key is simply the mission id.
            return missionId;
        }
        /// <summary>
        /// Converts the enum to a term id: Normal 1 gives 0, Daily 2 gives 1, Monthly 3 gives 2.
        /// </summary>
        public static int GetTermInfoId(MissionType missionType)
        {
            //missionTypeのindexが0からのため、 指定に使用するidは missionTypeから 1を引く
            return (int)missionType - 1;
        }

        public static List<PlayerMissionData> GetDataList(MissionType missionType = MissionType.Normal)
        {
            // Each master row gives one entry; missions with nothing stored come back as new
            // unsaved Init records tagged with the term id.
            List<MissionData> missionList = MissionData.GetDataListForAppleGuard();
            var result = new List<PlayerMissionData>();

            missionList.ForEach(delegate(MissionData aMissionData)
            {
                result.Add(GetDataByMissionId(aMissionData.id, GetTermInfoId(missionType)));
            });
            return result;
        }

        //終了しているかでソートするマスタデータを分けて取得
        public static List<PlayerMissionData> GetDataList(bool isReceived, MissionType missionType = MissionType.Normal)
        {
            List<PlayerMissionData> dataList = GetDataList(missionType).FindAll(delegate(PlayerMissionData aData)
            {
                // Keeps entries whose received flag matches and that are either achieved or open,
                // so achieved missions stay listed after their open window ends.
                return aData.isReceived == isReceived && (aData.isAchieved || aData.isOpen);
            });
            return dataList;
        }

        public static int OpenMissionCount()
        {
            var result = GetDataList(MissionType.Normal).FindAll(delegate(PlayerMissionData aData)
            {
                // Counts unlocked normal missions whatever their date window or status.
                return aData.isUnlocked;
            }).Count;

            return result;
        }

        //マスタデータを終了しているかでソートしたlistを取得
        public static List<PlayerMissionData> GetNormalMissionDataListSortByState(bool isReceived)
        {
            // Stored records can carry other mission types, so the Normal filter is applied again
            // here.
            List<PlayerMissionData> dataList = GetDataList(isReceived, MissionType.Normal).FindAll(delegate(PlayerMissionData m) {
                return m.isNormalMission; });
            dataList.Sort((data1, data2) =>
            {
                // Sorts by status, highest first: received (2), then achieved (1), then in
                // progress (0). List.Sort is not stable, so the order among equal statuses is not
                // fixed.
                return data2.status - data1.status;
            });
            return dataList;
        }

        /// <summary>
        /// 状態の降順、種類、IDの昇順に並べたミッションデータを取得する。
        /// </summary>
        public static List<PlayerMissionData> GetDataListSortByStateTypeId(bool isReceived)
        {
            List<PlayerMissionData> dataList = GetDataList(isReceived, MissionType.Normal);
            dataList.Sort((data1, data2) =>
            {
                // Ties on status fall back to master type ascending, then id ascending; for
                // example, two achieved missions of types 2 and 1 put type 1 first, and within the
                // same type ids 5 and 3 put 3 first.
                var value = data2.status - data1.status;
                value = (value == 0) ? (data1.missionData.type - data2.missionData.type) : value;
                value = (value == 0) ? (data1.missionData.id - data2.missionData.id) : value;
                return value;
            });
            return dataList;
        }

        public static PlayerMissionData GetDataByMissionId(int missionId, int termMissionId)
        {
            // Mission 12 under term 1 is looked up with the key "12_1".
            var data = playerDataManager.GetDataByStrKey<PlayerMissionData>(MissionIdInTermIdKey, GetTermKey(termMissionId, missionId));
                
            // If nothing is stored and the master row exists, a new Init record with this term id
            // is returned unsaved; otherwise the null result is passed back unchanged.
            if (data.isNull)
            {
                if (MissionData.GetDataById(missionId) != null)
                {
                    data = new PlayerMissionData(missionId);
                    data.termMissionInfoId = termMissionId;
                }
            }
            return data;
        }

        public static void SetDataList(List<int> achievedIdList, MissionType missionType)
        {
            // Clears the previously remembered ids, so RemovePlantedData can only undo the most
            // recent call.
            PlantedMissionDataResetList.Clear();
            PlantedMissionTermInfoId = GetTermInfoId(missionType);
            achievedIdList.ForEach(delegate(int missionId)
            {
                var data = GetDataByMissionId(missionId, GetTermInfoId(missionType));
                // Skips null results and missions already achieved or received, so only ids that
                // were newly marked get remembered.
                if (!data.isNull && !data.isAchieved)
                {
                    data.status = (int)Status.Achieved;
                    PutData(data);
                    PlantedMissionDataResetList.Add(missionId);
                }
            });
        }

        public static void SetDataList(List<PlayerMissionData> dataList)
        {
            // Stores each record under its own termMissionInfoId; records are not checked for null
            // before PutData reads them.
            dataList.ForEach(delegate(PlayerMissionData aData)
            {
                PutData(aData);    
            });
        }

        public static void PutData(PlayerMissionData data)
        {
            int missionId = data.missionId;
            // Records with no master mission row are dropped without a message.
            if (data.missionData == null)
            {
                return;
            }

            // The key comes from the record's own term id, so it replaces any record for the same
            // mission and term.
            var key = (GetTermKey(data.termMissionInfoId, data.missionId));
            
            playerDataManager.GetStrKeyDataDictionary<PlayerMissionData>(MissionIdInTermIdKey)[key] = data;

        }

        static string GetTermKey(int termInfoId, int missionId)
        {
            
            // The mission id comes first: mission 7 under term 2 gives "7_2".
            return string.Format("{0}_{1}", missionId.ToString(), termInfoId.ToString());
        }

        /// <summary>
        /// Overwrites each entry that SetDataList marked achieved, so those keys no longer hold the
        /// Achieved status. The remembered list is not cleared, so calling this again rewrites the
        /// same keys.
        /// </summary>
        public static void RemovePlantedData()
        {
            var currentMasterPlayerMissionData = playerDataManager.GetStrKeyDataDictionary<PlayerMissionData>(MissionIdInTermIdKey);
            PlantedMissionDataResetList.ForEach(delegate(int missionId){
                // Resets under the term id of the type SetDataList was last called with, and
                // writes the Null object rather than removing the key.
                var key = GetTermKey(PlantedMissionTermInfoId, missionId);
                currentMasterPlayerMissionData[key] = PlayerMissionData.Null;
            });
        }

        public static List<PlayerMissionData> GetUnfinishedMissionList()
        {
            List<PlayerMissionData> unfinishedMissionDataList = GetDataList(MissionType.Normal).FindAll(delegate(PlayerMissionData aData)
                                                                                                        {   
                // Unfinished means open, still in progress, and of a normal type.
                return aData.isOpen && !aData.isAchieved && aData.isNormalMission;
            });

            return unfinishedMissionDataList;
        }

        /// <summary>
        /// 未確認かつ未達成のミッション数（期間ミッションを含む）
        /// </summary>
        public static int GetUnseenUnfinishedMissionNumber(List<PlayerNotClearTermMissionData> playerNotClearTermMissonList)
        {
            List<PlayerMissionData> unseenMissionDataList = GetUnfinishedMissionList().FindAll(delegate(PlayerMissionData aData)
            {
                // Leaves out missions the NewMissionManager has already shown and missions whose
                // master row is hidden.
                return !NewMissionManager.instance.IsMissionShown(aData.termMissionInfoId, aData.missionId) && !aData.missionData.isHidden;
            });

            int termCount = 0;
            playerNotClearTermMissonList.ForEach(delegate(PlayerNotClearTermMissionData playerNotClearTermMisson)
            {
                // Term missions come from the list that was passed in and are counted only by
                // their shown flag, with no hidden check. Each unseen entry adds one to the total.
                termCount += playerNotClearTermMisson.missions.Count(delegate(PlayerNotClearTermMissionTypeData aData)
                {
                    return !NewMissionManager.instance.IsMissionShown(aData.termMissionInfoId, aData.missionId);
                });
            });

            return unseenMissionDataList.Count + termCount;
        }

        public bool isProgress
        {
            get
            {
                // A requiredNum of 0 means there is no progress to show, and it also protects the
                // division in progress.
                return requiredNum != 0;
            }
        }

        public float progress
        {
            get
            {
                // Example: currentNum 3 and requiredNum 4 give 0.75; a requiredNum of 0 gives
                // infinity or NaN under float division, so check isProgress first.
                return (float)currentNum / (float)requiredNum;
            }
        }

        public bool isNew
        {
            get
            {
                // New means still in progress and not yet shown for this term and mission pair.
                bool result = (statusEnum == Status.Init) && (!NewMissionManager.instance.IsMissionShown(termMissionInfoId, missionId));
              
                return result;
            }
        }

        public MissionData missionData
        {
            get
            {
                return MissionData.GetDataById(missionId);
            }
        }

        public TermDailyMissionData termDailyMissionData
        {
            get
            {
                // Looked up by missionId, the same id that keys the normal master.
                return TermDailyMissionData.GetDataById(missionId);
            }
        }

        public TermMonthlyMissionData termMonthlyMissionData
        {
            get
            {
                return TermMonthlyMissionData.GetDataById(missionId);
            }
        }

        public Status statusEnum
        {
            get
            {
                return (Status)status;
            }
        }

        public bool isAchieved
        {
            get
            {
                // Received missions count as achieved too, since anything past Init returns true.
                return statusEnum != Status.Init;
            }
        }

        public bool isReceived
        {
            get
            {
                return statusEnum == Status.Recieved;
            }
        }

        /// <summary>
        /// 開放  日付と解放条件を含む
        /// </summary>
        public bool isOpen
        {
            get
            {
                // Open requires the prerequisites to be met and the master row's own IsOpen check
                // to pass.
                return isUnlocked && missionData.IsOpen();
            }
        }

        /// <summary>
        /// 解放 解放条件のみ
        /// </summary>
        public bool isUnlocked
        {
            get
            {
                bool result = true;
                // A mission with no prerequisites is unlocked; a single prerequisite still in
                // progress locks it.
                if (toUnlockPlayerMissionDataList.Count > 0)
                {
                    foreach (PlayerMissionData item in toUnlockPlayerMissionDataList)
                    {
                        if (item.isAchieved == false)
                        {
                            result = false;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// 解放するのに必要なミッション
        /// 複数ある場合はリストに入れて返す
        /// </summary>
        /// <value>The missions required to unlock.</value>
        public List<PlayerMissionData> toUnlockPlayerMissionDataList
        {
            get
            {
                var result = new List<PlayerMissionData>();
                var list = new List<int>();
                // Group number 0 means one prerequisite given by unlockMissionId; any other value
                // takes every id in that group.
                if (missionData.unlockMissionGroupNumber == 0)
                {
                    list.Add(missionData.unlockMissionId);
                }
                else
                {
                    list = MissionGroupData.GetMissonIdListByGroupNumber(missionData.unlockMissionGroupNumber);
                }
                foreach (int i in list)
                {
                    // Prerequisites are always read under term id 0 (Normal), whatever the term of
                    // this mission. Id 0 and null records are skipped, so unlockMissionId 0 means
                    // no prerequisite.
                    var data = PlayerMissionData.GetDataByMissionId(i, 0);
                    if (i != 0 && !data.isNull)
                    {
                        result.Add(data);
                    }
                }
                return result;
            }
        }
    }
}
