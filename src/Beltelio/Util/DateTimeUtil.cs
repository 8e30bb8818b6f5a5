/*
 * Keeps a server-aligned clock. SetServerTime records the gap between a server time and the local
 * clock, and Now adds that gap to the local UTC time shifted nine hours ahead. FromEpoch applies
 * the same nine-hour shift, so its results compare directly with Now. The class also converts to
 * epoch seconds and supplies a zero-tick value that stands for an undefined date.
 */
using System;

using Beltelio.Util;

namespace Beltelio.Util {
    /// <summary>
    /// DateTimeのUtilクラス
    /// </summary>
    public static class DateTimeUtil {
        #region constants
        /// <summary>
        /// 時刻の基準
        /// </summary>
        static readonly DateTime epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// 日時の未定義
        /// </summary>
        static readonly DateTime nullDateTime = new DateTime(0L, DateTimeKind.Unspecified);
        #endregion

        #region properties
        /// <summary>
        /// サーバー側の最終更新時分
        /// </summary>
        /// <value>最終更新時分</value>
        public static DateTime lastUpdateServerTime { get; private set; }

        /// <summary>
        /// クライアント側の最終更新時分
        /// </summary>
        /// <value>最終更新時分</value>
        public static DateTime lastUpdateClientTime { get; private set; }

        /// <summary>
        /// クライアント時刻からサバーの時刻に変換するためのタイムスパン
        /// </summary>
        /// <value>クライアント時刻からサバーの時刻に変換するためのタイムスパン</value>
        public static TimeSpan clientTimeToServerTime { get; private set; }

        /// <summary>
        /// 現在の時分
        /// </summary>
        /// <value>現在の時分</value>
        public static DateTime Now {
            get {
                // Example: if SetServerTime saw the server at 12:00:05 while the shifted local
                // clock read 12:00:00, the offset is +5 s and Now stays 5 s ahead of the local
                // clock.
                return DateTime.UtcNow.AddHours(9.0) + clientTimeToServerTime;
            }
        }

        /// <summary>
        /// 日時の未定義
        /// </summary>
        /// <value>日時の未定義</value>
        public static DateTime Null {
            get { return nullDateTime; }
        }
        #endregion

        #region class constructor
        /// <summary>
        /// 初期化
        /// </summary>
        static DateTimeUtil() {
            // The offset is still zero at this point, so both stamps hold the shifted local time.
            lastUpdateServerTime = Now;
            lastUpdateClientTime = Now;

            clientTimeToServerTime = new TimeSpan(0L);
        }
        #endregion

        #region public methods
        /// <summary>
        /// サーバー時間のセット
        /// </summary>
        /// <param name="epochtime">epochタイム</param>
        public static void SetServerTime(long epochtime) {
            SetServerTime(FromEpoch(epochtime));
        }

        /// <summary>
        /// サーバー時間のセット
        /// </summary>
        /// <param name="dateTime">時刻</param> 
        public static void SetServerTime(DateTime dateTime) {
            // サーバ側更新日時情報設定
            lastUpdateServerTime = dateTime;

            // This must use the same nine-hour shift as Now; otherwise the shift would leak into
            // the offset.
            lastUpdateClientTime = DateTime.UtcNow.AddHours(9.0);

            DebugScreen.Log("------- lastUpdateServerTime: " + lastUpdateServerTime, false);
            DebugScreen.Log("------- lastUpdateClientTime: " + lastUpdateClientTime, false);

            // The offset is positive when the server is ahead of this device.
            clientTimeToServerTime = lastUpdateServerTime - lastUpdateClientTime;
        }
        /// <summary>
        /// 変換
        /// </summary>
        public static long ToEpoch(DateTime dateTime) {
            // A value of Kind Utc is taken as it is, and the cast truncates fractional seconds
            // toward zero.
            return (long)(dateTime.ToUniversalTime() - epochDateTime).TotalSeconds;
        }
        /// <summary>
        /// 未定義か
        /// </summary>
        public static bool IsNullDate(DateTime dateTime) {
            // DateTime.Equals compares ticks only, so default(DateTime) of any Kind also counts as
            // undefined.
            return dateTime.Equals(nullDateTime) ? true : false;
        }

        /// <summary>
        /// epochから変換
        /// </summary>
        public static DateTime FromEpoch(long epochtime) {
            DebugScreen.Log("------- epochDateTime.AddSeconds(epochtime).ToLocalTime: " + epochDateTime.AddSeconds(epochtime).ToLocalTime(), false);
            DebugScreen.Log("------- epochDateTime.AddSeconds(epochtime).ToUniversal+9: " + epochDateTime.AddSeconds((double)epochtime).ToUniversalTime().AddHours(9.0), false);
            // The result keeps Kind Utc although it is shifted, because ToUniversalTime leaves a
            // Utc value unchanged.
            return epochDateTime.AddSeconds((double)epochtime).ToUniversalTime().AddHours(9.0);
        }

        /// <summary>
        /// 次月の始まりの日時
        /// </summary>
        /// <returns>次月の始まりの日時</returns>
        public static DateTime BeginOfNextMonth()
        {
            // サーバ基準の現在
            int month = Now.Month + 1;
            DateTime retDateTime = DateTimeUtil.Null;

            // 月が12月(翌月なし)のとき
            if(month>12)
            {
                month = 1; // 1月
                // December rolls over to January 1 of the next year; both branches return midnight
                // with Kind Unspecified.
                retDateTime = new DateTime(Now.Year+1, month, 1);
            }
            else
            {
                retDateTime = new DateTime(Now.Year, month, 1);

            }
            return retDateTime;
        }
        #endregion
    }
}
