/*
 * Response shape returning one PlayerDeckData under the name playerColiseumDeck.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumDeckUpdateResponseEntity
    {
		PlayerDeckData playerColiseumDeck{get;set;}
    }
}
