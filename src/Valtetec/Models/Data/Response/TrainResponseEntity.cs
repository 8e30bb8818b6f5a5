/*
 * Declares a train result of the updated player, an int status, the target hero id, hero data and
 * spent hero values.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface TrainResponseEntity {
		PlayerNormalData player { get; set; }
		int status { get; set; }
		long targetPlayerHeroId { get; set; }
		PlayerHeroData hero { get; set; }
		List<long> spentHeros { get; set; }
	}

}
