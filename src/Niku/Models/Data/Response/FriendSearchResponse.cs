using System;
using UnityObject = UnityEngine.Object;
using Niku.Models.Data.Serialization.Converters;

namespace Niku.Models.Data.Response {
	/// <summary>
	/// Friend search reply. All fields come from the generated base class.
	/// </summary>
	[Serializable]
	public class FriendSearchResponse : FriendSearchResponseGenerated {
		public FriendSearchResponse () {
		}
	}
}
