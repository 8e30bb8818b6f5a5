/*
 * Response shape returning the MessageBoxData list together with a list of PlayerItemData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MessageBoxResponseEntity
    {
		System.Collections.Generic.List<MessageBoxData> messages{get;set;}
        System.Collections.Generic.List<PlayerItemData> playerItems { get;set;}
    }
}
