/*
 * Declares a give-up result holding only the updated player.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface SoloColiseumGiveupResponseEntity {
		PlayerNormalData player { get; set; }
	}

}
