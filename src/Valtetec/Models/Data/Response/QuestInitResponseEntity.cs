/*
 * Declares a quest-init result of player, rounds, kizuna drops and a quest hash string.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface QuestInitResponseEntity {
		PlayerNormalData player { get; set; }
		List<RoundData> rounds { get; set; }
		List<DropKizunaData> kizuna { get; set; }
		string questHash { get; set; }
	}

}
