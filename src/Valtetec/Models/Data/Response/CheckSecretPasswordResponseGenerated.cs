/*
 * Reports whether a secret password is registered, using the integer from JSON key
 * "is_registered". The integer is kept XOR-masked in _isRegistered and unmasked on read. The
 * property's comment gives 0 and 1 as its values, but the code accepts any int.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// シークレットパスワード確認のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class CheckSecretPasswordResponseGenerated : AbstractEntity, CheckSecretPasswordResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _isRegistered; /** 0:パスワード未設定 1:パスワード設定済 */
		
		//=====================================================
		/** コンストラクター */
		public CheckSecretPasswordResponseGenerated() {}
		
		/** 0:パスワード未設定 1:パスワード設定済 */
		[JsonProperty("is_registered")]
		public virtual int isRegistered {
			set {
				// Both documented values round-trip. 0 is stored as 0, and 1 is stored as 1 ^
				// IntShieldValue and returned as 1 by the getter.
				_isRegistered = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_isRegistered == 0 || _isRegistered == IntShieldValue) ? _isRegistered : (_isRegistered ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static CheckSecretPasswordResponse Null {get{ return GetNullObject<CheckSecretPasswordResponse>(); }}
		
		/// <summary>
		/// Null is re-read through GetNullObject on each access, and this == Null decides the
		/// result, so only that shared object reports true.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__CheckSecretPasswordResponse =
				new System.Collections.Generic.SortedDictionary<int, CheckSecretPasswordResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__CheckSecretPasswordResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__CheckSecretPasswordResponse =
				new System.Collections.Generic.SortedDictionary<string, CheckSecretPasswordResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__CheckSecretPasswordResponse.Clear();
		}
	}
}
