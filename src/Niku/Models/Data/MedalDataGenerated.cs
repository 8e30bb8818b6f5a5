/*
 * Holds a medal record of two strings and three integers for JSON binding and binary storage.
 * Integer backing fields hold value ^ IntShieldValue except when the value is 0 or IntShieldValue.
 * The binary form is id, name, icon, maxAmount and dailyMaxAmount, each integer in its masked
 * state, and ReadFromStream must take them in exactly that order because the stream carries no
 * field markers.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MedalDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MedalDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected string _name;

		protected string _icon;

		protected int _maxAmount;

		protected int _dailyMaxAmount;


		public MedalDataGenerated()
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
				// Setting 5 stores 5 ^ IntShieldValue, and the getter XORs again to return 5, so
				// callers see the number they set.
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// name
		[JsonProperty( "name" )]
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

		// icon
		[JsonProperty( "icon" )]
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

		// maxAmount
		[JsonProperty( "max_amount" )]
		public virtual int maxAmount
		{
			get
			{
				return _maxAmount == 0 || _maxAmount == IntShieldValue ? _maxAmount : _maxAmount ^ IntShieldValue;
			}
			set
			{
				_maxAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// dailyMaxAmount
		[JsonProperty( "daily_max_amount" )]
		public virtual int dailyMaxAmount
		{
			get
			{
				return _dailyMaxAmount == 0 || _dailyMaxAmount == IntShieldValue ? _dailyMaxAmount : _dailyMaxAmount ^ IntShieldValue;
			}
			set
			{
				_dailyMaxAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MedalData Null {
			get {
				return GetNullObject<MedalData>();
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
			new SortedDictionary<int, MedalData>().Clear();
			new SortedDictionary<string, MedalData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			// BinaryWriter writes each string with a length prefix; a null icon goes out as empty
			// text, which ReadString returns as an empty string.
			bw.Write(string.IsNullOrEmpty(_icon) ? string.Empty : _icon);
			bw.Write(_maxAmount);
			bw.Write(_dailyMaxAmount);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			// Assigning straight into the fields, not through the setters, keeps the stored ints
			// from being masked a second time.
			_id = br.ReadInt32();
			_name = br.ReadString();
			_icon = br.ReadString();
			_maxAmount = br.ReadInt32();
			_dailyMaxAmount = br.ReadInt32();
		}
	}
}
