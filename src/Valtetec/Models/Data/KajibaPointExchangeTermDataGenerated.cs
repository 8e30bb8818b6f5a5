/*
 * Holds an id and a start and end time for a kajibaPoint exchange period, and exposes them through
 * TermEntity as well. The id is stored XORed with IntShieldValue and decoded on read, while both
 * DateTime values are parsed by DateTimeConverter and stored unchanged. Nothing here enforces any
 * order between startAt and endAt.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KajibaPointExchangeTermDataGenerated : AbstractEntity, IdentifiableEntity, KajibaPointExchangeTermDataEntity, TermEntity {
		public KajibaPointExchangeTermDataGenerated() : base() { }

		/// <summary>
		/// Only _id is encoded with this key; the two DateTime fields are stored as is.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected global::System.DateTime _startAt;
		protected global::System.DateTime _endAt;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		/// <summary>
		/// DateTimeConverter handles the start_at JSON value before the setter stores it.
		/// </summary>
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		[Newtonsoft.Json.JsonProperty("start_at")]
		public virtual global::System.DateTime startAt {
			get {
				return _startAt;
			}
			set {
				_startAt = value;
			}
		}
		/// <summary>
		/// end_at goes through the same converter as start_at, so both fields are parsed the same
		/// way.
		/// </summary>
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		[Newtonsoft.Json.JsonProperty("end_at")]
		public virtual global::System.DateTime endAt {
			get {
				return _endAt;
			}
			set {
				_endAt = value;
			}
		}

		public static KajibaPointExchangeTermData Null {
			get {
				return AbstractEntity.GetNullObject<KajibaPointExchangeTermData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against
				// AbstractEntity.GetNullObject<KajibaPointExchangeTermData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KajibaPointExchangeTermData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KajibaPointExchangeTermData>();
			dummyStrKey.Clear();
		}


	}
}
