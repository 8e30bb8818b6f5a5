/*
 * Holds the decoded reply to a solo coliseum check: two medal limit flags, each decoded through
 * BoolConverter, and a typed placeholder from the base class exposed as Null and tested by isNull.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SoloColiseumCheckResponseGenerated : AbstractEntity, SoloColiseumCheckResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected bool                        _isMedalMaxAmount;
		protected bool                        _isDailyMedalMaxAmount;

	#region properties.

		/// <summary>メダル所持数上限フラグ</summary>
		[JsonConverter( typeof(BoolConverter) )][JsonProperty ( PropertyName = "is_medal_max_amount" )] public virtual bool isMedalMaxAmount {
			// Both flags use BoolConverter rather than Json.NET's default bool reading, so the
			// accepted JSON forms come from that converter; a key missing from the reply leaves
			// the flag false.
			get { return _isMedalMaxAmount; }
			set { _isMedalMaxAmount = value; }
		}
		/// <summary>メダルの一日取得上限フラグ</summary>
		[JsonConverter( typeof(BoolConverter) )][JsonProperty ( PropertyName = "is_daily_medal_max_amount" )] public virtual bool isDailyMedalMaxAmount {
			// Independent of isMedalMaxAmount; each flag is read from its own key.
			get { return _isDailyMedalMaxAmount; }
			set { _isDailyMedalMaxAmount = value; }
		}


		#endregion

		#region Null object.

		public static new SoloColiseumCheckResponse Null {
			get {
				return GetNullObject<SoloColiseumCheckResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SoloColiseumCheckResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SoloColiseumCheckResponse>().Clear();
		}
		
	}
}
