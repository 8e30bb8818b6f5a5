/*
 * Serializable response type adding no members to DeckHelperDataUpdateResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class DeckHelperDataUpdateResponse : DeckHelperDataUpdateResponseGenerated {
		public DeckHelperDataUpdateResponse () {
		}
	}



}
