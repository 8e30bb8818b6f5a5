/*
 * Describes battle field canvases. Each row carries a type, a gimmick type and integer tuning
 * columns, which the properties turn into enums and values divided by 100. The pattern rows for
 * the canvas's patternType are fetched from CanvasPatternData on first use and kept in the
 * instance, and the largest pattern timing is cached the same way. GetVolcanoPositionListByTiming
 * cycles a turn count through those timings and returns the positions active on that turn.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class CanvasData : CanvasDataGenerated
    {
        public enum GimmickType : int
        {
            None = 0,
            DropDamage = 1,
            Eruption = 2,
            Rakurai = 3,
            DamageUp = 4,
        }

        /// <summary>
        /// Members match the integer type column. Numbers in the gaps, such as 15 to 23, still
        /// cast, giving an unnamed Type value.
        /// </summary>
        public enum Type : int
        {
            None = 0,
            Normal = 1,
            Ice = 2,
            Sand = 3,
            Water = 4,
            Marshy = 5,
            Concrete = 6,
            Diamond = 7,
            Web = 8,
            MagicSquare = 9,
            Volcano = 10,
            Wax = 11,
            PanishmentX = 12,
            VolcanoExplodeThreeTurns = 13,
            VolcanoExplodeFourTurns = 14,
            HellCanvas = 24,
            Rakurai = 25,
            RakuraiThreeTurns = 26,
            RakuraiFourTurns = 27,
            Darkness = 54,
            CenterVolcano3Turn = 55,
            CenterVolcano4Turn = 56,
            CenterRakurai3Turn = 57,
            CenterRakurai4Turn = 58,
        }

        private const int NormalCanvasId = 101;

        public CanvasData()
        {
        }

        // マスタ処理

        public static void SetDataList(List<CanvasData> dataList)
        {
            masterDataManager.SetDataListById(dataList);
        }

        public static CanvasData GetDataById(int id)
        {
            return masterDataManager.GetDataById<CanvasData>(id);
        }
        public static List<CanvasData> GetDataList()
        {
            return masterDataManager.GetIdDataList<CanvasData>();
        }
        public static CanvasData GetNormalCanvasData()
        {
            return GetDataById(NormalCanvasId);
        }

        // データ加工処理
        private List<CanvasPatternData> _canvasPatternDataList = null;
        public List<CanvasPatternData> canvasPatternDataList
        {
            get
            {
                // Fetched once per instance. Only null triggers a refetch, so an empty list is
                // kept as is.
                if (_canvasPatternDataList == null)
                {
                    _canvasPatternDataList = CanvasPatternData.GetDataListByType(patternType);
                }
                return _canvasPatternDataList;
            }
        }
        private int _canvasPatternTimingMax = -1;
        public int canvasPatternTimingMax
        {
            get
            {
                // -1 means not yet computed. Max throws on an empty pattern list, and that
                // exception is swallowed so -1 stays. The lookup is then retried on each access,
                // and callers see -1.
                if (_canvasPatternTimingMax == -1)
                {
                    try
                    {
                        _canvasPatternTimingMax = canvasPatternDataList.Max(aData => aData.timing);
                    }
                    catch
                    {
                    }
                }
                return _canvasPatternTimingMax;
            }
        }
        public List<CanvasPatternData.Position> GetVolcanoPositionListByTiming(int timing)
        {
            var timingInner = 0;
            if (canvasPatternTimingMax > 0)
            {
                // Maps any turn count onto 1..max: with max 3, timings 0, 1, 2, 3 and 4 give 1, 2,
                // 3, 1 and 2. When no positive max is known, timing 0 is matched instead.
                timingInner = timing % canvasPatternTimingMax + 1;
            }
            var result = new List<CanvasPatternData.Position>();
            // Only patterns whose timing equals the mapped value contribute, in list order; with
            // no match the result is an empty list.
            canvasPatternDataList
                .FindAll(aData => aData.timing == timingInner)
                .ForEach(aData => result.Add(aData.positionEnum));
            return result;
        }
        public static List<CanvasData> debugDataList { get { return GetDataList(); } }
        public Type canvasType { get { return (Type)type; } }
        public GimmickType gimmickTypeEnum { get { return (GimmickType)gimmickType; } }
        public float gimmickValueRate { get { return gimmickValue / 100f; } }
        public float frictionFloat { get { return friction / 100f; } }
        public float knockbackFrictionFloat { get { return knockbackFriction / 100f; } }
        public int rakuraiGimmickValue
        {
            // Any other gimmick type yields 0, e.g. a DamageUp row with gimmickValue 50 gives 0
            // here.
            get { return gimmickTypeEnum == GimmickType.Rakurai ? gimmickValue : 0; }
        }
    }
}
