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
	public abstract class MedalExchangeResponseGenerated
		: AbstractEntity, MedalExchangeResponseEntity
	{
		#region Obfuscation
		/// <summary>
		/// No property of this class applies either mask, since it has no int or long member.
		/// </summary>
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Stays null if the reply lacks "player" and nothing else assigns it.
		/// </summary>
		protected PlayerNormalData _player;
		/// <summary>
		/// The six lists are independent, and any of them stays null when its key is missing and
		/// nothing assigns it, so check each before use.
		/// </summary>
		protected List<PlayerHeroData> _playerHeros;
		protected List<PlayerMaterialData> _playerMaterials;
		protected List<PlayerMedalData> _playerMedals;
		protected List<PlayerTicketData> _tickets;
		protected List<PlayerBattleSerifData> _battleSerifs;
		protected List<PlayerGachaTicketData> _gachaTickets;
		#endregion

		#region Constructor
		public MedalExchangeResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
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
		/// player_medals
		/// </summary>
		[JsonProperty("player_medals")]
		public virtual List<PlayerMedalData> playerMedals
		{
			get
			{
				// Returns the same list instance every time, so adding to it changes what every
				// holder of this response sees.
				return _playerMedals;
			}
			set
			{
				_playerMedals = value;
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
			// Creates and clears dictionaries of MedalExchangeResponse keyed by int and by string;
			// there is no lasting effect.
			var aot0 = new SortedDictionary<int, MedalExchangeResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, MedalExchangeResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static MedalExchangeResponse Null
		{
			get
			{
				return GetNullObject<MedalExchangeResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Cannot be called through a null reference; check the variable for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
