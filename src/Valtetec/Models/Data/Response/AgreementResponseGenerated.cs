/*
 * Maps the agreement reply's JSON key "ok" onto an integer flag. The flag is stored XOR-masked in
 * its field and unmasked on every read. The class also exposes a shared null object of the
 * concrete AgreementResponse type for callers to compare against.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// 利用規約のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class AgreementResponseGenerated : AbstractEntity, AgreementResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _oK; /** 承諾フラグ(0:拒否、1:承諾、) */
		
		//=====================================================
		/** コンストラクター */
		public AgreementResponseGenerated() {}
		
		/** 承諾フラグ(0:拒否、1:承諾、) */
		[JsonProperty("ok")]
		public virtual int oK {
			set {
				// Zero and IntShieldValue pass through unchanged, and any other value is XORed, so
				// the round trip always returns what was set. For example, 1 is stored as 1 ^
				// IntShieldValue and read back as 1. Code that reads _oK directly sees the masked
				// number.
				_oK = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_oK == 0 || _oK == IntShieldValue) ? _oK : (_oK ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static AgreementResponse Null {get{ return GetNullObject<AgreementResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AgreementResponse =
				new System.Collections.Generic.SortedDictionary<int, AgreementResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__AgreementResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AgreementResponse =
				new System.Collections.Generic.SortedDictionary<string, AgreementResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__AgreementResponse.Clear();
		}
	}
}
