/*
 * Holds one combo definition: an id, a name, a description, and ten more int settings (type, two
 * values, rank, asset, attack type, icon, and an added status type, turn count and value). It can
 * be filled from JSON by the Newtonsoft property names or from a binary stream. Every int field
 * keeps its number XORed with IntShieldValue, leaving only 0 and the mask unchanged, and each
 * getter reverses the XOR. WriteToStream and ReadFromStream pass the stored fields in one fixed
 * order with no tags or version marker, so the two must always change together.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ComboDataGenerated : AbstractEntity
		, IBinaryStream
		, ComboDataEntity
		, IdentifiableEntity
	{	
		/// <summary>
		/// Negative numbers are masked the same way: -1 (0xFFFFFFFF) is stored as 0xFF90312A and
		/// XORed back to -1 on read.
		/// </summary>
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected int  _id ;
		protected string  _name ;
		protected string  _description ;
		protected int  _type ;
		protected int  _valueA ;
		protected int  _valueB ;
		protected int  _rank ;
		protected int  _assetId ;
		protected int  _attackType ;
		protected int  _icon ;
		protected int  _addStatusType ;
		protected int  _addStatusTurn ;
		protected int  _addStatusValue ;
		
		public ComboDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("description")]
		public virtual string description
		{
			get { return _description; }
			set { _description = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("type")]
		public virtual int type
		{
			get { return (_type == IntShieldValue || _type == 0) ? _type : _type ^ IntShieldValue; }
			set { _type = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("value_a")]
		public virtual int valueA
		{
			// valueA and valueB use the same masking. A value equal to IntShieldValue is stored as
			// itself and still reads back unchanged.
			get { return (_valueA == IntShieldValue || _valueA == 0) ? _valueA : _valueA ^ IntShieldValue; }
			set { _valueA = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("value_b")]
		public virtual int valueB
		{
			get { return (_valueB == IntShieldValue || _valueB == 0) ? _valueB : _valueB ^ IntShieldValue; }
			set { _valueB = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("rank")]
		public virtual int rank
		{
			get { return (_rank == IntShieldValue || _rank == 0) ? _rank : _rank ^ IntShieldValue; }
			set { _rank = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("asset_id")]
		public virtual int assetId
		{
			get { return (_assetId == IntShieldValue || _assetId == 0) ? _assetId : _assetId ^ IntShieldValue; }
			set { _assetId = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("attack_type")]
		public virtual int attackType
		{
			get { return (_attackType == IntShieldValue || _attackType == 0) ? _attackType : _attackType ^ IntShieldValue; }
			set { _attackType = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("icon")]
		public virtual int icon
		{
			get { return (_icon == IntShieldValue || _icon == 0) ? _icon : _icon ^ IntShieldValue; }
			set { _icon = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("add_status_type")]
		public virtual int addStatusType
		{
			get { return (_addStatusType == IntShieldValue || _addStatusType == 0) ? _addStatusType : _addStatusType ^ IntShieldValue; }
			set { _addStatusType = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("add_status_turn")]
		public virtual int addStatusTurn
		{
			get { return (_addStatusTurn == IntShieldValue || _addStatusTurn == 0) ? _addStatusTurn : _addStatusTurn ^ IntShieldValue; }
			set { _addStatusTurn = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("add_status_value")]
		public virtual int addStatusValue
		{
			get { return (_addStatusValue == IntShieldValue || _addStatusValue == 0) ? _addStatusValue : _addStatusValue ^ IntShieldValue; }
			set { _addStatusValue = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ComboData; isNull compares
		/// against it with ==.
		/// </summary>
		public static ComboData Null { get { return GetNullObject<ComboData>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ComboData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ComboData>();
			sd2.Clear();
		}
		/// <summary>
		/// Writes 11 ints as 44 bytes, with the two length-prefixed strings right after id. With
		/// both strings empty, a record is 46 bytes. Null strings are written as empty, so a name
		/// or description read back is an empty string rather than null.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_type);
			bw.Write(_valueA);
			bw.Write(_valueB);
			bw.Write(_rank);
			bw.Write(_assetId);
			bw.Write(_attackType);
			bw.Write(_icon);
			bw.Write(_addStatusType);
			bw.Write(_addStatusTurn);
			bw.Write(_addStatusValue);
		}
		/// <summary>
		/// Reads the two strings right after id, matching the writer. The ints go straight into the
		/// fields in masked form; reading them through the setters would undo the mask and corrupt
		/// the values returned by the getters.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_name = br.ReadString();
			_description = br.ReadString();
			_type = br.ReadInt32();
			_valueA = br.ReadInt32();
			_valueB = br.ReadInt32();
			_rank = br.ReadInt32();
			_assetId = br.ReadInt32();
			_attackType = br.ReadInt32();
			_icon = br.ReadInt32();
			_addStatusType = br.ReadInt32();
			_addStatusTurn = br.ReadInt32();
			_addStatusValue = br.ReadInt32();
		}
	}
}
