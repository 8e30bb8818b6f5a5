/*
 * Serializable response class that adds only an empty constructor.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class TutorialStartResponse : TutorialStartResponseGenerated
	{
		public TutorialStartResponse ()
		{
		}
		
	}
	
}
