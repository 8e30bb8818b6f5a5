/*
 * Holds a player's deck: an id, a name and the list of player hero ids it contains. Only the id is
 * XOR-masked with IntShieldValue; the name and the long hero ids are stored as given. The coliseum
 * single and tag deck types derive from PlayerDeckData and reuse these properties in Merge.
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
	public abstract class PlayerDeckDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerDeckDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		/// <summary>
		/// Stored masked. Example: an id of 5 is held as 7327440, while 0 and 7327445 are held
		/// unchanged.
		/// </summary>
		protected int _id;
		/// <summary>
		/// Plain string, null until assigned.
		/// </summary>
		protected string _name;
		/// <summary>
		/// Long hero ids kept without masking; the list is null until the setter or JSON binding
		/// supplies one.
		/// </summary>
		protected global::System.Collections.Generic.List<long> _playerHeroIds;

		public PlayerDeckDataGenerated()
		{
		}

		[global::Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("name")]
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("player_hero_ids")]
		public virtual global::System.Collections.Generic.List<long> playerHeroIds
		{
			get { return _playerHeroIds; }
			set { _playerHeroIds = value; }
		}

		public static new Niku.Models.Data.PlayerDeckData Null
		{
		   // Returns the GetNullObject result for PlayerDeckData; the deck subclasses hide this
		   // with their own Null.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerDeckData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerDeckData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerDeckData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
