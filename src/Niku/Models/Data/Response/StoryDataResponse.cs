/*
 * Serializable response type adding only an empty constructor to its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class StoryDataResponse : StoryDataResponseGenerated
	{
		public StoryDataResponse ()
		{
		}
	}
}
