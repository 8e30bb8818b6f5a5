/*
 * Response shape in which gachas is a list of GachaGroupData, not a GachasData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface GachaListTicketResponseEntity
    {
		System.Collections.Generic.List<GachaGroupData> gachas{get;set;}
    }
}
