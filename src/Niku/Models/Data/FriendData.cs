/*
 * Builds a friend entry that stands for the local player as a helper, taking code, rank and leader
 * hero from the player data manager. Two PlayerPrefsX-backed times record when that helper was
 * last used: one for the normal case and one for the case with no rarity cap. The dummy entry
 * reports the matching time as its last play date.
 */
using System;
using Beltelio;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public class FriendData : FriendDataGenerated
    {
        /// <summary>
        /// ベガルタ
        /// </summary>
        public static DateTime lastUsingMyHelperTime
        {
            get
            {
                // Reads from PlayerPrefsX on each access. Nothing is cached.
                return PlayerPrefsX.GetDateTime("niku_using_my_helper_time");
            }
            set
            {
                PlayerPrefsX.SetDateTime("niku_using_my_helper_time", value);
            }
        }

        /// <summary>
        /// レア制限なし
        /// </summary>
        public static DateTime lastUsingNoLimitMyHelperTime
        {
            get
            {
                return PlayerPrefsX.GetDateTime("niku_using_no_limit_my_helper_time");
            }
            set
            {
                PlayerPrefsX.SetDateTime("niku_using_no_limit_my_helper_time", value);
            }
        }

        /// <summary>
        /// isNoLimitMaxRarity chooses both the leader hero (GetMaxSixStar or GetMaxFiveStar) and
        /// which stored time becomes lastPlayDate.
        /// </summary>
        public static FriendData CreateDummyMeAsFriendData(bool isNoLimitMaxRarity = false)
        {
            return new FriendData
            {
                playerCode = playerDataManager.playerData.playerCode,
                rank = playerDataManager.playerData.rank,
                leaderPlayerHero = isNoLimitMaxRarity ? playerDataManager.GetMaxSixStar() : playerDataManager.GetMaxFiveStar(),
                isFriend = true,
                lastPlayDate = isNoLimitMaxRarity ? lastUsingNoLimitMyHelperTime : lastUsingMyHelperTime
            };
        }
    }
}
