/*
 * Concrete ticket-enabled gacha list reply that adds only a public parameterless constructor to
 * GachaListTicketResponseGenerated.
 */
using System;
using Newtonsoft.Json;

/// ガチャ一覧（チケットあり）のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public class GachaListTicketResponse : GachaListTicketResponseGenerated {
		//=====================================================
		/** コンストラクター */
		public GachaListTicketResponse() {}
	}
}
