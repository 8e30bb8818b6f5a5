/*
 * Holds one rope record: id, name, type, bounce and gimmick type and value, mapped through
 * Newtonsoft.Json attributes. The int properties store their values XORed with IntShieldValue,
 * leaving 0 and the mask itself unchanged. WriteToStream and ReadFromStream copy the raw backing
 * fields in one fixed order, so the stream carries masked ints and both methods must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class RopeDataGenerated : AbstractEntity , IBinaryStream , IdentifiableEntity , RopeDataEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		protected int _id;

		protected string _name;

		protected int _type;

		protected int _bounce;

		protected int _gimmickType;

		protected int _gimmickValue;

		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get
			{
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			}
			set
			{
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// May hold null; after a round trip through WriteToStream and ReadFromStream, a null name
		/// comes back as an empty string.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("name")]
		public virtual string name
		{
			get
			{
				return _name;
			}
			set
			{
				this._name = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("type")]
		public virtual int type
		{
			get
			{
				return (_type == 0 || _type == IntShieldValue) ? _type : _type ^ IntShieldValue;
			}
			set
			{
				this._type = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("bounce")]
		public virtual int bounce
		{
			get
			{
				return (_bounce == 0 || _bounce == IntShieldValue) ? _bounce : _bounce ^ IntShieldValue;
			}
			set
			{
				this._bounce = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("gimmick_type")]
		public virtual int gimmickType
		{
			get
			{
				return (_gimmickType == 0 || _gimmickType == IntShieldValue) ? _gimmickType : _gimmickType ^ IntShieldValue;
			}
			set
			{
				this._gimmickType = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("gimmick_value")]
		public virtual int gimmickValue
		{
			get
			{
				return (_gimmickValue == 0 || _gimmickValue == IntShieldValue) ? _gimmickValue : _gimmickValue ^ IntShieldValue;
			}
			set
			{
				this._gimmickValue = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		public static RopeData Null
		{ get { return GetNullObject<RopeData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, RopeData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, RopeData>();
			idxs.Clear();
		}

		#region Implementation of IBinaryStream

		/// <summary>
		/// Writes id, name, type, bounce, gimmickType and gimmickValue in that order. The five ints
		/// are masked 4-byte values. The name is length-prefixed and written as empty when null,
		/// because BinaryWriter.Write(string) throws on null.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_name)? string.Empty: _name);
			bw.Write(_type);
			bw.Write(_bounce);
			bw.Write(_gimmickType);
			bw.Write(_gimmickValue);
		}

		/// <summary>
		/// Reads the same sequence back into the backing fields, skipping the setters so the masked
		/// ints are not XORed twice. A short stream throws EndOfStreamException, leaving the fields
		/// already read replaced.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_name = br.ReadString();
			_type = br.ReadInt32();
			_bounce = br.ReadInt32();
			_gimmickType = br.ReadInt32();
			_gimmickValue = br.ReadInt32();
		}
		#endregion
	}
}
