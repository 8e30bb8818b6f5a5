/*
 * Holds a coliseum tip, made of an id and a description text, and can be loaded from JSON or from
 * a binary stream. The id field is kept XORed with IntShieldValue unless it is 0 or the mask. The
 * stream methods move that stored form directly: a 4-byte id, then a length-prefixed description.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumTipsDataGenerated : AbstractEntity
		, IBinaryStream
		, ColiseumTipsDataEntity
		, IdentifiableEntity
	{	
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected int  _id ;
		protected string  _description ;
		
		public ColiseumTipsDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("description")]
		public virtual string description
		{
			get { return _description; }
			set { _description = value; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ColiseumTipsData; isNull
		/// compares against it with ==.
		/// </summary>
		public static ColiseumTipsData Null { get { return GetNullObject<ColiseumTipsData>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumTipsData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumTipsData>();
			sd2.Clear();
		}
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// A null description is written as empty and reads back as an empty string, not null.
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
		}
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_description = br.ReadString();
		}
	}
}
