/*
 * Holds one row of an exchange list: an id, a nested KajibaPointExchangeItemData, an item map id,
 * an exchange limit and an isNew flag, all mapped from JSON keys. The int properties keep an
 * encoded copy in their backing fields by XORing with IntShieldValue on set and again on get. The
 * nested item and the flag are stored as given, and isNew is read through the BoolConverter named
 * in its attribute.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KajibaPointExchangeListDataGenerated : AbstractEntity, IdentifiableEntity, KajibaPointExchangeListDataEntity {
		public KajibaPointExchangeListDataGenerated() : base() { }

		/// <summary>
		/// XOR key for id, exchangeItemMapId and exchangeLimit; a value of 0 or equal to this key
		/// is stored as is.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		/// <summary>
		/// Keeps the reference it is given; if the JSON has no kajiba_point_exchange_item key, the
		/// setter is not called and this stays null.
		/// </summary>
		protected KajibaPointExchangeItemData _kajibaPointExchangeItem;
		protected int _exchangeItemMapId;
		protected int _exchangeLimit;
		protected bool _isNew;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kajiba_point_exchange_item")]
		public virtual KajibaPointExchangeItemData kajibaPointExchangeItem {
			get {
				return _kajibaPointExchangeItem;
			}
			set {
				_kajibaPointExchangeItem = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("exchange_item_map_id")]
		public virtual int exchangeItemMapId {
			get {
				return _exchangeItemMapId == 0 || _exchangeItemMapId == IntShieldValue ? _exchangeItemMapId : _exchangeItemMapId ^ IntShieldValue;
			}
			set {
				_exchangeItemMapId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("exchange_limit")]
		public virtual int exchangeLimit {
			get {
				// Returns the decoded limit; an exchangeLimit of 0 is stored and returned as 0
				// without any XOR.
				return _exchangeLimit == 0 || _exchangeLimit == IntShieldValue ? _exchangeLimit : _exchangeLimit ^ IntShieldValue;
			}
			set {
				_exchangeLimit = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		/// <summary>
		/// The value comes through BoolConverter instead of the default JSON boolean handling, and
		/// is stored without encoding.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("is_new")]
		[Newtonsoft.Json.JsonConverter(typeof(Niku.Models.Data.Response.BoolConverter))]
		public virtual bool isNew {
			get {
				return _isNew;
			}
			set {
				_isNew = value;
			}
		}

		public static KajibaPointExchangeListData Null {
			get {
				return AbstractEntity.GetNullObject<KajibaPointExchangeListData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against the object
				// AbstractEntity.GetNullObject<KajibaPointExchangeListData>() returns.
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KajibaPointExchangeListData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KajibaPointExchangeListData>();
			dummyStrKey.Clear();
		}


	}
}
