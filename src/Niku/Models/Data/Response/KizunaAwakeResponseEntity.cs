/*
 * Response shape like the plain awake response, adding spentHeros as long ids beside the player,
 * target id, hero and materials.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface KizunaAwakeResponseEntity
    {
		PlayerNormalData player{get;set;}
		long targetPlayerHeroId{get;set;}
		PlayerHeroData hero{get;set;}
		System.Collections.Generic.List<long> spentHeros{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> materials{get;set;}
    }
}
