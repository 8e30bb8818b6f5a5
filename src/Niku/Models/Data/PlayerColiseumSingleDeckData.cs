/*
 * Stores the player's solo coliseum decks by passing this type to the generic PlayerDeckData
 * helpers for every put, lookup and index call, which keeps these decks apart from other deck
 * kinds. The current deck is the one whose id matches playerData.currentSoloColiseumDeckID.
 */
using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerColiseumSingleDeckData : PlayerColiseumSingleDeckDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerColiseumSingleDeckData"/> class.
        /// </summary>
        public PlayerColiseumSingleDeckData()
        {
        }
        
        /// <summary>
        /// Builds a solo coliseum deck from any PlayerDeckData by taking its id and playerHeroIds.
        /// </summary>
        public PlayerColiseumSingleDeckData(PlayerDeckData deckData) : this()
        {
            this.id = deckData.id;
            this.playerHeroIds = deckData.playerHeroIds;
        }

        public static int currentDeckIndex
        {
            get
            {
                // Position of the current solo deck among the stored solo decks, found from
                // currentSoloColiseumDeckID.
                return GetDeckIndex(AbstractEntity.playerDataManager.playerData.currentSoloColiseumDeckID);
            }
        }

        public static int GetDeckIndex(int playerDeckId)
        {
            return PlayerDeckData.GetDeckIndex<PlayerColiseumSingleDeckData>(playerDeckId);
        }

        public static List<PlayerDeckData> GetPlayerDeckDataList()
        {
            return PlayerDeckData.GetPlayerDeckDataList<PlayerColiseumSingleDeckData>();
        }

        public static PlayerDeckData GetCurrentDeckData()
        {
            return GetPlayerDeckDataById(playerDataManager.playerData.currentSoloColiseumDeckID);
        }
        
        public static PlayerDeckData GetPlayerDeckDataById(int playerDeckId)
        {
            return playerDataManager.GetDataById<PlayerColiseumSingleDeckData>(playerDeckId);
        }
        
        public static void PutDeckDataList(List<PlayerDeckData> dataList)
        {
            dataList.ForEach(aData =>{
                PutPlayerDeckData(aData);
            });
        }
        
        public static void PutPlayerDeckData(PlayerDeckData playerDeckData)
        {
            PlayerDeckData.PutPlayerDeckData<PlayerColiseumSingleDeckData>(playerDeckData);
        }

        public static bool IsInAnyDeck(PlayerHeroData playerHeroData)
        {
            return PlayerDeckData.IsInAnyDeck<PlayerColiseumSingleDeckData>(playerHeroData);
        }
        
        /// <summary>
        /// Finds the current deck by id first and then runs that deck's IsInDeck check.
        /// </summary>
        public static bool IsInCurrentDeck(PlayerHeroData playerHeroData)
        {
            return GetCurrentDeckData().IsInDeck(playerHeroData);
        }

        /// <summary>
        /// Overrides the base index, so each deck reports its position among solo coliseum decks
        /// from its own id.
        /// </summary>
        public override int deckIndex
        {
            get
            {
                return GetDeckIndex(this.id);
            }
        }
    }
}
