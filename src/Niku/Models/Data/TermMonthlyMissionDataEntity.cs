/*
 * IdentifiableEntity monthly mission record with exactly the same properties as the daily mission
 * record.
 */
namespace Niku.Models.Data
{
    public interface TermMonthlyMissionDataEntity:IdentifiableEntity
    {
		int type{get;set;}
		int value{get;set;}
		string title{get;set;}
		string description{get;set;}
		int missionRewardNumber{get;set;}
		int upperRankLimit{get;set;}
		int lowerRankLimit{get;set;}
		int priority{get;set;}
    }
}
