/*
 * Holds one room entry, mapped through Newtonsoft.Json attributes. Its fields are identifiers, a
 * stage and quest id, a deck hero list, a token and two limit flags. The int properties store
 * their values XORed with IntShieldValue, leaving 0 and the mask itself unchanged. Strings, bools
 * and the list are kept as assigned. This class has no binary stream methods, so it only passes
 * through JSON and memory.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class RoomDataGenerated : AbstractEntity , IdentifiableEntity , PlayerMinimumDataEntity , RoomDataEntity
	{
		const int IntShieldValue = 0x6FCED5;
		const long LongShieldValue = 52964169515137147L;
		/// <summary>
		/// The field order differs from the property order; since there is no stream form here,
		/// only JSON names matter.
		/// </summary>
		protected string _name;

		protected int _rank;

		protected int _playerCode;

		protected int _id;

		/// <summary>
		/// roomId is a string here, separate from the int id above; the two are not linked in this
		/// class.
		/// </summary>
		protected string _roomId;

		protected int _stageId;

		protected int _questId;

		/// <summary>
		/// The setter stores the caller's list reference without copying it, so later changes to
		/// that list show up here and null stays null.
		/// </summary>
		protected List<PlayerHeroData> _playerDeckHeros;

		protected string _roomToken;

		protected bool _isKizunaLimit;

		protected bool _isLevelLimit;

		[Newtonsoft.Json.JsonPropertyAttribute("id")]
		public virtual int id
		{
			get
			{
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			}
			set
			{
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("name")]
		public virtual string name
		{
			get
			{
				return _name;
			}
			set
			{
				this._name = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("rank")]
		public virtual int rank
		{
			get
			{
				return (_rank == 0 || _rank == IntShieldValue) ? _rank : _rank ^ IntShieldValue;
			}
			set
			{
				this._rank = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("player_code")]
		public virtual int playerCode
		{
			get
			{
				return (_playerCode == 0 || _playerCode == IntShieldValue) ? _playerCode : _playerCode ^ IntShieldValue;
			}
			set
			{
				this._playerCode = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("room_id")]
		public virtual string roomId
		{
			get
			{
				return _roomId;
			}
			set
			{
				this._roomId = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("stage_id")]
		public virtual int stageId
		{
			get
			{
				return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : _stageId ^ IntShieldValue;
			}
			set
			{
				this._stageId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("quest_id")]
		public virtual int questId
		{
			get
			{
				return (_questId == 0 || _questId == IntShieldValue) ? _questId : _questId ^ IntShieldValue;
			}
			set
			{
				this._questId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("player_deck_heros")]
		public virtual List<PlayerHeroData> playerDeckHeros
		{
			get
			{
				return _playerDeckHeros;
			}
			set
			{
				this._playerDeckHeros = value;
			}
		}

		[Newtonsoft.Json.JsonPropertyAttribute("room_token")]
		public virtual string roomToken
		{
			get
			{
				return _roomToken;
			}
			set
			{
				this._roomToken = value;
			}
		}

		/// <summary>
		/// Both limit flags are converted through Response.BoolConverter in JSON and stored
		/// unchanged.
		/// </summary>
		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.BoolConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("is_kizuna_limit")]
		public virtual bool isKizunaLimit
		{
			get
			{
				return _isKizunaLimit;
			}
			set
			{
				this._isKizunaLimit = value;
			}
		}

		[Newtonsoft.Json.JsonConverterAttribute(typeof(Niku.Models.Data.Response.BoolConverter))]
		[Newtonsoft.Json.JsonPropertyAttribute("is_level_limit")]
		public virtual bool isLevelLimit
		{
			get
			{
				return _isLevelLimit;
			}
			set
			{
				this._isLevelLimit = value;
			}
		}

		/// <summary>
		/// Returns what GetNullObject yields for RoomData; isNull compares this instance with it.
		/// </summary>
		public static RoomData Null
		{ get { return GetNullObject<RoomData>(); } }
		public bool isNull
		{ get { return this == Null; } }

		void aotCompilerHint()
		{
			var idxi = new System.Collections.Generic.SortedDictionary<int, RoomData>();
			idxi.Clear();

			var idxs = new System.Collections.Generic.SortedDictionary<string, RoomData>();
			idxs.Clear();
		}
	}
}
