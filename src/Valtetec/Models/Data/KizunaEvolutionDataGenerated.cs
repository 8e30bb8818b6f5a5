/*
 * Holds one evolution record linking a hero id to an evolution hero id, with a material number,
 * two flags and a publish time. JSON fills it through the properties: ints are XORed with
 * IntShieldValue on set and decoded on get, the bools pass through BoolConverter, and publishAt
 * passes through DateTimeConverter. The binary form written by WriteToStream and read back by
 * ReadFromStream is fixed-length: four Int32 values, two one-byte booleans and one Int64 tick
 * count, 26 bytes per record in total. Both stream methods work on the backing fields, so the
 * stored ints stay encoded across a write and read.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KizunaEvolutionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, KizunaEvolutionDataEntity {
		public KizunaEvolutionDataGenerated() : base() { }

		/// <summary>
		/// XOR key for the four int fields; 0 and this value are stored unchanged, and any other
		/// value v is stored as v ^ IntShieldValue.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _heroId;
		protected int _evolutionHeroId;
		protected int _kizunaEvolutionMaterialNumber;
		protected bool _overLimit;
		protected bool _isSlide;
		protected global::System.DateTime _publishAt;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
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
		[Newtonsoft.Json.JsonProperty("evolution_hero_id")]
		public virtual int evolutionHeroId {
			get {
				return _evolutionHeroId == 0 || _evolutionHeroId == IntShieldValue ? _evolutionHeroId : _evolutionHeroId ^ IntShieldValue;
			}
			set {
				_evolutionHeroId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kizuna_evolution_material_number")]
		public virtual int kizunaEvolutionMaterialNumber {
			get {
				// kizunaEvolutionMaterialNumber uses the same JSON key as the property in
				// KizunaEvolutionMaterialData and is decoded here in the same way.
				return _kizunaEvolutionMaterialNumber == 0 || _kizunaEvolutionMaterialNumber == IntShieldValue ? _kizunaEvolutionMaterialNumber : _kizunaEvolutionMaterialNumber ^ IntShieldValue;
			}
			set {
				_kizunaEvolutionMaterialNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("over_limit")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
		public virtual bool overLimit {
			get {
				return _overLimit;
			}
			set {
				_overLimit = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("is_slide")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
		public virtual bool isSlide {
			get {
				return _isSlide;
			}
			set {
				_isSlide = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("publish_at")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual global::System.DateTime publishAt {
			get {
				return _publishAt;
			}
			set {
				_publishAt = value;
			}
		}

		public static KizunaEvolutionData Null {
			get {
				return AbstractEntity.GetNullObject<KizunaEvolutionData>();
			}
		}
		public bool isNull {
			get {
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KizunaEvolutionData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KizunaEvolutionData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// Writes the four encoded Int32 fields first, 16 bytes, in declaration order.
			bw.Write(_id);
			bw.Write(_heroId);
			bw.Write(_evolutionHeroId);
			bw.Write(_kizunaEvolutionMaterialNumber);
			// BinaryWriter writes each bool as a single byte, adding 2 bytes.
			bw.Write(_overLimit);
			bw.Write(_isSlide);
			// Only the tick count is written, 8 bytes, so the DateTimeKind of _publishAt is not
			// kept.
			bw.Write(_publishAt.Ticks);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Reads fields back in the same order WriteToStream wrote them; a mismatch would
			// misread every field that follows.
			_id = br.ReadInt32();
			_heroId = br.ReadInt32();
			_evolutionHeroId = br.ReadInt32();
			_kizunaEvolutionMaterialNumber = br.ReadInt32();
			_overLimit = br.ReadBoolean();
			_isSlide = br.ReadBoolean();
			// Rebuilds the time from ticks alone, so the result has DateTimeKind.Unspecified
			// whatever kind was written.
			_publishAt = new global::System.DateTime(br.ReadInt64());
		}

	}
}
