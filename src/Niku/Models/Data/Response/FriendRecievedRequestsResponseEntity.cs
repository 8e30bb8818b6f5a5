/*
 * Response shape returning FriendData entries under the name senders rather than friends.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface FriendRecievedRequestsResponseEntity
    {
		System.Collections.Generic.List<FriendData> senders{get;set;}
    }
}
