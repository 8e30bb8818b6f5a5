/*
 * Response shape whose single oK property is a string, not an int.
 */
namespace Niku.Models.Data.Response
{
    public interface DeckSelectResponseEntity
    {
		string oK{get;set;}
    }
}
