/*
 * Answers when coliseums run: start and end times on the schedule rows are compared with
 * DateTimeUtil.Now to find the open schedule, the next one and the most recently ended one. It
 * also keeps a per-device list of schedule ids the player asked to be notified about, stored in
 * PlayerPrefs through PlayerPrefsX. NotificationReserve edits that list, and reservedList and
 * isReserved read it back on every access.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Util;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    [Serializable]
    public class ColiseumScheduleData : ColiseumScheduleDataGenerated
    {
        public ColiseumScheduleData()
        {
        }

        // データ加工処理
        public bool isPast { get { return endAt < DateTimeUtil.Now; } }

        // データ取得処理
        
        public static void SetDataList(List<ColiseumScheduleData> coliseumScheduleDataList)
        {
            masterDataManager.SetDataListById(coliseumScheduleDataList);
        }
        public static List<ColiseumScheduleData> GetDataList()
        {
            return masterDataManager.GetIdDataList<ColiseumScheduleData>();
        }

        public static ColiseumScheduleData GetDataById(int id)
        {
            // Scans the list instead of using an index, and returns null when no id matches, which
            // reservedList relies on.
            return GetDataList().Find(aData => aData.id == id);
        }
        public static ColiseumScheduleData GetCurrentOpenColiseumScheduleData()
        {
            var dataList = GetDataList();
            // If several schedules report IsOpen, the first in list order wins; null means none is
            // open.
            return dataList.Find(aData => aData.IsOpen());
        }

        public static ColiseumScheduleData GetNextColiseumScheduleData()
        {
            ColiseumScheduleData nextSchedule = null;
            var futureScheduleList = GetDataList().FindAll(aData => { return aData.startAt > DateTimeUtil.Now;});
            if (futureScheduleList.Count > 0)
            {
                nextSchedule = futureScheduleList[0];
                foreach (var futureSchedule in futureScheduleList)
                {
                    // Only strictly future starts count. The earliest start wins, and because the
                    // comparison is strict, ties keep the earlier list entry.
                    if (futureSchedule.startAt < nextSchedule.startAt)
                    {
                        nextSchedule = futureSchedule;
                    }
                }
            }
            return nextSchedule;
        }

        public static ColiseumScheduleData GetLastOpenedColiseumScheduleData()
        {
            ColiseumScheduleData lastScheduleData = null;
            var pastColiseumScheduleDataList = GetDataList().FindAll(aData => { return aData.endAt < DateTimeUtil.Now; });
            if (pastColiseumScheduleDataList.Count > 0)
            {
                lastScheduleData = pastColiseumScheduleDataList[0];
                foreach (var pastScheduleData in pastColiseumScheduleDataList)
                {
                    // Takes the latest end among schedules that have already ended; equal end
                    // times keep the first one found.
                    if (pastScheduleData.endAt > lastScheduleData.endAt)
                    {
                        lastScheduleData = pastScheduleData;
                    }
                }
            }
            return lastScheduleData;
        }

        public static bool IsOpenColiseum()
        {
            return GetDataList().Any(aData => aData.IsOpen());
        }

        public static List<ColiseumScheduleData> reservedList
        {
            get
            {
                var result = new List<ColiseumScheduleData>();
                // Stored IDs can refer to schedules no longer in the master; those are skipped.
                foreach(var id in PlayerPrefsX.GetIntList("niku_coliseum_booking_notification_list"))
                {
                    var data = ColiseumScheduleData.GetDataById(id);
                    if (data != null)
                    {
                        result.Add(data);
                    }
                }
                return result;
            }
        }

        public bool isReserved
        {
            get
            {
                // Stale IDs are skipped by reservedList, so no entry is null here.
                return reservedList.Exists(aData => aData.id == id);
            }
        }

        public bool isReservedByNotificationSetting
        {
            // Reads a global setting, so every schedule gives the same answer whatever its own
            // reservation.
            get { return SettingsManager.instance.localNotificationColisseumEnable; }
        }

        public void NotificationReserve(bool isReserving = false)
        {
            // Reads the stored list, edits it and writes it all back. Adding does not check
            // whether the id is already present, List.Remove drops only its first occurrence, and
            // the default false removes.
            var reserveList = PlayerPrefsX.GetIntList("niku_coliseum_booking_notification_list");

            if( isReserving )
            {
                reserveList.Add(id);
            } else {
                reserveList.Remove(id);
            }
            PlayerPrefsX.SetIntListAndSave("niku_coliseum_booking_notification_list", reserveList);
        }
    }
}
