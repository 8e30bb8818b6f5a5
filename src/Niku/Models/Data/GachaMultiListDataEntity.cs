/*
 * Bundles the gacha lists of one response: normal gachas, payment and bonus groups, step details
 * and a single kajiba point exchange term.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface GachaMultiListDataEntity
	{
		/// <summary>
		/// normal holds GachaData directly, whereas payment and bonus hold GachaGroupData, which
		/// wrap further GachaData lists.
		/// </summary>
		List<GachaData> normal { get; set; }
		List<GachaGroupData> payment { get; set; }
		List<GachaGroupData> bonus { get; set; }
		List<GachaStepDetailData> step { get; set; }
		KajibaPointExchangeTermData kajibaPointExchangeTerm { get; set; }
	}
}
