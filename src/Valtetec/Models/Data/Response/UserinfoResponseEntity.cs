/*
 * Declares a user-info result holding the player as large player data.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface UserinfoResponseEntity {
		PlayerLargeData player { get; set; }
	}

}
