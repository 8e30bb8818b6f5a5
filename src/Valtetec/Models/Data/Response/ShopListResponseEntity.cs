using System.Collections.Generic;

namespace Valtetec.Models.Data.Response {
	/// <summary>
	/// Reply listing the shops.
	/// </summary>
	public interface ShopListResponseEntity {
		List<ShopData> shops { get; set; }
	}

}
