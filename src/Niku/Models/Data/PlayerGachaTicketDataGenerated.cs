/*
 * Holds one gacha ticket stack owned by a player: an id, the gacha ticket id and the amount held.
 * All three ints are XOR-masked with IntShieldValue by their properties and unmasked on read, so
 * JSON sees plain values. Null and isNull compare against GetNullObject for PlayerGachaTicketData.
 */
#pragma warning disable 414

namespace Niku.Models.Data

{
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

	[global::System.SerializableAttribute]
	public abstract class PlayerGachaTicketDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerGachaTicketDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		/// <summary>
		/// All three int fields are masked the same way: XOR with the key, except that 0 and
		/// 7327445 are stored unchanged.
		/// </summary>
		protected int _id;
		protected int _gachaTicketId;
		protected int _amount;
	
		public PlayerGachaTicketDataGenerated()
		{
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("gacha_ticket_id")]
		public virtual int gachaTicketId
		{
			get { return (_gachaTicketId == 0 || _gachaTicketId == IntShieldValue) ? _gachaTicketId : (int)(_gachaTicketId ^ IntShieldValue); }
			set { _gachaTicketId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("amount")]
		public virtual int amount
		{
			get { return (_amount == 0 || _amount == IntShieldValue) ? _amount : (int)(_amount ^ IntShieldValue); }
			// An amount of 7327445 would mask to 0 and read back as 0, so it is stored unmasked.
			set { _amount = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		public static new Niku.Models.Data.PlayerGachaTicketData Null
		{
		   // Returns the GetNullObject result for PlayerGachaTicketData, hiding the base Null.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerGachaTicketData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerGachaTicketData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerGachaTicketData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
