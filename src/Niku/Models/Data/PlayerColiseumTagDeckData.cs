/*
 * Works like the solo coliseum deck type but for tag coliseum decks: each put, lookup and index
 * call passes this type to the generic PlayerDeckData helpers, which keeps tag decks in a set of
 * their own. The current deck comes from playerData.currentColiseumDeckID, not from the solo id.
 */
using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerColiseumTagDeckData : PlayerColiseumTagDeckDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerColiseumTagDeckData"/> class.
        /// </summary>
        public PlayerColiseumTagDeckData()
        {
        }
        
        /// <summary>
        /// Turns any PlayerDeckData into a tag coliseum deck by taking its id and playerHeroIds.
        /// </summary>
        public PlayerColiseumTagDeckData(PlayerDeckData deckData) : this()
        {
            this.id = deckData.id;
            this.playerHeroIds = deckData.playerHeroIds;
        }

        public static int currentDeckIndex
        {
            get
            {
                // Uses currentColiseumDeckID to find where the current tag deck sits among the tag
                // decks.
                return GetDeckIndex(AbstractEntity.playerDataManager.playerData.currentColiseumDeckID);
            }
        }

        public static int GetDeckIndex(int playerDeckId)
        {
            return PlayerDeckData.GetDeckIndex<PlayerColiseumTagDeckData>(playerDeckId);
        }

        public static List<PlayerDeckData> GetPlayerDeckDataList()
        {
            return PlayerDeckData.GetPlayerDeckDataList<PlayerColiseumTagDeckData>();
        }

        public static PlayerDeckData GetCurrentDeckData()
        {
            return GetPlayerDeckDataById(playerDataManager.playerData.currentColiseumDeckID);
        }
        
        public static PlayerDeckData GetPlayerDeckDataById(int playerDeckId)
        {
            return playerDataManager.GetDataById<PlayerColiseumTagDeckData>(playerDeckId);
        }
        
        /// <summary>
        /// Stores each deck in turn, in list order, through PutPlayerDeckData under this type.
        /// </summary>
        public static void PutDeckDataList(List<PlayerDeckData> dataList)
        {
            dataList.ForEach(aData =>{
                PutPlayerDeckData(aData);
            });
        }
        
        public static void PutPlayerDeckData(PlayerDeckData playerDeckData)
        {
            PlayerDeckData.PutPlayerDeckData<PlayerColiseumTagDeckData>(playerDeckData);
        }

        public static bool IsInAnyDeck(PlayerHeroData playerHeroData)
        {
            return PlayerDeckData.IsInAnyDeck<PlayerColiseumTagDeckData>(playerHeroData);
        }
        
        public static bool IsInCurrentDeck(PlayerHeroData playerHeroData)
        {
            return GetCurrentDeckData().IsInDeck(playerHeroData);
        }

        /// <summary>
        /// Position of this deck among the tag coliseum decks, found from its own id.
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
