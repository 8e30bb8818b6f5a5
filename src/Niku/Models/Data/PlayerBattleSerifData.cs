/*
 * Keeps the battle serif lines a player owns in the player data store under the BattleSerifId key,
 * and keeps the player's choices in PlayerPrefsX: a main id, a list of slot ids and a list of ids
 * already used. SettingBattleSerifIds fills empty slots from the owned data when read and saves
 * the result, so owned lines should be stored through PutDataList before it is read.
 * TempBattleSerifId holds the line picked for the current battle, set from the main id or from a
 * slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models;
using Beltelio;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerBattleSerifData : PlayerBattleSerifDataGenerated
    {
        /// <summary>
        /// Static and not saved; ResetBattleSerifIndex and SetTempBattleSerifIndex set it.
        /// </summary>
        public static int TempBattleSerifId = 0;

        private const string KeyName = "BattleSerifId";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerBattleSerifData"/> class.
        /// </summary>
        public PlayerBattleSerifData()
        {
        }

        /// <summary>
        /// Null entries are skipped, and an entry whose id is already stored replaces the earlier
        /// one.
        /// </summary>
        private static void PutData(PlayerBattleSerifData data)
        {
            if (data != null)
            {
                int id_data = data.battleSerifId;
                playerDataManager.GetIntKeyDataDictionary<PlayerBattleSerifData>(KeyName)[id_data] = data;
            }
        }

        /// <summary>
        /// Reloads the used list from PlayerPrefsX on each read; a line stays new until
        /// AddBattleSerifUsedFlag records its id.
        /// </summary>
        public bool isNew{ get{
                return !BattleSerifUsedFlags.Contains(this.battleSerifId);
            }
        }

        public BattleSerifData battleSerifData
        {
            get
            {
                return BattleSerifData.GetDataById(this.battleSerifId);
            }
        }

        public static int MainBattleSerifId
        {
            get
            {
                // When no main id is saved, falls back to the value under niku_battle_serif_id,
                // and then to 1.
                return PlayerPrefsX.GetInt("niku_main_battle_serif_id", PlayerPrefsX.GetInt("niku_battle_serif_id", 1));
            }
            set
            {
                PlayerPrefsX.SetIntAndSave("niku_main_battle_serif_id", value);
            }
        }

        public static List<int> SettingBattleSerifIds
        {
            get{
                
                // If ids list is Zeroed in game then order under new id between main id to old id.
                
                var dataList = PlayerPrefsX.GetIntList("niku_battle_serif_ids", new List<int>() { PlayerBattleSerifData.MainBattleSerifId , 0, 0, 0 });
                // Any 0 slot starts a refill from the owned lines, sorted by id in descending
                // order; the loop starts at 1, so slot 0 is never filled here.
                var reVal = dataList.Contains(0);
                if (reVal)
                {
                    var allData = PlayerBattleSerifData.GetDataList();
                    allData.Sort((x,y) => x.battleSerifId.CompareTo(y.battleSerifId) * -1);
                    
                    for (int i = 1; i < dataList.Count; i++) {
                        if (dataList [i] == 0 && dataList.Count - 1 - i < allData.Count) {
                            // Slot i takes the owned line at index Count-1-i; with 4 slots slot 1
                            // gets index 2, slot 2 index 1, slot 3 index 0, the highest id. A slot
                            // whose index has no owned line stays 0.
                            dataList [i] = allData[dataList.Count - 1 - i].battleSerifId;
                        }
                    }
                    
                    // Saves the filled list, so a later read refills again only while some slot is
                    // still 0.
                    SettingBattleSerifIds = dataList;
                }
                
                return dataList;
                
            }
            
            set {
                PlayerPrefsX.SetIntListAndSave("niku_battle_serif_ids", value);
            }
        }

        public static List<int> BattleSerifUsedFlags
        {
            get{
                return PlayerPrefsX.GetIntList("niku_battle_serif_used_flags"); 
            }
            set {
                PlayerPrefsX.SetIntList("niku_battle_serif_used_flags", value);
            }
        }

        /// <summary>
        /// Returns one entry per slot, in slot order, each looked up by its stored id; a slot left
        /// at 0 gets whatever the lookup returns for id 0.
        /// </summary>
        public static List<PlayerBattleSerifData> GetSettingPlayerBattleSerifDataList()
        {
            var aList = new List<PlayerBattleSerifData>();
            
            var ids = SettingBattleSerifIds;
            for (int i = 0; i < ids.Count; i++)
                aList.Add(PlayerBattleSerifData.GetDataByBattleSerifId(ids[i]));

            return aList;
        }

        /// <summary>
        /// Reads the list, appends only when the id is absent and writes the list back, so this
        /// method adds no duplicates.
        /// </summary>
        public static void AddBattleSerifUsedFlag(int battleSerifId)
        {
            var aList = BattleSerifUsedFlags;
            if (!aList.Contains(battleSerifId))
                aList.Add(battleSerifId);
            BattleSerifUsedFlags = aList;
        }
        
        
        public static void ResetBattleSerifIndex()
        {
            
            PlayerBattleSerifData.TempBattleSerifId = PlayerBattleSerifData.MainBattleSerifId;
        }

        public static void SetTempBattleSerifIndex(int index)
        {
            Debug.Log("SetBattleSerifIndex index=" + index);
            // index counts slots in SettingBattleSerifIds and must be below that list's count;
            // reading the list here can also start the refill above.
            PlayerBattleSerifData.TempBattleSerifId = PlayerBattleSerifData.SettingBattleSerifIds[index];
        }

        /// <summary>
        /// Replaces the whole used list with id 1 alone, sets MultiplayerSession.battleSerifId to 1
        /// and returns that id.
        /// </summary>
        public static int ResetBattleSerifUsedFlag()
        {
            var battleSerifId = 1;
            var aList = new List<int>();
            aList.Add(battleSerifId);
            MultiplayerSession.battleSerifId = battleSerifId;
            BattleSerifUsedFlags = aList;
            
            return battleSerifId;
        }

        /// <summary>
        /// Puts the data list.
        /// </summary>
        /// <param name = 'dataList'>dataList.</param>
        public static void PutDataList(List<PlayerBattleSerifData> dataList)
        {
            dataList.ForEach(aData =>{
                PutData(aData);
            });
        }

        /// <summary>
        /// Gets the data by battle serif id.
        /// </summary>
        /// <returns>The data by battle serif id.</returns>
        /// <param name="playerBattleSerifId">Player battle serif id.</param>
        public static PlayerBattleSerifData GetDataByBattleSerifId(int playerBattleSerifId)
        {
            return playerDataManager.GetDataByIntKey<PlayerBattleSerifData>(KeyName, playerBattleSerifId);
        }

        public static List<PlayerBattleSerifData> GetDataList()
        {
            return playerDataManager.GetIntKeyDataList<PlayerBattleSerifData>(KeyName);
        }
    }
}
