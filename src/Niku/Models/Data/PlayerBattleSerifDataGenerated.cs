/*
 * Holds one battle serif record for a player: an id, a battle serif id and a creation time. The
 * two int fields are XOR-masked with IntShieldValue by their properties. createdAt is stored
 * plainly and read from JSON through DateTimeConverter. There are no binary stream methods on this
 * type.
 */
#pragma warning disable 414

namespace Niku.Models.Data

{
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

using Newtonsoft.Json;

	[global::System.SerializableAttribute]
	public abstract class PlayerBattleSerifDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerBattleSerifDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected int _id;
		protected int _battleSerifId;
		protected global::System.DateTime _createdAt;

		public PlayerBattleSerifDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			// 0 and 7327445 come back unchanged, so a field that was never set reads as 0. Any
			// other stored value is XORed with the key.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("battle_serif_id")]
		public virtual int battleSerifId
		{
			get { return (_battleSerifId == 0 || _battleSerifId == IntShieldValue) ? _battleSerifId : (int)(_battleSerifId ^ IntShieldValue); }
			set { _battleSerifId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		/// <summary>
		/// created_at is parsed and written by DateTimeConverter instead of Newtonsoft's default
		/// date handling.
		/// </summary>
		[global::Newtonsoft.Json.JsonConverterAttribute(typeof(global::Niku.Models.Data.Response.DateTimeConverter))]
		[global::Newtonsoft.Json.JsonPropertyAttribute("created_at")]
		public virtual global::System.DateTime createdAt
		{
			get { return _createdAt; }
			set { _createdAt = value; }
		}
	
		public static new Niku.Models.Data.PlayerBattleSerifData Null
		{
		   // Hides the base Null and yields the GetNullObject result typed as
		   // PlayerBattleSerifData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerBattleSerifData>(); }
		}
	
		public bool isNull
		{
		   // True only when this instance equals, by ==, the object that Null returns.
		   get { return this == Null; }
		}
	
		/// <summary>
		/// AOTコンパイル用のヒント
		/// </summary>
		void aotCompilerHint()
		{
			// VM生成される際のワーニング対策用のヒント
			// Generate VM at the time of Generate Warning for Counter Hint
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerBattleSerifData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerBattleSerifData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
