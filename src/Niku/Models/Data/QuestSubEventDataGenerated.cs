/*
 * Holds one sub-event record tied to a quest: a date range plus int questId, questCategory, type,
 * target and value, mapped to JSON through Newtonsoft.Json attributes. The int properties store
 * their values XORed with IntShieldValue, except 0 and the mask itself, which are stored
 * unchanged. The dates are stored unmasked. WriteToStream and ReadFromStream move the raw backing
 * fields in one fixed order, so the stream holds the masked ints and both methods must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class QuestSubEventDataGenerated : AbstractEntity , IBinaryStream , IdentifiableEntity , QuestSubEventDataEntity , TermEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		protected int _id;

		/// <summary>
		/// The start and end dates are stored as given; nothing here checks that _startAt comes
		/// before _endAt.
		/// </summary>
		protected System.DateTime _startAt;

		protected System.DateTime _endAt;

		protected int _questId;

		protected int _questCategory;

		protected int _type;

		protected int _target;

		protected int _value;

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

		[Newtonsoft.Json.JsonPropertyAttribute("quest_id")]
		public virtual int questId
		{
			get
			{
				return (_questId == 0 || _questId == IntShieldValue) ? _questId : _questId ^ IntShieldValue;
			}
			set
			{
				this._questId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("quest_category")]
		public virtual int questCategory
		{
			get
			{
				return (_questCategory == 0 || _questCategory == IntShieldValue) ? _questCategory : _questCategory ^ IntShieldValue;
			}
			set
			{
				this._questCategory = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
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

		[Newtonsoft.Json.JsonPropertyAttribute("target")]
		public virtual int target
		{
			get
			{
				return (_target == 0 || _target == IntShieldValue) ? _target : _target ^ IntShieldValue;
			}
			set
			{
				this._target = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("value")]
		public virtual int value
		{
			get
			{
				return (_value == 0 || _value == IntShieldValue) ? _value : _value ^ IntShieldValue;
			}
			// Inside this setter, value is the assigned argument, not the property of the same
			// name, so the masking matches the other int fields.
			set
			{
				this._value = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		public static QuestSubEventData Null
		{ get { return GetNullObject<QuestSubEventData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, QuestSubEventData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, QuestSubEventData>();
			idxs.Clear();
		}

		#region Implementation of IBinaryStream

		/// <summary>
		/// Writes six 4-byte ints and two 8-byte tick counts, 40 bytes per record. The dates keep
		/// only Ticks, so their DateTimeKind is not preserved.
		/// </summary>
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			bw.Write(_questId);
			bw.Write(_questCategory);
			bw.Write(_type);
			bw.Write(_target);
			bw.Write(_value);
		}

		/// <summary>
		/// Mirrors WriteToStream field by field and bypasses the setters, so the ints stay in
		/// masked form. Ticks outside the DateTime range make the DateTime constructor throw, and a
		/// short stream throws EndOfStreamException after the earlier fields have already been
		/// replaced.
		/// </summary>
		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_startAt = new System.DateTime(br.ReadInt64());
			_endAt = new System.DateTime(br.ReadInt64());
			_questId = br.ReadInt32();
			_questCategory = br.ReadInt32();
			_type = br.ReadInt32();
			_target = br.ReadInt32();
			_value = br.ReadInt32();
		}
		#endregion
	}
}
