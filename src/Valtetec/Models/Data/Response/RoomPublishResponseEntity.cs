/*
 * Declares a room-publish result whose only member is an int ok.
 */
namespace Valtetec.Models.Data.Response {
	public interface RoomPublishResponseEntity {
		int ok { get; set; }
	}

}
