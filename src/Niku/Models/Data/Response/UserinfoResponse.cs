/*
 * Serializable response type with nothing beyond a parameterless constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class UserinfoResponse : UserinfoResponseGenerated
	{
		public UserinfoResponse ()
		{
		}
		
	}
}
