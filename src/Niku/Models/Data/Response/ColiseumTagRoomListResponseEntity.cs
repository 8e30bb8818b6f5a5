/*
 * Response shape returning a list of ColiseumTagRoomData entries named rooms.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface ColiseumTagRoomListResponseEntity
    {
		System.Collections.Generic.List<ColiseumTagRoomData> rooms{get;set;}
    }
}
