/*
 * Defines a trap record with an id, two kind codes (type and trapType), a value and an x and y
 * position, as an abstract base over AbstractEntity loaded from JSON or a binary stream. Each int
 * is kept XOR-ed with IntShieldValue in its field and unmasked by its property. The stream methods
 * move the masked fields unchanged, in one shared order.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class NewEnemyTrapDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, NewEnemyTrapDataEntity {
		/// <summary>
		/// Mask key for all six int fields. The binary form depends on it, so data written earlier
		/// no longer decodes correctly if it changes.
		/// </summary>
		private const int IntShieldValue = 9845851;
		private const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// Masked storage, so a raw read of _x gives the real coordinate only when it is 0 or
		/// equals the key.
		/// </summary>
		protected int _id;
		protected int _type;
		protected int _value;
		protected int _trapType;
		protected int _x;
		protected int _y;

		public NewEnemyTrapDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			// Returns 0 and the key unchanged and XORs anything else. A stored 0 therefore reads
			// as 0 without any decoding.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return (_type == 0 || _type == IntShieldValue) ? _type : (_type ^ IntShieldValue); }
			set { _type = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("value")]
		public virtual int value {
			get { return (_value == 0 || _value == IntShieldValue) ? _value : (_value ^ IntShieldValue); }
			// Inside this setter, value is the incoming value, not the value property. Both the
			// test and the XOR apply to the new value.
			set { _value = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("trap_type")]
		public virtual int trapType {
			get { return (_trapType == 0 || _trapType == IntShieldValue) ? _trapType : (_trapType ^ IntShieldValue); }
			set { _trapType = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("x")]
		public virtual int x {
			get { return (_x == 0 || _x == IntShieldValue) ? _x : (_x ^ IntShieldValue); }
			set { _x = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("y")]
		public virtual int y {
			get { return (_y == 0 || _y == IntShieldValue) ? _y : (_y ^ IntShieldValue); }
			set { _y = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		public static NewEnemyTrapData Null {
			// Placeholder NewEnemyTrapData from the base class, which isNull compares against with
			// ==.
			get { return GetNullObject<NewEnemyTrapData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, NewEnemyTrapData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, NewEnemyTrapData>();
			keyNames.Clear();
		}

		/// <summary>
		/// Writes six 4-byte ints in the order id, type, value, trapType, x, y.
		/// </summary>
		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_value);
			bw.Write(_trapType);
			bw.Write(_x);
			bw.Write(_y);
		}

		/// <summary>
		/// Must read the six ints in the same order WriteToStream writes them. A mismatch would
		/// silently shift values into the wrong fields, for example x into trapType.
		/// </summary>
		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_value = br.ReadInt32();
			_trapType = br.ReadInt32();
			_x = br.ReadInt32();
			_y = br.ReadInt32();
		}
	}
}
