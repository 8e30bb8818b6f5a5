/*
 * Gives the Makai Olap attack its data: a weak-point flag, the attacker's side from its current x,
 * the direction back toward x = 0 and the larger fighter height.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class MakaiOlapInfo : SpAttackVar1vs1 {
        public MakaiOlapInfo() {
        }

        public bool isHitWeakPoint { get; set; }

        public bool isRingRight {
            get {
                return atkStatus.nowpos.x > 0f;
            }
        }

        public Vector3 toRingCenterVector {
            get {
                return isRingRight ? Vector3.left : Vector3.right;
            }
        }

        public float sizeHMax {
            get {
                return Mathf.Max(atkStatus.sizeH, rcvStatus.sizeH);
            }
        }
    }
}
