/*
 * IdentifiableEntity daily mission record: type, value, title, description, reward number, upper
 * and lower rank limits, and priority.
 */
namespace Niku.Models.Data
{
    public interface TermDailyMissionDataEntity:IdentifiableEntity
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
