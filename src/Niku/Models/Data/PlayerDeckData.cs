/*
 * Base type for the player's deck records. Static generic helpers read and replace decks of a
 * subtype T through the id dictionary of AbstractEntity.playerDataManager. Instance members expose
 * a deck's id, name, hero ids and heroes through IDeckData. Membership checks run IsInDeck over
 * every stored deck of a type, and IsInAnyPlayerDeck combines four deck types. CheckColiseumDeck
 * may ask the server for user info before it calls back, and GetJson builds a body holding the id
 * and hero ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;
using Niku.Service;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerDeckData : PlayerDeckDataGenerated, IDeckData
    {
        public PlayerDeckData()
        {
            // Starts with an empty id list so that IsInDeck, playerHeroList and GetJson work on a
            // deck that has no heroes yet.
            this.playerHeroIds = new List<long>();
        }

        /// <summary>
        /// Returns the position of the deck with this id, in the order the dictionary's Values
        /// enumerate. When no deck matches, it returns 0, which is the same answer as for the first
        /// deck.
        /// </summary>
        protected static int GetDeckIndex<T>(int playerDeckId) where T : PlayerDeckData
        {
            int returnDeckIndex = 0;
            var playerDeckDataList = GetPlayerDeckDataList<T>();
            for (var i = 0; i < playerDeckDataList.Count; i++)
            {
                var playerDeckData = playerDeckDataList[i];
                if (playerDeckId == playerDeckData.id)
                {
                    returnDeckIndex = i;
                    break;
                }
            }
            return returnDeckIndex;
        }

        protected static List<PlayerDeckData> GetPlayerDeckDataList<T>() where T : PlayerDeckData
        {
            var playerDeckDataList = new List<PlayerDeckData>();
            // Copies the values into a new list, so callers can index into it or change it without
            // touching the stored dictionary.
            foreach (var data in AbstractEntity.playerDataManager.GetIdDataDictionary<T>().Values)
            {
                playerDeckDataList.Add(data);
            }
            return playerDeckDataList;
        }

        /// <summary>
        /// Replaces the stored deck that has the same id with a fresh T. The fresh T takes its id,
        /// hero ids and name from the argument. The new() constraint is what lets a base-class
        /// instance be stored as its concrete subtype.
        /// </summary>
        protected static void PutPlayerDeckData<T>(PlayerDeckData playerDeckData) where T : PlayerDeckData, new()
        {
            var data = new T();
            data.id = playerDeckData.id;
            data.playerHeroIds = playerDeckData.playerHeroIds;
            data.name = playerDeckData.name;
            // The indexer assigns, so an existing entry is overwritten and a missing one is added.
            AbstractEntity.playerDataManager.GetIdDataDictionary<T>()[playerDeckData.id] = data;
        }

        public string deckName
        {
            get { return this.name; }
        }

        /// <summary>
        /// PlayerDeckData の List<PlayerHeroData> に PlayerHeroData を返す
        /// </summary>
        public List<PlayerHeroData> playerHeroList
        {
            get
            {
                var result = new List<PlayerHeroData>();
                // Gives one entry per id, in slot order, by looking each id up through
                // PlayerHeroData.GetDataByLongId.
                this.playerHeroIds.ForEach(aId => result.Add(PlayerHeroData.GetDataByLongId(aId)));
                return result;
            }
        }

        public int deckId
        {
            get { return this.id; }
        }

        /// <summary>
        /// The base class always reports index 0, so isMainDeck is true unless a subclass overrides
        /// this.
        /// </summary>
        public virtual int deckIndex
        {
            get { return 0; }
        }

        public bool isMainDeck
        {
            get { return this.deckIndex == 0; }
        }

        /// <summary>
        /// Stops at the first stored deck of type T whose hero ids contain this hero's id. It
        /// returns false when no deck of that type is stored.
        /// </summary>
        protected static bool IsInAnyDeck<T>(PlayerHeroData playerHeroData) where T : PlayerDeckData
        {
            bool isInAnyDeck = false;
            foreach (T playerDeckData in AbstractEntity.playerDataManager.GetIdDataDictionary<T>().Values)
            {
                if (playerDeckData.IsInDeck(playerHeroData))
                {
                    isInAnyDeck = true;
                    break;
                }
            }
            return isInAnyDeck;
        }

        public static bool IsInAnyPlayerDeck(PlayerHeroData playerHeroData)
        {
            // All four checks run before the results are combined, so each deck type is queried
            // even when an earlier one already matched.
            var isInRegualDeck = PlayerRegularDeckData.IsInAnyDeck(playerHeroData);
            var isInTagDeck = PlayerColiseumTagDeckData.IsInAnyDeck(playerHeroData);
            var isInSingleDeck = PlayerColiseumSingleDeckData.IsInAnyDeck(playerHeroData);
            var isInHelperDeck = PlayerHelperDeckData.IsInAnyDeck(playerHeroData);
            return isInRegualDeck || isInTagDeck || isInSingleDeck || isInHelperDeck;
        }

        /// <summary>
        /// Returns at most one entry. The deck types are checked in order: regular first, then
        /// helper, then coliseum tag. The first type that holds any of the given heroes supplies a
        /// labelled key, and its value lists only the given heroes found in that type. Coliseum
        /// single decks are not checked. An empty input, or heroes found in none of the three
        /// types, gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, List<PlayerHeroData>> GetDeckNameInPlayerHeroDataList(List<PlayerHeroData> playerHeroDataList)
        {
            var returnDictionary = new Dictionary<string, List<PlayerHeroData>>();
            var sameHeroDataList = new List<PlayerHeroData>();

            playerHeroDataList
                .GroupBy(p => p.heroData)
                .Where(g => g.Count() == 1)
                .Select(g => g.FirstOrDefault()).ToList();

            if (playerHeroDataList.Any(p => PlayerRegularDeckData.IsInAnyDeck(p)))
            {
                sameHeroDataList = playerHeroDataList.Where(p => PlayerRegularDeckData.IsInAnyDeck(p)).ToList();
                returnDictionary.Add("デッキ編成", sameHeroDataList);
            }
            else if (playerHeroDataList.Any(p => PlayerHelperDeckData.IsInAnyDeck(p)))
            {
                sameHeroDataList = playerHeroDataList.Where(p => PlayerHelperDeckData.IsInAnyDeck(p)).ToList();
                returnDictionary.Add("フレンド使用超人", sameHeroDataList);
            }
            else if (playerHeroDataList.Any(p => PlayerColiseumTagDeckData.IsInAnyDeck(p)))
            {
                sameHeroDataList = playerHeroDataList.Where(p => PlayerColiseumTagDeckData.IsInAnyDeck(p)).ToList();
                returnDictionary.Add("タッグ編成", sameHeroDataList);
            }

            return returnDictionary;
        }

        public bool IsInDeck(PlayerHeroData playerHeroData)
        {
            // Matches only by player hero id, so two copies of the same hero are told apart.
            bool isInDeck = this.playerHeroIds.Exists(aId => aId == playerHeroData.id);
            return isInDeck;
        }

        /// <summary>
        /// サーバよりコロシアムデッキのユーザーデータを再取得
        /// </summary>
        public static void CheckColiseumDeck(Action onFinishCheck)
        {
            // A first slot of 0 in either the current coliseum tag deck or the current coliseum
            // single deck starts the refetch. Both current decks must hold at least one id for
            // this indexing.
            var isExistNullDeck = PlayerColiseumTagDeckData.GetCurrentDeckData().playerHeroIds[0] == 0 ||
                               PlayerColiseumSingleDeckData.GetCurrentDeckData().playerHeroIds[0] == 0;

            if (isExistNullDeck)
            {
                // The response is ignored. The callback runs only after Userinfo answers, so the
                // caller sees the refetched data.
                SystemService.New().Userinfo(response => onFinishCheck.Call());
            }
            else
            {
                onFinishCheck.Call();
            }
        }

        public string GetJson()
        {
            // Only id and player_hero_ids are sent; the deck name is left out of the body.
            var classJson = new Dictionary<string, object>();
            classJson["id"] = this.id;
            classJson["player_hero_ids"] = this.playerHeroIds;
            return Json.Serialize(classJson);
        }
    }
}
