/*
 * Serializable response type whose only member is an empty constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class SerialResponse : SerialResponseGenerated
	{
		public SerialResponse ()
		{
		}
		
	}
}
