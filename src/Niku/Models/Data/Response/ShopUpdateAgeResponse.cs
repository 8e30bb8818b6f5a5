/*
 * Serializable response type whose only addition is an empty constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class ShopUpdateAgeResponse : ShopUpdateAgeResponseGenerated
	{
		public ShopUpdateAgeResponse ()
		{
		}
		
	}
}
