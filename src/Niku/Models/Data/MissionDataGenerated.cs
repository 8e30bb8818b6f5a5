/*
 * Holds a mission definition: a start and end time, type, platform and value numbers, url, title
 * and description text, a reward number, unlock mission and group numbers, and hidden and removed
 * flags. It is bound to JSON and to a binary layout. Seven int fields are masked with
 * IntShieldValue, the two DateTime fields travel as tick counts, the three strings as
 * length-prefixed text and the two flags as single bytes. WriteToStream and ReadFromStream follow
 * the same fourteen-field sequence.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MissionDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MissionDataEntity
		, TermEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected DateTime _startAt;

		protected DateTime _endAt;

		protected int _type;

		protected int _platform;

		protected int _value;

		protected string _url;

		protected string _title;

		protected string _description;

		protected int _missionRewardNumber;

		protected int _unlockMissionId;

		protected int _unlockMissionGroupNumber;

		protected bool _isHidden;

		protected bool _isRemoved;


		public MissionDataGenerated()
		{
		}

		// id
		[JsonProperty( "id" )]
		public virtual int id
		{
			get
			{
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// startAt
		[JsonProperty( "start_at" )]
		[JsonConverter( typeof( DateTimeConverter ) )]
		public virtual DateTime startAt
		{
			get
			{
				return _startAt;
			}
			set
			{
				_startAt = value;
			}
		}

		// endAt
		[JsonProperty( "end_at" )]
		[JsonConverter( typeof( DateTimeConverter ) )]
		public virtual DateTime endAt
		{
			get
			{
				return _endAt;
			}
			set
			{
				_endAt = value;
			}
		}

		// type
		[JsonProperty( "type" )]
		public virtual int type
		{
			get
			{
				return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue;
			}
			set
			{
				_type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// platform
		[JsonProperty( "platform" )]
		public virtual int platform
		{
			get
			{
				return _platform == 0 || _platform == IntShieldValue ? _platform : _platform ^ IntShieldValue;
			}
			set
			{
				_platform = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// value
		[JsonProperty( "value" )]
		public virtual int value
		{
			get
			{
				// Setting 10 stores 10 ^ IntShieldValue here; the getter XORs it again and returns
				// 10.
				return _value == 0 || _value == IntShieldValue ? _value : _value ^ IntShieldValue;
			}
			set
			{
				// Inside this setter, value is the C# setter parameter, not the property named
				// value, so the line masks the incoming number.
				_value = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// url
		[JsonProperty( "url" )]
		public virtual string url
		{
			get
			{
				return _url;
			}
			set
			{
				_url = value;
			}
		}

		// title
		[JsonProperty( "title" )]
		public virtual string title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		// description
		[JsonProperty( "description" )]
		public virtual string description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		// missionRewardNumber
		[JsonProperty( "mission_reward_number" )]
		public virtual int missionRewardNumber
		{
			get
			{
				return _missionRewardNumber == 0 || _missionRewardNumber == IntShieldValue ? _missionRewardNumber : _missionRewardNumber ^ IntShieldValue;
			}
			set
			{
				_missionRewardNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// unlockMissionId
		[JsonProperty( "unlock_mission_id" )]
		public virtual int unlockMissionId
		{
			get
			{
				return _unlockMissionId == 0 || _unlockMissionId == IntShieldValue ? _unlockMissionId : _unlockMissionId ^ IntShieldValue;
			}
			set
			{
				_unlockMissionId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// unlockMissionGroupNumber
		[JsonProperty( "unlock_mission_group_number" )]
		public virtual int unlockMissionGroupNumber
		{
			get
			{
				return _unlockMissionGroupNumber == 0 || _unlockMissionGroupNumber == IntShieldValue ? _unlockMissionGroupNumber : _unlockMissionGroupNumber ^ IntShieldValue;
			}
			set
			{
				_unlockMissionGroupNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// isHidden
		[JsonProperty( "is_hidden" )]
		[JsonConverter( typeof( BoolConverter ) )]
		public virtual bool isHidden
		{
			get
			{
				return _isHidden;
			}
			set
			{
				_isHidden = value;
			}
		}

		// isRemoved
		[JsonProperty( "is_removed" )]
		[JsonConverter( typeof( BoolConverter ) )]
		public virtual bool isRemoved
		{
			get
			{
				return _isRemoved;
			}
			set
			{
				_isRemoved = value;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MissionData Null {
			get {
				return GetNullObject<MissionData>();
			}
		}

		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MissionData>().Clear();
			new SortedDictionary<string, MissionData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// Only the ticks of startAt and endAt are written, so their Kind is not kept across a
			// round trip.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			bw.Write(_type);
			bw.Write(_platform);
			bw.Write(_value);
			// Each null or empty string costs a single length byte of 0 and reads back as an empty
			// string.
			bw.Write(string.IsNullOrEmpty(_url) ? string.Empty : _url);
			bw.Write(string.IsNullOrEmpty(_title) ? string.Empty : _title);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_missionRewardNumber);
			bw.Write(_unlockMissionId);
			bw.Write(_unlockMissionGroupNumber);
			// The two flags end the record at one byte each, so with all three strings empty a
			// record is 49 bytes: seven ints at 4, two tick counts at 8, three 1-byte length
			// prefixes and two flag bytes.
			bw.Write(_isHidden);
			bw.Write(_isRemoved);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			// Reads run in write order into the raw fields, so masked ints stay masked until a
			// getter unmasks them; going through the setters here would mask them a second time.
			_id = br.ReadInt32();
			// An out-of-range tick count from a misaligned stream makes new DateTime throw
			// ArgumentOutOfRangeException instead of producing a wrong time.
			_startAt = new DateTime(br.ReadInt64());
			_endAt = new DateTime(br.ReadInt64());
			_type = br.ReadInt32();
			_platform = br.ReadInt32();
			_value = br.ReadInt32();
			_url = br.ReadString();
			_title = br.ReadString();
			_description = br.ReadString();
			_missionRewardNumber = br.ReadInt32();
			_unlockMissionId = br.ReadInt32();
			_unlockMissionGroupNumber = br.ReadInt32();
			_isHidden = br.ReadBoolean();
			_isRemoved = br.ReadBoolean();
		}
	}
}
