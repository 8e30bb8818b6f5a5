/*
 * Extends the generated quest-clear response with helpers that work out what the clear gained. The
 * constructor fills every reward collection with an empty object, so none is null on a fresh
 * instance. The three Create methods compare each amount this response carries with the amount
 * returned by a static player-data lookup for the same id. They store the differences in the
 * earned fields. That lookup is read at call time, so the results depend on whether the local
 * player data has already been updated.
 */
using System.Collections.Generic;
using Niku.Models.Data;
using System;

namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class QuestClearResponse : QuestClearResponseGenerated
    {
        public int earnedTicketAmount;
        public int earnedGachaAmount;
        /// <summary>
        /// Filled by CreateEarnedMaterialData with one entry per unit gained, so a material gained
        /// three times appears three times.
        /// </summary>
        public List<Niku.Models.Data.MaterialData> earnedMaterialDataList = new List<MaterialData> ();

        public QuestClearResponse ()
        {
            specialRewards = new SpecialRewardsData ();
            heros = new List<PlayerHeroData> ();
            materials = new List<PlayerMaterialData> ();
            tickets = new List<PlayerTicketData> ();
            gachaTickets = new List<PlayerGachaTicketData> ();
            quest = new PlayerQuestData ();
            stage = new PlayerStageData ();
        }

        public void CreateEarnedMaterialData ()
        {
            var newMaterialDataList = new List<MaterialData> ();
            materials.ForEach ((aPlayerMaterialData) => {
                PlayerMaterialData playerMaterialData = PlayerMaterialData.GetDataByMaterialId (aPlayerMaterialData.materialId);
                // Example: response amount 7 and looked-up amount 4 add three copies of
                // materialData. A zero or negative difference adds nothing because the loop body
                // never runs.
                int earnedAmount = aPlayerMaterialData.amount - playerMaterialData.amount;
                for (int i = 0; i < earnedAmount; i++) {
                    newMaterialDataList.Add (aPlayerMaterialData.materialData);
                }
            });
            earnedMaterialDataList = newMaterialDataList;
        }

        public void CreateEarnedTicketData ()
        {
            int earnTicketAmount = 0;
            tickets.ForEach ((aTicketData) => {
                int ticketAmount = PlayerTicketData.GetAmountByTicketId (aTicketData.ticketId);
                // Differences are summed over all ticket ids without clamping, so a ticket whose
                // amount went down lowers the total.
                int tempMaxTicketAmount = aTicketData.amount - ticketAmount;
                earnTicketAmount += tempMaxTicketAmount;
            });
            earnedTicketAmount = earnTicketAmount;
        }

        public void CreateEarnedGachaTicket ()
        {
            int earnGachaAmount = 0;
            gachaTickets.ForEach ((aPlayerGachaTicketData) => {
                PlayerGachaTicketData playerGachaTicketData = PlayerGachaTicketData.GetDataByGachaTicketId(aPlayerGachaTicketData.gachaTicketId);
                int tempEarnGachaAmount = aPlayerGachaTicketData.amount - playerGachaTicketData.amount;
                earnGachaAmount += tempEarnGachaAmount;
            });
            earnedGachaAmount = earnGachaAmount;
        }

        /// <summary>
        /// A hero id that appears more than once in heros is stored once.
        /// </summary>
        public HashSet<int> GetGotHeroIdSet ()
        {
            HashSet<int> heroIdSet = new HashSet<int> ();
            heros.ForEach ((data) => {
                heroIdSet.Add (data.heroId);
            });
            return heroIdSet;
        }
    }
}
