/*
 * Declares a result for saving a GCM token, holding an int ok.
 */
namespace Valtetec.Models.Data.Response {
	public interface SaveGcmTokenResponseEntity {
		int ok { get; set; }
	}

}
