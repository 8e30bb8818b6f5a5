/*
 * Serializable response type that adds nothing to DeckUpdateResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class DeckUpdateResponse : DeckUpdateResponseGenerated {
		public DeckUpdateResponse () {
		}
	}
}
