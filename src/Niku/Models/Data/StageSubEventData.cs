/*
 * Stores per-stage modifier events (no continue, attribute up, rarity cap, solo only) and hands
 * out each stage's events. The per-stage list is cached, then reduced to the first event of each
 * type. Type flags and label text come from casting the raw type number to the Type enum.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class StageSubEventData : StageSubEventDataGenerated
    {
        public enum Type
        {
            /// <summary>
            /// Members after None take the numbers 1 to 4 in declaration order, matching the raw
            /// type column.
            /// </summary>
            None = 0,
            NoContinue,	// No Continue(状態異常)
            AttributeEffectUp,	// 属性効果アップ
            Rarity5AndBelow,	// ★5以下限定
            SoloOnly,	// ソロバトル限定
        }

        public static void SetDataList(List<StageSubEventData> dataList)
        {
            AbstractEntity.masterDataManager.SetDataListById(dataList);
        }

        public static StageSubEventData GetDataById(int id)
        {
            return AbstractEntity.masterDataManager.GetDataById<StageSubEventData>(id);
        }

        public static List<StageSubEventData> GetDataList()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<StageSubEventData>();
        }

        /// <summary>
        /// Keeps only the first record of each type, in the cached list's order, so the order of
        /// the incoming data decides which record of a repeated type is kept. Example: types [1, 2,
        /// 1, 4] give the records for 1, 2 and 4, and the second type-1 record is dropped.
        /// </summary>
        public static List<StageSubEventData> GetDataListByStageId(StageData stageData)
        {
            var aList = GetCachedDataListByStageId(stageData);

            // ソート済みでデータが着ているはず・・・

            var dataTypeList = new List<int>();
            var _aList = new List<StageSubEventData>();
            for (int i = 0; i < aList.Count; i++)
            {
                if (!dataTypeList.Contains(aList[i].type))
                {
                    _aList.Add(aList[i]);
                    dataTypeList.Add(aList[i].type);
                }
            }

            return _aList;
        }

        public static List<StageSubEventData> GetCachedDataListByStageId(StageData stageData)
        {
            // The cache key includes the stage id; a stage with no records caches an empty list.
            var key = string.Format("StageSubEventDataListByStageId_StageId={0}", stageData.id);
            var dataList = (List<StageSubEventData>)AbstractEntity.masterDataManager.GetListFromCacheOrCreate(key, () =>
                {
                    var stageDataList = GetDataList().FindAll(
                        aData => aData.stageId == stageData.id
                        );

                    return stageDataList;
                });
            return dataList;
        }

        //// ◆========================◆ プロパティ ◆========================◆ ////

        public Type typeEnum
        {
            get
            {
                // A raw number outside the enum still casts, and then every flag below is false
                // and labelText is empty.
                return (Type)type;
            }
        }

        public bool isNoContinue
        {
            get
            {
                return typeEnum == Type.NoContinue;
            }
        }

        public bool isAttributeEffectUp
        {
            get
            {
                return typeEnum == Type.AttributeEffectUp;
            }
        }

        public bool isRarity5AndBelow
        {
            get
            {
                return typeEnum == Type.Rarity5AndBelow;
            }
        }

        public bool isSoloOnly
        {
            get
            {
                return typeEnum == Type.SoloOnly;
            }
        }

        public string labelText
        {
            get
            {
                // None and unknown types fall through to the default branch and give an empty
                // string.
                string text = string.Empty;
                switch (typeEnum)
                {
                    case Type.NoContinue:
                        text += "コンティニュー不可 ";
                        break;
                    case Type.AttributeEffectUp:
                        text += "属性効果アップ ";
                        break;
                    case Type.Rarity5AndBelow:
                        text += "★5以下限定 ";
                        break;
                    case Type.SoloOnly:
                        text = "ソロバトル限定 ";
                        break;
                    default:
                        break;
                }

                return text;
            }
        }

        //// ‐----------------------------------------------------------------‐ ////
    }
}
