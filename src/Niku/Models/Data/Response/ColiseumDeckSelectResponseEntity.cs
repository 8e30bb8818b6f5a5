/*
 * Response shape whose single oK property is a string, unlike the int oK elsewhere.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumDeckSelectResponseEntity
    {
		string oK{get;set;}
    }
}
