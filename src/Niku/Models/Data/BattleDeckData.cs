/*
 * Deck data handed to battle. It is either an empty placeholder of four Null heroes, or a player's
 * deck with the helper's leader hero appended. When the helper belongs to the local player, it
 * also records which deck hero is that same leader.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [Serializable]
    public class BattleDeckData : BattleDeckDataGenerated, IDeckData
    {
        private const int HeroNum = 4;

        /// <summary>
        /// Fills four PlayerHeroData.Null slots so that indices 0 to 3 exist before any hero is
        /// assigned.
        /// </summary>
        public BattleDeckData()
        {
            heros = new List<PlayerHeroData>();
            for (int i = 0; i < HeroNum; ++i)
            {
                heros.Add(PlayerHeroData.Null);
            }
        }

        public BattleDeckData(PlayerDeckData playerDeckData, PlayerHelperData playerHelperData)
        {
            this.playerHelperData = playerHelperData;
            this.sameHeroIndex = -1;

            // The deck search runs only when the helper's player code equals the local player's.
            // If several deck heroes match, the last index wins, and -1 means none matched.
            this.isMeAsHelper = playerHelperData.playerCode == AbstractEntity.playerDataManager.playerData.playerCode;
            if (isMeAsHelper)
            {
                for (int i = 0; i < playerDeckData.playerHeroList.Count; ++i)
                {
                    if (playerDeckData.playerHeroList[i].id == playerHelperData.leaderPlayerHero.id)
                    {
                        this.sameHeroIndex = i;
                    }
                }
            }
            this.isMeAsHelperAndHasSameHero = isMeAsHelper && this.sameHeroIndex > -1;

            deckId = playerDeckData.id;
            deckIndex = playerDeckData.deckIndex;
            deckName = playerDeckData.deckName;

            heros = new List<PlayerHeroData>();
            heros.AddRange(playerDeckData.playerHeroList);
            // The helper's leader goes last, so a deck of four heroes puts the helper at index 4.
            heros.Add(playerHelperData.leaderPlayerHero);
        }

        public PlayerHelperData playerHelperData { get; private set; }
        /// <summary>
        /// Returns the same list instance as heros, not a copy.
        /// </summary>
        public List<PlayerHeroData> playerHeroList { get { return heros; } }
        public string deckName { get; private set; }
        public int deckId { get; private set; }
        public int deckIndex { get; private set; }
        public bool isMeAsHelper { get; private set; }
        public int sameHeroIndex { get; private set; }
        public bool isMeAsHelperAndHasSameHero { get; private set; }
    }
}
