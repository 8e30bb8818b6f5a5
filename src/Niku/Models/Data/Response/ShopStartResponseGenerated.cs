/*
 * Holds the decoded reply to a shop start call; the "ok" status lives in oK behind an XOR mask
 * with 7327445, and Null with isNull expose the base class placeholder.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class ShopStartResponseGenerated : AbstractEntity, ShopStartResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected int                         _oK;

	#region properties.

		/// <summary>処理の正誤を表す値(ERROR<0, 受付不能;1, 処理成功;0)。</summary>
		[JsonProperty ( PropertyName = "ok" )] public virtual int oK {
			get { return _oK == 0 || _oK == 7327445 ? _oK : _oK ^ 7327445; }
			// Setting -1 stores -1 ^ 7327445 = -7327446, and reading that back yields -1, so
			// negative values survive the mask; 0 and 7327445 skip it.
			set { _oK = value == 0 || value == 7327445 ? value : value ^ 7327445; }
		}


		#endregion

		#region Null object.

		public static new ShopStartResponse Null {
			get {
				return GetNullObject<ShopStartResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, ShopStartResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, ShopStartResponse>().Clear();
		}
		
	}
}
