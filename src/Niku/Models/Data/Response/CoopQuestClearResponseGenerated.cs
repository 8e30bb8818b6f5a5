using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
    /// <summary>
    /// Co-op clear reply. It reuses the single-player clear reply shape and adds Merge.
    /// </summary>
    [Serializable]
    public class CoopQuestClearResponseGenerated : QuestClearResponse, CoopQuestClearResponseEntity
    {
        private const Int32 IntShieldValue = 7327445;
        private const Int64 LongShieldValue = 52964169515137147;



        /// <summary>
        /// Overwrites the listed members with those of data. Members not listed keep their current
        /// values. A null data throws at the first access.
        /// </summary>
        public virtual void Merge(QuestClearResponse data)
        {
            player = data.player;
            specialRewards = data.specialRewards;
            heros = data.heros;
            materials = data.materials;
            tickets = data.tickets;
            battleSerifs = data.battleSerifs;
            gachaTickets = data.gachaTickets;
            earnedMoney = data.earnedMoney;
            earnedExp = data.earnedExp;
            earnedFriendPoint = data.earnedFriendPoint;
            playerDeckHeros = data.playerDeckHeros;
            quest = data.quest;
            stage = data.stage;
            trials = data.trials;
            playerFriendIds = data.playerFriendIds;
            firstMeetingPlayerIds = data.firstMeetingPlayerIds;
            storeReviewTermId = data.storeReviewTermId;
            returnMatch = data.returnMatch;
        }

        /// <summary>
        /// Shared empty instance used in place of null.
        /// </summary>
        public static CoopQuestClearResponse Null {
            get {
                return AbstractEntity.GetNullObject<CoopQuestClearResponse>();
            }
        }
        
        /// <summary>
        /// Reference check only, so a merged copy never counts as null.
        /// </summary>
        public bool isNull {
            get {
                return System.Object.ReferenceEquals(this, Null);
            }
        }

        /// <summary>
        /// Never called. It exists for ahead-of-time generic instantiation.
        /// </summary>
        private void aotCompilerHint ()
        {
            new SortedDictionary<Int32, CoopQuestClearResponse>().Clear();
            new SortedDictionary<String, CoopQuestClearResponse>().Clear();
        }
    }
}
