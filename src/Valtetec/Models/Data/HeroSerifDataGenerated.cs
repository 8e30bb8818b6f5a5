/*
 * Holds one hero line record: an id, a type, a hero id and two text fields, comment and
 * coliseumLose. The int properties go through the same XOR with IntShieldValue on set and get, and
 * the text properties store their values unchanged. WriteToStream and ReadFromStream move the raw
 * backing fields in a fixed order of three Int32 values followed by two strings, so a stream
 * written by one is only readable by the other while their field order stays the same.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class HeroSerifDataGenerated : AbstractEntity, IBinaryStream, HeroSerifDataEntity, IdentifiableEntity {
		public HeroSerifDataGenerated() : base() { }

		/// <summary>
		/// Both setters and getters XOR with this value, except for 0 and the value itself, which
		/// are stored as is; for example, setting heroId to 2 stores 7327447.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _type;
		protected int _heroId;
		protected string _comment;
		protected string _coliseumLose;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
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
				// The getter undoes the setter's XOR, so heroId always reads back the value last
				// assigned, while _heroId holds the encoded form.
				return _heroId == 0 || _heroId == IntShieldValue ? _heroId : _heroId ^ IntShieldValue;
			}
			set {
				_heroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("comment")]
		public virtual string comment {
			get {
				return _comment;
			}
			set {
				_comment = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("coliseum_lose")]
		public virtual string coliseumLose {
			get {
				return _coliseumLose;
			}
			set {
				_coliseumLose = value;
			}
		}

		public static HeroSerifData Null {
			get {
				return AbstractEntity.GetNullObject<HeroSerifData>();
			}
		}
		public bool isNull {
			get {
				// Uses == against the shared object from
				// AbstractEntity.GetNullObject<HeroSerifData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, HeroSerifData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, HeroSerifData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// The encoded int fields are written as they are, giving 12 bytes before the two
			// strings.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_heroId);
			// Null and empty strings are written the same way, so a null comment reads back as an
			// empty string.
			bw.Write(string.IsNullOrEmpty(_comment) ? string.Empty : _comment);
			bw.Write(string.IsNullOrEmpty(_coliseumLose) ? string.Empty : _coliseumLose);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Must mirror WriteToStream field by field; the fields are assigned directly so the
			// stored values stay encoded exactly once.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_heroId = br.ReadInt32();
			_comment = br.ReadString();
			_coliseumLose = br.ReadString();
		}

	}
}
