/*
 * Response shape returning one PlayerQuestDeckData under the name questDeck.
 */
namespace Niku.Models.Data.Response
{
    public interface DeckRestoreResponseEntity
    {
		PlayerQuestDeckData questDeck{get;set;}
    }
}
