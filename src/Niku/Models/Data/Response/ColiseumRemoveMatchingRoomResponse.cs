/*
 * Serializable response type that adds nothing to its ColiseumRemoveMatchingRoomResponseGenerated
 * base.
 */
using System;
using Valtetec.Models.Data.Response;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumRemoveMatchingRoomResponse : ColiseumRemoveMatchingRoomResponseGenerated {
		public ColiseumRemoveMatchingRoomResponse () {
		}
	}
}
