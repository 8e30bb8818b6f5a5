using Valtetec.Models.Data;
/*
 * DO NOT EDIT
 * This class auto generated from entity
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class RoundDataGenerated : AbstractEntity, IdentifiableEntity, RoundDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _stageId;
		protected int _roundNo;
		protected int _canvasId;
		protected int _bgmCode;
		protected int _backgroundId;
		protected int _ropePatternType;
		protected List<RoundEnemyData> _roundEnemies;
		protected List<RoundGimmickMapData> _roundGimmickMaps;
		protected List<int> _trials;

		[JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("stage_id")]
		public virtual int stageId {
			get {
				return _stageId == 0 || _stageId == IntShieldValue ? _stageId : _stageId ^ IntShieldValue;
			}
			set {
				_stageId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("round_no")]
		public virtual int roundNo {
			get {
				return _roundNo == 0 || _roundNo == IntShieldValue ? _roundNo : _roundNo ^ IntShieldValue;
			}
			set {
				_roundNo = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("canvas_id")]
		public virtual int canvasId {
			get {
				return _canvasId == 0 || _canvasId == IntShieldValue ? _canvasId : _canvasId ^ IntShieldValue;
			}
			set {
				_canvasId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("bgm_code")]
		public virtual int bgmCode {
			get {
				return _bgmCode == 0 || _bgmCode == IntShieldValue ? _bgmCode : _bgmCode ^ IntShieldValue;
			}
			set {
				_bgmCode = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("background_id")]
		public virtual int backgroundId {
			get {
				return _backgroundId == 0 || _backgroundId == IntShieldValue ? _backgroundId : _backgroundId ^ IntShieldValue;
			}
			set {
				_backgroundId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("rope_pattern_type")]
		public virtual int ropePatternType {
			get {
				return _ropePatternType == 0 || _ropePatternType == IntShieldValue ? _ropePatternType : _ropePatternType ^ IntShieldValue;
			}
			set {
				_ropePatternType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("round_enemies")]
		public virtual List<RoundEnemyData> roundEnemies {
			get {
				return _roundEnemies;
			}
			set {
				_roundEnemies = value;
			}
		}

		[JsonProperty("round_gimmick_maps")]
		public virtual List<RoundGimmickMapData> roundGimmickMaps {
			get {
				return _roundGimmickMaps;
			}
			set {
				_roundGimmickMaps = value;
			}
		}

		[JsonProperty("trials")]
		public virtual List<int> trials {
			get {
				return _trials;
			}
			set {
				_trials = value;
			}
		}

		public static RoundData Null {
			get {
				return GetNullObject<RoundData>();
			}
		}

		public bool isNull {
			get {
				return (object)this == (object)Null;
			}
		}

		void aotCompilerHint() {
			var hDict = new SortedDictionary<int, RoundData>();
			hDict.Clear();
			
			var sDict = new SortedDictionary<string, RoundData>();
			sDict.Clear();
		}

	}
}
