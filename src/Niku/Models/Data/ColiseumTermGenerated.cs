/*
 * Describes one coliseum term: an id, a start time, an end time, a name and a tournament number.
 * It can be loaded from JSON or from a binary stream. The two DateTime properties are not masked,
 * and in JSON they are parsed by the DateTimeConverter in Niku.Models.Data.Response. The int
 * properties use the XOR mask with IntShieldValue. The stream methods move the raw fields in one
 * order: id, start ticks, end ticks, name, tournament number.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumTermGenerated : AbstractEntity
		, IBinaryStream
		, ColiseumTermEntity
		, IdentifiableEntity
		, TermEntity
	{	
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected int  _id ;
		protected DateTime  _startAt ;
		protected DateTime  _endAt ;
		protected string  _name ;
		protected int  _tournamentNumber ;
		
		public ColiseumTermGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("start_at")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime startAt
		{
			get { return _startAt; }
			set { _startAt = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("end_at")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime endAt
		{
			get { return _endAt; }
			set { _endAt = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("tournament_number")]
		public virtual int tournamentNumber
		{
			get { return (_tournamentNumber == IntShieldValue || _tournamentNumber == 0) ? _tournamentNumber : _tournamentNumber ^ IntShieldValue; }
			set { _tournamentNumber = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ColiseumTerm; isNull compares
		/// against it with ==.
		/// </summary>
		public static ColiseumTerm Null { get { return GetNullObject<ColiseumTerm>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumTerm>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumTerm>();
			sd2.Clear();
		}
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Only Ticks is written, 8 bytes per time, so the DateTimeKind is not kept.
			// ReadFromStream rebuilds each time with new DateTime(ticks), whose Kind is
			// Unspecified.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(_tournamentNumber);
		}
		public void ReadFromStream(BinaryReader br)
		{
			// The ints are read straight into the fields in masked form, matching WriteToStream,
			// which wrote them without going through the getters.
			_id = br.ReadInt32();
			_startAt = new DateTime(br.ReadInt64());
			_endAt = new DateTime(br.ReadInt64());
			_name = br.ReadString();
			_tournamentNumber = br.ReadInt32();
		}
	}
}
