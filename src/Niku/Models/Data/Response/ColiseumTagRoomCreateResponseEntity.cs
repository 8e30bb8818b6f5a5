/*
 * Response shape returning a single ColiseumTagRoomData under the name room.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumTagRoomCreateResponseEntity
    {
		ColiseumTagRoomData room{get;set;}
    }
}
