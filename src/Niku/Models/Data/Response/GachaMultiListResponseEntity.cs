/*
 * Response shape returning one GachaMultiListData object under the name gachas.
 */
namespace Niku.Models.Data.Response
{
    public interface GachaMultiListResponseEntity
    {
		GachaMultiListData gachas{get;set;}
    }
}
