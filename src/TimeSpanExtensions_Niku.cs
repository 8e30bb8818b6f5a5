/*
 * Turns a TimeSpan into one truncated unit: the largest nonzero count of years, months, days,
 * hours or minutes, or else the caller's fallback.
 */
using System;


public static class TimeSpanExtensions_Niku
{
    public static string GetShortText(this TimeSpan thisVal, string defaultMinTimeSpan = "")
    {
        string retVal = string.Empty;

        int totalDays = (int)thisVal.TotalDays;
        int totalHours = (int)thisVal.TotalHours;
        int totalMinutes = (int)thisVal.TotalMinutes;

        // Months are 30-day blocks and years 365-day blocks, so 400 days gives 1 year and 45 days
        // gives 1 month.
        int tall30 = totalDays / 30;
        int tall365 = totalDays / 365;
        if (tall365 > 0)
        {
            retVal = tall365.ToString() + "年";
        }
        else if (tall30 > 0)
        {
            retVal = tall30.ToString() + "ヶ月";
        }
        else if (totalDays > 0)
        {
            retVal = totalDays.ToString() + "日";
        }
        else if (totalHours > 0)
        {
            retVal = totalHours.ToString() + "時間";
        }
        else if (totalMinutes > 0)
        {
            retVal = totalMinutes.ToString() + "分";
        }
        else
        {
            // Spans under one minute, zero or negative, land here.
            retVal = defaultMinTimeSpan;
        }

        return retVal;
    }
}
