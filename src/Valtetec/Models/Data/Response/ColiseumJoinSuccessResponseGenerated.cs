/*
 * Stores the coliseum room-join flag from JSON key "ok" with the same XOR scheme as the other
 * replies, but with its own ShieldValue constant. The field is private, so derived types cannot
 * reach the masked number.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Niku.Models.Data;
using Niku.Models.Data.Response;

/// コロシアムの部屋に参加するのレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public abstract class ColiseumJoinSuccessResponseGenerated : AbstractEntity, ColiseumJoinSuccessResponseEntity {
		//=====================================================
		private 
		const int ShieldValue = 9845851;
		//=====================================================
		private int _oK; /** OKフラグ */
		
		//=====================================================
		/** コンストラクター */
		public ColiseumJoinSuccessResponseGenerated() {}
		
		/** OKフラグ */
		[JsonProperty("ok")]
		public virtual int oK {
			set {
				// Zero and ShieldValue itself are stored as they are. 1 is stored as 1 ^
				// ShieldValue and read back as 1.
				_oK = (value == 0 || value == ShieldValue) ? value : (value ^ ShieldValue);
			}
			get {
				return (_oK == 0 || _oK == ShieldValue) ? _oK : (_oK ^ ShieldValue);
			}
		}
		
		//=====================================================
		public static ColiseumJoinSuccessResponse Null {get{ return GetNullObject<ColiseumJoinSuccessResponse>(); }}
		
		public bool isNull {get{ return this == Null; }}
		
		/// <summary>
		/// Declares two SortedDictionary locals over ColiseumJoinSuccessResponse, keyed by int and
		/// string, and does nothing else with them.
		/// </summary>
		private void aotCompilerHint() {
			
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__int__ColiseumJoinSuccessResponse =
				new System.Collections.Generic.SortedDictionary<int, ColiseumJoinSuccessResponse>();
			var UsedInImplicitlyDefinedTypeToAOTCompileOnUnity__Dictionary__string__ColiseumJoinSuccessResponse =
				new System.Collections.Generic.SortedDictionary<string, ColiseumJoinSuccessResponse>();
		}
	}
}
