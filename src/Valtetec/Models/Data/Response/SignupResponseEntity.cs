/*
 * Declares a signup result of session id and game token strings.
 */
namespace Valtetec.Models.Data.Response {
	public interface SignupResponseEntity {
		string sessionId { get; set; }
		string gameToken { get; set; }
	}

}
