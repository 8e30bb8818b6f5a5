/*
 * Friend list response that starts with an empty friends list and can drop entries locally.
 */
using System;
using UnityObject = UnityEngine.Object;
using System.Collections.Generic;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class FriendListResponse : FriendListResponseGenerated {
		public FriendListResponse () {
			friends = new List<FriendData> ();
		}

		public void RemoveFriend( PlayerHelperData friendData ) {
			// Removes every entry whose id equals the given id, and leaves the list unchanged when
			// none match.
			friends.RemoveAll( aFriendData => {
				return friendData.id == aFriendData.id;
			} );
		}
	}
}
