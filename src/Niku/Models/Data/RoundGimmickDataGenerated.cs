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
	public abstract class RoundGimmickDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, RoundGimmickDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _type;
		protected string _name;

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

		[JsonProperty("name")]
		public virtual string name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

		public static RoundGimmickData Null {
			get {
				return GetNullObject<RoundGimmickData>();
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
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
  		}

    	public void ReadFromStream(BinaryReader br) {
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_name = br.ReadString();
    	}

		void aotCompilerHint() {
			var hDict = new SortedDictionary<int, RoundGimmickData>();
			hDict.Clear();
			
			var sDict = new SortedDictionary<string, RoundGimmickData>();
			sDict.Clear();
		}
	}
}
