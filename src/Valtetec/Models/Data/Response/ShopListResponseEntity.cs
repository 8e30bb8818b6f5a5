/*
 * Declares a shop-list result holding a single list of shop data.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface ShopListResponseEntity {
		List<ShopData> shops { get; set; }
	}

}
