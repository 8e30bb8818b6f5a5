/*
 * Serializable response type that adds only a parameterless constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class RoomListResponse : RoomListResponseGenerated
	{
		public RoomListResponse ()
		{
		}
	}
}
