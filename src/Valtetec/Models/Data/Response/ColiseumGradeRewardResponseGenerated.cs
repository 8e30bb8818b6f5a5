/*
 * Delivers the state after a coliseum grade reward is claimed: the player's medal list and the
 * player's coliseum grade. Json.NET binds each from its key, and each is kept by reference with no
 * masking. Null and isNull expose the shared null object of ColiseumGradeRewardResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムグレード報酬を受け取ったのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumGradeRewardResponseGenerated : AbstractEntity, ColiseumGradeRewardResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected List<PlayerMedalData> _medals; /** プレイヤーが所持しているメダル情報 */
		/// <summary>
		/// Null on a new instance, and filled only if the "coliseum_grade" key is present.
		/// </summary>
		protected PlayerColiseumGradeData _coliseumGrade; /** プレイヤーのコロシアムグレード */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumGradeRewardResponseGenerated() {}
		
		/** プレイヤーが所持しているメダル情報 */
		[JsonProperty("medals")]
		public virtual List<PlayerMedalData> medals {
			set {
				// The medal list is held by reference, so callers editing it modify this
				// response's own list.
				_medals = value;
			}
			get {
				return _medals;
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
		
		//=====================================================
		public static ColiseumGradeRewardResponse Null {get{ return GetNullObject<ColiseumGradeRewardResponse>(); }}
		
		/// <summary>
		/// Decided by == against the shared object, which is fetched again on every read of Null.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumGradeRewardResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumGradeRewardResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumGradeRewardResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumGradeRewardResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumGradeRewardResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumGradeRewardResponse.Clear();
		}
	}
}
