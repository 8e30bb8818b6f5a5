/*
 * Serializable response type that adds nothing to CoopQuestStartResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class CoopQuestStartResponse : CoopQuestStartResponseGenerated {
		public CoopQuestStartResponse () {
		}
	}
}
