/*
 * Carries the player record shown for quest battle details: rank, login, play and clear counts,
 * and the numbers of heroes held and ever collected. All six values are ints, and each goes
 * through the same XOR masking with IntShieldValue. Each backing field therefore differs from its
 * property except at 0 and at the constant itself. The setters and getters are independent, so the
 * properties can be filled in any order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// クエストバトル詳細情報取得のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class BattleRecordResponseGenerated : AbstractEntity, BattleRecordResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _playerRank; /** プレイヤー情報（ランク） */
		protected int _loginCount; /** プレイヤー情報（ログインした回数） */
		protected int _playCount; /** プレイヤー情報（クエストをプレイした回数） */
		protected int _clearCount; /** プレイヤー情報（クエストをクリアした回数） */
		protected int _heroCount; /** プレイヤー情報（味方キャラを所持している数） */
		protected int _totalHeroCount; /** プレイヤー情報（味方キャラを集めた数） */
		
		//=====================================================
		/** コンストラクター */
		public BattleRecordResponseGenerated() {}
		
		/** プレイヤー情報（ランク） */
		[JsonProperty("player_rank")]
		public virtual int playerRank {
			set {
				// Zero is stored as plain 0. This also means a default-constructed instance
				// already reads 0 from every property.
				_playerRank = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_playerRank == 0 || _playerRank == IntShieldValue) ? _playerRank : (_playerRank ^ IntShieldValue);
			}
		}
		
		/** プレイヤー情報（ログインした回数） */
		[JsonProperty("login_count")]
		public virtual int loginCount {
			set {
				// A login count of 3 is stored as 3 ^ IntShieldValue. Because XOR with the same
				// constant is its own inverse, the getter returns 3.
				_loginCount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_loginCount == 0 || _loginCount == IntShieldValue) ? _loginCount : (_loginCount ^ IntShieldValue);
			}
		}
		
		/** プレイヤー情報（クエストをプレイした回数） */
		[JsonProperty("play_count")]
		public virtual int playCount {
			set {
				_playCount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_playCount == 0 || _playCount == IntShieldValue) ? _playCount : (_playCount ^ IntShieldValue);
			}
		}
		
		/** プレイヤー情報（クエストをクリアした回数） */
		[JsonProperty("clear_count")]
		public virtual int clearCount {
			set {
				_clearCount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_clearCount == 0 || _clearCount == IntShieldValue) ? _clearCount : (_clearCount ^ IntShieldValue);
			}
		}
		
		/** プレイヤー情報（味方キャラを所持している数） */
		[JsonProperty("hero_count")]
		public virtual int heroCount {
			set {
				_heroCount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_heroCount == 0 || _heroCount == IntShieldValue) ? _heroCount : (_heroCount ^ IntShieldValue);
			}
		}
		
		/** プレイヤー情報（味方キャラを集めた数） */
		[JsonProperty("total_hero_count")]
		public virtual int totalHeroCount {
			set {
				// A value equal to IntShieldValue is stored untouched. The getter sees the same
				// constant and returns it untouched too, so even that value round-trips.
				_totalHeroCount = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_totalHeroCount == 0 || _totalHeroCount == IntShieldValue) ? _totalHeroCount : (_totalHeroCount ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static BattleRecordResponse Null {get{ return GetNullObject<BattleRecordResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__BattleRecordResponse =
				new System.Collections.Generic.SortedDictionary<int, BattleRecordResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__BattleRecordResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__BattleRecordResponse =
				new System.Collections.Generic.SortedDictionary<string, BattleRecordResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__BattleRecordResponse.Clear();
		}
	}
}
