/*
 * Stores one row of values for an exchange entry: ids for the exchange, item and medal, amounts, a
 * priority, a limit, an options string and an is_new flag. Each int property masks its backing
 * field with IntShieldValue on set and unmasks it on get, while the string and the bool are stored
 * unchanged. JSON uses BoolConverter for is_new. WriteToStream and ReadFromStream share one fixed
 * field sequence and carry the masked ints, so a new field has to be added at the same position in
 * both.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MedalExchangeItemDataGenerated : AbstractEntity, IBinaryStream
		, IdentifiableEntity
		, MedalExchangeItemDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected int _priority;

		protected int _medalExchangeId;

		protected int _itemType;

		protected int _itemId;

		protected int _itemAmount;

		protected string _itemOptJson;

		protected int _exchangeLimit;

		protected int _medalId;

		protected int _medalAmount;

		protected bool _isNew;


		public MedalExchangeItemDataGenerated()
		{
		}

		// id
		[JsonProperty( "id" )]
		public virtual int id
		{
			get
			{
				// With a stored field of 0 or IntShieldValue the getter returns it as it is; any
				// other stored number is XORed back, so setting 12 stores 12 ^ IntShieldValue and
				// reads as 12.
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// priority
		[JsonProperty( "priority" )]
		public virtual int priority
		{
			get
			{
				return _priority == 0 || _priority == IntShieldValue ? _priority : _priority ^ IntShieldValue;
			}
			set
			{
				_priority = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// medalExchangeId
		[JsonProperty( "medal_exchange_id" )]
		public virtual int medalExchangeId
		{
			get
			{
				return _medalExchangeId == 0 || _medalExchangeId == IntShieldValue ? _medalExchangeId : _medalExchangeId ^ IntShieldValue;
			}
			set
			{
				_medalExchangeId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// itemType
		[JsonProperty( "item_type" )]
		public virtual int itemType
		{
			get
			{
				return _itemType == 0 || _itemType == IntShieldValue ? _itemType : _itemType ^ IntShieldValue;
			}
			set
			{
				_itemType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// itemId
		[JsonProperty( "item_id" )]
		public virtual int itemId
		{
			get
			{
				return _itemId == 0 || _itemId == IntShieldValue ? _itemId : _itemId ^ IntShieldValue;
			}
			set
			{
				_itemId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// itemAmount
		[JsonProperty( "item_amount" )]
		public virtual int itemAmount
		{
			get
			{
				return _itemAmount == 0 || _itemAmount == IntShieldValue ? _itemAmount : _itemAmount ^ IntShieldValue;
			}
			set
			{
				_itemAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// itemOptJson
		[JsonProperty( "item_opt_json" )]
		public virtual string itemOptJson
		{
			get
			{
				// Kept as raw text that nothing here parses; a null value survives only until a
				// binary round trip turns it into an empty string.
				return _itemOptJson;
			}
			set
			{
				_itemOptJson = value;
			}
		}

		// exchangeLimit
		[JsonProperty( "exchange_limit" )]
		public virtual int exchangeLimit
		{
			get
			{
				return _exchangeLimit == 0 || _exchangeLimit == IntShieldValue ? _exchangeLimit : _exchangeLimit ^ IntShieldValue;
			}
			set
			{
				_exchangeLimit = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// medalId
		[JsonProperty( "medal_id" )]
		public virtual int medalId
		{
			get
			{
				return _medalId == 0 || _medalId == IntShieldValue ? _medalId : _medalId ^ IntShieldValue;
			}
			set
			{
				_medalId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// medalAmount
		[JsonProperty( "medal_amount" )]
		public virtual int medalAmount
		{
			get
			{
				return _medalAmount == 0 || _medalAmount == IntShieldValue ? _medalAmount : _medalAmount ^ IntShieldValue;
			}
			set
			{
				_medalAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// isNew
		[JsonProperty( "is_new" )]
		[JsonConverter( typeof( BoolConverter ) )]
		public virtual bool isNew
		{
			get
			{
				return _isNew;
			}
			set
			{
				_isNew = value;
			}
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MedalExchangeItemData Null {
			get {
				return GetNullObject<MedalExchangeItemData>();
			}
		}

		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MedalExchangeItemData>().Clear();
			new SortedDictionary<string, MedalExchangeItemData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			// The layout has 11 values: nine 4-byte ints in masked form, one length-prefixed
			// string and one byte for isNew. With an empty options string a record is 36 + 1 + 1 =
			// 38 bytes.
			bw.Write(_id);
			bw.Write(_priority);
			bw.Write(_medalExchangeId);
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write(_exchangeLimit);
			bw.Write(_medalId);
			bw.Write(_medalAmount);
			// BinaryWriter writes a bool as one byte, 1 for true and 0 for false; ReadBoolean
			// treats any non-zero byte as true.
			bw.Write(_isNew);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			// Reads must mirror the write order exactly: all the ints are 4 bytes with no markers,
			// so swapping two reads would silently exchange their values.
			_id = br.ReadInt32();
			_priority = br.ReadInt32();
			_medalExchangeId = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_exchangeLimit = br.ReadInt32();
			_medalId = br.ReadInt32();
			_medalAmount = br.ReadInt32();
			_isNew = br.ReadBoolean();
		}
	}
}
