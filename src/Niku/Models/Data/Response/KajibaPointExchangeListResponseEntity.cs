/*
 * Response shape for kajiba point exchange: the list of exchange entries, the player's exchange
 * histories, and an integer kajibaPoint.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface KajibaPointExchangeListResponseEntity
    {	
		System.Collections.Generic.List<KajibaPointExchangeListData> kajibaPointExchangeList{get;set;}
		System.Collections.Generic.List<PlayerKajibaPointExchangeHistoryData> playerKajibaPointExchangeHistories{ get; set; }
		int kajibaPoint { get; set; }
    }
}
