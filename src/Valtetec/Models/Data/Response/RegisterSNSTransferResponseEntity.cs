/*
 * Declares a result whose only member, ok, is an int.
 */
namespace Valtetec.Models.Data.Response {
	public interface RegisterSNSTransferResponseEntity {
		int ok { get; set; }
	}

}
