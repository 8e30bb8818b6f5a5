/*
 * Holds a named integer setting for the coliseum: an id, a parameter name and its int value. It
 * can be loaded from JSON or from a binary stream. Both ints are stored XORed with IntShieldValue,
 * except for 0 and the mask itself. The stream layout is the stored id, then the length-prefixed
 * name, then the stored value.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumValueDataGenerated : AbstractEntity
		, IBinaryStream
		, ColiseumValueDataEntity
		, IdentifiableEntity
	{	
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected int  _id ;
		protected string  _parameterName ;
		protected int  _value ;
		
		public ColiseumValueDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("parameter_name")]
		public virtual string parameterName
		{
			get { return _parameterName; }
			set { _parameterName = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("value")]
		public virtual int value
		{
			get { return (_value == IntShieldValue || _value == 0) ? _value : _value ^ IntShieldValue; }
			// Here value is the setter's incoming argument, not the property, so the number is
			// masked before it is stored in _value.
			set { _value = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ColiseumValueData; isNull
		/// compares against it with ==.
		/// </summary>
		public static ColiseumValueData Null { get { return GetNullObject<ColiseumValueData>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumValueData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumValueData>();
			sd2.Clear();
		}
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// A null parameter name is written as empty and comes back from ReadFromStream as an
			// empty string.
			bw.Write(string.IsNullOrEmpty(_parameterName) ? string.Empty : _parameterName);
			bw.Write(_value);
		}
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_parameterName = br.ReadString();
			_value = br.ReadInt32();
		}
	}
}
