/*
 * Serializable response class with just an empty constructor over its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class RoomListQuestResponse : RoomListQuestResponseGenerated
	{
		public RoomListQuestResponse ()
		{
		}
		
	}
}
