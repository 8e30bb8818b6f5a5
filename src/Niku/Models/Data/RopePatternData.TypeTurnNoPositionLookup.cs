/*
 * Rope pattern records are indexed by one string key made of type, turn number and position joined
 * by underscores. For example, type 3, turn 2, Left gives "3_2_3". SetDataList registers each
 * record under its key, and GetDataByTypeTurnNoPosition rebuilds the same key to look a record up.
 * GetDataListByType scans turns upward with that lookup to gather a type's whole pattern.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
    [System.Serializable]
    public partial class RopePatternData : RopePatternDataGenerated
    {
        public RopePatternData ()
        {
        }

        /// <summary>
        /// Name of the key index inside masterDataManager. Storing and reading must use the same
        /// name, or lookups will not find records.
        /// </summary>
        const string KeyName = @"Type_TurnNo_Position";

        /// <summary>
        /// Top through Right are 1 to 4. These are the position numbers used in keys and in the
        /// scan loop.
        /// </summary>
        public enum RopePosition
        {
            None,
            Top,
            Bottom,
            Left,
            Right,
        }

        string key {
            get {
                return GetKey (this.type, this.turnNo, this.ropePosition);
            }
        }

        static string GetKey (int ropePatternType, int turnNo, int position)
        {
            return string.Format ("{0}_{1}_{2}", ropePatternType, turnNo, position);
        }
        
        public static void SetDataList (List<RopePatternData> dataList)
        {
            masterDataManager.SetDataListByStrKey (KeyName, dataList, (RopePatternData aData) => aData.key);
        }

        public static RopePatternData GetDataByTypeTurnNoPosition (int type, int turnNo, int position)
        {
            string key = GetKey (type, turnNo, position);
            return masterDataManager.GetDataByStrKey<RopePatternData> (KeyName, key);
        }

        public static List<RopePatternData> GetDataListByType (int ropePatternType)
        {
            List<RopePatternData> dataList = new List<RopePatternData> ();
            
            // Turns run from 1 to 99 and positions from 1 to 4. A turn with no Top record ends the
            // scan, but that turn's Bottom, Left and Right records are still added before the
            // break. Example: turns 1 and 2 have a Top record and turn 3 does not, so the scan
            // stops after turn 3.
            for (int i = 1; i < 100; i++) { // ターン番号のループ
                bool isLoopBreakNecessary = false;
                for (int j = 1; j <= 4; j++) { // 上下左右のループ
                    RopePatternData data = GetDataByTypeTurnNoPosition (ropePatternType, i, j);
                    if (!data.isNull) {
                        dataList.Add (data);
                    }
                    if (j == (int)RopePosition.Top) {
                        isLoopBreakNecessary = data.isNull;
                    }
                }
                
                if (isLoopBreakNecessary) {
                    break;
                }
            }
            
            return dataList;
        }

        public RopeData ropeData {
            get {
                return RopeData.GetDataById (this.ropeId);
            }
        }

        public RopePosition popePositionEnum {
            get {
                return (RopePosition) ropePosition;
            }
        }
    }
}
