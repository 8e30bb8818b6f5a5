/*
 * Response shape returning one PlayerHelperData under the name targetPlayer.
 */
namespace Niku.Models.Data.Response
{
    public interface FriendSearchResponseEntity
    {
		PlayerHelperData targetPlayer{get;set;}
    }
}
