/*
 * Declares a result for saving an APNs token, holding an int ok.
 */
namespace Valtetec.Models.Data.Response {
	public interface SaveApnsTokenResponseEntity {
		int ok { get; set; }
	}

}
