/*
 * Response shape listing medal exchange items and the player's exchange histories, plus an integer
 * todayAcquirableMedalAmount.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface MedalExchangeListResponseEntity
    {
		System.Collections.Generic.List<MedalExchangeItemData> medalExchangeItems{get;set;}
		System.Collections.Generic.List<PlayerMedalExchangeHistoryData> playerMedalExchangeHistories{get;set;}
		int todayAcquirableMedalAmount{get;set;}
    }
}
