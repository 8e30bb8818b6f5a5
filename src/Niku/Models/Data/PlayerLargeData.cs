/*
 * Serializable bundle of the player's bulk collections (decks, heroes, materials, quests, stages,
 * tickets, missions and more), built on a generated base.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerLargeData : PlayerLargeDataGenerated
    {
        /// <summary>
        /// Gives every collection and sub-object an empty or default value, so a fresh instance
        /// never exposes a null list before deserialization fills it.
        /// </summary>
        public PlayerLargeData()
        {
            decks = new List<PlayerDeckData>();
            coliseumDecks = new List<PlayerDeckData>();
            medals = new List<PlayerMedalData>();
            heros = new List<PlayerHeroData>();
            materials = new List<PlayerMaterialData>();
            collections = new List<PlayerHeroCollectionData>();
            quests = new List<PlayerQuestData>();
            stages = new List<PlayerStageData>();
            quests = new List<PlayerQuestData>();
            trials = new List<PlayerTrialData>();
            tickets = new List<PlayerTicketData>();
            helperDeck = new PlayerHelperDeckData();
            battleSerifs = new List<PlayerBattleSerifData>();
            gachaTickets = new List<PlayerGachaTicketData>();
            panelMissions = new List<PlayerPanelMissionData>();
            loginCampaigns = new List<PlayerLoginCampaignData>();
            returnMatchPoint = new PlayerReturnMatchPointData();
            sNSTransferTypes = new List<int>();
            // new DateTime() equals DateTime.MinValue, so the last login bonus time starts unset.
            lastLoginBonusAt = new DateTime();

        }
    }
}
