/*
 * Response shape returning player data and a list of PlayerMaterialData.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MaterialUpgradeResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> materials{get;set;}
    }
}
