/*
 * Response shape returning a list of FriendData entries named friends.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface FriendListResponseEntity
    {
		System.Collections.Generic.List<FriendData> friends{get;set;}
    }
}
