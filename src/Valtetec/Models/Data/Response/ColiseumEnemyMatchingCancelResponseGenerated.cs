/*
 * Returns the player data after a coliseum enemy match is cancelled. The data is bound from JSON
 * key "player" into a PlayerNormalData reference that is stored and returned as is.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアム（敵探し）マッチングキャンセルのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumEnemyMatchingCancelResponseGenerated : AbstractEntity, ColiseumEnemyMatchingCancelResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected PlayerNormalData _player; /** プレイヤー情報 */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumEnemyMatchingCancelResponseGenerated() {}
		
		/** プレイヤー情報 */
		[JsonProperty("player")]
		public virtual PlayerNormalData player {
			set {
				// Plain reference assignment. If the key is missing, the property stays null,
				// because Json.NET then never calls this setter.
				_player = value;
			}
			get {
				return _player;
			}
		}
		
		//=====================================================
		public static ColiseumEnemyMatchingCancelResponse Null {get{ return GetNullObject<ColiseumEnemyMatchingCancelResponse>(); }}
		
		/// <summary>
		/// True only when == matches this instance with the shared object that Null fetches from
		/// GetNullObject.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Builds and clears two discarded dictionaries over this response type, keyed by int and
		/// string. It reads and writes no instance state.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumEnemyMatchingCancelResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumEnemyMatchingCancelResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumEnemyMatchingCancelResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumEnemyMatchingCancelResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumEnemyMatchingCancelResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumEnemyMatchingCancelResponse.Clear();
		}
	}
}
