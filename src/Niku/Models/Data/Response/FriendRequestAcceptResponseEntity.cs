/*
 * Response shape holding one settable integer property named oK.
 */
namespace Niku.Models.Data.Response
{
    public interface FriendRequestAcceptResponseEntity
    {
		int oK{get;set;}
    }
}
