/*
 * Serializable response type that adds nothing to DeckRestoreResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class DeckRestoreResponse : DeckRestoreResponseGenerated {
		public DeckRestoreResponse () {
		}
	}
}
