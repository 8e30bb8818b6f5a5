/*
 * Wraps either an event schedule or a coliseum schedule behind shared start and end times, with a
 * flag saying which source is set. Day comparisons go by calendar date and ignore the time of day.
 */
namespace EventScheduleHelper
{
    using System;
    using Beltelio;
    using Beltelio.Util;
    using Niku.Models.Data;
    
    public class ScheduleData
    {
        public EventScheduleData eventScheduleData;
        public ColiseumScheduleData coliseumScheduleData;
        public bool isTicketQuest;
        public bool isColiseumSchedule;
        public DateTime startAt;
        public DateTime endAt;

        public Action onRefreshReserve;
        public Action onReturnMatch;
        public Action onAddReturnMatch;

        public ScheduleData(EventScheduleData scheduleData)
        {
            isColiseumSchedule = false;
            eventScheduleData = scheduleData;
            startAt = eventScheduleData.startAt;
            endAt = eventScheduleData.endAt;
            isTicketQuest = scheduleData.questData.isTicketQuest;
        }

        public ScheduleData(ColiseumScheduleData scheduleData)
        {
            isColiseumSchedule = true;
            coliseumScheduleData = scheduleData;
            startAt = coliseumScheduleData.startAt;
            endAt = coliseumScheduleData.endAt;
            isTicketQuest = false;
        }
        
        public static int temporaryNotifCount = 0;

        public bool IsNotSameDay(ScheduleData aSchedule)
        {
            // Only the day of the year is compared, so the year plays no part.
            return (startAt.DayOfYear != aSchedule.startAt.DayOfYear);
        }

        public int dayDifferenceFromNow
        {
            get { return Math.Abs(startDaySubstractNow); }
        }

        public bool isNotEnded
        {
            // Strict comparison, so a schedule counts as ended at the exact moment of endAt.
            get { return endAt > DateTimeUtil.Now; }
        }

        public int startDaySubstractNow
        {
            // Days counted from DateTime.MinValue give each moment a whole calendar-day number.
            // Example: a start at 01:00 tomorrow with now at 23:00 today gives 1, though only two
            // hours remain.
            get { return (startAt - DateTime.MinValue).Days - (DateTimeUtil.Now - DateTime.MinValue).Days; }
        }
    }
}
