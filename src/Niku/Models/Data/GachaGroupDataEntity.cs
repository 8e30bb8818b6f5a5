/*
 * Groups a list of GachaData under one gacha group number. It has no id.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface GachaGroupDataEntity
	{
		int gachaGroupNumber { get; set; }
		List<GachaData> gachas { get; set; }
	}
}
