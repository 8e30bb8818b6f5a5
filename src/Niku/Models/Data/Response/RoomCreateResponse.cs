/*
 * Serializable response class adding only an empty constructor to its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class RoomCreateResponse : RoomCreateResponseGenerated
	{
		public RoomCreateResponse ()
		{
		}
		
	}
}
