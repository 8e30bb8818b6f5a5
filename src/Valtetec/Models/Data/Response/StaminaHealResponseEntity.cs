/*
 * Declares a stamina-heal result holding only the updated player.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface StaminaHealResponseEntity {
		PlayerNormalData player { get; set; }
	}

}
