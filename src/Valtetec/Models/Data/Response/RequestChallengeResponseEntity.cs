/*
 * Declares a result carrying a single challenge string.
 */
namespace Valtetec.Models.Data.Response {
    public interface RequestChallengeResponseEntity {
        string challenge { get; set; }
    }
}
