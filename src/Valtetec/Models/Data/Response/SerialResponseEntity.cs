/*
 * Declares a serial result whose only member is an int ok.
 */
namespace Valtetec.Models.Data.Response {
	public interface SerialResponseEntity {
		int ok { get; set; }
	}

}
