/*
 * Gives the Kamehame Lock attack its data. The constructor initializes the base with both ids,
 * zeroes the damage fields and works out the side and stand width from current positions.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class KamehameLockInfo : SpAttackVar1vs1 {
        public bool hitWeak;
        public int hitDamage;
        public int allDamage;
        public float standWidth;
        public int sideDirection;

        public KamehameLockInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            allDamage = 0;

            // 1 when the attacker is at or right of the receiver, otherwise -1.
            sideDirection = atkPos.x >= rcvPos.x ? 1 : -1;
            // The mean of the two heights. For example, heights 100 and 60 give 80.
            standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.5f;
        }

        public Vector3 atkPos {
            get {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos
        {
            get
            {
                return rcvStatus.nowpos;
            }
        }
    }
}
