/*
 * Gives the Napalm Stretch Kai attack its data. The attacker's skill rank, read from
 * StageDataManager, selects a shock-wave scale and hit radius from fixed tables. Initialize zeroes
 * the damage fields. CheckWeakPointHit later fills the weak-point flag and damage using the
 * battle's current skill hit and use ids, not this object's ids.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class NapalmStretchKaiInfo : SpAttackVar1vs1 {
        public NapalmStretchKaiAnim napalmStretchKaiAnim;

        public NapalmStretchKaiInfo() {
        }

        public static readonly Vector2 JumpTopOffset = new Vector2(0.0f ,300);
        /// <summary>
        /// Keyed by ranks 1 to 4. Unlike the radius lookup, this table has no fallback for other
        /// ranks.
        /// </summary>
        public static readonly Dictionary<int, Vector3> ShockWaveScaleDict
            = new Dictionary<int, Vector3>() {
                { 1, Vector3.one * 1.0f },
                { 2, Vector3.one * 1.3f },
                { 3, Vector3.one * 1.6f },
                { 4, Vector3.one * 2.0f },
            }
        ;
        
        private static readonly Dictionary<int, float> ShockWaveHitAreaRadiusDict
            = new Dictionary<int, float>() {
                { 1, 78.0f },
                { 2, 102.0f },
                { 3, 126.0f },
                { 4, 156.0f },
            }
        ;
        
        public int GetSkillRank() {
            return StageDataManager.Instance.GetCharaSkillRank1(this.atkId);
        }

        /// <summary>
        /// Ranks 1 to 4 map to the table, so rank 3 gives 126. Any other rank gives 70.
        /// </summary>
        public float GetShockWaveHitAreaRadius() {
            float radius = 70f;
            int rank = GetSkillRank();
            
            if (ShockWaveHitAreaRadiusDict.ContainsKey(rank)) {
                radius = ShockWaveHitAreaRadiusDict[rank];
            }

            return radius;
        }

        public bool IsEnemyRingRight {
            get {
                return 0f < rcvInitialPos.x;
            }
        }

        public Vector3 EnemyOffset {
            get;
            set;
        }

        public float EnStartAngle {
            get;
            set;
        }

        public int SkillDamage {
            get;
            set;
        }

        public bool IsHitWeakPoint {
            get;
            set;
        }
        
        public int TotalDamage {
            get;
            set;
        }


        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            SkillDamage = 0;
            IsHitWeakPoint = false;
            TotalDamage = 0;
        }

        public void CheckWeakPointHit() {
            IsHitWeakPoint = ChkHitWeak(Instance.G_SklHitID, Instance.G_SklUseID, -1, true, false, false);
            SkillDamage = Instance.GetSkillDamageWeakCheck(Instance.G_SklHitID, IsHitWeakPoint);
        }
    }
}
