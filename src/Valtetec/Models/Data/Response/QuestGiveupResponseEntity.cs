/*
 * Declares a give-up result returning the updated player and stage records.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data.Response {
	public interface QuestGiveupResponseEntity {
		PlayerNormalData player { get; set; }
		PlayerStageData stage { get; set; }
	}

}
