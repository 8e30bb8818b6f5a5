/*
 * Response shape for starting a coliseum match: player data, a coliseumHash string, and five medal
 * reward counts for win, lose, draw, special finish and tag special finish.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumStartResponseEntity
    {
		PlayerNormalData player{get;set;}
		string coliseumHash{get;set;}
		int winRewardMedalCount{get;set;}
		int loseRewardMedalCount{get;set;}
		int drawRewardMedalCount{get;set;}
		int specialFinishRewardMedalCount{get;set;}
		int tagSpecialFinishRewardMedalCount{get;set;}
    }
}
