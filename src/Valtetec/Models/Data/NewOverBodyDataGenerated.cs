/*
 * Defines a record holding an id and ten integer slots, eap0 to eap9, as an abstract base over
 * AbstractEntity. Instances can be filled through Json.NET properties or from binary data.
 * Properties mask each value with IntShieldValue by XOR on the way in and unmask it on the way
 * out, so the protected fields never hold the plain numbers, apart from 0 and the key itself.
 * WriteToStream and ReadFromStream pass those masked fields through untouched, in matching order.
 * A shared placeholder from the base class stands for a missing record.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class NewOverBodyDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, NewOverBodyDataEntity {
		/// <summary>
		/// Integer mask. Binary data written by WriteToStream only decodes correctly while this
		/// value stays the same.
		/// </summary>
		private const int IntShieldValue = 9845851;
		private const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// Masked storage. Subclasses that read these fields directly get the masked form, not the
		/// real value.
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

		public NewOverBodyDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			// Decodes by XOR unless the stored value is 0 or the key. Worked case: setting 12
			// stores 12 ^ IntShieldValue, which is neither 0 nor the key, so the getter XORs it
			// and returns 12.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			// Also the path Json.NET uses for "id", so JSON input is masked on arrival.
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


		public static NewOverBodyData Null {
			// Placeholder NewOverBodyData supplied by the base class, used to stand in for a
			// record that was not found.
			get { return GetNullObject<NewOverBodyData>(); }
		}

		public bool isNull {
			// True only when this instance is the object returned by Null, compared with ==.
			get { return this == Null; }
		}

		/// <summary>
		/// Builds and clears one SortedDictionary keyed by int and one keyed by string, both with
		/// this entity type as the value. No other state changes.
		/// </summary>
		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, NewOverBodyData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, NewOverBodyData>();
			keyNames.Clear();
		}

		/// <summary>
		/// Emits eleven 4-byte ints, id then eap0 through eap9. The field count and order are the
		/// whole format, with no header or length.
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
		/// Loads the masked ints directly into the fields in write order. The properties decode
		/// them afterwards.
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
