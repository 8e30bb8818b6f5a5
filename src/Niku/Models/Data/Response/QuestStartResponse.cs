/*
 * Serializable response class with nothing beyond an empty constructor over its base.
 */
namespace Niku.Models.Data.Response
{
	
	[System.Serializable]
	public class QuestStartResponse : QuestStartResponseGenerated
	{
		public QuestStartResponse ()
		{
		}
		
	}
	
}
