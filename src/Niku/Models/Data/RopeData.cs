/*
 * Rope master record. Static methods store and fetch records through masterDataManager, keyed by
 * id. Instance properties cast the raw type and gimmickType ints to the nested enums and scale
 * bounce to a float. GetDefaultRopeData builds a Steel rope that is not taken from the master
 * list. GenerateDebugDataList builds a poison rope whose id is 100000000 plus its type value.
 */
using System.Collections.Generic;
using System;

namespace Niku.Models.Data
{
    [System.Serializable]
    public class RopeData : RopeDataGenerated
    {
        public RopeData ()
        {
        }
        
        /// <summary>
        /// Values count up from None = 0, so PoisonRope is 10. NoRope breaks the sequence with an
        /// explicit 99.
        /// </summary>
        public enum Type
        {
            None, // テスト用
            Steel, // 鋼鉄ロープ
            Fence, // 柵
            Electric, // 感電
            BarbedWire, // 鋼鉄と有刺鉄線
            Fire, // 火力
            Ice, // 凍結
            FireFence, // 柵＋火力
            BarbedWireFence, // 鋼鉄＋有刺鉄線
            IcicleRope, // 氷柱
            PoisonRope, // 毒
            ElectricWireNetRope, // 電網
            NoRope = 99, // 展開しない edea専用
        }
        
        public static void SetDataList (List<RopeData> dataList)
        {
            masterDataManager.SetDataListById (dataList);
        }

        public static RopeData GetDataById (int id)
        {
            return masterDataManager.GetDataById<RopeData> (id);
        }
        
        /// <summary>
        /// フォールバックで使用。
        /// </summary>
        /// <returns>The default rope data.</returns>
        public static RopeData GetDefaultRopeData ()
        {
            // Only type is set, and every other field keeps its default value.
            var data = new RopeData () {
                type = (int)Type.Steel,
            };
            return data;
        }

        public static List<RopeData> GetDataList ()
        {
            return masterDataManager.GetIdDataList<RopeData> ();
        }

        /// <summary>
        /// Returns the same list as GetDataList; it does not add the entries from
        /// GenerateDebugDataList.
        /// </summary>
        public static List<RopeData> debugDataList {
            get {
                return GetDataList ();
            }
        }
        
        public Type ropeType {
            get {
                return (Type)type;
            }
        }
        
        public enum GimmickType
        {
            None,
            Damage,
            Poison,
        }
        
        public GimmickType gimmickTypeEnum {
            get {
                return (GimmickType)this.gimmickType;
            }
        }
        
        public float bounceFloat {
            get {
                // bounce is stored as a percentage. 100 gives 1.0 and 50 gives 0.5; the float cast
                // keeps the fraction from being truncated.
                return (float)bounce / 100;
            }
        }

        /// <summary>
        /// デバッグ用のロープデータ(マスターデータにない新規IDのもの)も含めてリストを作る
        /// </summary>
        /// <returns>The debug data list.</returns>
        static List<RopeData> GenerateDebugDataList ()
        {
            var dataList = new List<RopeData> ();
            
            var ropeData = new RopeData () {
                type = (int)Type.PoisonRope,
            };
            // With PoisonRope at 10, the id becomes 100000010.
            ropeData.id = 100000000 + ropeData.type;
            ropeData.name = Type.PoisonRope.ToString ();
            ropeData.bounce = 100;
            ropeData.gimmickType = (int)GimmickType.Poison;
            ropeData.gimmickValue = 5000; // 50%

            dataList.Add (ropeData);
            
            return dataList;
        }
    }
}
