/*
 * Response shape returning one PlayerDeckData named playerDeck, the same field the deck update
 * response uses.
 */
namespace Niku.Models.Data.Response
{
    public interface EditDeckNameResponseEntity
    {
		PlayerDeckData playerDeck{get;set;}
    }
}
