/*
 * Declares a sell result of the updated player and a list of long values for spentHeros.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface SellResponseEntity {
		PlayerNormalData player { get; set; }
		List<long> spentHeros { get; set; }
	}

}
