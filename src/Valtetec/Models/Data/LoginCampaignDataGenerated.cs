/*
 * Holds one login campaign record: its id, active period, name, term text, icons, rank limit and
 * maximum count, filled from JSON or from a binary stream. The ints id, upperRankLimit and
 * maxCount are stored XOR-masked with IntShieldValue in their backing fields and unmasked by the
 * getters, with 0 and IntShieldValue stored raw; strings and dates are held as given.
 * WriteToStream and ReadFromStream copy the backing fields directly in one fixed order, so the
 * stream holds the masked ints and the two methods must change together.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data
{
	[System.Serializable]
	public abstract class LoginCampaignDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, LoginCampaignDataEntity, TermEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;
		
		protected int _id;
		protected System.DateTime _startAt;
		protected System.DateTime _endAt;
		protected string _name;
		protected string _campaignTerm;
		protected string _icon;
		protected string _characterIcon;
		protected int _upperRankLimit;
		protected int _maxCount;
		
		public LoginCampaignDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get
			{
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				// For example, setting id to v stores v ^ IntShieldValue, and the getter applies
				// the same XOR to return v. Only 0 and IntShieldValue skip the XOR, and no other v
				// masks to either of them, so the raw and masked cases stay apart.
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("start_at")]
		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual System.DateTime startAt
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
		
		[Newtonsoft.Json.JsonPropertyAttribute("end_at")]
		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual System.DateTime endAt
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
		
		[Newtonsoft.Json.JsonPropertyAttribute("name")]
		public virtual string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("campaign_term")]
		public virtual string campaignTerm
		{
			get
			{
				return _campaignTerm;
			}
			set
			{
				_campaignTerm = value;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("icon")]
		public virtual string icon
		{
			get
			{
				return _icon;
			}
			set
			{
				_icon = value;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("character_icon")]
		public virtual string characterIcon
		{
			get
			{
				return _characterIcon;
			}
			set
			{
				_characterIcon = value;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("upper_rank_limit")]
		public virtual int upperRankLimit
		{
			get
			{
				return _upperRankLimit == 0 || _upperRankLimit == IntShieldValue ? _upperRankLimit : _upperRankLimit ^ IntShieldValue;
			}
			set
			{
				_upperRankLimit = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("max_count")]
		public virtual int maxCount
		{
			get
			{
				return _maxCount == 0 || _maxCount == IntShieldValue ? _maxCount : _maxCount ^ IntShieldValue;
			}
			set
			{
				_maxCount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		
		public static LoginCampaignData Null
		{
			get
			{
				return AbstractEntity.GetNullObject<LoginCampaignData>();
			}
		}
		
		/// <summary>
		/// Return true if this instance is null.
		/// </summary>
		public bool isNull
		{
			get
			{
				// Uses reference comparison against the shared object from Null, so a copy with
				// identical fields still reports false.
				return (object)this == (object)Null;
			}
		}
		
		private void aotCompilerHint()
		{
			System.Collections.Generic.SortedDictionary<int, LoginCampaignData> a = new System.Collections.Generic.SortedDictionary<int, LoginCampaignData>();
			a.Clear();
			System.Collections.Generic.SortedDictionary<string, LoginCampaignData> b = new System.Collections.Generic.SortedDictionary<string, LoginCampaignData>();
			b.Clear();
		}
		
		#region IBinaryStream implementation
		
		public void WriteToStream(System.IO.BinaryWriter bw)
		{
			bw.Write(_id);
			// Dates go out as raw Ticks without their Kind, and ReadFromStream rebuilds them with
			// Kind Unspecified.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			// Null strings are written as empty strings, since BinaryWriter.Write(string) does not
			// accept null, and they read back as empty.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_campaignTerm) ? string.Empty : _campaignTerm);
			bw.Write(string.IsNullOrEmpty(_icon) ? string.Empty : _icon);
			bw.Write(string.IsNullOrEmpty(_characterIcon) ? string.Empty : _characterIcon);
			bw.Write(_upperRankLimit);
			bw.Write(_maxCount);
		}
		
		public void ReadFromStream(System.IO.BinaryReader br)
		{
			// Each read mirrors a write in WriteToStream in type and order; changing one side
			// without the other misaligns every later field.
			_id = br.ReadInt32();
			_startAt = new System.DateTime(br.ReadInt64());
			_endAt = new System.DateTime(br.ReadInt64());
			_name = br.ReadString();
			_campaignTerm = br.ReadString();
			_icon = br.ReadString();
			_characterIcon = br.ReadString();
			_upperRankLimit = br.ReadInt32();
			_maxCount = br.ReadInt32();
		}
		
		#endregion
	}
}
