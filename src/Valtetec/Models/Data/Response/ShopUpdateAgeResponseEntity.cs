/*
 * Declares an age-update result of present-age data and a flag saying whether it was updated.
 */
using Valtetec.Models.Data;
using Niku.Models.Data;

namespace Valtetec.Models.Data.Response {
	public interface ShopUpdateAgeResponseEntity {
		PlayerShopPresentAgeData shopPresentAge { get; set; }
		bool isUpdated { get; set; }
	}

}
