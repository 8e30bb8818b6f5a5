/*
 * Serializable response class with nothing beyond a parameterless constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class ShopAgeResponse : ShopAgeResponseGenerated
	{
		public ShopAgeResponse ()
		{
		}
	}
}
