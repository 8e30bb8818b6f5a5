/*
 * Concrete reply type for the multiple gacha list, adding only a public parameterless constructor
 * to GachaMultiListResponseGenerated.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data.Response;

/// ガチャ一覧（複数）のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public class GachaMultiListResponse : GachaMultiListResponseGenerated {
		//=====================================================
		/** コンストラクター */
		public GachaMultiListResponse() {}
	}
}
