/*
 * Holds a record with an id, a start and end time, two strings and a type number, bound to JSON
 * (the times through DateTimeConverter) and to a binary layout. Integer fields are stored
 * XOR-masked by their setters, while the DateTime and string fields are kept as given.
 * WriteToStream emits the masked ints, the two times as tick counts and the strings, and
 * ReadFromStream rebuilds them in the same order.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MedalExchangeDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MedalExchangeDataEntity
		, TermEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected DateTime _startAt;

		protected DateTime _endAt;

		protected string _name;

		protected string _description;

		protected int _type;


		public MedalExchangeDataGenerated()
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
				// A type of 0 stays 0 in the field, so a default-constructed entity reads back 0
				// through the getter.
				_type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MedalExchangeData Null {
			get {
				return GetNullObject<MedalExchangeData>();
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
			new SortedDictionary<int, MedalExchangeData>().Clear();
			new SortedDictionary<string, MedalExchangeData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// Only Ticks is written, so DateTimeKind is not kept: a time set as UTC reads back
			// with Kind Unspecified, though its tick value is unchanged.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_type);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			// new DateTime(ticks) throws ArgumentOutOfRangeException if the eight bytes read fall
			// outside the DateTime tick range, as happens when the stream is read with a different
			// field layout.
			_startAt = new DateTime(br.ReadInt64());
			_endAt = new DateTime(br.ReadInt64());
			_name = br.ReadString();
			_description = br.ReadString();
			_type = br.ReadInt32();
		}
	}
}
