/*
 * Serializable response type adding just a parameterless constructor to its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class SoloColiseumDeckUpdateResponse : SoloColiseumDeckUpdateResponseGenerated
	{
		public SoloColiseumDeckUpdateResponse ()
		{
		}
	}
}
