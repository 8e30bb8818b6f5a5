/*
 * Holds one panel-mission reward entry: item type, item id, amount, an optional JSON string, a
 * reward number and a message id. Each int field is kept XOR-masked with IntShieldValue. The
 * properties unmask on get and mask on set, so JSON binding through the JsonProperty names sees
 * plain numbers. WriteToStream and ReadFromStream move the masked fields straight to and from a
 * binary stream in one fixed order, so the bytes hold masked values and a read needs no
 * re-masking. Null exposes what AbstractEntity.GetNullObject yields for PanelMissionRewardData,
 * and isNull compares this instance against it.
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
	public abstract class PanelMissionRewardDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PanelMissionRewardDataEntity, global::Niku.Models.Data.IdentifiableEntity, global::Valtetec.Models.Data.RewardDataEntity, global::IBinaryStream
	{
		/// <summary>
		/// XOR key for every int field here; 0 and the key itself are stored unmasked. Example:
		/// setting itemAmount to 5 stores 5 ^ 7327445 = 7327440, and the getter turns 7327440 back
		/// into 5.
		/// </summary>
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected int _itemType;
		protected int _itemId;
		protected int _itemAmount;
		protected string _itemOptJson;
		protected int _panelMissionRewardNumber;
		protected int _messageId;
	
		public PanelMissionRewardDataGenerated()
		{
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			// 0 is passed through because a new object's fields start at 0, and a plain XOR would
			// read that back as 7327445.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			// 7327445 is stored as is, because masking it would give 0 and the getter would then
			// return 0.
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
			// The option string is not masked and stays null until assigned.
			get { return _itemOptJson; }
			set { _itemOptJson = value; }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("panel_mission_reward_number")]
		public virtual int panelMissionRewardNumber
		{
			get { return (_panelMissionRewardNumber == 0 || _panelMissionRewardNumber == IntShieldValue) ? _panelMissionRewardNumber : (int)(_panelMissionRewardNumber ^ IntShieldValue); }
			set { _panelMissionRewardNumber = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("message_id")]
		public virtual int messageId
		{
			get { return (_messageId == 0 || _messageId == IntShieldValue) ? _messageId : (int)(_messageId ^ IntShieldValue); }
			set { _messageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		/// <summary>
		/// The new keyword hides the base Null, and the result is typed as the concrete
		/// PanelMissionRewardData rather than this generated base.
		/// </summary>
		public static new Niku.Models.Data.PanelMissionRewardData Null
		{
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PanelMissionRewardData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PanelMissionRewardData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PanelMissionRewardData>();
			sortedDic.Clear();
		}
	
		public void WriteToStream(System.IO.BinaryWriter bw)
		{
			// Writes the raw masked fields, not the property values, as 4-byte ints in exactly the
			// order ReadFromStream reads them back.
			bw.Write(_id);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			// BinaryWriter.Write(string) rejects null, so a null option string is written as empty
			// and comes back from ReadFromStream as an empty string rather than null.
			bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write(_panelMissionRewardNumber);
			bw.Write(_messageId);
		}
		public void ReadFromStream(System.IO.BinaryReader br)
		{
			// Assigns fields directly and skips the setters, because the stream already holds
			// masked values. Reordering these reads without matching WriteToStream shifts every
			// later value, and a stream that ends early throws EndOfStreamException.
			_id = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_panelMissionRewardNumber = br.ReadInt32();
			_messageId = br.ReadInt32();
		}
	}
}

#pragma warning restore 414
