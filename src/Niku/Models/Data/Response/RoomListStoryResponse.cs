/*
 * Serializable response class whose only member is an empty constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class RoomListStoryResponse : RoomListStoryResponseGenerated
	{
		public RoomListStoryResponse ()
		{
		}
		
	}
}
