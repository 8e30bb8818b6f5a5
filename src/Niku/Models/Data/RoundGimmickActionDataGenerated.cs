using Valtetec.Models.Data;
/*
 * DO NOT EDIT
 * This class auto generated from entity
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class RoundGimmickActionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, RoundGimmickActionDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _roundGimmickId;
		protected int _turn;
		protected int _actionType;
		protected int _valueA;
		protected int _valueB;
		protected int _valueC;
		protected int _valueD;
		protected int _valueE;

		[JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("round_gimmick_id")]
		public virtual int roundGimmickId {
			get {
				return _roundGimmickId == 0 || _roundGimmickId == IntShieldValue ? _roundGimmickId : _roundGimmickId ^ IntShieldValue;
			}
			set {
				_roundGimmickId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("turn")]
		public virtual int turn {
			get {
				return _turn == 0 || _turn == IntShieldValue ? _turn : _turn ^ IntShieldValue;
			}
			set {
				_turn = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("action_type")]
		public virtual int actionType {
			get {
				return _actionType == 0 || _actionType == IntShieldValue ? _actionType : _actionType ^ IntShieldValue;
			}
			set {
				_actionType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("value_a")]
		public virtual int valueA {
			get {
				return _valueA == 0 || _valueA == IntShieldValue ? _valueA : _valueA ^ IntShieldValue;
			}
			set {
				_valueA = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("value_b")]
		public virtual int valueB {
			get {
				return _valueB == 0 || _valueB == IntShieldValue ? _valueB : _valueB ^ IntShieldValue;
			}
			set {
				_valueB = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("value_c")]
		public virtual int valueC {
			get {
				return _valueC == 0 || _valueC == IntShieldValue ? _valueC : _valueC ^ IntShieldValue;
			}
			set {
				_valueC = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("value_d")]
		public virtual int valueD {
			get {
				return _valueD == 0 || _valueD == IntShieldValue ? _valueD : _valueD ^ IntShieldValue;
			}
			set {
				_valueD = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("value_e")]
		public virtual int valueE {
			get {
				return _valueE == 0 || _valueE == IntShieldValue ? _valueE : _valueE ^ IntShieldValue;
			}
			set {
				_valueE = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static RoundGimmickActionData Null {
			get {
				return GetNullObject<RoundGimmickActionData>();
			}
		}

		public bool isNull {
			get {
				return (object)this == (object)Null;
			}
		}

  		public void WriteToStream(BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_roundGimmickId);
			bw.Write(_turn);
			bw.Write(_actionType);
			bw.Write(_valueA);
			bw.Write(_valueB);
			bw.Write(_valueC);
			bw.Write(_valueD);
			bw.Write(_valueE);
  		}

    	public void ReadFromStream(BinaryReader br) {
			_id = br.ReadInt32();
			_roundGimmickId = br.ReadInt32();
			_turn = br.ReadInt32();
			_actionType = br.ReadInt32();
			_valueA = br.ReadInt32();
			_valueB = br.ReadInt32();
			_valueC = br.ReadInt32();
			_valueD = br.ReadInt32();
			_valueE = br.ReadInt32();
    	}

		void aotCompilerHint() {
			var hDict = new SortedDictionary<int, RoundGimmickActionData>();
			hDict.Clear();
			
			var sDict = new SortedDictionary<string, RoundGimmickActionData>();
			sDict.Clear();
		}
	}
}
