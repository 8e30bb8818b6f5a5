/*
 * Holds one scheduled event entry: an id, a start and end time, a quest id and a priority. The
 * three ints are XOR-masked behind their properties, and the two DateTimes are stored plain. JSON
 * reads the times through DateTimeConverter, and the binary methods store each time as its 64-bit
 * tick count between the int fields.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EventScheduleDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EventScheduleDataEntity, global::Niku.Models.Data.IdentifiableEntity, global::Niku.Models.Data.TermEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected System.DateTime _startAt;
		protected System.DateTime _endAt;
		protected int _questId;
		protected int _priority;
		public EventScheduleDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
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
		[Newtonsoft.Json.JsonProperty("start_at")]
		[Newtonsoft.Json.JsonConverter(typeof( global::Niku.Models.Data.Response.DateTimeConverter ))]
		public virtual System.DateTime startAt 
		{
			get 
			{
				return (System.DateTime)_startAt;
			} 
			set 
			{
				this._startAt = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("end_at")]
		[Newtonsoft.Json.JsonConverter(typeof( global::Niku.Models.Data.Response.DateTimeConverter ))]
		public virtual System.DateTime endAt 
		{
			get 
			{
				return (System.DateTime)_endAt;
			} 
			set 
			{
				this._endAt = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("quest_id")]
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
		[Newtonsoft.Json.JsonProperty("priority")]
		public virtual int priority 
		{
			get 
			{
				// Example: setting priority 2 stores 2 ^ 7327445 = 7327447, and this getter turns
				// 7327447 back into 2.
				return (_priority == 0 || _priority == IntShieldValue) ? _priority : _priority ^ IntShieldValue;
			} 
			set 
			{
				this._priority = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		public static new EventScheduleData Null 
		{
			get 
			{
				return (EventScheduleData)GetNullObject<EventScheduleData>();
			}
		}
		public bool isNull
		{
			get
			{
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumEventScheduleData = new SortedDictionary<int,global::Niku.Models.Data.EventScheduleData>();
		    dictIntegerTEnumEventScheduleData.Clear();
		
		    var dictStringTEnumEventScheduleData = new SortedDictionary<string,global::Niku.Models.Data.EventScheduleData>();
		    dictStringTEnumEventScheduleData.Clear();
		}
		/// <summary>
		/// The layout is int id, long start ticks, long end ticks, int quest id, int priority: 28
		/// bytes per record.
		/// </summary>
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    // Only Ticks is written, so the DateTime's Kind is dropped.
		    bw.Write (this._startAt.Ticks);
		    bw.Write (this._endAt.Ticks);
		    bw.Write (this._questId);
		    bw.Write (this._priority);
		}
		
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    // new DateTime(ticks) yields Kind Unspecified, so a time written as UTC or local comes
		    // back with the same ticks but no kind. Ticks outside DateTime's range throw
		    // ArgumentOutOfRangeException.
		    _startAt = new System.DateTime(br.ReadInt64());
		    _endAt = new System.DateTime(br.ReadInt64());
		    _questId = br.ReadInt32();
		    _priority = br.ReadInt32();
		}

	}
}
