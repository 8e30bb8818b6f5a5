/*
 * Holds the decoded reply to a shop age update: the "shop_present_age" data as
 * PlayerShopPresentAgeData and a flag telling whether it changed, plus a typed placeholder from
 * the base class exposed through Null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class ShopUpdateAgeResponseGenerated : AbstractEntity, ShopUpdateAgeResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected PlayerShopPresentAgeData    _shopPresentAge;
		protected bool                        _isUpdated;

	#region properties.

		/// <summary>更新したショップ・プレゼント有効期限情報</summary>
		[JsonProperty ( PropertyName = "shop_present_age" )] public virtual PlayerShopPresentAgeData shopPresentAge {
			get { return _shopPresentAge; }
			set { _shopPresentAge = value; }
		}
		/// <summary>有効期限を更新したか(trueは更新、falseは未更新)</summary>
		[JsonConverter( typeof(BoolConverter) )][JsonProperty ( PropertyName = "is_updated" )] public virtual bool isUpdated {
			// The "is_updated" value is read through BoolConverter instead of Json.NET's default
			// bool handling, so which JSON forms are accepted is decided there; a missing key
			// leaves false.
			get { return _isUpdated; }
			set { _isUpdated = value; }
		}


		#endregion

		#region Null object.

		public static new ShopUpdateAgeResponse Null {
			get {
				return GetNullObject<ShopUpdateAgeResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, ShopUpdateAgeResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, ShopUpdateAgeResponse>().Clear();
		}
		
	}
}
