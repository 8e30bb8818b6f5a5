/*
 * Response shape holding one settable integer property named ok.
 */
namespace Niku.Models.Data.Response
{
    public interface MasterDataVersionErrorResponseEntity
    {
		int ok{get;set;}
    }
}
