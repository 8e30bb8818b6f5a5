/*
 * Looks up event schedule records from the master data manager and answers time-based questions
 * about them. It finds which events start today or tomorrow, which are within a day of now for
 * given quest categories, and which are open for a quest. Two static caches sit in front of the
 * lookups. The in-schedule list is cleared by SetDataList or ClearCachedDataListInScheduleInner.
 * The open-schedule list is cleared only by ClearOpenScheduleCache. Notification reservations are
 * kept as an id list in PlayerPrefsX under one key and rebuilt into records on every read of
 * reservedList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Beltelio;
using Beltelio.Util;

namespace Niku.Models.Data
{
    [Serializable]
    public class EventScheduleData : EventScheduleDataGenerated
    {
        /// <summary>
        /// Filled lazily by GetOpenScheduleCacheList from IsOpen at the time of its first call.
        /// SetDataList does not reset it, so it stays as it is until ClearOpenScheduleCache.
        /// </summary>
        static List<EventScheduleData> openScheduleCacheList;

         /// <summary>
         /// Null means not yet built. It is filled on the first call of GetDataListInScheduleInner.
         /// </summary>
         static List<EventScheduleData> _dataListInScheduleInner = null;

        public static void SetDataList(List<EventScheduleData> dataList)
        {
            // Clearing the in-schedule cache after the new list is stored makes the next query
            // rebuild from it.
            AbstractEntity.masterDataManager.SetDataListById ( dataList );

            ClearCachedDataListInScheduleInner();
        }


        public static List<EventScheduleData> GetDataList ()
        {
            return AbstractEntity.masterDataManager.GetIdDataList<EventScheduleData> ();
        }


        public static EventScheduleData GetDataById ( int id )
        {
            return AbstractEntity.masterDataManager.GetDataById<EventScheduleData> ( id );
        }

        /// <summary>
        /// 次の二日間のイベントスケジュール一覧を取得
        /// なかったら空リスト
        /// </summary>
        public static List<EventScheduleData> GetDataListNextTwoDaysSchedule()
        {
            var currentTime = DateTimeUtil.Now;
            var list = GetDataList().FindAll(aData =>
            {
                if (aData.startAt < currentTime) return false; //開始済み終了済みは未来データとして返さない
                // Counts whole days from DateTime.MinValue, so the comparison is by calendar date,
                // not by 24-hour spans. An event at 00:30 tomorrow, seen at 23:00 today, gives
                // diffDay 1. An event two dates ahead gives 2 and is dropped.
                var diffDay = (aData.startAt - DateTime.MinValue).Days - (currentTime - DateTime.MinValue).Days;
                return diffDay == 0 || diffDay == 1;
            });

            // Sorts by start time, earliest first.
            list.Sort((x,y) => x.startAt.CompareTo(y.startAt));

            return list;
        }

        // inScheduleの値はメモリ内のデータなのでモードによって結果が変わる事がないのでキャッシュ使う
        static List<EventScheduleData> GetDataListInScheduleInner ()
        {
            if (_dataListInScheduleInner == null)
            {
                // 初回キャッシュ取得
                var dataListAll = GetDataList();

                _dataListInScheduleInner = new List<EventScheduleData>();
                for (int i = 0; i < dataListAll.Count; i++)
                {
                    // inSchedule depends on DateTimeUtil.Now. The cached list therefore reflects
                    // the time of the first build and does not follow the clock until it is
                    // cleared.
                    if (dataListAll[i].inSchedule)
                    {
                        _dataListInScheduleInner.Add(dataListAll[i]);
                    }
                }
            }

            return _dataListInScheduleInner;
        }
        // masterデータの切り替え時に内部キャッシュクリア用
        public static void ClearCachedDataListInScheduleInner ()
        {
            _dataListInScheduleInner = null;
        }

        /// <summary>
        /// Keeps in-schedule events whose quest category is in questCategoryList, sorted by start
        /// time. questCategoryList must not be null, and each check looks the quest up by questId
        /// through questCategory.
        /// </summary>
        public static List<EventScheduleData> GetDataListInSchedule(List<QuestData.Category> questCategoryList)
        {
            var list = new List<EventScheduleData>();
            var dataListInSchedule = GetDataListInScheduleInner();

            for (int i = 0; i < dataListInSchedule.Count; i++)
            {
                if (questCategoryList.Contains(dataListInSchedule[i].questCategory))
                {
                    list.Add(dataListInSchedule[i]);
                }
            }

            list.Sort((dataA, dataB) => dataA.startAt.CompareTo(dataB.startAt));

            return list;
        }

        // questIdに一致するスケジュールを取得(基本的に１つだけど、将来複数になる可能性もありリストで返す)
        static List<EventScheduleData> GetDataListByQuestId(int questId)
        {
            // Filters a freshly built open list, so the result reflects IsOpen at call time,
            // unlike the cached variant.
            var list = GetOpenScheduleList().FindAll(aData => (aData.questId == questId));
            return list;
        }

        static List<EventScheduleData> GetOpenScheduleCacheList()
        {
            if (openScheduleCacheList == null)
            {
                openScheduleCacheList = GetOpenScheduleList();
            }
            return openScheduleCacheList;
        }

        public static EventScheduleData GetOpenCacheDataByQuestId ( int questId )
        {
            // Takes the first match from the cached open list, or Null when none matches, so the
            // result is never a null reference.
            var data = System.Linq.Enumerable.FirstOrDefault(GetOpenScheduleCacheList(), aData => aData.questId == questId);
            data = data == null ? EventScheduleData.Null : data;
            return data;
        }

        public static void ClearOpenScheduleCache ()
        {
            openScheduleCacheList = null;
        }
        
        public static List<EventScheduleData> GetOpenScheduleList()
        {
            List<EventScheduleData> allDataList = GetDataList();
            // Rebuilt from every record on each call, calling IsOpen on each one.
            var list = allDataList.FindAll(aData => aData.IsOpen());
            return list;
        }

        public static EventScheduleData GetOpenDataByQuestId (int questId)
        {
            var data = GetDataListByQuestId(questId).FirstOrDefault();
            data = data == null ? EventScheduleData.Null : data;
            return data;
        }

        public static bool IsEventQuestOpen(int questId, bool isEventListCache = false)
        {
            // With isEventListCache true, the answer comes from the cached open list and stays as
            // it was until ClearOpenScheduleCache. Otherwise the open list is recomputed.
            var stateData = isEventListCache ? GetOpenCacheDataByQuestId(questId) : GetOpenDataByQuestId(questId);
            return !stateData.isNull;
        }

        // ---------------------------------------------------------------------
        #region 予約関連

        public static List<EventScheduleData> reservedList
        {
            get
            {
                List<EventScheduleData> list = new List<EventScheduleData>();
                // Each read resolves every stored id through GetDataById into a new list. Changing
                // the returned list does not persist anything.
                List<int> idList = PlayerPrefsX.GetIntList ("niku_event_booking_notification_list");
                foreach ( int id in idList )
                {
                    list.Add ( EventScheduleData.GetDataById ( id ) );
                }
                return (list);
            }
        }

        public QuestData questData
        {
            get
            {
                return QuestData.GetDataById(questId);
            }
        }

        public QuestData.Category questCategory
        {
            get {
                // Resolves the quest again on every access.
                return questData.categoryEnum;
            }
        }

        public PlayerQuestData playerQuestData
        {
            get { return PlayerQuestData.GetDataByQuestId(questId); }
        }

        public bool inSchedule
        {
            get
            {
                // Uses calendar-day numbers like GetDataListNextTwoDaysSchedule but takes the
                // absolute difference. Events dated yesterday, today or tomorrow all count,
                // whether or not endAt has passed.
                int startAtDay = (startAt - DateTime.MinValue).Days;
                int nowDay = (DateTimeUtil.Now - DateTime.MinValue).Days;
                int diffDay = System.Math.Abs(nowDay - startAtDay);

                return diffDay <= 1;
            }
        }

        public bool isClosed
        {
            get { return endAt < DateTimeUtil.Now; }
        }

        public bool isReserved {
            get {
                // Matches by id, so it does not depend on object identity.
                return reservedList.Exists(aData => aData.id == id);
            }
        }

        public bool isReservedByNotificationSetting {
            get {
                // Categories not listed in the switch give false.
                switch ( questCategory ) {
                case QuestData.Category.Moushu :   //猛襲
                case QuestData.Category.Gekishu :  //激集
                    if (SettingsManager.instance.localNotificationOnslaughtEnable) return true;
                    break;
                case QuestData.Category.Kyushu :   //急襲
                    if (SettingsManager.instance.localNotificationRaidEnable) return true;
                    break;
                case QuestData.Category.Iwao :     //岩王
                    if (SettingsManager.instance.localNotificationIwaoEnable) return true;
                    break;
                case QuestData.Category.Natigron : //ナチグロン
                    if (SettingsManager.instance.localNotificationNatigronEnable) return true;
                    break;
                }
                return false;
            }
        }

        public void NotificationReserve (bool isReserving = false)
        {
            // Starts from the stored reservations, adds or removes this record, then writes the
            // ids back sorted by start time.
            var list = reservedList;

            if (isReserving)
            {
                // Add does not check for an existing entry, so reserving twice stores the id
                // twice.
                list.Add(this);
            }
            else
            {
                // Removes only the first entry that equals this object.
                list.Remove(this);
            }

            list.Sort((x,y) => x.startAt.CompareTo(y.startAt));
            var idList = new List<int>();
            for (int i =0; i < list.Count; i++)
            {
                idList.Add(list[i].id);
            }
            // Saves under the same key that reservedList reads.
            PlayerPrefsX.SetIntListAndSave ("niku_event_booking_notification_list", idList);
        }
        #endregion

    }
}
