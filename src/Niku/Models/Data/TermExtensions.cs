/*
 * Checks whether the current time falls inside a term's window, treating a DateTime.MinValue start
 * and a MaxValue end as unbounded, and turns the time left into short text through GetShortText.
 */
using System;
using Beltelio.Util;


namespace Niku.Models.Data
{
    public static class TermExtensions
    {
        public static bool IsOpen(this TermEntity term)
        {
            DateTime now = DateTimeUtil.Now;
            return
                (term.startAt == DateTime.MinValue || term.startAt <= now) &&
                (term.endAt == DateTime.MaxValue || now < term.endAt);
        }

        public static TimeSpan GetRemainOpenTime(this TermEntity term)
        {
            // Closed terms yield zero, which GetShortText then renders as its fallback text.
            return IsOpen(term) ? (term.endAt - DateTimeUtil.Now) : TimeSpan.Zero;
        }

        public static string GetRemainOpenTimeStr(this TermEntity term)
        {
            TimeSpan remainTime = GetRemainOpenTime(term);
            string retVal = "あと" + remainTime.GetShortText("1分");
            return retVal;
        }
    }
}
