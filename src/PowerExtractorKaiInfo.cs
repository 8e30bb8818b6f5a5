/*
 * Gives the Power Extractor Kai attack its data. The attacker's skill rank picks a base radius.
 * UpdateHitChrList keeps the target characters within that radius plus their own height, and
 * enemyStatus reads the first of them. CleanUpEffectObj destroys the main effect and every punch
 * effect and empties that list. HitTiming stores a hit time as a delay-adjusted sum.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    public class PowerExtractorKaiInfo : SpAttackVar1vsNone {
        private static readonly Dictionary<int, float> RankHitAreaRadiusDict =
            new Dictionary<int, float>() {
                { 1, 140.0f },
                { 2, 175.0f },
                { 3, 227.5f },
                { 4, 280.0f },
            }
        ;
        
        public GameObject effectObj {
            get;
            set;
        }

        public List<ChrStatus> hitChrList = new List<ChrStatus>();

        public List<GameObject> punchEffectObjList = new List<GameObject>();
        
        public float hitAreaRadius {
            // Indexes the table directly, so a rank outside 1 to 4 throws KeyNotFoundException.
            get { return RankHitAreaRadiusDict[skillRank]; }
        }
        
        public static float GetHitAreaRadiusByRank(int rank) {
            return RankHitAreaRadiusDict[rank];
        }

        /// <summary>
        /// Replaces hitChrList with a new list on each call. enemyStatus depends on that list not
        /// being empty.
        /// </summary>
        public void UpdateHitChrList() {
            var targetChrList
                = RingStatus.Instance.ChrList.FindAll(
                    aChrStatus => aChrStatus.isTargetChr()
                );

            hitChrList
                = targetChrList.FindAll(
                    aChrStatus =>
                    {
                        var area = this.hitAreaRadius + aChrStatus.sizeH;
                        // Both positions are converted to Vector2, so z is ignored. For example,
                        // at rank 2 a target of height 60 is hit when it is closer than 175 + 60 =
                        // 235.
                        return Vector2.Distance(atkStatus.nowpos, aChrStatus.nowpos) < area;
                    }
                );
        }

        public void CleanUpEffectObj() {
            // effectObj is destroyed, but the property still holds the destroyed reference.
            if (effectObj)
            {
                UnityEngine.Object.Destroy(effectObj);
            }

            punchEffectObjList.ForEach(
                    aObj => { UnityEngine.Object.Destroy(aObj); }
            );

            punchEffectObjList.Clear();
        }

        /// <summary>
        /// 吸い込んで吐き出す側(技の使用者)。吸い込み中にリング中央へ寄る
        /// </summary>
        public ChrStatus powStatus {
            get { return atkStatus; }
        }

        /// <summary>
        /// 吸い込み口: 使用者の頭の上。吸い込まれたキャラはここへ飛び込む(PowerExtractorKaiEnemyShake)
        /// </summary>
        public Vector3 attHeadPos {
            get { return atkStatus.nowpos + Vector3.up * atkStatus.sizeH; }
        }

        /// <summary>
        /// 最初に吸い込まれる相手
        /// </summary>
        public ChrStatus enemyStatus {
            get { return hitChrList[0]; }
        }

        /// <summary>
        /// 最初の相手が吸い込み口に届くまでの時間
        /// </summary>
        public HitTiming enemyHitTimer {
            get;
            set;
        }

        /// <summary>
        /// 吸い込み中に回す演出(蓋の演出 effectObj)
        /// </summary>
        public List<Transform> powerEffectList {
            // Builds a new one-item list on each read, and needs effectObj to be set.
            get { return new List<Transform> { effectObj.transform }; }
        }
    } // class

    /// <summary>
    /// 当たるまでの時間: _time に _delay を足した秒数で当たる
    /// </summary>
    public class HitTiming {
        public HitTiming(float _time, float _delay) {
            // For example, a time of 0.5 and a delay of 0.25 give a HitTime of 0.75.
            HitTime = _time + _delay;
        }

        public float HitTime {
            get;
            private set;
        }
    } // class
} // class SeqBattle
