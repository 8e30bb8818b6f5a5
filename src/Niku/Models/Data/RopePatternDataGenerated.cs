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
	public abstract class RopePatternDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, RopePatternDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _type;
		protected int _turnNo;
		protected int _ropePosition;
		protected int _ropeId;

		[JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("type")]
		public virtual int type {
			get {
				return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue;
			}
			set {
				_type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("turn_no")]
		public virtual int turnNo {
			get {
				return _turnNo == 0 || _turnNo == IntShieldValue ? _turnNo : _turnNo ^ IntShieldValue;
			}
			set {
				_turnNo = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("rope_position")]
		public virtual int ropePosition {
			get {
				return _ropePosition == 0 || _ropePosition == IntShieldValue ? _ropePosition : _ropePosition ^ IntShieldValue;
			}
			set {
				_ropePosition = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		[JsonProperty("rope_id")]
		public virtual int ropeId {
			get {
				return _ropeId == 0 || _ropeId == IntShieldValue ? _ropeId : _ropeId ^ IntShieldValue;
			}
			set {
				_ropeId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static RopePatternData Null {
			get {
				return GetNullObject<RopePatternData>();
			}
		}

		public bool isNull {
			get {
				return (object)this == (object)Null;
			}
		}

  		public void WriteToStream(BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_turnNo);
			bw.Write(_ropePosition);
			bw.Write(_ropeId);
  		}

    	public void ReadFromStream(BinaryReader br) {
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_turnNo = br.ReadInt32();
			_ropePosition = br.ReadInt32();
			_ropeId = br.ReadInt32();
    	}

		void aotCompilerHint() {
			var hDict = new SortedDictionary<int, RopePatternData>();
			hDict.Clear();
			
			var sDict = new SortedDictionary<string, RopePatternData>();
			sDict.Clear();
		}
	}
}
