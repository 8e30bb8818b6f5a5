/*
 * Response shape of six integer counters: player rank, logins, plays, clears, hero count and total
 * hero count.
 */
namespace Niku.Models.Data.Response
{
    public interface BattleRecordResponseEntity
    {
		int playerRank{get;set;}
		int loginCount{get;set;}
		int playCount{get;set;}
		int clearCount{get;set;}
		int heroCount{get;set;}
		int totalHeroCount{get;set;}
    }
}
