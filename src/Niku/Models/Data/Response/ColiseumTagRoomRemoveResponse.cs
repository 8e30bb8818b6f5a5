/*
 * Serializable response type that adds nothing to ColiseumTagRoomRemoveResponseGenerated.
 */
using System;

namespace Niku.Models.Data.Response {
	[Serializable]
	public class ColiseumTagRoomRemoveResponse : ColiseumTagRoomRemoveResponseGenerated {
		public ColiseumTagRoomRemoveResponse () {
		}
	}
}
