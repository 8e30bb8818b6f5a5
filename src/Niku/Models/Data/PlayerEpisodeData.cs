/*
 * Builds player-side views of episodes from the master EpisodeData and the player's quest records.
 * An episode counts as open if it is an event episode or has at least one open quest. When no
 * episode of a type is open, GetDataListByType returns a single placeholder with episode id 0. The
 * open quests are cached on first access. GetPlayerQuestDataList filters that cache by ticket
 * options, can add the wars tower quest, and sorts the result with CompareData.
 */
using System;
using System.Collections.Generic;
using Niku.Models;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerEpisodeData : PlayerEpisodeDataGenerated
    {
        /// <summary>
        /// Filled lazily by playerQuestDataList and never refreshed, so later changes to which
        /// quests are open are not reflected for this instance.
        /// </summary>
        List<PlayerQuestData> _playerQuestDataList;

        public PlayerEpisodeData()
        {
            this.episodeId = 0;
        }

        public PlayerEpisodeData(EpisodeData episodeData)
        {
            this.episodeId = episodeData.id;
        }

        public static List<PlayerEpisodeData> GetDataListByType(EpisodeData.Type type)
        {
            var playerEpisodeDataList = new List<PlayerEpisodeData>();
            var episodeDataList = EpisodeData.GetDataListByType(type);
            for (int i = 0; i < episodeDataList.Count; i++)
            {
                var playerEpisodeData = new PlayerEpisodeData(episodeDataList[i]);
                if (playerEpisodeData.isOpen) playerEpisodeDataList.Add(playerEpisodeData);
            }
			// The placeholder keeps the list non-empty, which is what lets GetEventEpisodeData
			// index [0] without a count check.
			if (playerEpisodeDataList.Count == 0)
				playerEpisodeDataList.Add(new PlayerEpisodeData());
            return playerEpisodeDataList;
        }

        public static PlayerEpisodeData GetEventEpisodeData()
        {
            return GetDataListByType(EpisodeData.Type.Event)[0];
        }

        public EpisodeData episodeData
        {
            get
            {
                return EpisodeData.GetDataById(this.episodeId);
            }
        }

        public List<PlayerQuestData> playerQuestDataList
        {
            get
            {
                // The first access fixes the list for the life of this instance.
                if (_playerQuestDataList == null) _playerQuestDataList = GetPlayerQuestDataListInner();
                return _playerQuestDataList;
            }
        }

        List<PlayerQuestData> GetPlayerQuestDataListInner()
        {
            var list = new List<PlayerQuestData>();
            foreach (var questData in this.episodeData.questDataList)
            {
                var playerQuestData = PlayerQuestData.GetDataByQuestId(questData.id);
                // Only quests for which IsOpen(true) holds are kept.
                if (playerQuestData.IsOpen(true))
                    list.Add(playerQuestData);
            }
            return list;
        }

        /// <summary>
        /// 戦渦の塔データを取得する
        /// </summary>
        PlayerQuestData GetWarsTowerData()
        {
            var warsTowerData = QuestData.GetWarsTowerData();
            if (warsTowerData != null) return new PlayerQuestData(warsTowerData.id);
            return null;
        }

        bool isOpen
        {
            get
            {
                // An event episode is open even when none of its quests are open.
                return this.episodeData.isEventEpisode || this.playerQuestDataList.Count > 0;
            }
        }

        /// <summary>
        /// 条件に合うクエストの一覧を表示順に並べて返す
        /// </summary>
        public List<PlayerQuestData> GetPlayerQuestDataList(bool isMultiGuest=false, bool isShowTicketOnly=false, bool isShowWarsTower = false)
        {
            // FindAll returns a new list, so the later Add and Sort never change the cached
            // playerQuestDataList.
            var list = this.playerQuestDataList.FindAll(aData => aData.questType != QuestData.Type.None);
            if (isShowTicketOnly) {
                list = list.FindAll(aData => aData.isTicketQuest && aData.hasTicket);
            } else {
                // Ticket quests are hidden in normal listings unless isMultiGuest is set. The
                // ticket-only listing keeps just the ticket quests the player holds a ticket for.
                list = list.FindAll(aData => !aData.isTicketQuest || isMultiGuest);
            }
            // The wars tower is never added to a ticket-only listing. When added, it is a new
            // PlayerQuestData rather than an entry from the cache.
            if (isShowWarsTower && !isShowTicketOnly)
            {
                var playerWarsTowerData = GetWarsTowerData();
                if (playerWarsTowerData != null)
                {
                    list.Add(playerWarsTowerData);
                }
            }

            list.Sort(CompareData);

            return list;
        }

        /// <summary>
        /// クエストの表示順を設定する
        /// </summary>
        static int CompareData(PlayerQuestData dataA, PlayerQuestData dataB)
        {
            // Wars tower entries sort first. For example, when B is the tower and A is not, the
            // result is 1 - 0 = 1, so B comes before A. When both are towers, the result is 0.
            if (isWarsTower(dataB) || isWarsTower(dataA))
            {
                return (isWarsTower(dataB) ? 1 : 0) - (isWarsTower(dataA) ? 1 : 0);
            }

            // Otherwise the higher priority comes first: priority 5 against 3 gives 3 - 5 = -2, so
            // A leads. Equal priorities fall back to the higher questId first.
            var lvResult = dataB.priority - dataA.priority;
            lvResult = lvResult == 0 ? dataB.questId - dataA.questId : lvResult;
            return lvResult;
        }

        static bool isWarsTower(PlayerQuestData data)
        {
            // A quest counts as the wars tower only when its category is 10.
            return data.questData.category == 10;
        }
    }
}
