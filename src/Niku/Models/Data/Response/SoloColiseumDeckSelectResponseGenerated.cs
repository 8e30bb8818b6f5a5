/*
 * Holds the decoded reply to a solo coliseum deck selection, whose only value is the "ok" status,
 * plus a typed placeholder from the base class exposed through Null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response
{

	[Serializable]
	public abstract class SoloColiseumDeckSelectResponseGenerated : AbstractEntity, SoloColiseumDeckSelectResponseEntity
	{

		private const int			  IntShieldValue  = 7327445;
		private const Int64		  LongShieldValue = 52964169515137147L;

		protected string                      _oK;

	#region properties.

		/// <summary>処理の正誤を表す値</summary>
		[JsonProperty ( PropertyName = "ok" )] public virtual string oK {
			// Here oK is a string kept exactly as received, with no XOR step, unlike the int oK in
			// the shop responses, so it must be compared as text.
			get { return _oK; }
			set { _oK = value; }
		}


		#endregion

		#region Null object.

		public static new SoloColiseumDeckSelectResponse Null {
			get {
				return GetNullObject<SoloColiseumDeckSelectResponse>();
			}
		}

		public					bool				isNull { get { return (this == Null); } }
		#endregion
 

		private void aotCompilerHint() {
			new System.Collections.Generic.SortedDictionary<int, SoloColiseumDeckSelectResponse>().Clear();
			new System.Collections.Generic.SortedDictionary<string, SoloColiseumDeckSelectResponse>().Clear();
		}
		
	}
}
