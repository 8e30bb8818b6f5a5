/*
 * Response shape returning one PlayerDeckData under the name playerDeck.
 */
namespace Niku.Models.Data.Response
{
    public interface DeckUpdateResponseEntity
    {
		PlayerDeckData playerDeck{get;set;}
    }
}
