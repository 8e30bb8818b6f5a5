using System;
using Beltelio.Util;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Valtetec.Service;

/// <summary>
/// Return-match point exchange. One exchange a day: the count resets at noon, as
/// ReturnMatchAddPointWindowScene tells the player.
/// </summary>
public class ReturnMatchHelper
{
    const int ExchangeResetHour = 12;

    const string ReturnMatchTokenKey = "return_match_token";

    /// <summary>
    /// True when the last exchange was made before the latest noon reset.
    /// </summary>
    public static bool CanExchange
    {
        get
        {
            DateTime now = DateTimeUtil.Now;
            DateTime lastReset = now.Date.AddHours(ExchangeResetHour);
            if (now < lastReset)
            {
                lastReset = lastReset.AddDays(-1);
            }
            return PlayerReturnMatchPointData.GetPlayerReturnMatchPointData().lastExchangedAt < lastReset;
        }
    }

    /// <summary>
    /// Opens the exchange window; its OK exchanges premium currency for points and then runs
    /// onExchanged. A failed exchange adds no points, so onExchanged is not called.
    /// </summary>
    public static void ShowReturnMatchAddPointWindowScene(Action onExchanged)
    {
        ReturnMatchAddPointWindowScene.Open(() =>
        {
            MypageServiceGenerated.New().ExchangeReturnMatch(RetryTokenManager.instance.GetRetryToken(ReturnMatchTokenKey), (ExchangeReturnMatchResponse response) =>
            {
                RetryTokenManager.instance.ClearRetryToken(ReturnMatchTokenKey);
                onExchanged.Call();
            });
        });
    }
}
