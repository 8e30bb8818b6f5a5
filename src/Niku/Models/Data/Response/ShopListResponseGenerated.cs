/*
 * Holds the decoded reply to a shop list call, with the "shops" array read into ShopData items and
 * a typed placeholder from the base class exposed through Null and tested by isNull.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class ShopListResponseGenerated : AbstractEntity, ShopListResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected List<ShopData>              _shops;

	#region properties.

		/// <summary>ショップリスト</summary>
		[JsonProperty ( PropertyName = "shops" )] public virtual List<ShopData> shops {
			// No initialiser sets _shops, so it is null when the reply lacks "shops"; the getter
			// returns the stored list itself.
			get { return _shops; }
			set { _shops = value; }
		}


		#endregion

		#region Null object.

		public static new ShopListResponse Null {
			get {
				return GetNullObject<ShopListResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, ShopListResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, ShopListResponse>().Clear();
		}
		
	}
}
