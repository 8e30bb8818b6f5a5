/*
 * Serializable data class that adds only an empty constructor to its base.
 */
namespace Niku.Models.Data
{
	
	[System.Serializable]
	public class RoomsData : RoomsDataGenerated
	{
		public RoomsData ()
		{
		}
		
	}
}
