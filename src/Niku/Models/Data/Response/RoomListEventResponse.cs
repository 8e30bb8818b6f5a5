/*
 * Serializable response type whose only addition is an empty constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class RoomListEventResponse : RoomListEventResponseGenerated
	{
		public RoomListEventResponse ()
		{
		}
	}
}
