/*
 * Carries the usage-time log reply. Json.NET fills the ok property from key "ok", the setter keeps
 * the number XORed with IntShieldValue in _ok, and the getter reverses it. Null and isNull let
 * callers test for the shared AppLogResponse null object instead of a null reference.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// ログ用（利用時間計測用）レスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class AppLogResponseGenerated : AbstractEntity, AppLogResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _ok; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public AppLogResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual int ok {
			set {
				_ok = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_ok == 0 || _ok == IntShieldValue) ? _ok : (_ok ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static AppLogResponse Null {get{ return GetNullObject<AppLogResponse>(); }}
		
		/// <summary>
		/// True only when this instance is the object that Null returns, as judged by the ==
		/// operator. Null calls GetNullObject each time it is read, so the comparison is made
		/// against whatever that call hands back at that moment.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AppLogResponse =
				new System.Collections.Generic.SortedDictionary<int, AppLogResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AppLogResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AppLogResponse =
				new System.Collections.Generic.SortedDictionary<string, AppLogResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AppLogResponse.Clear();
		}
	}
}
