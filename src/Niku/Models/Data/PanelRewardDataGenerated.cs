/*
 * Holds one panel reward entry: item type, item id, amount, an optional JSON string, a panel
 * reward number and a message id. Its six int fields are XOR-masked with IntShieldValue through
 * their properties. JSON therefore carries plain numbers, while WriteToStream and ReadFromStream
 * copy the masked fields to and from binary form in a shared order. Null and isNull let callers
 * test an instance against the GetNullObject result for PanelRewardData.
 */
#pragma warning disable 414

namespace Niku.Models.Data

{
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using Newtonsoft.Json;

	[global::System.SerializableAttribute]
	public abstract class PanelRewardDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PanelRewardDataEntity, global::Niku.Models.Data.IdentifiableEntity, global::Valtetec.Models.Data.RewardDataEntity, global::IBinaryStream
	{
		/// <summary>
		/// XOR key for the int fields. Example: setting panelRewardNumber to 100 stores 100 ^
		/// 7327445 = 7327409, and reading XORs it back to 100; 0 and 7327445 are kept unchanged.
		/// </summary>
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected int _itemType;
		protected int _itemId;
		protected int _itemAmount;
		protected string _itemOptJson;
		protected int _panelRewardNumber;
		protected int _messageId;
	
		public PanelRewardDataGenerated()
		{
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			// Returning a stored 0 unchanged makes an untouched field read as 0 rather than as the
			// key.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			// The key itself is not masked, since 7327445 ^ 7327445 is 0, which the getter would
			// return as 0.
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("item_type")]
		public virtual int itemType
		{
			get { return (_itemType == 0 || _itemType == IntShieldValue) ? _itemType : (int)(_itemType ^ IntShieldValue); }
			set { _itemType = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("item_id")]
		public virtual int itemId
		{
			get { return (_itemId == 0 || _itemId == IntShieldValue) ? _itemId : (int)(_itemId ^ IntShieldValue); }
			set { _itemId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("item_amount")]
		public virtual int itemAmount
		{
			get { return (_itemAmount == 0 || _itemAmount == IntShieldValue) ? _itemAmount : (int)(_itemAmount ^ IntShieldValue); }
			set { _itemAmount = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("item_opt_json")]
		public virtual string itemOptJson
		{
			get { return _itemOptJson; }
			set { _itemOptJson = value; }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("panel_reward_number")]
		public virtual int panelRewardNumber
		{
			get { return (_panelRewardNumber == 0 || _panelRewardNumber == IntShieldValue) ? _panelRewardNumber : (int)(_panelRewardNumber ^ IntShieldValue); }
			set { _panelRewardNumber = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("message_id")]
		public virtual int messageId
		{
			get { return (_messageId == 0 || _messageId == IntShieldValue) ? _messageId : (int)(_messageId ^ IntShieldValue); }
			set { _messageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		public static new Niku.Models.Data.PanelRewardData Null
		{
		   // Returns whatever AbstractEntity.GetNullObject produces for PanelRewardData; isNull
		   // compares against this with ==.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PanelRewardData>(); }
		}
	
		public bool isNull
		{
		   get { return this == Null; }
		}
	
		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PanelRewardData>();
			// Clearing a new, empty dictionary changes nothing; these calls only reference members
			// of the closed SortedDictionary types.
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PanelRewardData>();
			sortedDic.Clear();
		}
	
		public void WriteToStream(System.IO.BinaryWriter bw)
		{
			// Fields go out in their masked form, so a stream written here only makes sense to
			// ReadFromStream on an entity that uses the same key.
			bw.Write(_id);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			// A null string would make BinaryWriter throw, so it is written as empty; after a read
			// the field holds an empty string.
			bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write(_panelRewardNumber);
			bw.Write(_messageId);
		}
		public void ReadFromStream(System.IO.BinaryReader br)
		{
			// The read order must mirror WriteToStream field for field: ints are 4 bytes, and the
			// string carries a length prefix.
			_id = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_panelRewardNumber = br.ReadInt32();
			_messageId = br.ReadInt32();
		}
	}
}

#pragma warning restore 414
