/*
 * Collects everything a finished coliseum battle returns: player data, the money, experience and
 * friend points earned, battle and special-finish rewards, medals, friend IDs, the coliseum grade
 * and whether a winning streak continues. The three earned counts are ints masked with
 * IntShieldValue through their properties. Lists and objects are kept by reference, and the streak
 * flag goes through BoolConverter. The members are independent, so Json.NET can fill them in any
 * order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムの決着と報酬情報のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumFinishResponseGenerated : AbstractEntity, ColiseumFinishResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected PlayerNormalData _player; /** プレイヤー情報 */
		/// <summary>
		/// This field and the next two hold masked values. Code that reads them directly instead of
		/// through earnedMoney, earnedExp or earnedFriendPoint gets the XORed number.
		/// </summary>
		protected int _earnedMoney; /** 今回取得したサークル結晶の数 */
		protected int _earnedExp; /** 取得した経験値 */
		protected int _earnedFriendPoint; /** 取得した仲間ポイント */
		/// <summary>
		/// The two reward lists are separate. battleRewards and specialFinishRewards are bound from
		/// different JSON keys and may each be null when its key is absent.
		/// </summary>
		protected List<RewardData> _battleRewards; /** 取得した報酬 */
		protected List<RewardData> _specialFinishRewards; /** 特殊決着報酬 */
		protected List<PlayerMedalData> _medals; /** プレイヤーが所持しているメダル情報 */
		protected List<int> _playerFriendIds; /** プレイヤー仲間IDのリスト */
		protected PlayerColiseumGradeData _coliseumGrade; /** プレイヤーのコロシアムグレード */
		protected bool _isWinningStreak; /** true: 連勝中 false:連勝は途切れた */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumFinishResponseGenerated() {}
		
		/** プレイヤー情報 */
		[JsonProperty("player")]
		public virtual PlayerNormalData player {
			set {
				_player = value;
			}
			get {
				return _player;
			}
		}
		
		/** 今回取得したサークル結晶の数 */
		[JsonProperty("earned_money")]
		public virtual int earnedMoney {
			set {
				// An award of 0 is stored as 0. An award of 100 is stored as 100 ^ IntShieldValue,
				// and the getter turns it back into 100.
				_earnedMoney = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_earnedMoney == 0 || _earnedMoney == IntShieldValue) ? _earnedMoney : (_earnedMoney ^ IntShieldValue);
			}
		}
		
		/** 取得した経験値 */
		[JsonProperty("earned_exp")]
		public virtual int earnedExp {
			set {
				_earnedExp = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_earnedExp == 0 || _earnedExp == IntShieldValue) ? _earnedExp : (_earnedExp ^ IntShieldValue);
			}
		}
		
		/** 取得した仲間ポイント */
		[JsonProperty("earned_friend_point")]
		public virtual int earnedFriendPoint {
			set {
				_earnedFriendPoint = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_earnedFriendPoint == 0 || _earnedFriendPoint == IntShieldValue) ? _earnedFriendPoint : (_earnedFriendPoint ^ IntShieldValue);
			}
		}
		
		/** 取得した報酬 */
		[JsonProperty("battle_rewards")]
		public virtual List<RewardData> battleRewards {
			set {
				_battleRewards = value;
			}
			get {
				return _battleRewards;
			}
		}
		
		/** 特殊決着報酬 */
		[JsonProperty("special_finish_rewards")]
		public virtual List<RewardData> specialFinishRewards {
			set {
				_specialFinishRewards = value;
			}
			get {
				return _specialFinishRewards;
			}
		}
		
		/** プレイヤーが所持しているメダル情報 */
		[JsonProperty("medals")]
		public virtual List<PlayerMedalData> medals {
			set {
				_medals = value;
			}
			get {
				return _medals;
			}
		}
		
		/** プレイヤー仲間IDのリスト */
		[JsonProperty("player_friend_ids")]
		public virtual List<int> playerFriendIds {
			set {
				// The list is kept by reference, so adding or removing IDs through the returned
				// list changes this response's data directly.
				_playerFriendIds = value;
			}
			get {
				return _playerFriendIds;
			}
		}
		
		/** プレイヤーのコロシアムグレード */
		[JsonProperty("coliseum_grade")]
		public virtual PlayerColiseumGradeData coliseumGrade {
			set {
				_coliseumGrade = value;
			}
			get {
				return _coliseumGrade;
			}
		}
		
		/** true: 連勝中 false:連勝は途切れた */
		[JsonProperty("is_winning_streak")]
		[JsonConverter(typeof(BoolConverter))] // booleanのキャスト処理設定
		public virtual bool isWinningStreak {
			// Stored unmasked. A missing key leaves the default false, which the property's
			// comment reads as a broken streak.
			set {
				_isWinningStreak = value;
			}
			get {
				return _isWinningStreak;
			}
		}
		
		//=====================================================
		public static ColiseumFinishResponse Null {get{ return GetNullObject<ColiseumFinishResponse>(); }}
		
		/// <summary>
		/// Null returns the shared ColiseumFinishResponse object, and == against it gives the
		/// result.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Constructs and clears two local SortedDictionary instances, then discards them.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumFinishResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumFinishResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumFinishResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumFinishResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumFinishResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumFinishResponse.Clear();
		}
	}
}
