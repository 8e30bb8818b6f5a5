/*
 * Holds a helper player's summary: id, name, rank, player code, whether they are a friend, and
 * their leader hero. The three ints (id, rank and player code) are XOR-masked with IntShieldValue
 * in their properties. The name, the friend flag and the hero object are stored as given.
 * is_friend goes through BoolConverter when read from JSON. Null and isNull compare against
 * GetNullObject for PlayerHelperData.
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
	public abstract class PlayerHelperDataGenerated : global::Niku.Models.Data.AbstractEntity, global::Valtetec.Models.Data.PlayerHelperDataEntity, global::Niku.Models.Data.IdentifiableEntity, global::Valtetec.Models.Data.PlayerMinimumDataEntity
	{
		/// <summary>
		/// XOR key for id, rank and playerCode. Example: a rank of 100 is held as 7327409; 0 and
		/// 7327445 are held unchanged.
		/// </summary>
		private const int IntShieldValue =  7327445;
		private const long LongShieldValue =  52964169515137147L;
		protected string _name;
		protected int _rank;
		protected int _playerCode;
		protected int _id;
		protected bool _isFriend;
		protected global::Niku.Models.Data.PlayerHeroData _leaderPlayerHero;
	
		public PlayerHelperDataGenerated()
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
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("rank")]
		public virtual int rank
		{
			// A stored 0 is returned as 0, so a helper whose rank was never set reads 0 rather
			// than the key.
			get { return (_rank == 0 || _rank == IntShieldValue) ? _rank : (int)(_rank ^ IntShieldValue); }
			// Setting 7327445 stores it unmasked, because masking would give 0 and read back as 0.
			set { _rank = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		[global::Newtonsoft.Json.JsonPropertyAttribute("player_code")]
		public virtual int playerCode
		{
			get { return (_playerCode == 0 || _playerCode == IntShieldValue) ? _playerCode : (int)(_playerCode ^ IntShieldValue); }
			set { _playerCode = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}
	
		/// <summary>
		/// is_friend is converted by BoolConverter instead of Newtonsoft's default bool handling.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("is_friend")]
		[global::Newtonsoft.Json.JsonConverterAttribute(typeof(global::Niku.Models.Data.Response.BoolConverter))]
		public virtual bool isFriend
		{
			get { return _isFriend; }
			set { _isFriend = value; }
		}
	
		/// <summary>
		/// A nested PlayerHeroData bound from leader_player_hero. It stays null when the JSON omits
		/// it or until it is assigned.
		/// </summary>
		[global::Newtonsoft.Json.JsonPropertyAttribute("leader_player_hero")]
		public virtual global::Niku.Models.Data.PlayerHeroData leaderPlayerHero
		{
			get { return _leaderPlayerHero; }
			set { _leaderPlayerHero = value; }
		}
	
		public static new Niku.Models.Data.PlayerHelperData Null
		{
		   // Hides the base Null and returns the GetNullObject result typed as PlayerHelperData.
		   get { return Niku.Models.Data.AbstractEntity.GetNullObject<Niku.Models.Data.PlayerHelperData>(); }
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
			var dic = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.PlayerHelperData>();
			dic.Clear();
			var sortedDic = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.PlayerHelperData>();
			sortedDic.Clear();
		}
	}
}

#pragma warning restore 414
