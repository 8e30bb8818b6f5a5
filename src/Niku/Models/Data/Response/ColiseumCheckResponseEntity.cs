/*
 * Response shape with two bool flags for medal maximum amounts, one overall and one daily.
 */
namespace Niku.Models.Data.Response
{
    public interface ColiseumCheckResponseEntity
    {
		bool isMedalMaxAmount{get;set;}
		bool isDailyMedalMaxAmount{get;set;}
    }
}
