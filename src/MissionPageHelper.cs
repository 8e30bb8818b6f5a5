/*
 * Fills the badges and countdown labels of the mission tabs. Tab 0 (daily) shows the count of
 * unfinished missions that are not yet marked shown and not hidden. Each other tab gets the first
 * uncleared term mission whose type equals its index plus one. The countdown method resets both
 * labels, then fills only the ones requested.
 */
using System.Collections.Generic;
using System.Linq;

using Beltelio.Util;
using Niku.Models.Data;

public static class MissionPageHelper
{
    private const string defaultTimeText = "1分";

    public static void SetBadgeLabel(List<PlayerNotClearTermMissionData> notClearTermMissions, List<MissionToggle> toggleList)
    {
        for (int i = 0; i < toggleList.Count; i++)
        {
            // デイリーは未確認ミッションの数を表示
            if (i == 0)
            {
                toggleList[i].SetBadge(
                    PlayerMissionData.GetUnfinishedMissionList().FindAll(
                            aData => !NewMissionManager.instance.IsMissionShown(aData.termMissionInfoId, aData.missionId) && !aData.missionData.isHidden).Count
                );
                continue;
            }
            // Tab 1 matches missionType 2 and tab 2 matches missionType 3; with no match,
            // FirstOrDefault passes null.
            toggleList[i].SetBadge(notClearTermMissions.Where(m => m.missionType == (i + 1)).FirstOrDefault());
        }
    }

    /// <summary>
    /// 残り時間のセット
    /// </summary>
    public static void SetTimeLabel(MissionToggle monthlyToggle, MissionToggle dailyToggle, bool isDaily = false, bool isMonthly = false)
    {
        var NowTime = DateTimeUtil.Now;

        // ラベルリセット
        monthlyToggle.ResetLabel();
        dailyToggle.ResetLabel();

        // 月間ミッションの場合
        if (isMonthly)
        {
            // お知らせと同じくKayac.Util.DateTimeUtil.Now使用
            var SchduleTime = DateTimeUtil.BeginOfNextMonth();
            // Counts down to the start of next month from the same Now value.
            monthlyToggle.SetTimeLabel("あと" + TimeSpanExtensions_Niku.GetShortText(SchduleTime - NowTime, defaultTimeText));
        }

        // デイリーの場合
        if (isDaily)
        {
            // 日付は切り替わり時間を使用
            var dailyTime = new System.TimeSpan(24, 0, 0);
            // Time left until midnight: at 18:30 this is 24:00 minus 18:30, or 5 hours 30 minutes.
            dailyToggle.SetTimeLabel("あと" + TimeSpanExtensions_Niku.GetShortText(dailyTime - NowTime.TimeOfDay, defaultTimeText));
        }

    }

}
