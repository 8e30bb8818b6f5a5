/*
 * Extends RewardData with an id and a message id for a login bonus entry, and adds Merge to copy
 * the item fields over from another RewardData. Its own two ints use the same XOR with
 * IntShieldValue as the other records. Its binary form interleaves the protected fields it
 * inherits from RewardData with its own fields, so WriteToStream and ReadFromStream must agree on
 * that mixed order.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	[global::System.Serializable]
	public class LoginBonusDataGenerated : RewardData, IBinaryStream, IdentifiableEntity, LoginBonusDataEntity, RewardDataEntity {
		public LoginBonusDataGenerated() : base() { }

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected int _messageId;

		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			get {
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set {
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("message_id")]
		public virtual int messageId {
			get {
				return _messageId == 0 || _messageId == IntShieldValue ? _messageId : _messageId ^ IntShieldValue;
			}
			set {
				_messageId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// Copies the four item values through the properties on both sides, so each value is read
		/// from data and stored through this object's setters; a null data throws
		/// NullReferenceException on the first line.
		/// </summary>
		public virtual void Merge( RewardData data ) {
			itemType = data.itemType;
			itemId = data.itemId;
			itemAmount = data.itemAmount;
			itemOptJson = data.itemOptJson;
		}

		public static LoginBonusData Null {
			get {
				return AbstractEntity.GetNullObject<LoginBonusData>();
			}
		}
		public bool isNull {
			get {
				return this == Null;
			}
		}

		private void aotCompilerHint() {
			var dummyIntKey = new global::System.Collections.Generic.SortedDictionary<int, LoginBonusData>();
			dummyIntKey.Clear();
			var dummyStrKey = new global::System.Collections.Generic.SortedDictionary<string, LoginBonusData>();
			dummyStrKey.Clear();
		}

		// Write
		public void WriteToStream(global::System.IO.BinaryWriter bw) {

			// Order on the stream: id, then the inherited _itemType, _itemId and _itemAmount, then
			// _itemOptJson, and _messageId last, even though it is declared next to _id.
			bw.Write(_id);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			// A null or empty _itemOptJson is written as an empty string and reads back as "".
			bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write(_messageId);
		}

		// Read
		public void ReadFromStream(global::System.IO.BinaryReader br) {

			// Must follow WriteToStream exactly, including _messageId coming after the inherited
			// string field.
			_id = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_messageId = br.ReadInt32();
		}

	}
}
