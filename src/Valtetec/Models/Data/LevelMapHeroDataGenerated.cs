/*
 * Holds one row of the level map: an id, a level, an exp value and a type, all ints. Each property
 * stores its value XORed with IntShieldValue, except for 0 and the key itself, and decodes it on
 * get. WriteToStream and ReadFromStream move the four encoded backing fields as a fixed 16-byte
 * record, so the field order in both methods must match.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class LevelMapHeroDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, LevelMapHeroDataEntity {
		public LevelMapHeroDataGenerated() : base() { }

		/// <summary>
		/// XOR key for all four fields; setting level to 4 stores 7327441, and reading level
		/// returns 4.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _level;
		protected int _exp;
		protected int _type;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("level")]
		public virtual int level {
			get {
				return _level == 0 || _level == IntShieldValue ? _level : _level ^ IntShieldValue;
			}
			set {
				_level = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("exp")]
		public virtual int exp {
			get {
				// Returns the decoded exp; code that reads _exp directly gets the encoded form.
				return _exp == 0 || _exp == IntShieldValue ? _exp : _exp ^ IntShieldValue;
			}
			set {
				_exp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("type")]
		public virtual int type {
			get {
				return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue;
			}
			set {
				_type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static LevelMapHeroData Null {
			get {
				return AbstractEntity.GetNullObject<LevelMapHeroData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against AbstractEntity.GetNullObject<LevelMapHeroData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, LevelMapHeroData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, LevelMapHeroData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// Writes the stored values, not the decoded properties, so the bytes in the stream
			// depend on IntShieldValue.
			bw.Write(_id);
			bw.Write(_level);
			bw.Write(_exp);
			bw.Write(_type);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Reads four Int32 values in the order WriteToStream wrote them.
			_id = br.ReadInt32();
			_level = br.ReadInt32();
			_exp = br.ReadInt32();
			_type = br.ReadInt32();
		}

	}
}
