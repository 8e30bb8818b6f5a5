/*
 * Holds the nickname check outcome from JSON key "ok" as a masked int. The oK getter and setter
 * apply the same XOR with IntShieldValue, so the field holds the plain number only when it is 0 or
 * the constant.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// ニックネームのチェックのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ChecknameResponseGenerated : AbstractEntity, ChecknameResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _oK; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public ChecknameResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual int oK {
			set {
				// The condition tests the incoming value, not the stored one. Setting 0 therefore
				// makes the field plain 0, whatever it held before.
				_oK = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_oK == 0 || _oK == IntShieldValue) ? _oK : (_oK ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static ChecknameResponse Null {get{ return GetNullObject<ChecknameResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Only builds and clears two local SortedDictionary instances over ChecknameResponse,
		/// keyed by int and string. Nothing is kept or returned.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ChecknameResponse =
				new System.Collections.Generic.SortedDictionary<int, ChecknameResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ChecknameResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ChecknameResponse =
				new System.Collections.Generic.SortedDictionary<string, ChecknameResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ChecknameResponse.Clear();
		}
	}
}
