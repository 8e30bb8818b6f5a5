/*
 * Holds one coliseum trap entry made only of ints: id, trapType, type, value, groupNumber, turnNo
 * and action. It can be loaded from JSON or from a binary stream. Every field is kept XORed with
 * IntShieldValue unless it is 0 or the mask, and each getter reverses the XOR. The stream methods
 * write and read the seven stored ints in one fixed order, so a record is 28 bytes and holds the
 * masked values rather than the plain ones.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumTrapDataGenerated : AbstractEntity
		, IBinaryStream
		, ColiseumTrapDataEntity
		, IdentifiableEntity
	{	
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected int  _id ;
		protected int  _trapType ;
		protected int  _type ;
		protected int  _value ;
		protected int  _groupNumber ;
		protected int  _turnNo ;
		protected int  _action ;
		
		public ColiseumTrapDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("trap_type")]
		public virtual int trapType
		{
			get { return (_trapType == IntShieldValue || _trapType == 0) ? _trapType : _trapType ^ IntShieldValue; }
			set { _trapType = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("type")]
		public virtual int type
		{
			get { return (_type == IntShieldValue || _type == 0) ? _type : _type ^ IntShieldValue; }
			set { _type = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("value")]
		public virtual int value
		{
			get { return (_value == IntShieldValue || _value == 0) ? _value : _value ^ IntShieldValue; }
			// In this setter the keyword value means the incoming argument, not the value
			// property. The expression therefore masks the new number before storing it in _value.
			set { _value = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("group_number")]
		public virtual int groupNumber
		{
			get { return (_groupNumber == IntShieldValue || _groupNumber == 0) ? _groupNumber : _groupNumber ^ IntShieldValue; }
			set { _groupNumber = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("turn_no")]
		public virtual int turnNo
		{
			get { return (_turnNo == IntShieldValue || _turnNo == 0) ? _turnNo : _turnNo ^ IntShieldValue; }
			set { _turnNo = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("action")]
		public virtual int action
		{
			get { return (_action == IntShieldValue || _action == 0) ? _action : _action ^ IntShieldValue; }
			set { _action = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ColiseumTrapData; isNull
		/// compares against it with ==.
		/// </summary>
		public static ColiseumTrapData Null { get { return GetNullObject<ColiseumTrapData>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumTrapData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumTrapData>();
			sd2.Clear();
		}
		/// <summary>
		/// Writes the raw masked fields, 4 bytes each, in declaration order with no tags.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(_trapType);
			bw.Write(_type);
			bw.Write(_value);
			bw.Write(_groupNumber);
			bw.Write(_turnNo);
			bw.Write(_action);
		}
		/// <summary>
		/// Assigns the raw ints in the order WriteToStream used. Swapping two lines would shift
		/// every later field, because nothing in the data marks which field is which.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_trapType = br.ReadInt32();
			_type = br.ReadInt32();
			_value = br.ReadInt32();
			_groupNumber = br.ReadInt32();
			_turnNo = br.ReadInt32();
			_action = br.ReadInt32();
		}
	}
}
