/*
 * Holds normal and payment gacha lists, both as plain GachaData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface GachasDataEntity
	{
		List<GachaData> normal { get; set; }
		List<GachaData> payment { get; set; }
	}
}
