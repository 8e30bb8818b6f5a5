/*
 * Declares a quest room-list result holding a single list of room data.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface RoomListQuestResponseEntity {
		List<RoomData> rooms { get; set; }
	}

}
