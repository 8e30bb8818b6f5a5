/*
 * Holds a coliseum tag room entry: a player's name, rank and code, an id, a room id and token, and
 * the player's deck heroes. It is filled from JSON through the Newtonsoft property names and has
 * no binary stream methods. The int properties store their fields XORed with IntShieldValue, leave
 * 0 and the mask unchanged, and reverse the XOR on read.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class ColiseumTagRoomDataGenerated : AbstractEntity
		, ColiseumTagRoomDataEntity
		, IdentifiableEntity
		, PlayerMinimumDataEntity
	{	
		/// <summary>
		/// For example, a rank of 3 is stored as 3 ^ 0x006FCED5 = 0x006FCED6 and read back as 3.
		/// </summary>
		private const int IntShieldValue = 0x006FCED5;
		private const long LongShieldValue = 52964169515137147L;

		protected string  _name ;
		protected int  _rank ;
		protected int  _playerCode ;
		protected int  _id ;
		protected string  _roomId ;
		protected string  _roomToken ;
		/// <summary>
		/// The setter keeps the list reference it is given, so later changes the caller makes to
		/// that list show through playerDeckHeros. A null list stays null.
		/// </summary>
		protected List<PlayerHeroData>  _playerDeckHeros ;
		
		public ColiseumTagRoomDataGenerated()
		{
		}
		
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id
		{
			get { return (_id == IntShieldValue || _id == 0) ? _id : _id ^ IntShieldValue; }
			set { _id = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("name")]
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("rank")]
		public virtual int rank
		{
			get { return (_rank == IntShieldValue || _rank == 0) ? _rank : _rank ^ IntShieldValue; }
			set { _rank = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("player_code")]
		public virtual int playerCode
		{
			get { return (_playerCode == IntShieldValue || _playerCode == 0) ? _playerCode : _playerCode ^ IntShieldValue; }
			set { _playerCode = (value == IntShieldValue || value == 0) ? value : value ^ IntShieldValue; }
		}
		
		[Newtonsoft.Json.JsonProperty("room_id")]
		public virtual string roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("room_token")]
		public virtual string roomToken
		{
			get { return _roomToken; }
			set { _roomToken = value; }
		}
		
		[Newtonsoft.Json.JsonProperty("player_deck_heros")]
		public virtual List<PlayerHeroData> playerDeckHeros
		{
			get { return _playerDeckHeros; }
			set { _playerDeckHeros = value; }
		}
		
		/// <summary>
		/// Returns the shared entity that GetNullObject supplies for ColiseumTagRoomData; isNull
		/// compares against it with ==.
		/// </summary>
		public static ColiseumTagRoomData Null { get { return GetNullObject<ColiseumTagRoomData>(); } }
		
		public bool isNull { get { return this == Null; } }

		void aotCompilerHint()
		{
			var sd1 = new SortedDictionary<int, ColiseumTagRoomData>();
			sd1.Clear();
			var sd2 = new SortedDictionary<string, ColiseumTagRoomData>();
			sd2.Clear();
		}
	}
}
