/*
 * Response shape for setting up a co-op quest: player data, a round list, a kizuna drop list and a
 * questHash string.
 */
using System.Collections.Generic;

namespace Niku.Models.Data.Response
{
    public interface CoopQuestInitResponseEntity
    {
		PlayerNormalData player{get;set;}
		System.Collections.Generic.List<RoundData> rounds{get;set;}
		System.Collections.Generic.List<DropKizunaData> kizuna{get;set;}
		string questHash{get;set;}
    }
}
