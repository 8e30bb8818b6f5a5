/*
 * Declares a room-remove result whose only member is an int ok.
 */
namespace Valtetec.Models.Data.Response {
	public interface RoomRemoveResponseEntity {
		int ok { get; set; }
	}

}
