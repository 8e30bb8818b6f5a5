/*
 * Serializable response class that adds only an empty constructor to its generated base.
 */
namespace Niku.Models.Data.Response
{
    [System.Serializable]
    public class QuestContinueResponse : QuestContinueResponseGenerated
    {
        public QuestContinueResponse ()
        {
        }
    }
}
