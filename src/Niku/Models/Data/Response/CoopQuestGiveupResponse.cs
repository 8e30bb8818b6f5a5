/*
 * Serializable response type that adds nothing to CoopQuestGiveupResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CoopQuestGiveupResponse : CoopQuestGiveupResponseGenerated {
		public CoopQuestGiveupResponse () {
		}
	}
}
