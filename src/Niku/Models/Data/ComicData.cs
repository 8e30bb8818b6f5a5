/*
 * Adds stage lookups to a comic's generated master record and reads episode and quest information
 * from those stages. The comic's stage rows are found by matching `comicId`, then paired with
 * player stage progress to keep only the opened ones. `GetQuestSubEventDataList` reduces the
 * sub-events of those opened stages to the types they all share. The episode type is read from the
 * first stage row. Static members store and fetch comic rows through the shared
 * `masterDataManager`.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class ComicData : ComicDataGenerated
    {
        #region 変数,定数

        /// <summary>
        /// Cache of this comic's stage rows, filled on first use by `stageDataList`.
        /// </summary>
        private List<StageData> _stageDataList;

        #endregion

        #region プロパティ

        /// <summary>
        /// Stage rows that belong to this comic, in the order they appear in the full stage list.
        /// </summary>
        private List<StageData> stageDataList
        {
            get
            {
                // Id 0 never has stages: a new empty list is built and returned on every access
                // and is never cached.
                if (id == 0)
                {
                    _stageDataList = new List<StageData>();
                }
                else if (_stageDataList == null || _stageDataList.Count == 0)
                {
                    // The lookup runs again whenever the cache is empty, so a comic with no
                    // matching stages filters the full stage list on every access.
                    _stageDataList = StageData.GetDataList().FindAll(aData => { return aData.comicId == id; });
                }
                return _stageDataList;
            }
        }

        /// <summary>
        /// Builds a new list on every access, so each read repeats the per-stage progress lookups.
        /// </summary>
        public List<PlayerStageData> playerStageDataList
        {
            get
            {
                List<PlayerStageData> tPlayerStageDataList = new List<PlayerStageData>();
                foreach (StageData tStageData in stageDataList)
                {
                    PlayerStageData tPlayerStageData = PlayerStageData.GetDataByStageId(tStageData.id);
                    if (tPlayerStageData.isOpen)
                    {
                        tPlayerStageDataList.Add(tPlayerStageData);
                    }
                }
                // Reversal puts the opened stage that comes last in `stageDataList` at index 0.
                // `GetQuestSubEventDataList` relies on this when it takes its starting list.
                tPlayerStageDataList.Reverse();
                return tPlayerStageDataList;
            }
        }

        /// <summary>
        /// プレイヤーが現在開放済のステージに紐づくQuestSubEventDataList
        /// </summary>
        public List<QuestSubEventData> GetQuestSubEventDataList()
        {
            // Returns an empty list when no stage is open.
            List<QuestSubEventData> tQuestSubEventDataList = new List<QuestSubEventData>();
            // The starting set is the sub-event list of the stage at index 0 of the reversed list.
            if (playerStageDataList.Count > 0)
            {
                tQuestSubEventDataList = playerStageDataList[0].stageData.questSubEventDataList;
            }
            // Each pass keeps only the types that are in both the previous result and this stage,
            // one entry per type. For example, with stage lists of types {1,2} and then {2,3}, the
            // result is the second stage's type-2 entry. Each read of `playerStageDataList` here
            // rebuilds that list.
            for (int i = 0; i < playerStageDataList.Count; i++)
            {
                List<QuestSubEventData> tStageQuestSubEventDataList = new List<QuestSubEventData>();
                foreach (QuestSubEventData tQuestSubEventData in playerStageDataList[i].stageData.questSubEventDataList)
                {
                    QuestSubEventData tCurrentQuestSubEventData = tQuestSubEventData;
                    // The first check keeps only types already in the running result. The second
                    // check drops a repeated type within the same stage.
                    if (tQuestSubEventDataList.Exists(aData => { return aData.type == tCurrentQuestSubEventData.type; }) && !tStageQuestSubEventDataList.Exists(aData => { return aData.type == tCurrentQuestSubEventData.type; }))
                    {
                        tStageQuestSubEventDataList.Add(tCurrentQuestSubEventData);
                    }
                }
                // The result is replaced on every pass, so the final entries are objects from the
                // last stage visited.
                tQuestSubEventDataList = tStageQuestSubEventDataList;
            }
            return tQuestSubEventDataList;
        }

        /// <summary>
        /// キン肉マンの第一エピソードか
        /// </summary>
        public bool isKinnikumanFirst
        {
            get
            {
                // Only the first stage row is checked. An empty stage list counts as neither
                // episode.
                if (stageDataList.Count > 0)
                {
                    return stageDataList[0].episodeType == EpisodeData.Type.KinnikuMan;
                }
                return false;
            }
        }

        /// <summary>
        /// キン肉マンの第二エピソードか
        /// </summary>
        public bool isKinnikumanSecond
        {
            get
            {
                if (stageDataList.Count > 0)
                {
                    return stageDataList[0].episodeType == EpisodeData.Type.KinnikuMan2nd;
                }
                return false;
            }
        }

        /// <summary>
        /// キン肉マンのエピソードタイプ
        /// </summary>
        public EpisodeData.Type episodeType
        {
            get
            {
                // Gives `None` when there are no stages or the first stage's episode is any other
                // type.
                return isKinnikumanFirst ? EpisodeData.Type.KinnikuMan : isKinnikumanSecond ? EpisodeData.Type.KinnikuMan2nd : EpisodeData.Type.None;
            }
        }

        #endregion

        #region メソッド

        //データセッター
        public static void SetDataList(List<ComicData> dataList)
        {
            masterDataManager.SetDataListById<ComicData>(dataList);
        }

        //データ取得
        public static new ComicData GetDataById(int id)
        {
            return masterDataManager.GetDataById<ComicData>(id);
        }

        public static new List<ComicData> GetDataList()
        {
            // Returns the list held in the master data container directly rather than a filtered
            // copy.
            return masterDataManager.masterData.comic;
        }

        #endregion
    }
}
