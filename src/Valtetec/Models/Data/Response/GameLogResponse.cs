/*
 * Concrete game-log send reply that adds only a public parameterless constructor to
 * GameLogResponseGenerated.
 */
using System;
using Newtonsoft.Json;
using Niku.Models.Data.Response;

/// ゲームログ送信のレスポンス
///
namespace Valtetec.Models.Data.Response {
	[Serializable]
	public class GameLogResponse : GameLogResponseGenerated {
		//=====================================================
		/** コンストラクター */
		public GameLogResponse() {}
	}
}
