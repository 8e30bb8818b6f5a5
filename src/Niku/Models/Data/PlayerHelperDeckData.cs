/*
 * Keeps the player's single helper deck under the fixed id 1 in the player data manager. It
 * answers membership and slot queries on that deck. The first hero id is the one treated as the
 * six-star slot and the last as the five-star slot. Both getters give 0 when no deck or id list is
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerHelperDeckData : PlayerHelperDeckDataGenerated
    {
        /// <summary>
        /// Every helper deck is stored and read under this one id, so only one helper deck exists
        /// at a time.
        /// </summary>
        static int helperDicId = 1;

        public PlayerHelperDeckData()
        {
        }

        public static void PutPlayerHelperDeckData(PlayerHelperDeckData playerHelperDeckData)
        {
            var data = new PlayerHelperDeckData();
            // The id of the incoming deck is ignored; the stored copy always takes the fixed
            // helper id.
            data.id = helperDicId;
            data.playerHeroIds = playerHelperDeckData.playerHeroIds;
            AbstractEntity.playerDataManager.GetIdDataDictionary<PlayerHelperDeckData>()[helperDicId] = data;
        }

        public static PlayerHelperDeckData GetPlayerHelperDeckData()
        {
            return AbstractEntity.playerDataManager.GetDataById<PlayerHelperDeckData>(helperDicId);
        }

        /// <summary>
        /// 指定のIDのプレイヤー超人が先発枠に含まれているかどうがを返す
        /// </summary>
        public static bool IsSixStarId(long id)
        {
            // When no helper deck is stored, GetSixStarId returns 0, so an id of 0 then counts as
            // a match.
            return (id == GetSixStarId());
        }

        public static bool IsInAnyDeck(PlayerHeroData playerHeroData)
        {
            var deckData = PlayerHelperDeckData.GetPlayerHelperDeckData();
            // Returns false if no helper deck has been stored yet; the star id getters below return 0 in
            // that case.
            if (deckData == null || deckData.playerHeroIds == null) {
                return false;
            }
            return deckData.playerHeroIds.Contains(playerHeroData.id);
        }

        /// <summary>
        /// 先発枠に含まれているプレイヤー超人のIDを返す
        /// </summary>
        public static long GetSixStarId()
        {
            var deckData = PlayerHelperDeckData.GetPlayerHelperDeckData();
            if (deckData == null || deckData.playerHeroIds == null) {
            	return 0;
            }

            // FirstOrDefault gives 0 for an empty id list, which matches the no-deck result.
            return (long)deckData.playerHeroIds.FirstOrDefault();
        }

        /// <summary>
        /// 最後の枠に含まれているプレイヤー超人のIDを返す
        /// </summary>
        public static long GetFiveStarId()
        {
            var deckData = PlayerHelperDeckData.GetPlayerHelperDeckData();
            if (deckData == null || deckData.playerHeroIds == null) {
            	return 0;
            }
            // With a single id, this returns the same id as GetSixStarId.
            return (long)deckData.playerHeroIds.LastOrDefault();
        }

        /// <summary>
        /// APIのbody用のJSONを作成
        /// </summary>
        public string GetJson()
        {
            var classJson = new Dictionary<string, object>();
            classJson["id"] = this.id;
            classJson["player_hero_ids"] = this.playerHeroIds;
            return Json.Serialize(classJson);
        }
    }
}
