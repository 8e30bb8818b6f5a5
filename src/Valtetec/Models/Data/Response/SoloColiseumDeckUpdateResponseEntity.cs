/*
 * Declares a deck-update result holding the player's solo coliseum deck data.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface SoloColiseumDeckUpdateResponseEntity {
		PlayerDeckData playerSoloColiseumDeck { get; set; }
	}

}
