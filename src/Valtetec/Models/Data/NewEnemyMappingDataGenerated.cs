/*
 * Defines one record of an id plus ten integer slots, eap0 to eap9, as an abstract base over
 * AbstractEntity that can be filled from JSON through Json.NET or from a binary stream. Every
 * integer field holds its value XOR-ed with IntShieldValue, and the properties undo that when
 * read. WriteToStream and ReadFromStream copy the fields as stored, already masked, in one fixed
 * order, so data written by one is read back by the other. Null hands out a placeholder instance
 * from the base class, and isNull tests for it.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class NewEnemyMappingDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, NewEnemyMappingDataEntity {
		/// <summary>
		/// Mask applied to every int field. Changing it makes existing in-memory fields and any
		/// binary data written earlier decode to different numbers.
		/// </summary>
		private const int IntShieldValue = 9845851;
		private const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// All backing fields below hold masked values. Only the stream methods should touch them
		/// directly; other code should go through the properties.
		/// </summary>
		protected int _id;
		protected int _eap0;
		protected int _eap1;
		protected int _eap2;
		protected int _eap3;
		protected int _eap4;
		protected int _eap5;
		protected int _eap6;
		protected int _eap7;
		protected int _eap8;
		protected int _eap9;

		public NewEnemyMappingDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			// Zero and IntShieldValue itself pass through unchanged, and any other value is XOR-ed
			// back. For example, storing 5 keeps 5 ^ IntShieldValue, and reading XORs again to
			// give 5. The two exceptions stay consistent: a masked value can only equal 0 when the
			// input was IntShieldValue, and can only equal IntShieldValue when the input was 0,
			// and both of those inputs are stored raw.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			// Json.NET assigns through this setter, so values loaded from "id" in JSON are masked
			// the same way as values set in code.
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap0")]
		public virtual int eap0 {
			get { return (_eap0 == 0 || _eap0 == IntShieldValue) ? _eap0 : (_eap0 ^ IntShieldValue); }
			set { _eap0 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap1")]
		public virtual int eap1 {
			get { return (_eap1 == 0 || _eap1 == IntShieldValue) ? _eap1 : (_eap1 ^ IntShieldValue); }
			set { _eap1 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap2")]
		public virtual int eap2 {
			get { return (_eap2 == 0 || _eap2 == IntShieldValue) ? _eap2 : (_eap2 ^ IntShieldValue); }
			set { _eap2 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap3")]
		public virtual int eap3 {
			get { return (_eap3 == 0 || _eap3 == IntShieldValue) ? _eap3 : (_eap3 ^ IntShieldValue); }
			set { _eap3 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap4")]
		public virtual int eap4 {
			get { return (_eap4 == 0 || _eap4 == IntShieldValue) ? _eap4 : (_eap4 ^ IntShieldValue); }
			set { _eap4 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap5")]
		public virtual int eap5 {
			get { return (_eap5 == 0 || _eap5 == IntShieldValue) ? _eap5 : (_eap5 ^ IntShieldValue); }
			set { _eap5 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap6")]
		public virtual int eap6 {
			get { return (_eap6 == 0 || _eap6 == IntShieldValue) ? _eap6 : (_eap6 ^ IntShieldValue); }
			set { _eap6 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap7")]
		public virtual int eap7 {
			get { return (_eap7 == 0 || _eap7 == IntShieldValue) ? _eap7 : (_eap7 ^ IntShieldValue); }
			set { _eap7 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap8")]
		public virtual int eap8 {
			get { return (_eap8 == 0 || _eap8 == IntShieldValue) ? _eap8 : (_eap8 ^ IntShieldValue); }
			set { _eap8 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("eap9")]
		public virtual int eap9 {
			get { return (_eap9 == 0 || _eap9 == IntShieldValue) ? _eap9 : (_eap9 ^ IntShieldValue); }
			set { _eap9 = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}


		public static NewEnemyMappingData Null {
			// Returns whatever placeholder of the concrete NewEnemyMappingData type the base class
			// supplies.
			get { return GetNullObject<NewEnemyMappingData>(); }
		}

		public bool isNull {
			// Uses == to compare this instance with the Null placeholder. It is true only when
			// this object is that placeholder.
			get { return this == Null; }
		}

		/// <summary>
		/// Creates two SortedDictionary instances, keyed by int and by string, with this entity
		/// type as the value, then clears them. Nothing is returned or kept.
		/// </summary>
		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, NewEnemyMappingData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, NewEnemyMappingData>();
			keyNames.Clear();
		}

		/// <summary>
		/// Writes eleven 4-byte ints in declaration order, id first. The layout is fixed by this
		/// order, so adding or reordering a field means changing ReadFromStream the same way.
		/// </summary>
		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_eap0);
			bw.Write(_eap1);
			bw.Write(_eap2);
			bw.Write(_eap3);
			bw.Write(_eap4);
			bw.Write(_eap5);
			bw.Write(_eap6);
			bw.Write(_eap7);
			bw.Write(_eap8);
			bw.Write(_eap9);
		}

		/// <summary>
		/// Reads values straight into the masked fields with no XOR. This is right only because
		/// WriteToStream wrote them already masked with the same IntShieldValue.
		/// </summary>
		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_eap0 = br.ReadInt32();
			_eap1 = br.ReadInt32();
			_eap2 = br.ReadInt32();
			_eap3 = br.ReadInt32();
			_eap4 = br.ReadInt32();
			_eap5 = br.ReadInt32();
			_eap6 = br.ReadInt32();
			_eap7 = br.ReadInt32();
			_eap8 = br.ReadInt32();
			_eap9 = br.ReadInt32();
		}
	}
}
