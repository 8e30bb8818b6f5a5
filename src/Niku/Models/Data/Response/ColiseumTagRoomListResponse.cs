/*
 * Serializable response type that adds nothing to ColiseumTagRoomListResponseGenerated.
 */
using System;
using UnityObject = UnityEngine.Object;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumTagRoomListResponse : ColiseumTagRoomListResponseGenerated {
		public ColiseumTagRoomListResponse () {
		}
	}
}
