/*
 * Holds one coliseum stage entry and can be filled from JSON, using the Newtonsoft property names,
 * or from a binary stream. Every int property keeps its backing field XORed with IntShieldValue,
 * and its getter undoes that XOR. The two exceptions are 0 and IntShieldValue itself, which are
 * stored unchanged. WriteToStream and ReadFromStream copy the backing fields directly and skip the
 * properties, so the binary form carries the masked ints. The two methods must list the same
 * fields in the same order with the same types, because the format has no tags. The static Null
 * entity stands for a missing stage, and isNull tests against it.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumStageDataGenerated : AbstractEntity
		, IBinaryStream
		, ColiseumStageDataEntity
		, IdentifiableEntity
	{	
		/// <summary>
		/// XOR mask used by every int property. Setting 1 stores 1 ^ 0x006FCED5 = 0x006FCED4, and
		/// the getter XORs it back to 1. The setter leaves 0 and the mask unchanged. This still
		/// round-trips every int: v ^ mask is 0 only when v is the mask, and it equals the mask
		/// only when v is 0, so the getter's test never mistakes a masked value for an unmasked
		/// one.
		/// </summary>
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// All int fields below hold the masked form, not the plain number. Read them through the
		/// properties unless the stored form itself is wanted, as in the stream methods.
		/// </summary>
		protected int  _id ;
		protected string  _name ;
		protected int  _coliseumId ;
		protected int  _canvasId ;
		protected int  _coliseumTrapGroupNumber ;
		protected int  _ropePatternType ;
		protected int  _backgroundId ;
		protected int  _bgmNormalCode ;
		protected int  _bgmKkdCode ;
		protected int  _coliseumInfoSlot1 ;
		protected int  _coliseumInfoSlot2 ;
		protected int  _coliseumInfoSlot3 ;
		protected int  _coliseumInfoSlot4 ;
		protected int  _coliseumInfoSlot5 ;
		protected int  _isRarity5 ;
		protected int  _attributeUpFlag ;
		protected string  _roundGimmickMapIds ;
		
		public ColiseumStageDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			// The 0 test makes an unset field read as 0, and the mask test covers the other value
			// the setter leaves unmasked.
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_id")]
		public virtual int coliseumId
		{
			// Uses the same mask-and-unmask pattern as id; every int property in this class works
			// this way.
			get { return (_coliseumId == IntShieldValue || _coliseumId == 0) ? _coliseumId : _coliseumId ^ IntShieldValue; }
			set { _coliseumId = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("canvas_id")]
		public virtual int canvasId
		{
			get { return (_canvasId == IntShieldValue || _canvasId == 0) ? _canvasId : _canvasId ^ IntShieldValue; }
			set { _canvasId = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_trap_group_number")]
		public virtual int coliseumTrapGroupNumber
		{
			get { return (_coliseumTrapGroupNumber == IntShieldValue || _coliseumTrapGroupNumber == 0) ? _coliseumTrapGroupNumber : _coliseumTrapGroupNumber ^ IntShieldValue; }
			set { _coliseumTrapGroupNumber = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("rope_pattern_type")]
		public virtual int ropePatternType
		{
			get { return (_ropePatternType == IntShieldValue || _ropePatternType == 0) ? _ropePatternType : _ropePatternType ^ IntShieldValue; }
			set { _ropePatternType = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("background_id")]
		public virtual int backgroundId
		{
			get { return (_backgroundId == IntShieldValue || _backgroundId == 0) ? _backgroundId : _backgroundId ^ IntShieldValue; }
			set { _backgroundId = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("bgm_normal_code")]
		public virtual int bgmNormalCode
		{
			get { return (_bgmNormalCode == IntShieldValue || _bgmNormalCode == 0) ? _bgmNormalCode : _bgmNormalCode ^ IntShieldValue; }
			set { _bgmNormalCode = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("bgm_kkd_code")]
		public virtual int bgmKkdCode
		{
			get { return (_bgmKkdCode == IntShieldValue || _bgmKkdCode == 0) ? _bgmKkdCode : _bgmKkdCode ^ IntShieldValue; }
			set { _bgmKkdCode = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_info_slot1")]
		public virtual int coliseumInfoSlot1
		{
			get { return (_coliseumInfoSlot1 == IntShieldValue || _coliseumInfoSlot1 == 0) ? _coliseumInfoSlot1 : _coliseumInfoSlot1 ^ IntShieldValue; }
			set { _coliseumInfoSlot1 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_info_slot2")]
		public virtual int coliseumInfoSlot2
		{
			get { return (_coliseumInfoSlot2 == IntShieldValue || _coliseumInfoSlot2 == 0) ? _coliseumInfoSlot2 : _coliseumInfoSlot2 ^ IntShieldValue; }
			set { _coliseumInfoSlot2 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_info_slot3")]
		public virtual int coliseumInfoSlot3
		{
			get { return (_coliseumInfoSlot3 == IntShieldValue || _coliseumInfoSlot3 == 0) ? _coliseumInfoSlot3 : _coliseumInfoSlot3 ^ IntShieldValue; }
			set { _coliseumInfoSlot3 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_info_slot4")]
		public virtual int coliseumInfoSlot4
		{
			get { return (_coliseumInfoSlot4 == IntShieldValue || _coliseumInfoSlot4 == 0) ? _coliseumInfoSlot4 : _coliseumInfoSlot4 ^ IntShieldValue; }
			set { _coliseumInfoSlot4 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("coliseum_info_slot5")]
		public virtual int coliseumInfoSlot5
		{
			get { return (_coliseumInfoSlot5 == IntShieldValue || _coliseumInfoSlot5 == 0) ? _coliseumInfoSlot5 : _coliseumInfoSlot5 ^ IntShieldValue; }
			set { _coliseumInfoSlot5 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("is_rarity5")]
		public virtual int isRarity5
		{
			get { return (_isRarity5 == IntShieldValue || _isRarity5 == 0) ? _isRarity5 : _isRarity5 ^ IntShieldValue; }
			set { _isRarity5 = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("attribute_up_flag")]
		public virtual int attributeUpFlag
		{
			get { return (_attributeUpFlag == IntShieldValue || _attributeUpFlag == 0) ? _attributeUpFlag : _attributeUpFlag ^ IntShieldValue; }
			set { _attributeUpFlag = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("round_gimmick_map_ids")]
		public virtual string roundGimmickMapIds
		{
			get { return _roundGimmickMapIds; }
			set { _roundGimmickMapIds = value; }
		}
		
		/// <summary>
		/// Returns the entity that GetNullObject supplies for ColiseumStageData, shared by every
		/// caller of Null.
		/// </summary>
		public static ColiseumStageData Null { get { return GetNullObject<ColiseumStageData>(); } }
		
		/// <summary>
		/// Compares this entity with the Null entity using ==, not by looking at any field values.
		/// </summary>
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumStageData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumStageData>();
			sd2.Clear();
		}
		/// <summary>
		/// Writes the raw fields in declaration order: each int as 4 bytes in its masked form, and
		/// each string with a length prefix. A null or empty string is written as empty, so a null
		/// name reads back as an empty string. With both strings empty, a record is 15 ints plus
		/// two one-byte prefixes, 60 + 2 = 62 bytes.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(_coliseumId);
			bw.Write(_canvasId);
			bw.Write(_coliseumTrapGroupNumber);
			bw.Write(_ropePatternType);
			bw.Write(_backgroundId);
			bw.Write(_bgmNormalCode);
			bw.Write(_bgmKkdCode);
			bw.Write(_coliseumInfoSlot1);
			bw.Write(_coliseumInfoSlot2);
			bw.Write(_coliseumInfoSlot3);
			bw.Write(_coliseumInfoSlot4);
			bw.Write(_coliseumInfoSlot5);
			bw.Write(_isRarity5);
			bw.Write(_attributeUpFlag);
			// roundGimmickMapIds is the last item written. A new field must be added at the same
			// position in ReadFromStream.
			bw.Write(string.IsNullOrEmpty(_roundGimmickMapIds) ? string.Empty : _roundGimmickMapIds);
		}
		/// <summary>
		/// Reads the fields in exactly the order WriteToStream wrote them and stores each int
		/// straight into its field, so it stays masked. Passing a masked value through a setter
		/// would XOR it back to the plain number, and the getter would then return a wrong value.
		/// If the stream ends early, BinaryReader throws EndOfStreamException, and the fields read
		/// before that point have already been overwritten.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_name = br.ReadString();
			_coliseumId = br.ReadInt32();
			_canvasId = br.ReadInt32();
			_coliseumTrapGroupNumber = br.ReadInt32();
			_ropePatternType = br.ReadInt32();
			_backgroundId = br.ReadInt32();
			_bgmNormalCode = br.ReadInt32();
			_bgmKkdCode = br.ReadInt32();
			_coliseumInfoSlot1 = br.ReadInt32();
			_coliseumInfoSlot2 = br.ReadInt32();
			_coliseumInfoSlot3 = br.ReadInt32();
			_coliseumInfoSlot4 = br.ReadInt32();
			_coliseumInfoSlot5 = br.ReadInt32();
			_isRarity5 = br.ReadInt32();
			_attributeUpFlag = br.ReadInt32();
			_roundGimmickMapIds = br.ReadString();
		}
	}
}
