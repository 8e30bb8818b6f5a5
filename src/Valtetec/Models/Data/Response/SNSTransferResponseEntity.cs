/*
 * Declares an SNS transfer result of session id and game token strings.
 */
namespace Valtetec.Models.Data.Response {
	public interface SNSTransferResponseEntity {
		string sessionId { get; set; }
		string gameToken { get; set; }
	}

}
