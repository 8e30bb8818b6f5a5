/*
 * Holds one reward entry: item type, id and amount, plus an option string, mapped through
 * Newtonsoft.Json attributes, with no binary stream methods. The three int properties store their
 * values XORed with IntShieldValue, leaving 0 and the mask itself unchanged; itemOptJson is kept
 * as the raw string.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class RewardDataGenerated : AbstractEntity , RewardDataEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		protected int _itemType;

		protected int _itemId;

		protected int _itemAmount;

		protected string _itemOptJson;

		[Newtonsoft.Json.JsonPropertyAttribute("item_type")]
		public virtual int itemType
		{
			get
			{
				return (_itemType == 0 || _itemType == IntShieldValue) ? _itemType : _itemType ^ IntShieldValue;
			}
			set
			{
				this._itemType = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("item_id")]
		public virtual int itemId
		{
			get
			{
				return (_itemId == 0 || _itemId == IntShieldValue) ? _itemId : _itemId ^ IntShieldValue;
			}
			set
			{
				this._itemId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("item_amount")]
		public virtual int itemAmount
		{
			get
			{
				return (_itemAmount == 0 || _itemAmount == IntShieldValue) ? _itemAmount : _itemAmount ^ IntShieldValue;
			}
			set
			{
				this._itemAmount = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		/// <summary>
		/// Stored as a plain string and never parsed in this class, so callers must handle null or
		/// malformed content themselves.
		/// </summary>
		[Newtonsoft.Json.JsonPropertyAttribute("item_opt_json")]
		public virtual string itemOptJson
		{
			get
			{
				return _itemOptJson;
			}
			set
			{
				this._itemOptJson = value;
			}
		}

		/// <summary>
		/// Returns what GetNullObject yields for RewardData; isNull compares this instance with it.
		/// </summary>
		public static RewardData Null
		{ get { return GetNullObject<RewardData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, RewardData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, RewardData>();
			idxs.Clear();
		}
	}
}
