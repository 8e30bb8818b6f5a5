/*
 * Extends GachaStepDataEntity with the next step number, the next loop count and a list that pairs
 * step numbers with gachas.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface GachaStepDetailDataEntity : GachaStepDataEntity, TermEntity, IdentifiableEntity
	{
		int nextStepNumber { get; set; }
		int nextLoopCount { get; set; }
		List<GachaStepNumberMapData> stepNumberMap { get; set; }
	}
}
