/*
 * Returns the outcome of creating a coliseum room as an int flag from JSON key "ok". The flag is
 * kept in _oK XORed with IntShieldValue and restored by the getter. The class also exposes the
 * shared null object for ColiseumCreateSuccessResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムの部屋を作成するのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumCreateSuccessResponseGenerated : AbstractEntity, ColiseumCreateSuccessResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected int _oK; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumCreateSuccessResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual int oK {
			set {
				// Any int is accepted. The mapping is its own inverse, so setting then getting
				// returns the same number; for example, 1 is stored as 1 ^ IntShieldValue and read
				// as 1.
				_oK = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue);
			}
			get {
				return (_oK == 0 || _oK == IntShieldValue) ? _oK : (_oK ^ IntShieldValue);
			}
		}
		
		//=====================================================
		public static ColiseumCreateSuccessResponse Null {get{ return GetNullObject<ColiseumCreateSuccessResponse>(); }}
		
		/// <summary>
		/// True only when == matches this instance with the object Null returns.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumCreateSuccessResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumCreateSuccessResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumCreateSuccessResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumCreateSuccessResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumCreateSuccessResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumCreateSuccessResponse.Clear();
		}
	}
}
