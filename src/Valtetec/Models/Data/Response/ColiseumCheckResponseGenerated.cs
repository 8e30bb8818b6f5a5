/*
 * Holds two limit flags for the coliseum check, one for medals held and one for medals earned per
 * day. Json.NET reads each of them through BoolConverter. Unlike the int replies, the bools are
 * stored as given with no masking, so the backing fields and the properties always agree.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムチェックのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumCheckResponseGenerated : AbstractEntity, ColiseumCheckResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected bool _isMedalMaxAmount; /** true:メダル所持数が上限値に達している false:メダル所持数に空きがある */
		/// <summary>
		/// Starts false on a new instance, so an absent key reads as not at the daily limit.
		/// </summary>
		protected bool _isDailyMedalMaxAmount; /** true:メダル獲得数が上限値に達している false:メダル獲得数に余裕がある */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumCheckResponseGenerated() {}
		
		/** true:メダル所持数が上限値に達している false:メダル所持数に空きがある */
		[JsonConverter(typeof(BoolConverter))] // booleanのキャスト処理設定
		[JsonProperty("is_medal_max_amount")]
		public virtual bool isMedalMaxAmount {
			// Assigned as is. Which JSON forms become true or false is decided by BoolConverter
			// before this setter runs.
			set {
				_isMedalMaxAmount = value;
			}
			get {
				return _isMedalMaxAmount;
			}
		}
		
		/** true:メダル獲得数が上限値に達している false:メダル獲得数に余裕がある */
		[JsonConverter(typeof(BoolConverter))] // booleanのキャスト処理設定
		[JsonProperty("is_daily_medal_max_amount")]
		public virtual bool isDailyMedalMaxAmount {
			set {
				_isDailyMedalMaxAmount = value;
			}
			get {
				return _isDailyMedalMaxAmount;
			}
		}
		
		//=====================================================
		public static ColiseumCheckResponse Null {get{ return GetNullObject<ColiseumCheckResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Creates and clears two local dictionaries keyed by int and string with
		/// ColiseumCheckResponse values, then discards them.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumCheckResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumCheckResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumCheckResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumCheckResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumCheckResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumCheckResponse.Clear();
		}
	}
}
