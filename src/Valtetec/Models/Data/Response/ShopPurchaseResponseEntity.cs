/*
 * Declares a purchase result of the updated player, a hero list, the shop name, the kajiba point
 * gain and hero collections.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface ShopPurchaseResponseEntity {
		PlayerNormalData player { get; set; }
		List<PlayerHeroData> heros { get; set; }
		string shopName { get; set; }
		GotKajibaPointData gotKajibaPoint { get; set; }
		List<PlayerHeroCollectionData> heroCollections { get; set; }
	}

}
