/*
 * Declares a story room-list result holding a single list of room data.
 */
using Valtetec.Models.Data;
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface RoomListStoryResponseEntity {
		List<RoomData> rooms { get; set; }
	}

}
