/*
 * Response shape listing PlayerHelperData, not FriendData, under the name friends.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface FriendSentRequestsResponseEntity
    {
		System.Collections.Generic.List<PlayerHelperData> friends{get;set;}
    }
}
