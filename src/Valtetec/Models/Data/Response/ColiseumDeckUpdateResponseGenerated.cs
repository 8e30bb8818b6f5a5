/*
 * Wraps the player's coliseum deck returned by a deck update. It is bound from JSON key
 * "player_coliseum_deck" to a PlayerDeckData reference with no masking. Null and isNull give the
 * shared null object of the concrete response type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムデッキ情報更新のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumDeckUpdateResponseGenerated : AbstractEntity, ColiseumDeckUpdateResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected PlayerDeckData _playerColiseumDeck; /** プレイヤーのコロシアムデッキ情報 */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumDeckUpdateResponseGenerated() {}
		
		/** プレイヤーのコロシアムデッキ情報 */
		[JsonProperty("player_coliseum_deck")]
		public virtual PlayerDeckData playerColiseumDeck {
			set {
				// Stores the reference itself. Changes made to the deck object through this
				// property are seen by anyone holding the same PlayerDeckData.
				_playerColiseumDeck = value;
			}
			get {
				return _playerColiseumDeck;
			}
		}
		
		//=====================================================
		public static ColiseumDeckUpdateResponse Null {get{ return GetNullObject<ColiseumDeckUpdateResponse>(); }}
		
		/// <summary>
		/// Null is fetched anew from GetNullObject on each read and compared with ==.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Only references two SortedDictionary types over ColiseumDeckUpdateResponse, keyed by int
		/// and string.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumDeckUpdateResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumDeckUpdateResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumDeckUpdateResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumDeckUpdateResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumDeckUpdateResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumDeckUpdateResponse.Clear();
		}
	}
}
