/*
 * Response shape returning one GachasData object under the name gachas.
 */
namespace Niku.Models.Data.Response
{
    public interface GachaListResponseEntity
    {
		GachasData gachas{get;set;}
    }
}
