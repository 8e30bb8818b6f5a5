/*
 * Serializable response type adding just an empty constructor to its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class SaveGcmTokenResponse : SaveGcmTokenResponseGenerated
	{
		public SaveGcmTokenResponse ()
		{
		}
		
	}
}
