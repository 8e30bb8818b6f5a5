/*
 * Declares a review-rate result holding just an int ok member.
 */
namespace Valtetec.Models.Data.Response {
	public interface ReviewRateResponseEntity {
		int ok { get; set; }
	}

}
