/*
 * Serializable response type that adds nothing to FriendRequestResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class FriendRequestResponse : FriendRequestResponseGenerated {
		public FriendRequestResponse () {
		}
	}
}
