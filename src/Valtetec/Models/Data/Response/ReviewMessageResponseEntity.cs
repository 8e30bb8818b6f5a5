/*
 * Declares a review-message result whose only member, ok, is an int.
 */
namespace Valtetec.Models.Data.Response {
	public interface ReviewMessageResponseEntity {
		int ok { get; set; }
	}

}
