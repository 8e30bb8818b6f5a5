/*
 * Serializable response type that adds nothing to CoopQuestClearResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CoopQuestClearResponse : CoopQuestClearResponseGenerated {
		public CoopQuestClearResponse () {
		}
	}
}
