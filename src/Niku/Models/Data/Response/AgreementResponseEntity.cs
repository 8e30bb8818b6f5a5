/*
 * Response shape holding one settable integer property named oK.
 */
namespace Niku.Models.Data.Response
{
    public interface AgreementResponseEntity
    {
		int oK{get;set;}
    }
}
