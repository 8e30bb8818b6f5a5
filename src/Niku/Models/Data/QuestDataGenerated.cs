/*
 * Holds one quest record for JSON mapping, through the Newtonsoft.Json attributes, and for a
 * fixed-order binary form through WriteToStream and ReadFromStream. Each int property stores its
 * value XORed with IntShieldValue in its backing field and XORs it again when read. Strings, bools
 * and dates are kept as given. The stream methods copy the backing fields directly, so the binary
 * form carries the masked ints rather than the plain values, and reading it back needs the same
 * mask. Null and isNull let callers compare an instance with the object GetNullObject returns for
 * QuestData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class QuestDataGenerated : AbstractEntity , IBinaryStream , IdentifiableEntity , QuestDataEntity , TermEntity
	{
		/// <summary>
		/// XOR mask for every int backing field in this class. The values 0 and the mask itself are
		/// stored unchanged, and any other value v is stored as v ^ IntShieldValue. Changing this
		/// constant makes every previously written stream read back as different numbers.
		/// </summary>
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		/// <summary>
		/// Like every int field below, this holds the masked form. Read it through its property;
		/// only the stream methods copy the raw bits directly.
		/// </summary>
		protected int _id;

		/// <summary>
		/// Dates are not masked; they go through the JSON DateTimeConverter and are stored exactly
		/// as assigned.
		/// </summary>
		protected System.DateTime _startAt;

		protected System.DateTime _endAt;

		protected string _name;

		protected int _type;

		protected int _episodeId;

		protected int _questNo;

		protected int _unlockQuestId;

		protected int _backgroundId;

		protected int _crystal;

		protected int _messageId;

		protected string _googleplayAchievementCode;

		protected int _maxRarity;

		protected int _allowedAttribute;

		protected bool _noContinueFlag;

		protected int _heroId;

		protected int _droppableHeroId;

		protected int _droppableHeroId2;

		protected int _droppableHeroId3;

		protected int _droppableHeroId4;

		protected int _category;

		protected int _requiredTicketId;

		protected int _limitColiseumGradeId;

		protected int _attributeUpFlag;

		protected bool _isUnreservable;

		protected bool _newMappingFlag;

		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			// The two exceptions keep the round trip exact. A stored value other than 0 or the
			// mask came from v ^ mask, where v was neither, so XORing again gives back v. The
			// values 0 and the mask are returned as they are.
			get
			{
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			}
			set
			{
				// Example: 0 is stored as 0, and a value equal to IntShieldValue is stored as
				// itself. Any other value is XORed, and the result can never be 0 or the mask, so
				// the getter's test cannot misread it.
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("start_at")]
		public virtual System.DateTime startAt
		{
			get
			{
				return _startAt;
			}
			set
			{
				this._startAt = value;
			}
		}

		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("end_at")]
		public virtual System.DateTime endAt
		{
			get
			{
				return _endAt;
			}
			set
			{
				this._endAt = value;
			}
		}

		/// <summary>
		/// May hold null. WriteToStream writes null as an empty string, so after a round trip
		/// through a stream this reads back as an empty string, not null.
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

		[Newtonsoft.Json.JsonPropertyAttribute("episode_id")]
		public virtual int episodeId
		{
			get
			{
				return (_episodeId == 0 || _episodeId == IntShieldValue) ? _episodeId : _episodeId ^ IntShieldValue;
			}
			set
			{
				this._episodeId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("quest_no")]
		public virtual int questNo
		{
			get
			{
				return (_questNo == 0 || _questNo == IntShieldValue) ? _questNo : _questNo ^ IntShieldValue;
			}
			set
			{
				this._questNo = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("unlock_quest_id")]
		public virtual int unlockQuestId
		{
			get
			{
				return (_unlockQuestId == 0 || _unlockQuestId == IntShieldValue) ? _unlockQuestId : _unlockQuestId ^ IntShieldValue;
			}
			set
			{
				this._unlockQuestId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("background_id")]
		public virtual int backgroundId
		{
			get
			{
				return (_backgroundId == 0 || _backgroundId == IntShieldValue) ? _backgroundId : _backgroundId ^ IntShieldValue;
			}
			set
			{
				this._backgroundId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("crystal")]
		public virtual int crystal
		{
			get
			{
				return (_crystal == 0 || _crystal == IntShieldValue) ? _crystal : _crystal ^ IntShieldValue;
			}
			set
			{
				this._crystal = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("message_id")]
		public virtual int messageId
		{
			get
			{
				return (_messageId == 0 || _messageId == IntShieldValue) ? _messageId : _messageId ^ IntShieldValue;
			}
			set
			{
				this._messageId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// Same null-to-empty behaviour as name when passed through WriteToStream and
		/// ReadFromStream.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("googleplay_achievement_code")]
		public virtual string googleplayAchievementCode
		{
			get
			{
				return _googleplayAchievementCode;
			}
			set
			{
				this._googleplayAchievementCode = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("max_rarity")]
		public virtual int maxRarity
		{
			get
			{
				return (_maxRarity == 0 || _maxRarity == IntShieldValue) ? _maxRarity : _maxRarity ^ IntShieldValue;
			}
			set
			{
				this._maxRarity = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("allowed_attribute")]
		public virtual int allowedAttribute
		{
			get
			{
				return (_allowedAttribute == 0 || _allowedAttribute == IntShieldValue) ? _allowedAttribute : _allowedAttribute ^ IntShieldValue;
			}
			set
			{
				this._allowedAttribute = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// JSON reads and writes this flag through Response.BoolConverter; the property itself
		/// stores the bool unchanged.
		/// </summary>
		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.BoolConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("no_continue_flag")]
		public virtual bool noContinueFlag
		{
			get
			{
				return _noContinueFlag;
			}
			set
			{
				this._noContinueFlag = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("hero_id")]
		public virtual int heroId
		{
			get
			{
				return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : _heroId ^ IntShieldValue;
			}
			set
			{
				this._heroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// The four droppable hero fields are independent, and each is masked separately with the
		/// same constant.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("droppable_hero_id")]
		public virtual int droppableHeroId
		{
			get
			{
				return (_droppableHeroId == 0 || _droppableHeroId == IntShieldValue) ? _droppableHeroId : _droppableHeroId ^ IntShieldValue;
			}
			set
			{
				this._droppableHeroId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("droppable_hero_id2")]
		public virtual int droppableHeroId2
		{
			get
			{
				return (_droppableHeroId2 == 0 || _droppableHeroId2 == IntShieldValue) ? _droppableHeroId2 : _droppableHeroId2 ^ IntShieldValue;
			}
			set
			{
				this._droppableHeroId2 = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("droppable_hero_id3")]
		public virtual int droppableHeroId3
		{
			get
			{
				return (_droppableHeroId3 == 0 || _droppableHeroId3 == IntShieldValue) ? _droppableHeroId3 : _droppableHeroId3 ^ IntShieldValue;
			}
			set
			{
				this._droppableHeroId3 = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("droppable_hero_id4")]
		public virtual int droppableHeroId4
		{
			get
			{
				return (_droppableHeroId4 == 0 || _droppableHeroId4 == IntShieldValue) ? _droppableHeroId4 : _droppableHeroId4 ^ IntShieldValue;
			}
			set
			{
				this._droppableHeroId4 = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("category")]
		public virtual int category
		{
			get
			{
				return (_category == 0 || _category == IntShieldValue) ? _category : _category ^ IntShieldValue;
			}
			set
			{
				this._category = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("required_ticket_id")]
		public virtual int requiredTicketId
		{
			get
			{
				return (_requiredTicketId == 0 || _requiredTicketId == IntShieldValue) ? _requiredTicketId : _requiredTicketId ^ IntShieldValue;
			}
			set
			{
				this._requiredTicketId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("limit_coliseum_grade_id")]
		public virtual int limitColiseumGradeId
		{
			get
			{
				return (_limitColiseumGradeId == 0 || _limitColiseumGradeId == IntShieldValue) ? _limitColiseumGradeId : _limitColiseumGradeId ^ IntShieldValue;
			}
			set
			{
				this._limitColiseumGradeId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// This flag is an int rather than a bool, so it goes through the same XOR masking as the
		/// other ints.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("attribute_up_flag")]
		public virtual int attributeUpFlag
		{
			get
			{
				return (_attributeUpFlag == 0 || _attributeUpFlag == IntShieldValue) ? _attributeUpFlag : _attributeUpFlag ^ IntShieldValue;
			}
			set
			{
				this._attributeUpFlag = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.BoolConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("is_unreservable")]
		public virtual bool isUnreservable
		{
			get
			{
				return _isUnreservable;
			}
			set
			{
				this._isUnreservable = value;
			}
		}

		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.BoolConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("new_mapping_flag")]
		public virtual bool newMappingFlag
		{
			get
			{
				return _newMappingFlag;
			}
			set
			{
				this._newMappingFlag = value;
			}
		}

		/// <summary>
		/// Returns whatever GetNullObject gives for QuestData; isNull is true only when this
		/// instance equals that object under the == comparison.
		/// </summary>
		public static QuestData Null
		{ get { return GetNullObject<QuestData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		/// <summary>
		/// Builds and clears two local sorted dictionaries of QuestData, one keyed by int and one
		/// by string. It reads and writes no fields and returns nothing.
		/// </summary>
		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, QuestData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, QuestData>();
			idxs.Clear();
		}

		#region Implementation of IBinaryStream

		/// <summary>
		/// Writes the fields in declaration order. Ints are written as their masked backing values
		/// (4 bytes each), dates as 64-bit Ticks, strings as length-prefixed BinaryWriter strings,
		/// and bools as one byte each. Any change to the order or types must be made in
		/// ReadFromStream too, or every later field will be read from the wrong offset.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Only Ticks are written, so DateTimeKind is lost; ReadFromStream rebuilds each date
			// with Kind Unspecified.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			// BinaryWriter.Write(string) throws on null, so a null name is replaced with an empty
			// string before writing.
			bw.Write(string.IsNullOrEmpty(_name)? string.Empty: _name);
			bw.Write(_type);
			bw.Write(_episodeId);
			bw.Write(_questNo);
			bw.Write(_unlockQuestId);
			bw.Write(_backgroundId);
			bw.Write(_crystal);
			bw.Write(_messageId);
			bw.Write(string.IsNullOrEmpty(_googleplayAchievementCode)? string.Empty: _googleplayAchievementCode);
			bw.Write(_maxRarity);
			bw.Write(_allowedAttribute);
			bw.Write(_noContinueFlag);
			bw.Write(_heroId);
			bw.Write(_droppableHeroId);
			bw.Write(_droppableHeroId2);
			bw.Write(_droppableHeroId3);
			bw.Write(_droppableHeroId4);
			bw.Write(_category);
			bw.Write(_requiredTicketId);
			bw.Write(_limitColiseumGradeId);
			bw.Write(_attributeUpFlag);
			bw.Write(_isUnreservable);
			bw.Write(_newMappingFlag);
		}

		/// <summary>
		/// Reads in exactly the order WriteToStream wrote and assigns the backing fields directly,
		/// skipping the setters so the already-masked ints are not XORed a second time. If the
		/// stream is too short, BinaryReader throws EndOfStreamException partway through, leaving
		/// earlier fields updated and later ones unchanged.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			// new DateTime(ticks) throws ArgumentOutOfRangeException if the stored ticks fall
			// outside the DateTime range.
			_startAt = new System.DateTime(br.ReadInt64());
			_endAt = new System.DateTime(br.ReadInt64());
			_name = br.ReadString();
			_type = br.ReadInt32();
			_episodeId = br.ReadInt32();
			_questNo = br.ReadInt32();
			_unlockQuestId = br.ReadInt32();
			_backgroundId = br.ReadInt32();
			_crystal = br.ReadInt32();
			_messageId = br.ReadInt32();
			_googleplayAchievementCode = br.ReadString();
			_maxRarity = br.ReadInt32();
			_allowedAttribute = br.ReadInt32();
			// Must stay a ReadBoolean to match the single byte written for _noContinueFlag;
			// reading an int here would shift every following field.
			_noContinueFlag = br.ReadBoolean();
			_heroId = br.ReadInt32();
			_droppableHeroId = br.ReadInt32();
			_droppableHeroId2 = br.ReadInt32();
			_droppableHeroId3 = br.ReadInt32();
			_droppableHeroId4 = br.ReadInt32();
			_category = br.ReadInt32();
			_requiredTicketId = br.ReadInt32();
			_limitColiseumGradeId = br.ReadInt32();
			_attributeUpFlag = br.ReadInt32();
			_isUnreservable = br.ReadBoolean();
			_newMappingFlag = br.ReadBoolean();
		}
		#endregion
	}
}
