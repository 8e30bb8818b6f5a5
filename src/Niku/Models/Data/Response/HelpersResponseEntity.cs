/*
 * Response shape with a lastPlayDate timestamp and two FriendData lists, helpers and
 * rarity5Helpers.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface HelpersResponseEntity
    {
		System.DateTime lastPlayDate{get;set;}
		System.Collections.Generic.List<FriendData> helpers{get;set;}
		System.Collections.Generic.List<FriendData> rarity5Helpers{get;set;}
    }
}
