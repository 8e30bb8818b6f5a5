/*
 * Holds the decoded reply to a save-APNs-token call; its one value, the ok status, is stored
 * XOR-masked and unmasked on read, and Null gives the base class placeholder.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SaveApnsTokenResponseGenerated : AbstractEntity, SaveApnsTokenResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		/// <summary>
		/// Holds ok in masked form (0 and 7327445 excepted), not the status itself; a subclass
		/// reading or writing _ok directly must apply the same XOR with 7327445.
		/// </summary>
		protected int                         _ok;

	#region properties.

		/// <summary>処理の正誤を表す値</summary>
		[JsonProperty ( PropertyName = "ok" )] public virtual int ok {
			get { return _ok == 0 || _ok == 7327445 ? _ok : _ok ^ 7327445; }
			set { _ok = value == 0 || value == 7327445 ? value : value ^ 7327445; }
		}


		#endregion

		#region Null object.

		public static new SaveApnsTokenResponse Null {
			get {
				return GetNullObject<SaveApnsTokenResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SaveApnsTokenResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SaveApnsTokenResponse>().Clear();
		}
		
	}
}
