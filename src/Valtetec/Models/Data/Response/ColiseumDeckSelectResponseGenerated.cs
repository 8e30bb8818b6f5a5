/*
 * Carries the coliseum deck assignment result. Its "ok" field is a string rather than the int used
 * by the other replies here, so it is stored and returned without any XOR masking.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムデッキ振り分け結果のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumDeckSelectResponseGenerated : AbstractEntity, ColiseumDeckSelectResponseEntity {
		//=====================================================
		private 
		const int IntShieldValue = 7327445;
		
		private
		const long LongShieldValue = 52964169515137147L;
		//=====================================================
		protected string _oK; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumDeckSelectResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual string oK {
			// A plain assignment: null, an empty string or any text is kept exactly as Json.NET
			// hands it over.
			set {
				_oK = value;
			}
			get {
				return _oK;
			}
		}
		
		//=====================================================
		public static ColiseumDeckSelectResponse Null {get{ return GetNullObject<ColiseumDeckSelectResponse>(); }}
		
		/// <summary>
		/// Uses the shared ColiseumDeckSelectResponse null object; == against it decides the
		/// result.
		/// </summary>
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Local dictionaries keyed by int and string are created, cleared and dropped. The method
		/// returns nothing and touches no field.
		/// </summary>
		private void aotCompilerHint() {
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumDeckSelectResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumDeckSelectResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumDeckSelectResponse.Clear();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumDeckSelectResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumDeckSelectResponse>();
			UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumDeckSelectResponse.Clear();
		}
	}
}
