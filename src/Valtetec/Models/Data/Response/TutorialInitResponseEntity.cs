/*
 * Declares a tutorial-init result whose members match quest-init: player, rounds, kizuna drops and
 * a quest hash.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response
{
	public interface TutorialInitResponseEntity
	{
		PlayerNormalData player { get; set; }
		List<RoundData> rounds { get; set; }
		List<DropKizunaData> kizuna { get; set; }
		string questHash { get; set; }
	}
}
