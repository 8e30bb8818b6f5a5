/*
 * Works out rank experience progress and time-based stamina from stored player fields. Stamina
 * grows by one point for every 180 seconds since staminaUpdatedAt, measured against
 * DateTimeUtil.Now, up to maxStamina. The recovery timers are clamped to non-negative,
 * representable spans. GetDumpedText lists these derived values for debug display.
 */
using System;
using System.Text;
using Beltelio.Util;

namespace Niku.Models.Data
{
    [Serializable]
    public class PlayerNormalData : PlayerNormalDataGenerated
    {
        const int SecondsToRecoverOneStamina = 3 * 60; // 180[sec] = 3[min]
        /// <summary>
        /// Upper limit on the crystal count that maxLimitAppliedCrystal shows; the stored value is
        /// not changed.
        /// </summary>
        const int MaxCrystalAmountDisplay = 99999; 

        public enum SNSTransferType
        {
            GooglePlus,
            Line,
        }

        public PlayerNormalData()
        {
        }

        /// <summary>
        /// 現在のランクで、経験値がどのくらい溜まっているか
        /// </summary>
        public int expOnCurrentRank
        {
            get
            {
                // Example: exp 150 with thresholds 100 and 200 gives 50 of a 100-point rank span.
                return exp - prevRankupExp;
            }
        }

        /// <summary>
        /// 現在のランクで溜めなければいけない経験値の量
        /// </summary>
        public int maxExpOnCurrentRank
        {
            get
            {
                return nextRankupExp - prevRankupExp;
            }
        }

        /// <summary>
        /// 次のランクに到達するのに必要な経験値の量
        /// </summary>
        public int expToNextRank
        {
            get
            {
                return nextRankupExp - exp;
            }
        }

        /// <summary>
        /// 現在のランクで溜めた経験値の割合
        /// </summary>
        public float currentRankExpProgress
        {
            get
            {
                // A rank span of zero width returns 0 instead of dividing by zero.
                return (maxExpOnCurrentRank != 0) ? ((float)expOnCurrentRank / maxExpOnCurrentRank) : 0;
            }
        }

        /// <summary>
        /// 現在初心者かどうか
        /// </summary>
        public bool isBeginner
        {
            get
            {
                return rank < 30;
            }
        }

        /// <summary>
        /// 現在のスタミナ
        /// </summary>
        public int currentStamina
        {
            get
            {
                // Example: stamina 40, max 100, 1000 seconds elapsed recovers 5 points, giving 45.
                // Math.Max keeps a stored value that is already above max, e.g. 120 against a max
                // of 100 stays 120.
                int recovered = Math.Min(maxStamina, this.stamina + this.recoverdStamina);

                // edgeケース対応
                return Math.Max(stamina, recovered);
            }
        }

        /// <summary>
        /// スタミナが全快かどうか
        /// </summary>
        public bool isStaminaFull
        {
            get
            {
                return this.currentStamina >= this.maxStamina;
            }
        }

        /// <summary>
        /// 時間経過で回復したスタミナ
        /// </summary>
        private int recoverdStamina
        {
            get
            {
                // Integer truncation drops partial periods: 359 seconds recovers 1 point.
                return (int)(this.pastTimeFromLastStaminaUpdate.TotalSeconds / SecondsToRecoverOneStamina);
            }
        }

        /// <summary>
        /// 現在のスタミナの割合
        /// </summary>
        public float staminaRatio
        {
            get
            {
                // A maxStamina of 0 would give infinity or NaN under float division.
                return (float)this.currentStamina / (float)maxStamina;
            }
        }

        /// <summary>
        /// スタミナが全快するまでの時間
        /// </summary>
        public TimeSpan toStaminaFullTimeFromNow
        {
            get
            {
                // Example: stamina 40, max 50 needs 1800 seconds; with 500 elapsed, 1300 remain.
                // The result never goes below zero.
                TimeSpan value = this.toStaminaFullTimeSpan - this.pastTimeFromLastStaminaUpdate;
                value = value > TimeSpan.Zero ? value : TimeSpan.Zero;
                return value;
            }
        }

        /// <summary>
        /// スタミナが全快になるまでにに掛かる時間
        /// </summary>
        private TimeSpan toStaminaFullTimeSpan
        {
            get
            {
                // Stamina above max makes this negative; only the caller's floor at zero removes
                // it.
                return TimeSpan.FromSeconds(this.ClampTimeSpanValue((maxStamina - this.stamina) * SecondsToRecoverOneStamina));
            }
        }

        /// <summary>
        /// 次のスタミナが1回復するまでにかかる時間(3分周期）
        /// </summary>
        public TimeSpan toOneStaminaRecoverTimeSpan
        {
            get
            {
                // The remainder gives the wait for the next point: 1300 % 180 = 40 seconds. When
                // stamina is full, it is 0.
                double value = this.toStaminaFullTimeFromNow.TotalSeconds % SecondsToRecoverOneStamina;
                return TimeSpan.FromSeconds(this.ClampTimeSpanValue(value));
            }
        }

        /// <summary>
        /// スタミナ更新時間から過去の時間
        /// </summary>
        private TimeSpan pastTimeFromLastStaminaUpdate
        {
            get
            {
                TimeSpan value = DateTimeUtil.Now - staminaUpdatedAt; // 今の時間とスタミナ更新時の時間の差
                // A staminaUpdatedAt in the future counts as zero elapsed time, so recovery never
                // goes negative.
                value = value > TimeSpan.Zero ? value : TimeSpan.Zero;
                return value;
            }
        }

        public int maxLimitAppliedCrystal
        {
            get
            {
                return crystal > MaxCrystalAmountDisplay ? MaxCrystalAmountDisplay : crystal;
            }
        }

        /// <summary>
        /// Keeps a seconds value one second inside TimeSpan's range, so TimeSpan.FromSeconds does
        /// not throw OverflowException.
        /// </summary>
        private double ClampTimeSpanValue(double value)
        {
            double result = value;
            if (value > (TimeSpan.MaxValue.TotalSeconds - 1.0))
            {
                result = TimeSpan.MaxValue.TotalSeconds - 1.0;
            }
            else if (value < (TimeSpan.MinValue.TotalSeconds + 1.0))
            {
                result = TimeSpan.MinValue.TotalSeconds + 1.0;
            }
            return result;
        }

        /// <summary>
        /// Each value is preceded by a header wrapped in [ff0000]…[-] color tags, and timespans are
        /// formatted as HH:mm:ss.
        /// </summary>
        public string GetDumpedText()
        {
            var result = new StringBuilder();
            result.Append("[ff0000]PlayerNormalData.stamina[-]\n");
            result.Append("stamina=" + this.stamina + "\n");
            result.Append("[ff0000]PlayerNormalData.maxStamina[-]\n");
            result.Append("maxStamina=" + this.maxStamina + "\n");
            result.Append("[ff0000]現在のスタミナ[-]\n");
            result.Append("currentStamina=" + this.currentStamina + "\n");
            result.Append("[ff0000]スタミナ全快[-]\n");
            result.Append("isStaminaFull=" + this.isStaminaFull + "\n");
            result.Append("[ff0000]時間経過により回復したスタミナ[-]\n");
            result.Append("recoverdStamina=" + this.recoverdStamina + "\n");
            result.Append("[ff0000]スタミナのパーセンテージ[-]\n");
            result.Append("staminaRatio=" + this.staminaRatio + "\n");
            result.Append("[ff0000]スタミナ全快までの時間[-]\n");
            result.Append("toStaminaFullTimeFromNow=" + this.toStaminaFullTimeFromNow.ToFormatString("HH:mm:ss") + "\n");
            result.Append("[ff0000]スタミナが1回復する迄の時間[-]\n");
            result.Append("toOneStaminaRecoverTimeSpan=" + this.toOneStaminaRecoverTimeSpan.ToFormatString("HH:mm:ss") + "\n");
            result.Append("[ff0000]最終スタミナ更新日時から経過した時間[-]\n");
            result.Append("pastTimeFromLastStaminaUpdate=" + this.pastTimeFromLastStaminaUpdate.ToFormatString("HH:mm:ss") + "\n");
            result.Append("[ff0000]最終スタミナ更新日時[-]\n");
            result.Append("staminaUpdatedAt=" + this.staminaUpdatedAt.ToString("yyyy/MM/dd HH:mm:ss") + "\n");
            return result.ToString();
        }
    }
}
