/*
 * Holds one loading message: an id, a description string and an int weight, all filled through
 * JSON-mapped properties. id and weight are stored XORed with IntShieldValue and decoded on get,
 * while description is kept as given. It has no binary stream methods.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class LoadingMessageDataGenerated : AbstractEntity, IdentifiableEntity, LoadingMessageDataEntity {
		public LoadingMessageDataGenerated() : base() { }

		/// <summary>
		/// Applied only to _id and _weight.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected string _description;
		protected int _weight;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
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
		[Newtonsoft.Json.JsonProperty("weight")]
		public virtual int weight {
			get {
				// weight is decoded here; a weight of 0 is stored and returned unchanged, so zero
				// weights stay 0 in the field as well.
				return _weight == 0 || _weight == IntShieldValue ? _weight : _weight ^ IntShieldValue;
			}
			set {
				_weight = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		public static LoadingMessageData Null {
			get {
				return AbstractEntity.GetNullObject<LoadingMessageData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against AbstractEntity.GetNullObject<LoadingMessageData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, LoadingMessageData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, LoadingMessageData>();
			dummyStrKey.Clear();
		}


	}
}
