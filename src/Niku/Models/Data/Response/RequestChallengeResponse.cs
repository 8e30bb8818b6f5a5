/*
 * Serializable response class that adds only an empty constructor to its base.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class RequestChallengeResponse : RequestChallengeResponseGenerated
    {
        public RequestChallengeResponse ()
        {
        }
    }
}
