using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// Gives the Super Hot Curry Breath attack its data. The skill rank selects a fixed HP recovery
    /// amount, and the attacker's position and height give a hand point and a fixed 560 attack
    /// radius. CleanExecutionInfo destroys whichever of the three spawned objects exist and nulls
    /// their fields.
    /// </summary>
    private class SuperHotCurryBreathInfo : SpAttackVar1vsNone {
        /// <summary>
        /// Rank 1 recovers 5400, and each higher rank adds another 5400. RecoverAmount throws
        /// KeyNotFoundException for any rank other than 1 to 4.
        /// </summary>
        private static readonly Dictionary<int, int> HpRecoverAmount
            = new Dictionary<int, int> {
                {1, 5400},
                {2, 10800},
                {3, 16200},
                {4, 21600},
            }
        ;
        
        public GameObject skillObj;
        public GameObject redMiniCharaObj;
        public SuperHotCurryMiniChara redMiniCharaEff;
        public GameObject potatoObj;
        
        public List<SPHitInfo> targetList = new List<SPHitInfo>();
        
        public bool isHitWeak;
        public int oneHitDamage;
        
        public SuperHotCurryBreathInfo() {
        }

        public Vector3 AtkPos {
            get{ return atkStatus.nowpos; }
        }

        public Vector2 AtkOffsetPos {
            get{ return atkBall.GetOffsetPos(); }
        }

        public virtual float AtkRadius {
            get { return 560f; }
        }

        public Vector3 HandPos {
            get {
                // Three quarters of the height to the left and half the height down. For example,
                // a height of 100 gives an offset of (-75, -50).
                var offset = Vector3.left * (atkStatus.sizeH * 0.75f) + Vector3.down * (atkStatus.sizeH * 0.5f);
                return AtkPos + offset;
            }
        }

        public int RecoverAmount {
            get { return HpRecoverAmount[skillRank]; }
        }
        
        public void CleanExecutionInfo() {
            if( skillObj )
            {
                UnityEngine.Object.Destroy(skillObj);
                skillObj = null;
            }
            if( redMiniCharaObj )
            {
                // The effect reference is cleared only when its object exists. Only the object is
                // destroyed.
                if (redMiniCharaEff) {
                    redMiniCharaEff = null;
                }
                
                UnityEngine.Object.Destroy(redMiniCharaObj);
                redMiniCharaObj = null;
            }
            if( potatoObj )
            {
                UnityEngine.Object.Destroy(potatoObj);
                potatoObj = null;
            }
        }
    }
}
