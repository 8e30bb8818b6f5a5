/*
 * Gives the Bronco Fist attack its data. Fixed jab and straight pull and push values sit beside
 * facing values that come from which side of zero the attacker started on.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class BroncoFistInfo : SpAttackVar1vs1 {
        public const float JabPull  = -150f;
        public const float JabPush  =  0f;
        
        public const float StraightPull = -150f;
        public const float StraightPush =  20f;

        public BroncoFistInfo() {
        }

        public bool isHitWeakPoint { get; set; }

        /// <summary>
        /// True when the attacker's starting x is above zero. On that side frontValue is -1,
        /// frontVector is left and the fist is turned 180 degrees about y.
        /// </summary>
        public bool isInitialPosRingRignt {
            get {
                return atkInitialPos.x > 0f;
            }
        }

        public float frontValue {
            get {
                return isInitialPosRingRignt ? -1f : 1f;
            }
        }

        public Vector3 frontVector {
            get {
                return isInitialPosRingRignt ? Vector3.left : Vector3.right;
            }
        }

        public float fistRotationY {
            get {
                return isInitialPosRingRignt ? 180f : 0f;
            }
        }

        public GameObject fistEffectObj { get; set; }
    }
}
