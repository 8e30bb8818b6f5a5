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
            // The radius is keyed by skill rank 1 to 4. Any other rank throws, unlike the fallback
            // in NapalmStretchKai.
            get { return RankHitAreaRadiusDict[skillRank]; }
        }
        
        public static float GetHitAreaRadiusByRank(int rank) {
            return RankHitAreaRadiusDict[rank];
        }

        public void UpdateHitChrList() {
            var targetChrList
                = RingStatus.Instance.ChrList.FindAll(
                    aChrStatus => aChrStatus.isTargetChr()
                );

            hitChrList
                = targetChrList.FindAll(
                    aChrStatus =>
                    {
                        // A target counts as hit when its centre lies within the radius plus its
                        // own sizeH, measured in XY only. The comparison is strict.
                        var area = this.hitAreaRadius + aChrStatus.sizeH;
                        return Vector2.Distance(atkStatus.nowpos, aChrStatus.nowpos) < area;
                    }
                );
        }

        public void CleanUpEffectObj() {
            // effectObj is destroyed but the property is not cleared.
            if (effectObj)
            {
                UnityEngine.Object.Destroy(effectObj);
            }

            punchEffectObjList.ForEach(
                    aObj => { UnityEngine.Object.Destroy(aObj); }
            );

            punchEffectObjList.Clear();
        }
    } // class
} // class SeqBattle
