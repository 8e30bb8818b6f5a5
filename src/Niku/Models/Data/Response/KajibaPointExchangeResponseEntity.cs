/*
 * Response shape after a kajiba point exchange: an integer kajibaPoint, player data, and lists of
 * heroes, materials, tickets, battle serifs and gacha tickets; unlike the medal exchange response
 * it has no medal list.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface KajibaPointExchangeResponseEntity
    {
		int kajibaPoint { get; set; }
		PlayerNormalData player { get; set; }
		System.Collections.Generic.List<PlayerHeroData> playerHeros { get; set; }
		System.Collections.Generic.List<PlayerMaterialData> playerMaterials { get; set; }
		System.Collections.Generic.List<PlayerTicketData> tickets { get; set; }
		System.Collections.Generic.List<PlayerBattleSerifData> battleSerifs { get; set; }
		System.Collections.Generic.List<PlayerGachaTicketData> gachaTickets { get; set; }
    }
}
