/*
 * Serializable response type adding nothing beyond FriendRequestRejectAllResponseGenerated.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class FriendRequestRejectAllResponse : FriendRequestRejectAllResponseGenerated {
		public FriendRequestRejectAllResponse () {
		}
	}
}
