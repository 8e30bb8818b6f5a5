/*
 * Abstract JSON model for a solo coliseum finish response. Newtonsoft.Json attributes map
 * snake_case keys onto virtual properties. The three earned counters keep an XOR-masked value in
 * their backing fields, and their getters unmask it. Player, reward, medal and grade data are
 * stored as given. Null and isNull provide a null-object check in place of null references, and
 * aotCompilerHint exists only to name SortedDictionary types over the concrete response type.
 */
using System.Collections.Generic;
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class SoloColiseumFinishResponseGenerated : AbstractEntity, SoloColiseumFinishResponseEntity
	{
		///<summary>無効値: 7327445 再抽選値</summary>
		private const int IntShieldValue = 7327445;
		///<summary>無効値: 52964169515137147 再抽選値</summary>
		private const long LongShieldValue = 52964169515137147;

		public SoloColiseumFinishResponseGenerated()
		{
		}

		[Newtonsoft.Json.JsonProperty("player")]
		public virtual PlayerNormalData player
		{
			get { return _player; }
			set { _player = value; }
		}
		/// <summary>
		/// Stays null until it is set or deserialized, because the constructor assigns nothing.
		/// </summary>
		protected PlayerNormalData _player;

		[Newtonsoft.Json.JsonProperty("earned_money")]
		public virtual int earnedMoney
		{
			// Worked example: setting 5 stores 5 ^ IntShieldValue, and this getter XORs with the
			// same value again to return 5. A stored 0 or a stored IntShieldValue is returned
			// unchanged.
			get { return _earnedMoney == 0 || _earnedMoney == IntShieldValue ? _earnedMoney : _earnedMoney ^ IntShieldValue; }
			// 0 and IntShieldValue are stored as they are. Any other value is XORed, and the
			// result can never be 0 or IntShieldValue, so the getter's check restores every int
			// exactly.
			set { _earnedMoney = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form, so reading it directly gives the masked number rather than the
		/// earned money.
		/// </summary>
		protected int _earnedMoney;

		[Newtonsoft.Json.JsonProperty("earned_exp")]
		public virtual int earnedExp
		{
			get { return _earnedExp == 0 || _earnedExp == IntShieldValue ? _earnedExp : _earnedExp ^ IntShieldValue; }
			// Uses the same mask rule as earnedMoney. For example, 0 exp is stored and returned as
			// 0.
			set { _earnedExp = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		/// <summary>
		/// Holds the masked form of earnedExp and should be read only through that property.
		/// </summary>
		protected int _earnedExp;

		[Newtonsoft.Json.JsonProperty("earned_friend_point")]
		public virtual int earnedFriendPoint
		{
			get { return _earnedFriendPoint == 0 || _earnedFriendPoint == IntShieldValue ? _earnedFriendPoint : _earnedFriendPoint ^ IntShieldValue; }
			// Uses the same mask rule as earnedMoney, so values pass through both the getter and
			// the setter.
			set { _earnedFriendPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		protected int _earnedFriendPoint;

		[Newtonsoft.Json.JsonProperty("battle_rewards")]
		public virtual List<RewardData> battleRewards
		{
			get { return _battleRewards; }
			set { _battleRewards = value; }
		}
		/// <summary>
		/// Null when the key is absent from the JSON, since no empty list is created here.
		/// </summary>
		protected List<RewardData> _battleRewards;

		[Newtonsoft.Json.JsonProperty("special_finish_rewards")]
		public virtual List<RewardData> specialFinishRewards
		{
			get { return _specialFinishRewards; }
			set { _specialFinishRewards = value; }
		}
		/// <summary>
		/// Kept separate from battleRewards and likewise null unless assigned.
		/// </summary>
		protected List<RewardData> _specialFinishRewards;

		[Newtonsoft.Json.JsonProperty("medals")]
		public virtual List<PlayerMedalData> medals
		{
			get { return _medals; }
			set { _medals = value; }
		}
		/// <summary>
		/// Null unless it is assigned or deserialized.
		/// </summary>
		protected List<PlayerMedalData> _medals;

		[Newtonsoft.Json.JsonProperty("coliseum_grade")]
		public virtual PlayerColiseumGradeData coliseumGrade
		{
			get { return _coliseumGrade; }
			set { _coliseumGrade = value; }
		}
		protected PlayerColiseumGradeData _coliseumGrade;

		/// <summary>
		/// BoolConverter decodes this JSON value instead of the default bool handling.
		/// </summary>
		[Newtonsoft.Json.JsonConverter (typeof(BoolConverter))]
		[Newtonsoft.Json.JsonProperty("is_winning_streak")]
		public virtual bool isWinningStreak
		{
			get { return _isWinningStreak; }
			set { _isWinningStreak = value; }
		}
		protected bool _isWinningStreak;

		/// <summary>
		/// Returns the object that GetNullObject gives for SoloColiseumFinishResponse, for callers
		/// to use in place of a null reference.
		/// </summary>
		public static SoloColiseumFinishResponse Null
		{
			get { return (Niku.Models.Data.Response.SoloColiseumFinishResponse.GetNullObject<Niku.Models.Data.Response.SoloColiseumFinishResponse>()); }
		}

		/// <summary>
		/// Compares by reference, so an instance whose contents match Null still reads false.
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
			var itsEntityIdSortedDictionary = new System.Collections.Generic.SortedDictionary<int, Niku.Models.Data.Response.SoloColiseumFinishResponse>();
			// Clear only keeps the local in use. The method's purpose is served by naming
			// SortedDictionary with int and string keys over this response type.
			itsEntityIdSortedDictionary.Clear();
			var itsUuidSortedDictionary = new System.Collections.Generic.SortedDictionary<string, Niku.Models.Data.Response.SoloColiseumFinishResponse>();
			itsUuidSortedDictionary.Clear();
		}
	}
}
