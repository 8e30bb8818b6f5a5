/*
 * Serializable response type that adds nothing to DeckSelectResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class DeckSelectResponse : DeckSelectResponseGenerated {
		public DeckSelectResponse () {
		}
	}
}
