/*
 * Holds one row pairing a group number with a mission id. Its three int properties are masked with
 * IntShieldValue, and its binary form is 12 bytes: id, groupNumber and missionId in that order.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MissionGroupDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MissionGroupDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected int _groupNumber;

		protected int _missionId;


		public MissionGroupDataGenerated()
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

		// groupNumber
		[JsonProperty( "group_number" )]
		public virtual int groupNumber
		{
			get
			{
				return _groupNumber == 0 || _groupNumber == IntShieldValue ? _groupNumber : _groupNumber ^ IntShieldValue;
			}
			set
			{
				// A group number of 0 is stored unmasked, so it matches the field default and an
				// unset row reads 0.
				_groupNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// missionId
		[JsonProperty( "mission_id" )]
		public virtual int missionId
		{
			get
			{
				return _missionId == 0 || _missionId == IntShieldValue ? _missionId : _missionId ^ IntShieldValue;
			}
			set
			{
				_missionId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MissionGroupData Null {
			get {
				return GetNullObject<MissionGroupData>();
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
			new SortedDictionary<int, MissionGroupData>().Clear();
			new SortedDictionary<string, MissionGroupData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			// Masked fields are written as stored; XOR with a fixed constant is its own inverse,
			// so the reader needs no key and only the getters ever unmask.
			bw.Write(_id);
			bw.Write(_groupNumber);
			bw.Write(_missionId);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			// ReadInt32 throws EndOfStreamException if fewer than 4 bytes remain, so a truncated
			// record fails here instead of leaving default values.
			_id = br.ReadInt32();
			_groupNumber = br.ReadInt32();
			_missionId = br.ReadInt32();
		}
	}
}
