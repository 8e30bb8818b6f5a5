/*
 * Holds one entry that can be obtained in exchange for kajibaPoint: an id, an item type, the
 * kajibaPoint cost field, an item id, an amount and a JSON text field. It is filled only through
 * its JSON-mapped properties; unlike the hero records, it has no binary stream methods. Each int
 * property stores its value XORed with IntShieldValue and reverses the XOR in the getter, while
 * itemOptJson is kept as the raw string. KajibaPointExchangeListData holds an instance of this
 * type in its kajibaPointExchangeItem property.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KajibaPointExchangeItemDataGenerated : AbstractEntity, IdentifiableEntity, KajibaPointExchangeItemDataEntity {
		public KajibaPointExchangeItemDataGenerated() : base() { }

		/// <summary>
		/// XOR key shared by the five int properties; 0 and this value itself are the only inputs
		/// stored unchanged.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _itemType;
		protected int _kajibaPoint;
		protected int _itemId;
		protected int _itemAmount;
		protected string _itemOptJson;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				// Decodes _id on each read; setting 5 stores 7327440 and this getter returns 5
				// again.
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("item_type")]
		public virtual int itemType {
			get {
				return _itemType == 0 || _itemType == IntShieldValue ? _itemType : _itemType ^ IntShieldValue;
			}
			set {
				_itemType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kajiba_point")]
		public virtual int kajibaPoint {
			get {
				// kajibaPoint follows the same encode-on-set and decode-on-get rule as the other
				// ints, so code reading _kajibaPoint directly sees the encoded value.
				return _kajibaPoint == 0 || _kajibaPoint == IntShieldValue ? _kajibaPoint : _kajibaPoint ^ IntShieldValue;
			}
			set {
				_kajibaPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("item_id")]
		public virtual int itemId {
			get {
				return _itemId == 0 || _itemId == IntShieldValue ? _itemId : _itemId ^ IntShieldValue;
			}
			set {
				_itemId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("item_amount")]
		public virtual int itemAmount {
			get {
				return _itemAmount == 0 || _itemAmount == IntShieldValue ? _itemAmount : _itemAmount ^ IntShieldValue;
			}
			set {
				_itemAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		/// <summary>
		/// The string is stored as received; nothing here parses it or checks that it is valid
		/// JSON.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("item_opt_json")]
		public virtual string itemOptJson {
			get {
				return _itemOptJson;
			}
			set {
				_itemOptJson = value;
			}
		}

		public static KajibaPointExchangeItemData Null {
			get {
				return AbstractEntity.GetNullObject<KajibaPointExchangeItemData>();
			}
		}
		public bool isNull {
			get {
				// True when this object is == to the one
				// AbstractEntity.GetNullObject<KajibaPointExchangeItemData>() returns.
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KajibaPointExchangeItemData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KajibaPointExchangeItemData>();
			dummyStrKey.Clear();
		}


	}
}
