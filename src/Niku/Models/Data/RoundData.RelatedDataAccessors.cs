/*
 * Accessors that resolve a round's related master data. Rope lookups go through
 * ropePatternDataList: on its first read it fetches the round's pattern list, and it records the
 * highest turn number in maxRopeTurnNo. GetRopeData uses that value to wrap any turn number onto
 * the pattern. The canvas and rope getters return BattleDebug data instead when the matching debug
 * mode is on. roundEnemies is sorted in place once, on its first non-empty read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [System.Serializable]
    public partial class RoundData : RoundDataGenerated
    {
        /// <summary>
        /// Cached on the first read of ropePatternDataList; null means it has not been loaded yet.
        /// </summary>
        List<RopePatternData> _ropePatternDataList;
        /// <summary>
        /// Starts at 1, so the modulo in GetRopeData never divides by zero. It stays 1 until
        /// ropePatternDataList has been read.
        /// </summary>
        int maxRopeTurnNo = 1;
        /// <summary>
        /// Set after the first sort. The roundEnemies setter does not reset it, so a list assigned
        /// later is returned in its given order.
        /// </summary>
        bool sorted;
        
        public RoundData ()
        {
            roundEnemies = new List<RoundEnemyData> ();
        }
        
        /// <summary>
        /// 取得したCanvasDataを返す
        /// self.CanvasId変更不可(Powerの計算のため)
        /// </summary>
        /// <value>The canvas data.</value>
        public CanvasData canvasData
        {
            get {
                CanvasData data = CanvasData.GetDataById(this.canvasId);

                // In debug mode the lookup still runs first, and its result is then replaced.
                if (BattleDebug.isCanvasDebugMode) {
                    data = BattleDebug.debugCanvasData;
                }
                return data;
            }
        }
        
        public List<RopePatternData> ropePatternDataList {
            get {
                if (_ropePatternDataList == null) {
                    _ropePatternDataList = RopePatternData.GetDataListByType (this.ropePatternType);
                    _ropePatternDataList.ForEach ((aData) => {
                        maxRopeTurnNo = Math.Max (maxRopeTurnNo, aData.turnNo);
                    });
                }
                return _ropePatternDataList;
            }
        }

        /// <summary>
        /// maxRopeTurnNo is set only by ropePatternDataList. If that property has not been read
        /// yet, every turn maps to turn 1.
        /// </summary>
        public RopeData GetRopeData (int turnNo, RopePatternData.RopePosition position)
        {
            // Example with maxRopeTurnNo 3: turns 1, 2, 3, 4 and 5 map to 1, 2, 3, 1 and 2. 3 % 3
            // = 0 is moved to 3.
            turnNo = turnNo % maxRopeTurnNo; // ローテーション
            turnNo = turnNo == 0 ? maxRopeTurnNo : turnNo; // 0を調整

            RopePatternData ropePatternData = RopePatternData.GetDataByTypeTurnNoPosition (this.ropePatternType, turnNo, (int)position);
            RopeData ropeData = RopeData.GetDataById (ropePatternData.ropeId);

            if (BattleDebug.isRopeDebugMode) {
                ropeData = BattleDebug.debugRopeData;
            }
            
            return ropeData;
        }

        /// <summary>
        /// マスターデータより取得
        /// 1ラウンドに複数入っていることはあり得ないが、実装は極力合わせる
        /// </summary>
        /// <value>The drop kizuna data list.</value>
        public List<DropKizunaData> dropKizunaDataList {
            get {
                return sectionDataManager.battleSectionData.GetDropKizunaDataListByRoundNo (this.roundNo);
            }
        }
        /// <summary>
        /// Returns null, not a Null object, when the round has no kizuna drop.
        /// </summary>
        public DropKizunaData dropKizunaData {
            get {
                // 1ラウンド1絆を前提としているので
                // リストの先頭が取得できたら良い
                return dropKizunaDataList.Count > 0 ? dropKizunaDataList [0] : null;
            }
        }
        
        public List<TrialData> trialDataList {
            get {
                var result = new List<TrialData> ();
                // Adds one entry per id in trials, in the same order; duplicate ids give duplicate
                // entries.
                trials.ForEach ((aTrialId) => {
                    result.Add (TrialData.GetDataById (aTrialId));
                });
                return result;
            }
        }
        
        public int bgmId {
            get {
                return bgmCode;
            }
        }
        
        [JsonProperty("round_enemies")]
        public override List<RoundEnemyData> roundEnemies
        {
            get {
                SortRoundEnemiesIfNeeded();
                return base.roundEnemies;
            }
            set
            {
                base.roundEnemies = value;
            }
        }
        
        [JsonProperty("round_gimmick_maps")]
        public override List<RoundGimmickMapData> roundGimmickMaps
        {
            get {
                // Puts an empty list into the backing field _roundGimmickMaps when it is null,
                // before reading through base.
                if (_roundGimmickMaps == null) {
                    _roundGimmickMaps = new List<RoundGimmickMapData>();
                }
                return base.roundGimmickMaps;
            }
            set
            {
                base.roundGimmickMaps = value;
            }
        }
        
        private void SortRoundEnemiesIfNeeded ()
        {
            // An empty list is not sorted and leaves sorted false, so entries added later are
            // still sorted on a later read.
            if (!this.sorted && base.roundEnemies.Count > 0) {
                base.roundEnemies.Sort ((dataA, dataB) => {
                    // Sort order: lower summonsFlagInt first, ties broken by lower
                    // isInOverBodyInt, then by lower id.
                    int sortKey = dataA.summonsFlagInt - dataB.summonsFlagInt;
                    sortKey = sortKey != 0 ? sortKey : dataA.isInOverBodyInt - dataB.isInOverBodyInt;
                    sortKey = sortKey != 0 ? sortKey : dataA.id - dataB.id;
                    
                    return sortKey;
                });
                
                this.sorted = true;

            }
        }
    }
}
