/*
 * Holds one login bonus image record, its id, active period, icon, type and platform, filled from
 * JSON through the Newtonsoft attributes or from a binary stream. The int fields are kept
 * XOR-masked with IntShieldValue in their backing fields and unmasked by the getters, while the
 * dates and icon are held as given. WriteToStream and ReadFromStream copy the backing fields
 * directly, so the stream carries the masked ints.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data
{
	[System.Serializable]
	public abstract class LoginBonusImageDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, LoginBonusImageDataEntity, TermEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;
		
		protected int _id;
		protected System.DateTime _startAt;
		protected System.DateTime _endAt;
		protected string _icon;
		protected int _type;
		protected int _platform;
		
		public LoginBonusImageDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get
			{
				// 0 and IntShieldValue skip the XOR in both directions. XOR with one constant
				// undoes itself, and no other input masks to either of those two values, so every
				// int set here reads back unchanged.
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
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
		
		[Newtonsoft.Json.JsonPropertyAttribute("type")]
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
		
		[Newtonsoft.Json.JsonPropertyAttribute("platform")]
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
		
		public static LoginBonusImageData Null
		{
			get
			{
				return AbstractEntity.GetNullObject<LoginBonusImageData>();
			}
		}
		
		/// <summary>
		/// Return true if this instance is null.
		/// </summary>
		public bool isNull
		{
			get
			{
				// Casting both sides to object forces a reference comparison, so only the exact
				// shared instance returned by Null counts as null.
				return (object)this == (object)Null;
			}
		}
		
		private void aotCompilerHint()
		{
			System.Collections.Generic.SortedDictionary<int, LoginBonusImageData> a = new System.Collections.Generic.SortedDictionary<int, LoginBonusImageData>();
			a.Clear();
			System.Collections.Generic.SortedDictionary<string, LoginBonusImageData> b = new System.Collections.Generic.SortedDictionary<string, LoginBonusImageData>();
			b.Clear();
		}
		
		#region IBinaryStream implementation
		
		public void WriteToStream(System.IO.BinaryWriter bw)
		{
			bw.Write(_id);
			// Only Ticks is written, so ReadFromStream rebuilds each date with Kind Unspecified.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			// A null icon is written as an empty string and reads back as empty, not null.
			bw.Write(string.IsNullOrEmpty(_icon) ? string.Empty : _icon);
			bw.Write(_type);
			bw.Write(_platform);
		}
		
		public void ReadFromStream(System.IO.BinaryReader br)
		{
			// Reads must keep the field order and types of WriteToStream, or every later field is
			// misread.
			_id = br.ReadInt32();
			_startAt = new System.DateTime(br.ReadInt64());
			_endAt = new System.DateTime(br.ReadInt64());
			_icon = br.ReadString();
			_type = br.ReadInt32();
			_platform = br.ReadInt32();
		}
		
		#endregion
	}
}
