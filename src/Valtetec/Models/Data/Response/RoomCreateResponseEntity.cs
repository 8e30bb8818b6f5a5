/*
 * Declares a room-create result of room data and an int session TTL.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface RoomCreateResponseEntity {
		RoomData room { get; set; }
		int playerRoomSessionTTL { get; set; }
	}

}
