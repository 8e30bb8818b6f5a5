/*
 * Extends the generated coliseum stage record with lookups that turn its stored ids into related
 * master data. SetDataList registers every stage both by id and by coliseum id, and the static
 * getters read those two indexes back, so it has to run before them. Instance members resolve info
 * slots, canvas, rope patterns, traps and round gimmicks through other data classes, and rope
 * patterns, traps and round gimmicks are cached on the instance once obtained. Rope and trap
 * selection wrap a battle turn number onto the stage's repeating pattern, and battle debug modes
 * can replace the canvas and rope results.
 */
using Valtetec.Models.Data;
namespace Niku.Models.Data {
	using UnityEngine;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	
	/// <summary>
	/// コロシアムステージデータ
	/// </summary>
	[Serializable]
	public class ColiseumStageData : ColiseumStageDataGenerated {
		private const string KeyColiseumStage = "ColiseumStageId";  // 検索キー
		
		/// <summary>
		/// 攻撃力アップ状態
		/// </summary>
		public bool isAttributeEffectUp {get{return this.attributeUpFlag != 0;}}
		
		/// <summary>
		/// Both indexes hold the same objects; the second is keyed by coliseumId, so
		/// GetDataByColiseumId resolves a coliseum id to one stage record.
		/// </summary>
		public static void SetDataList (List<ColiseumStageData> coliseumStageDataList) {
			// IDで紐付ける
			masterDataManager.SetDataListById<ColiseumStageData>(coliseumStageDataList);
			// コロシアムIDで紐付ける
			masterDataManager.SetDataListByIntKey<ColiseumStageData>(KeyColiseumStage, coliseumStageDataList, aData => aData.coliseumId);
		}
		
        public static ColiseumStageData GetDataById (int id) {
            return masterDataManager.GetDataById<ColiseumStageData>(id);
        }

		public static ColiseumStageData GetDataByColiseumId (int coliseumId) {
			return masterDataManager.GetDataByIntKey<ColiseumStageData>(KeyColiseumStage, coliseumId);
		}

		public List<ColiseumInfoData> GetColiseumInfoDataList() {
			List<ColiseumInfoData> infoDataList = new List <ColiseumInfoData>();
			// Each of the five slots is looked up on its own and kept only when the result is not
			// a null record, so empty slots are skipped while the rest keep slot order; with every
			// slot empty the list is empty.
			if (!ColiseumInfoData.GetDataById(this.coliseumInfoSlot1).isNull) {
				infoDataList.Add(ColiseumInfoData.GetDataById(this.coliseumInfoSlot1));
			}
			if (!ColiseumInfoData.GetDataById(this.coliseumInfoSlot2).isNull) {
				infoDataList.Add(ColiseumInfoData.GetDataById(this.coliseumInfoSlot2));
			}
			if (!ColiseumInfoData.GetDataById(this.coliseumInfoSlot3).isNull) {
				infoDataList.Add(ColiseumInfoData.GetDataById(this.coliseumInfoSlot3));
			}
			if (!ColiseumInfoData.GetDataById(this.coliseumInfoSlot4).isNull) {
				infoDataList.Add(ColiseumInfoData.GetDataById(this.coliseumInfoSlot4));
			}
			if (!ColiseumInfoData.GetDataById(this.coliseumInfoSlot5).isNull) {
				infoDataList.Add(ColiseumInfoData.GetDataById(this.coliseumInfoSlot5));
			}
			return infoDataList;
		}
		
		/// <summary>
		/// 通常ClipCode
		/// </summary>
		public int normalBgm {get{ return this.bgmNormalCode;}}
		
		/// <summary>
		/// KKD CilpCode
		/// </summary>
		public int kkdBgm {get{ return this.bgmKkdCode;}}
		
		/// <summary>
		/// 背景・壁・天井等のキャンバスデータ
		/// </summary>
		public CanvasData canvasData {
			get {
				CanvasData data    = CanvasData.GetDataById(this.canvasId);
				// The canvas is looked up even in canvas debug mode, but in that mode the debug
				// canvas is returned instead.
				return (BattleDebug.isCanvasDebugMode) ? BattleDebug.debugCanvasData : data;
			}
		}
		
		/// <summary>
		/// ロープパターンデータ群
		/// </summary>
        private List<RopePatternData> _ropePatternDataList = null;
		public List<RopePatternData> ropePatternDataList {get{
			// The assignment inside the return caches the first non-null result; a null result is
			// looked up again on the next access.
			return this._ropePatternDataList=this._ropePatternDataList == null ?
				RopePatternData.GetDataListByType(this.ropePatternType) : this._ropePatternDataList;
		}}
		
		/// <summary>
		/// ロープデータを返す
		/// </summary>
        private int _maxRopeTurnNo = 1;
		private int maxRopeTurnNo {get{
			// The scan runs only while the cached value is still 1, so the result is the largest
			// turnNo in the pattern list but never below 1, and a list whose turns are all 1 is
			// scanned again on each access.
			if (this._maxRopeTurnNo ==1) ropePatternDataList.ForEach(aData => {
				_maxRopeTurnNo = Math.Max(_maxRopeTurnNo, aData.turnNo);
			});
			return this._maxRopeTurnNo;
		}}
		public RopeData GetRopeData (int turnNo, RopePatternData.RopePosition position) {
            // Turn numbers wrap onto 1..max: with a maximum of 4, turn 9 gives 9 % 4 = 1, and turn
            // 8 gives 0, which becomes 4.
            turnNo %= this.maxRopeTurnNo;
            turnNo = turnNo == 0 ? this.maxRopeTurnNo : turnNo;
			RopePatternData ropePatternData    = RopePatternData.GetDataByTypeTurnNoPosition(
				this.ropePatternType, turnNo, (int)position);
			RopeData ropeData    = RopeData.GetDataById(ropePatternData.ropeId);
			// In rope debug mode the debug rope replaces the looked-up one, though the pattern
			// lookup above still runs.
			return (BattleDebug.isRopeDebugMode) ? BattleDebug.debugRopeData : ropeData;
		}
		
		/// <summary>
		/// コロシアム罠データ群
		/// </summary>
        private List<ColiseumTrapData> _coliseumTrapDataList = null;
		public List<ColiseumTrapData> coliseumTrapDataList {get {
			// Same cache-on-assignment pattern as the rope list; the list comes from
			// ColiseumTrapData's group table, which its SetDataList has to fill first.
			return this._coliseumTrapDataList=this._coliseumTrapDataList == null ?
				ColiseumTrapData.GetDataListByGroupNumber(this.coliseumTrapGroupNumber) : this._coliseumTrapDataList;
		}}

        /// <summary>
        /// コロシアム罠データを返す
		/// </summary>
        /// <returns></returns>
		public ColiseumTrapData GetColiseumTrapData(int turnNo) {
			var coliseumTrapCount    = this.coliseumTrapDataList.Count;
			// Wraps the turn onto 1..count, matching trap turnNo values that run from 1 up to the
			// group size: with 3 traps, turn 4 gives 1, and turn 3 gives 0, then 3. If no trap has
			// that turn, Find returns null.
			turnNo    %= coliseumTrapCount;
            turnNo = turnNo == 0 ? coliseumTrapCount : turnNo;
			var coliseumTrapData    = coliseumTrapDataList.Find(aData => aData.turnNo == turnNo);
			return coliseumTrapData;
		}
		
		/// <summary>
		/// ラウンドギミック設定
		/// </summary>
		public List<RoundGimmickMapData> RoundGimmickMaps {
			get {
				if (_roundGimmickMaps == null) {
					// The id string is split on commas with empty pieces dropped, so "3,,7" gives
					// ids 3 and 7; a non-numeric piece makes int.Parse throw.
					var roundGimmickMapIdList = _roundGimmickMapIds.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries).Select(_s => int.Parse(_s)).ToList();
					_roundGimmickMaps = new List<RoundGimmickMapData>();
					foreach (int id in roundGimmickMapIdList) {
						_roundGimmickMaps.Add(RoundGimmickMapData.GetDataById(id));
					}
				}
				// Built once and then kept on the instance, in the order of the id string.
				return _roundGimmickMaps;
			}
		}
		
		List<RoundGimmickMapData> _roundGimmickMaps = null;
	}
}
