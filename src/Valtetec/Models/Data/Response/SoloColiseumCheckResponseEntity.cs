/*
 * Declares a check result with two flags for the overall and daily medal maximum amounts.
 */
namespace Valtetec.Models.Data.Response
{
    public interface SoloColiseumCheckResponseEntity
    {
        bool isMedalMaxAmount { get; set; }
        bool isDailyMedalMaxAmount { get; set; }
    }
}
