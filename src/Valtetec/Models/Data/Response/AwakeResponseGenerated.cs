/*
 * Describes the reply to a hero's second awakening: player data, the hero data, the player's
 * materials list and the target hero ID. The reference-typed members are plain pass-through
 * properties. The 64-bit targetPlayerHeroId is masked with LongShieldValue in the same way the int
 * flags in these replies use IntShieldValue. Json.NET binds each property by its JsonProperty key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// キャラクター味方第2覚醒のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class AwakeResponseGenerated : AbstractEntity, AwakeResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected PlayerNormalData _player; /** プレイヤー情報 */
		/// <summary>
		/// Holds the ID XORed with LongShieldValue, except when the ID is 0 or equals that
		/// constant. Read and write it only through targetPlayerHeroId.
		/// </summary>
		protected long _targetPlayerHeroId; /** 対象ID */
		protected PlayerHeroData _hero; /** プレイヤーが所持しているキャラクター味方のデータ */
		/// <summary>
		/// Assigned by reference, so the list Json.NET built is the one callers see and can change.
		/// It stays null if the key is absent.
		/// </summary>
		protected List<PlayerMaterialData> _materials; /** プレイヤーが所持している素材の情報 */
		
		//=====================================================
		/** コンストラクター */
		public AwakeResponseGenerated() {}
		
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
		
		/** 対象ID */
		[JsonProperty("target_player_hero_id")]
		public virtual long targetPlayerHeroId {
			set {
				// The same fixed points apply for long. An ID of 0 is stored as 0, and an ID of 5
				// is stored as 5 ^ LongShieldValue; the getter XORs it back to 5.
				_targetPlayerHeroId = (value == 0L || value == LongShieldValue) ? value : (value ^ LongShieldValue);
			}
			get {
				return (_targetPlayerHeroId == 0L || _targetPlayerHeroId == LongShieldValue) ? _targetPlayerHeroId : (_targetPlayerHeroId ^ LongShieldValue);
			}
		}
		
		/** プレイヤーが所持しているキャラクター味方のデータ */
		[JsonProperty("hero")]
		public virtual PlayerHeroData hero {
			set {
				_hero = value;
			}
			get {
				return _hero;
			}
		}
		
		/** プレイヤーが所持している素材の情報 */
		[JsonProperty("materials")]
		public virtual List<PlayerMaterialData> materials {
			set {
				_materials = value;
			}
			get {
				return _materials;
			}
		}
		
		//=====================================================
		public static AwakeResponse Null {get{ return GetNullObject<AwakeResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AwakeResponse =
				new System.Collections.Generic.SortedDictionary<int, AwakeResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AwakeResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AwakeResponse =
				new System.Collections.Generic.SortedDictionary<string, AwakeResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AwakeResponse.Clear();
		}
	}
}
