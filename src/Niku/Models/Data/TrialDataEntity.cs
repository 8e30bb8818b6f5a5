/*
 * IdentifiableEntity record with trial reward number, round id, type, enemy id and count.
 */
namespace Niku.Models.Data
{
    public interface TrialDataEntity:IdentifiableEntity
    {
		int trialRewardNumber{get;set;}
		int roundId{get;set;}
		int type{get;set;}
		int enemyId{get;set;}
		int count{get;set;}
    }
}
