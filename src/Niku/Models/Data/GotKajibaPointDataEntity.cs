/*
 * Reports kajiba points gained as a total, an isMax flag and a detail list whose entries each
 * carry a rarity.
 */
using System.Collections.Generic;

namespace Niku.Models.Data
{
	public interface GotKajibaPointDataEntity
	{
		bool isMax { get; set; }
		int totalKajibaPoint { get; set; }
		List<GotKajibaPointDetailData> detail { get; set; }
	}
}
