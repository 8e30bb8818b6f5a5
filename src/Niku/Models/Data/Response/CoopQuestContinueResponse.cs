/*
 * Serializable response type that adds nothing to CoopQuestContinueResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CoopQuestContinueResponse : CoopQuestContinueResponseGenerated {
		public CoopQuestContinueResponse () {
		}
	}
}
