/*
 * Response shape pairing updated player data with one hero, that hero's long id, and a material
 * list.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface AwakeResponseEntity
    {
		PlayerNormalData player{get;set;}
		long targetPlayerHeroId{get;set;}
		PlayerHeroData hero{get;set;}
		System.Collections.Generic.List<PlayerMaterialData> materials{get;set;}
    }
}
