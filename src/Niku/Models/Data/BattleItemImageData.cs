/*
 * Chooses which image to show for a battle item during its open term. GetCurrentOpenBattleItemData
 * keeps the open entries for the item type. When a quest has been set through
 * SetCurrentPlayerQuestData, it first prefers the last entry whose targetQuestJson lists that
 * quest id. Otherwise it falls back to the last open entry with no quest target, and finally to a
 * built-in default icon. The current quest is static state shared by every caller until
 * ClearCurrentPlayerQuestData resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using MiniJSON;

namespace Niku.Models.Data
{
    [Serializable]
    public class BattleItemImageData : BattleItemImageDataGenerated
    {
        private const string TYPE_QUEST = "quest";

        /// <summary>
        /// Set by SetCurrentPlayerQuestData and reset by ClearCurrentPlayerQuestData; while null,
        /// quest-targeted images are never chosen.
        /// </summary>
        private static PlayerQuestData currentPlayerQuestData;

        public bool isTargetQuestJson
        {
            get
            {
                // Null, empty and "{}" all count as having no quest target.
                return !targetQuestJson.IsNullOrEmpty() && targetQuestJson != "{}";
            }
        }

        public static void SetDataList(List<BattleItemImageData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static BattleItemImageData GetDataById(int id)
        {
            return masterDataManager.GetDataById<BattleItemImageData>(id);
        }

        public static List<BattleItemImageData> GetDataList()
        {
            return masterDataManager.GetIdDataList<BattleItemImageData>();
        }

        /// <summary>
        /// 現在大会で使用されているアイテム画像データを取得
        /// </summary>
        /// <returns>The time battle item image data.</returns>
        public static BattleItemImageData GetCurrentOpenBattleItemData(BattleItemType battleItemType)
        {
            // Keeps GetDataList order, so later entries win in the LastOrDefault calls below.
            var availableDataList = GetDataList()
                        .FindAll(aData => aData.battleItemType == battleItemType && aData.IsOpen());

            if (currentPlayerQuestData == null)
            {
                return GetNormalOpenBattleItemData(battleItemType, availableDataList);
            }

            // 条件付きの使用中アイテム
            var battleItemImageData = availableDataList
                        .LastOrDefault(f => f.isTargetQuestJson && IsTargetQuest(f));
           
            if (battleItemImageData != null)
            {
                return battleItemImageData;
            }
            
            // 条件付きがなかったら条件なしの使用中アイテム
            return GetNormalOpenBattleItemData(battleItemType, availableDataList);
        }

        public static void SetCurrentPlayerQuestData(PlayerQuestData playerQuestData)
        {
            currentPlayerQuestData = playerQuestData;
        }

        public static void ClearCurrentPlayerQuestData()
        {
            currentPlayerQuestData = null;
        }

        public BattleItemType battleItemType
        {
            get
            {
                return (BattleItemType)battleItemId;
            }
        }

        // 使用中で",quest":[]が存在しない
        private static BattleItemImageData GetNormalOpenBattleItemData(BattleItemType battleItemType, List<BattleItemImageData> dataList)
        {
            // Takes the last open entry without a quest target; when there is none, a default
            // entry is built instead.
            var normalOpenBattleItemData = dataList.LastOrDefault(aData => !aData.isTargetQuestJson);
            if (normalOpenBattleItemData == null)
            {
                normalOpenBattleItemData = GetDefaultBattleItemImageData(battleItemType);
            }
            
            return normalOpenBattleItemData;
        }
        
        private static bool IsTargetQuest(BattleItemImageData battleItemData)
        {
            // Only reached while currentPlayerQuestData is set. A quest id of 0 never matches a
            // target.
            int questId = currentPlayerQuestData.questId;
            if (battleItemData == null || questId == 0)
            {
                return false;
            }
            
            var jsonMap = new Dictionary<string, object>();
            // The empty dictionary created on the line above is replaced by the parse result.
            jsonMap = Json.Deserialize(battleItemData.targetQuestJson) as Dictionary<string, object>;

            if (jsonMap.Count == 0)
            {
                return false;
            }
            
            // MiniJSON yields integers as long, so the quest id is cast to long for Contains to
            // match. For example, {"quest":[101,205]} matches quest 205.
            return (jsonMap[TYPE_QUEST] as List<object>).Contains((long)questId);
        }

        /// <summary>
        /// Builds an unsaved entry holding only battleItemId and icon. Any type without a case here
        /// gets an empty icon name.
        /// </summary>
        private static BattleItemImageData GetDefaultBattleItemImageData(BattleItemType type)
        {
            string icon = string.Empty;

            switch (type)
            {
                case BattleItemType.Gyudon:
                    icon = "gyudon_S.png";
                    break;
                case BattleItemType.GyudonOomori:
                    icon = "gyudon_M.png";
                    break;
                case BattleItemType.GyudonTokumori:
                    icon = "gyudon_L.png";
                    break;
                case BattleItemType.PowerUp:
                    icon = "powerup_S.png";
                    break;
                case BattleItemType.PowerUpL:
                    icon = "powerup_L.png";
                    break;
                case BattleItemType.SpeedUp:
                    icon = "speedup_S.png";
                    break;
                case BattleItemType.SpeedUpL:
                    icon = "speedup_L.png";
                    break;
                case BattleItemType.NinnikuS:
                    icon = "ninniku_S.png";
                    break;
                case BattleItemType.NinnikuM:
                    icon = "ninniku_M.png";
                    break;
                case BattleItemType.NinnikuL:
                    icon = "ninniku_L.png";
                    break;
                case BattleItemType.MeatWait:
                    icon = "2000_meat_wait.png";
                    break;
                case BattleItemType.MeatThrow:
                    icon = "2001_meat_throw.png";
                    break;
                case BattleItemType.Nakano:
                    icon = "2010_nakano.png";
                    break;
                case BattleItemType.Yoshigai:
                    icon = "2011_yoshigai.png";
                    break;
                case BattleItemType.Harabote:
                    icon = "2012_harabote.png";
                    break;
                case BattleItemType.Mayumi:
                    icon = "2013_mayumi.png";
                    break;
                case BattleItemType.Spectator:
                    icon = "2030_img_spectator.png";
                    break;
                case BattleItemType.PanishmentXObj:
                    icon = "punishment_x_obj.png";
                    break;
                case BattleItemType.PanishmentXShadow:
                    icon = "punishment_x_shadow.png";
                    break;
                case BattleItemType.KinkotsuMan:
                    icon = "2020_kinkotsu.png";
                    break;
                case BattleItemType.Ataru:
                    icon = "2030_ataru.png";
                    break;
                case BattleItemType.AtaruFukidashi:
                    icon = "2031_ataru_fukidashi.png";
                    break;
                case BattleItemType.AtaruSerif:
                    icon = "2032_ataru_serif.png";
                    break;
				default:
					break;
            }

            return new BattleItemImageData
                {
                    battleItemId = (int)type,
                    icon = icon
                };
        }

        // 主にデバッグ用です。
        public static BattleItemImageData GetDebugData(BattleItemType type, string imageName)
        {
            // Sets id to the numeric type and a term spanning the whole DateTime range.
            return new BattleItemImageData()
                {
                    id = (int)type,
                    battleItemId = (int)type,
                    icon = imageName,
                    startAt = DateTime.MinValue,
                    endAt = DateTime.MaxValue
                };
        }
    }
}
