/*
 * Holds one evolution material entry: an id, the material number it belongs under, an item type,
 * an item id, an amount and a kizuna value. Every field is an int, stored XORed with
 * IntShieldValue except for 0 and the key itself, and decoded by the property getter. Each record
 * has the same fixed binary layout of six Int32 values, 24 bytes, written by WriteToStream and
 * read back by ReadFromStream in the same order. Because both methods use the backing fields, the
 * stream holds the encoded values, and a reader must use the same IntShieldValue to decode them.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KizunaEvolutionMaterialDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, KizunaEvolutionMaterialDataEntity {
		public KizunaEvolutionMaterialDataGenerated() : base() { }

		/// <summary>
		/// XOR key for all six int fields; setting amount to 3 stores 7327446, and the getter XORs
		/// it back to 3.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _kizunaEvolutionMaterialNumber;
		protected int _itemType;
		protected int _itemId;
		protected int _amount;
		protected int _kizuna;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kizuna_evolution_material_number")]
		public virtual int kizunaEvolutionMaterialNumber {
			get {
				return _kizunaEvolutionMaterialNumber == 0 || _kizunaEvolutionMaterialNumber == IntShieldValue ? _kizunaEvolutionMaterialNumber : _kizunaEvolutionMaterialNumber ^ IntShieldValue;
			}
			set {
				_kizunaEvolutionMaterialNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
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
		[Newtonsoft.Json.JsonProperty("item_id")]
		public virtual int itemId {
			get {
				return _itemId == 0 || _itemId == IntShieldValue ? _itemId : _itemId ^ IntShieldValue;
			}
			set {
				_itemId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("amount")]
		public virtual int amount {
			get {
				return _amount == 0 || _amount == IntShieldValue ? _amount : _amount ^ IntShieldValue;
			}
			set {
				_amount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("kizuna")]
		public virtual int kizuna {
			get {
				// kizuna follows the same rule as the other ints: 0 and IntShieldValue are
				// returned unchanged, and anything else is XORed back.
				return _kizuna == 0 || _kizuna == IntShieldValue ? _kizuna : _kizuna ^ IntShieldValue;
			}
			set {
				_kizuna = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static KizunaEvolutionMaterialData Null {
			get {
				return AbstractEntity.GetNullObject<KizunaEvolutionMaterialData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against
				// AbstractEntity.GetNullObject<KizunaEvolutionMaterialData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KizunaEvolutionMaterialData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KizunaEvolutionMaterialData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// Writes six raw Int32 values, 24 bytes, with no length prefix or version marker, so
			// the reader relies on the order alone.
			bw.Write(_id);
			bw.Write(_kizunaEvolutionMaterialNumber);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_amount);
			bw.Write(_kizuna);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Mirrors WriteToStream one field at a time and assigns the backing fields directly,
			// so nothing is encoded twice.
			_id = br.ReadInt32();
			_kizunaEvolutionMaterialNumber = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_amount = br.ReadInt32();
			_kizuna = br.ReadInt32();
		}

	}
}
