/*
 * Abstract JSON model for a tutorial clear response. It bundles the player data, special rewards,
 * hero, material, ticket, serif and gacha ticket lists, deck heroes, quest and stage data, trials,
 * and friend and first-meeting player ids. Only the three earned counters are XOR-masked in their
 * backing fields and unmasked by their getters. Every list and object starts null, because the
 * constructor assigns nothing. Null and isNull give a reference-based null-object check, and
 * aotCompilerHint only names SortedDictionary types over TutorialClearResponse.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class TutorialClearResponseGenerated : AbstractEntity, TutorialClearResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public TutorialClearResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized.
		/// </summary>
		protected PlayerNormalData _player;

		[Newtonsoft.Json.JsonProperty("special_rewards")]
		public virtual SpecialRewardsData specialRewards
		{
			get { return _specialRewards; }
			set { _specialRewards = value; }
		}
		/// <summary>
		/// A single SpecialRewardsData object rather than a list, and null unless assigned.
		/// </summary>
		protected SpecialRewardsData _specialRewards;

		[Newtonsoft.Json.JsonProperty("heros")]
		public virtual List<PlayerHeroData> heros
		{
			get { return _heros; }
			set { _heros = value; }
		}
		/// <summary>
		/// Null when the "heros" key is absent, so callers that iterate the list must handle null.
		/// </summary>
		protected List<PlayerHeroData> _heros;

		[Newtonsoft.Json.JsonProperty("materials")]
		public virtual List<PlayerMaterialData> materials
		{
			get { return _materials; }
			set { _materials = value; }
		}
		/// <summary>
		/// Null when absent from the JSON, because no empty list is created here.
		/// </summary>
		protected List<PlayerMaterialData> _materials;

		[Newtonsoft.Json.JsonProperty("tickets")]
		public virtual List<PlayerTicketData> tickets
		{
			get { return _tickets; }
			set { _tickets = value; }
		}
		/// <summary>
		/// Null unless assigned. It is separate from gachaTickets, which has its own key.
		/// </summary>
		protected List<PlayerTicketData> _tickets;

		[Newtonsoft.Json.JsonProperty("battle_serifs")]
		public virtual List<PlayerBattleSerifData> battleSerifs
		{
			get { return _battleSerifs; }
			set { _battleSerifs = value; }
		}
		/// <summary>
		/// Null unless assigned or deserialized.
		/// </summary>
		protected List<PlayerBattleSerifData> _battleSerifs;

		[Newtonsoft.Json.JsonProperty("gacha_tickets")]
		public virtual List<PlayerGachaTicketData> gachaTickets
		{
			get { return _gachaTickets; }
			set { _gachaTickets = value; }
		}
		/// <summary>
		/// Null unless assigned. It is read from "gacha_tickets", not from "tickets".
		/// </summary>
		protected List<PlayerGachaTicketData> _gachaTickets;

		[Newtonsoft.Json.JsonProperty("earned_money")]
		public virtual int earnedMoney
		{
			// Worked example: setting 100 stores 100 ^ IntShieldValue, and this getter XORs with
			// the same value to return 100. A stored 0 or a stored IntShieldValue is returned
			// unchanged.
			get { return _earnedMoney == 0 || _earnedMoney == IntShieldValue ? _earnedMoney : _earnedMoney ^ IntShieldValue; }
			// 0 and IntShieldValue are kept as they are. Any other value is XORed, and the result
			// is never either of them, so every int round-trips exactly.
			set { _earnedMoney = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form, so it should be read through earnedMoney.
		/// </summary>
		protected int _earnedMoney;

		[Newtonsoft.Json.JsonProperty("earned_exp")]
		public virtual int earnedExp
		{
			// Uses the same mask rule as earnedMoney.
			get { return _earnedExp == 0 || _earnedExp == IntShieldValue ? _earnedExp : _earnedExp ^ IntShieldValue; }
			set { _earnedExp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of earnedExp.
		/// </summary>
		protected int _earnedExp;

		[Newtonsoft.Json.JsonProperty("earned_friend_point")]
		public virtual int earnedFriendPoint
		{
			// Uses the same mask rule as earnedMoney.
			get { return _earnedFriendPoint == 0 || _earnedFriendPoint == IntShieldValue ? _earnedFriendPoint : _earnedFriendPoint ^ IntShieldValue; }
			set { _earnedFriendPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of earnedFriendPoint.
		/// </summary>
		protected int _earnedFriendPoint;

		[Newtonsoft.Json.JsonProperty("player_deck_heros")]
		public virtual List<PlayerHeroData> playerDeckHeros
		{
			get { return _playerDeckHeros; }
			set { _playerDeckHeros = value; }
		}
		/// <summary>
		/// Kept apart from heros under its own key, and null unless assigned.
		/// </summary>
		protected List<PlayerHeroData> _playerDeckHeros;

		[Newtonsoft.Json.JsonProperty("quest")]
		public virtual PlayerQuestData quest
		{
			get { return _quest; }
			set { _quest = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized.
		/// </summary>
		protected PlayerQuestData _quest;

		[Newtonsoft.Json.JsonProperty("stage")]
		public virtual PlayerStageData stage
		{
			get { return _stage; }
			set { _stage = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized.
		/// </summary>
		protected PlayerStageData _stage;

		[Newtonsoft.Json.JsonProperty("trials")]
		public virtual List<PlayerTrialData> trials
		{
			get { return _trials; }
			set { _trials = value; }
		}
		/// <summary>
		/// Null when "trials" is absent from the JSON.
		/// </summary>
		protected List<PlayerTrialData> _trials;

		[Newtonsoft.Json.JsonProperty("player_friend_ids")]
		public virtual List<int> playerFriendIds
		{
			get { return _playerFriendIds; }
			set { _playerFriendIds = value; }
		}
		/// <summary>
		/// The ids are stored plain, because masking covers only scalar int and long properties.
		/// </summary>
		protected List<int> _playerFriendIds;

		[Newtonsoft.Json.JsonProperty("first_meeting_player_ids")]
		public virtual List<int> firstMeetingPlayerIds
		{
			get { return _firstMeetingPlayerIds; }
			set { _firstMeetingPlayerIds = value; }
		}
		/// <summary>
		/// Kept separate from playerFriendIds under its own key, and also stored unmasked.
		/// </summary>
		protected List<int> _firstMeetingPlayerIds;

		/// <summary>
		/// Returns the object that GetNullObject gives for TutorialClearResponse.
		/// </summary>
		public static TutorialClearResponse Null
		{
			get { return (Niku.Models.Data.Response.TutorialClearResponse.GetNullObject<Niku.Models.Data.Response.TutorialClearResponse>()); }
		}

		/// <summary>
		/// Compares by reference to Null, not by field contents.
		/// </summary>
		public bool isNull
		{
			get { return System.Object.ReferenceEquals(this, Null); }
		}

		/// <summary>AotCompiler用(実際には呼び出すことはなく、実装する際にジェネリッククラスが探索できるように記載)</summary>
		private void aotCompilerHint()
		{
			// ※同名メソッドがあった場合には正しく処理できないため、注意
			// ※ジェネリック自体をAot用に修正した場合には、どのようにジェネリックを参照しているかで上手くいかなくなる可能性があるため、逐次モニタリングが必要とされる
			//----------------------------
			// Aot用
			// 目的はジェネリックの定義者とジェネリックの型名が同じ場所にあればいいってことか
			// スクリプト実行時にJITに実際にジェネリッククラスを作らすことができれば不要らしい。 
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.TutorialClearResponse>();
			// Clear only keeps the local in use. The method exists to name the closed generic
			// type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.TutorialClearResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
