/*
 * Serializable response type that adds nothing to ColiseumTagRoomPublishResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumTagRoomPublishResponse : ColiseumTagRoomPublishResponseGenerated {
		public ColiseumTagRoomPublishResponse () {
		}
	}
}
