/*
 * Holds a helper deck: an id and the list of player hero ids in it. The id is XOR-masked with
 * IntShieldValue through its property, and the long hero ids are kept as given. Unlike
 * PlayerDeckData it carries no name. Null and isNull compare against GetNullObject for
 * PlayerHelperDeckData.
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
	public abstract class PlayerHelperDeckDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerHelperDeckDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected global::System.Collections.Generic.List<long> _playerHeroIds;

		public PlayerHelperDeckDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			// 0 and 7327445 are returned as stored; anything else is XORed with the key, so a
			// stored 7327440 reads as 5.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("player_hero_ids")]
		public virtual global::System.Collections.Generic.List<long> playerHeroIds
		{
			// The constructor assigns nothing, so this list is null until the setter or JSON
			// binding provides one.
			get { return _playerHeroIds; }
			set { _playerHeroIds = value; }
		}

		public static new Niku.Models.Data.PlayerHelperDeckData Null
		{
		   // Yields the GetNullObject result for PlayerHelperDeckData, hiding the base Null.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerHelperDeckData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerHelperDeckData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerHelperDeckData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
