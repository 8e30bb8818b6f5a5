/*
 * Serializable response class whose only addition is a parameterless constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class StaminaHealResponse : StaminaHealResponseGenerated
	{
		public StaminaHealResponse ()
		{
		}
		
	}
}
