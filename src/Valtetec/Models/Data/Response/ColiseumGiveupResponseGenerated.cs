/*
 * Holds the player data returned when a long coliseum matching wait ends in a loss. The data is
 * bound from JSON key "player" and stored by reference without masking. The class also exposes the
 * shared null object for ColiseumGiveupResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアム（敵探し）マッチングで大幅待機した際の敗北のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumGiveupResponseGenerated : AbstractEntity, ColiseumGiveupResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected PlayerNormalData _player; /** プレイヤー情報 */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumGiveupResponseGenerated() {}
		
		/** プレイヤー情報 */
		[JsonProperty("player")]
		public virtual PlayerNormalData player {
			set {
				// Accepts null as well as a PlayerNormalData instance; the getter returns whatever
				// was last assigned.
				_player = value;
			}
			get {
				return _player;
			}
		}
		
		//=====================================================
		public static ColiseumGiveupResponse Null {get{ return GetNullObject<ColiseumGiveupResponse>(); }}
		
		/// <summary>
		/// Compares with == against the object Null fetches, so only the shared null object yields
		/// true.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Touches no fields: two local dictionaries keyed by int and string are built, cleared and
		/// dropped.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumGiveupResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumGiveupResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumGiveupResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumGiveupResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumGiveupResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumGiveupResponse.Clear();
		}
	}
}
