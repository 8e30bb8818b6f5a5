/*
 * Declares a shop-start result holding one int member spelled oK with a capital K.
 */
namespace Valtetec.Models.Data.Response {
	public interface ShopStartResponseEntity {
		int oK { get; set; }
	}

}
