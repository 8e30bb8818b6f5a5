/*
 * Holds one entry of a player's hero collection: an id, the hero id and a status. All three ints
 * are XOR-masked with IntShieldValue inside their properties, so the fields hold masked numbers
 * while JSON binding sees plain ones. Null and isNull compare against GetNullObject for
 * PlayerHeroCollectionData.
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
	public abstract class PlayerHeroCollectionDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerHeroCollectionDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected int _heroId;
		protected int _status;
		public PlayerHeroCollectionDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("hero_id")]
		public virtual int heroId
		{
			get { return (_heroId == 0 || _heroId == IntShieldValue) ? _heroId : (int)(_heroId ^ IntShieldValue); }
			set { _heroId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("status")]
		public virtual int status
		{
			// Example: a stored 7327444 reads as 1, because 7327444 ^ 7327445 = 1. A stored 0
			// reads as 0 and a stored 7327445 as 7327445.
			get { return (_status == 0 || _status == IntShieldValue) ? _status : (int)(_status ^ IntShieldValue); }
			// Setting status to 2 stores 7327447. The key itself is stored unmasked so that it
			// does not turn into 0.
			set { _status = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		public static new Niku.Models.Data.PlayerHeroCollectionData Null
		{
		   // Returns the GetNullObject result for PlayerHeroCollectionData, hiding the base Null.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerHeroCollectionData>(); }
		}

		public bool isNull
		{
		   // Compares by == with the object Null returns.
		   get { return this == Null; }
		}

		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerHeroCollectionData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerHeroCollectionData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
