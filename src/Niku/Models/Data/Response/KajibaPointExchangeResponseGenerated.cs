using System;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Util;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class KajibaPointExchangeResponseGenerated
		: AbstractEntity, KajibaPointExchangeResponseEntity
	{
		#region Obfuscation
		/// <summary>
		/// Only kajibaPoint uses IntShieldValue here; no property of this class applies
		/// LongShieldValue.
		/// </summary>
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Masked store for kajibaPoint; subclasses get the real value only through the property.
		/// </summary>
		protected int _kajibaPoint;
		protected PlayerNormalData _player;
		/// <summary>
		/// The five lists are separate references that stay null if never assigned, so a reply can
		/// fill some of them and leave others null.
		/// </summary>
		protected List<PlayerHeroData> _playerHeros;
		protected List<PlayerMaterialData> _playerMaterials;
		protected List<PlayerTicketData> _tickets;
		protected List<PlayerBattleSerifData> _battleSerifs;
		protected List<PlayerGachaTicketData> _gachaTickets;
		#endregion

		#region Constructor
		public KajibaPointExchangeResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// kajiba_point
		/// </summary>
		[JsonProperty("kajiba_point")]
		public virtual int kajibaPoint
		{
			get
			{
				// Round trip: setting 40 stores 40 ^ 7327445, and this getter XORs again to return
				// 40.
				return _kajibaPoint == 0 || _kajibaPoint == IntShieldValue ? _kajibaPoint :_kajibaPoint ^ IntShieldValue; ;
			}
			set
			{
				// 0 and IntShieldValue are stored unmasked, and no other value masks to either, so
				// the getter never mistakes a raw value for a masked one.
				_kajibaPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		/// <summary>
		/// player
		/// </summary>
		[JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get
			{
				return _player;
			}
			set
			{
				// Kept by reference; no copy is made.
				_player = value;
			}
		}
		/// <summary>
		/// player_heros
		/// </summary>
		[JsonProperty("player_heros")]
		public virtual List<PlayerHeroData> playerHeros
		{
			get
			{
				return _playerHeros;
			}
			set
			{
				_playerHeros = value;
			}
		}
		/// <summary>
		/// player_materials
		/// </summary>
		[JsonProperty("player_materials")]
		public virtual List<PlayerMaterialData> playerMaterials
		{
			get
			{
				return _playerMaterials;
			}
			set
			{
				_playerMaterials = value;
			}
		}
		/// <summary>
		/// tickets
		/// </summary>
		[JsonProperty("tickets")]
		public virtual List<PlayerTicketData> tickets
		{
			get
			{
				return _tickets;
			}
			set
			{
				_tickets = value;
			}
		}
		/// <summary>
		/// battle_serifs
		/// </summary>
		[JsonProperty("battle_serifs")]
		public virtual List<PlayerBattleSerifData> battleSerifs
		{
			get
			{
				return _battleSerifs;
			}
			set
			{
				_battleSerifs = value;
			}
		}
		/// <summary>
		/// gacha_tickets
		/// </summary>
		[JsonProperty("gacha_tickets")]
		public virtual List<PlayerGachaTicketData> gachaTickets
		{
			get
			{
				return _gachaTickets;
			}
			set
			{
				_gachaTickets = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			// Only creates and clears two dictionaries of KajibaPointExchangeResponse; there is no
			// lasting effect.
			var aot0 = new SortedDictionary<int, KajibaPointExchangeResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, KajibaPointExchangeResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static KajibaPointExchangeResponse Null
		{
			get
			{
				return GetNullObject<KajibaPointExchangeResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so test for null before checking for the
				// placeholder.
				return this == Null;
			}
		}
		#endregion
	}
}
