/*
 * Receives the server's reply to a reported client-side error. It holds a single int from JSON key
 * "ok", stored XORed with IntShieldValue in _ok and unmasked by the getter. The shared
 * ClientErrorResponse null object is exposed through Null and isNull.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// クライアント側で発生したエラーのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ClientErrorResponseGenerated : AbstractEntity, ClientErrorResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _ok; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public ClientErrorResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual int ok {
			set {
				// Masking is symmetric with the getter. 2 becomes 2 ^ IntShieldValue in _ok and
				// comes back as 2, while 0 and IntShieldValue itself are stored as they are.
				_ok = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_ok == 0 || _ok == IntShieldValue) ? _ok : (_ok ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static ClientErrorResponse Null {get{ return GetNullObject<ClientErrorResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ClientErrorResponse =
				new System.Collections.Generic.SortedDictionary<int, ClientErrorResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ClientErrorResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ClientErrorResponse =
				new System.Collections.Generic.SortedDictionary<string, ClientErrorResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ClientErrorResponse.Clear();
		}
	}
}
