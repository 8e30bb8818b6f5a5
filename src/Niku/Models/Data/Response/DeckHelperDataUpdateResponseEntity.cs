/*
 * Response shape returning PlayerHelperDeckData under the property name playerHelperDeckData.
 */
namespace Niku.Models.Data.Response
{
    public interface DeckHelperDataUpdateResponseEntity
    {
		PlayerHelperDeckData playerHelperDeckData{get;set;}
    }
}
