/*
 * Holds a reward result that carries a PlayerMinimumData, two RewardData objects, an item amount
 * and a JSON text field, all mapped from JSON keys. It has no id and does not implement
 * IdentifiableEntity or IBinaryStream, so it is built only through its JSON properties. Only
 * itemAmount is encoded, XORed with IntShieldValue on set and decoded on get; the object and
 * string fields keep what they are given.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public abstract class KizunaRewardDataGenerated : AbstractEntity, KizunaRewardDataEntity {
		public KizunaRewardDataGenerated() : base() { }

		private const int IntShieldValue = 7327445;
		/// <summary>
		/// Used only by itemAmount in this class.
		/// </summary>
		private const long LongShieldValue = 52964169515137147L;

		protected PlayerMinimumData _player;
		/// <summary>
		/// reward and reward2 are separate references; either stays null if its JSON key is
		/// missing.
		/// </summary>
		protected RewardData _reward;
		protected RewardData _reward2;
		protected int _itemAmount;
		protected string _itemOptJson;

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerMinimumData player {
			get {
				return _player;
			}
			set {
				_player = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("reward")]
		public virtual RewardData reward {
			get {
				return _reward;
			}
			set {
				_reward = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("reward2")]
		public virtual RewardData reward2 {
			get {
				return _reward2;
			}
			set {
				_reward2 = value;
			}
		}
		[Newtonsoft.Json.JsonProperty("item_amount")]
		public virtual int itemAmount {
			get {
				// A stored 0 returns 0; any other stored value, apart from IntShieldValue itself,
				// is XORed back to the amount that was set.
				return _itemAmount == 0 || _itemAmount == IntShieldValue ? _itemAmount : _itemAmount ^ IntShieldValue;
			}
			set {
				_itemAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("item_opt_json")]
		public virtual string itemOptJson {
			get {
				return _itemOptJson;
			}
			set {
				_itemOptJson = value;
			}
		}

		public static KizunaRewardData Null {
			get {
				return AbstractEntity.GetNullObject<KizunaRewardData>();
			}
		}
		public bool isNull {
			get {
				// Compares with == against AbstractEntity.GetNullObject<KizunaRewardData>().
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, KizunaRewardData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, KizunaRewardData>();
			dummyStrKey.Clear();
		}


	}
}
