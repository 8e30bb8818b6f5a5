/*
 * Same data type as the helper-data response, but the property is named playerHelperDeck.
 */
namespace Niku.Models.Data.Response
{
    public interface DeckHelperUpdateResponseEntity
    {
		PlayerHelperDeckData playerHelperDeck{get;set;}
    }
}
