/*
 * Holds one login campaign reward record. Its int fields are kept XOR-masked with IntShieldValue
 * in their backing fields, and Json-mapped properties unmask them on get and mask them on set.
 * WriteToStream and ReadFromStream copy the masked backing fields straight to and from a binary
 * stream in one fixed field order, so a record written and read back keeps its masked form without
 * going through the properties.
 */
using System.Collections.Generic;
using System.IO;
using Niku.Models.Data;

namespace Valtetec.Models.Data {
	[System.Serializable]
	public abstract class LoginCampaignRewardDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, LoginCampaignRewardDataEntity, RewardDataEntity {

		private const  int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

	
		/// <summary>
		/// Int backing fields hold masked values, while string fields are stored as given.
		/// </summary>
		protected int _id;
		protected int _itemType;
		protected int _itemId;
		protected int _itemAmount;
		protected string _itemOptJson;
		protected int _loginCampaignId;
		protected int _messageId;
		protected string _title;
		protected string _description;
		protected int _count;

	
		public LoginCampaignRewardDataGenerated() {
		}

	
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id {
			// XOR is its own inverse: setting 5 stores 5 ^ IntShieldValue, and getting XORs again
			// to return 5. Zero and IntShieldValue are left as they are instead of being swapped
			// with each other, and get applies the same rule, so every int value still
			// round-trips.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("item_type")]
		public virtual int itemType {
			get { return (_itemType == 0 || _itemType == IntShieldValue) ? _itemType : (int)(_itemType ^ IntShieldValue); }
			set { _itemType = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("item_id")]
		public virtual int itemId {
			get { return (_itemId == 0 || _itemId == IntShieldValue) ? _itemId : (int)(_itemId ^ IntShieldValue); }
			set { _itemId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("item_amount")]
		public virtual int itemAmount {
			get { return (_itemAmount == 0 || _itemAmount == IntShieldValue) ? _itemAmount : (int)(_itemAmount ^ IntShieldValue); }
			set { _itemAmount = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("item_opt_json")]
		public virtual string itemOptJson {
			get { return _itemOptJson; }
			set { _itemOptJson = value; }
		}
		[Newtonsoft.Json.JsonProperty("login_campaign_id")]
		public virtual int loginCampaignId {
			get { return (_loginCampaignId == 0 || _loginCampaignId == IntShieldValue) ? _loginCampaignId : (int)(_loginCampaignId ^ IntShieldValue); }
			set { _loginCampaignId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("message_id")]
		public virtual int messageId {
			get { return (_messageId == 0 || _messageId == IntShieldValue) ? _messageId : (int)(_messageId ^ IntShieldValue); }
			set { _messageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
		[Newtonsoft.Json.JsonProperty("title")]
		public virtual string title {
			get { return _title; }
			set { _title = value; }
		}
		[Newtonsoft.Json.JsonProperty("description")]
		public virtual string description {
			get { return _description; }
			set { _description = value; }
		}
		[Newtonsoft.Json.JsonProperty("count")]
		public virtual int count {
			get { return (_count == 0 || _count == IntShieldValue) ? _count : (int)(_count ^ IntShieldValue); }
			set { _count = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		public static LoginCampaignRewardData Null { get { return AbstractEntity.GetNullObject<LoginCampaignRewardData>(); } }
		
		/// <summary>
		/// True only when this instance equals, under ==, the shared object returned by Null.
		/// </summary>
		public bool isNull { get { return (this == Null); } }
		private void aotCompilerHint() {
			new SortedDictionary<int, LoginCampaignRewardData>().Clear();
			new SortedDictionary<string, LoginCampaignRewardData>().Clear();
		}

		/// <summary>
		/// Writes the backing fields, so int values land in the stream masked. The order here must
		/// match ReadFromStream exactly.
		/// </summary>
		public void WriteToStream(BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			// BinaryWriter throws on a null string, so null is written as empty, and such a field
			// reads back as empty rather than null.
			bw.Write((string.IsNullOrEmpty(_itemOptJson)) ? string.Empty : _itemOptJson);
			bw.Write(_loginCampaignId);
			bw.Write(_messageId);
			bw.Write((string.IsNullOrEmpty(_title)) ? string.Empty : _title);
			bw.Write((string.IsNullOrEmpty(_description)) ? string.Empty : _description);
			bw.Write(_count);
		}

		/// <summary>
		/// Reads the fields in the same order WriteToStream wrote them. Each string carries
		/// BinaryWriter's length prefix, and a stream that ends early makes BinaryReader throw
		/// EndOfStreamException partway, leaving earlier fields already overwritten.
		/// </summary>
		public void ReadFromStream(BinaryReader br) {
			_id = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_loginCampaignId = br.ReadInt32();
			_messageId = br.ReadInt32();
			_title = br.ReadString();
			_description = br.ReadString();
			_count = br.ReadInt32();
		}
    }
}
