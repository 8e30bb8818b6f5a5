/*
 * Holds one hero introduction record (id, type, hero id, name, description), filled either from
 * JSON through the property setters or from a binary stream through ReadFromStream. Each int
 * property keeps its value in the backing field XORed with IntShieldValue and reverses that in the
 * getter, while the strings are stored exactly as given. WriteToStream and ReadFromStream copy the
 * backing fields directly, so the stream carries the encoded ints, and the two methods must list
 * the fields in the same order.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class HeroIntroductionDataGenerated : AbstractEntity, IBinaryStream, HeroIntroductionDataEntity, IdentifiableEntity {
		public HeroIntroductionDataGenerated() : base() { }

		/// <summary>
		/// Key for every int field here: a setter stores value ^ IntShieldValue and the getter XORs
		/// again, so setting 1 stores 7327444 and reading gives 1 back.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _type;
		protected int _heroId;
		protected string _name;
		protected string _description;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				// 0 and IntShieldValue pass through unchanged both ways; because v ^
				// IntShieldValue is 0 only when v is IntShieldValue, and is IntShieldValue only
				// when v is 0, skipping them still returns exactly what was set.
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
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
		[Newtonsoft.Json.JsonProperty("hero_id")]
		public virtual int heroId {
			get {
				return _heroId == 0 || _heroId == IntShieldValue ? _heroId : _heroId ^ IntShieldValue;
			}
			set {
				_heroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("description")]
		public virtual string description {
			get {
				return _description;
			}
			set {
				_description = value;
			}
		}

		public static HeroIntroductionData Null {
			get {
				return AbstractEntity.GetNullObject<HeroIntroductionData>();
			}
		}
		public bool isNull {
			get {
				// Compares this instance with == against the object AbstractEntity.GetNullObject
				// returns for HeroIntroductionData.
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, HeroIntroductionData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, HeroIntroductionData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// Writes the stored XORed value rather than the id property, which is why
			// ReadFromStream assigns _id directly instead of going through the setter, which would
			// encode it a second time.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_heroId);
			// A null name is written as an empty string, so after a round trip it comes back as ""
			// rather than null.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Reads three Int32 values and then two length-prefixed strings, the same order
			// WriteToStream uses; reordering either method without the other shifts every later
			// field.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_heroId = br.ReadInt32();
			_name = br.ReadString();
			_description = br.ReadString();
		}

	}
}
