/*
 * Declares a continue result holding the updated player and a challenge token string.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface QuestContinueResponseEntity {
		PlayerNormalData player { get; set; }
		string challengeToken { get; set; }
	}

}
