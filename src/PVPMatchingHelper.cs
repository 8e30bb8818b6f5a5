/*
 * Maps a matching retry count to a wait time from the coliseum values: 0 uses grade, 1 uses grade
 * group, and 2 or more uses all.
 */
using Niku.Models.Data;
using Beltelio.Util;
using Beltelio;
using Niku.Service;
using Niku.Models.Data.Response;


public class PVPMatchingHelper
{
    public static int GetMatchingRetryTime(int retryCount)
    {
        // The value 20 remains only for negative counts, since every other count replaces it.
        int retryingWaitTime = 20;
        if (retryCount == 0)
        {
            retryingWaitTime = ColiseumValueData.gradeMatchingRetryTime;
        }
        else if (retryCount == 1)
        {
            retryingWaitTime = ColiseumValueData.gradeGroupMatchingRetryTime;
        }
        else if (retryCount >= 2)
        {
            retryingWaitTime = ColiseumValueData.allMatchingRetryTime;
        }

        return retryingWaitTime;
    }
}
