using System;
using UnityObject = UnityEngine.Object;
using Niku.Models.Data.Serialization.Converters;

namespace Niku.Models.Data.Response {
	/// <summary>
	/// Deck update reply. All fields come from the generated base class.
	/// </summary>
	[Serializable]
	public class DeckUpdateResponse : DeckUpdateResponseGenerated {
		public DeckUpdateResponse () {
		}
	}
}
