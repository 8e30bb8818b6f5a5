/*
 * Gives Side Kinniku Buster its data. The constructor initializes the base with both ids, zeroes
 * the damage fields and picks the rope side from the attacker's current x.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SideKinnikuBusterInfo : SpAttackVar1vs1
    {
        public bool hitWeak;
        public int hitDamage;
        public int allDamage;
        public bool rightRopeFlg;

        public SideKinnikuBusterInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            allDamage = 0;
            // True when the attacker's x is zero or more.
            rightRopeFlg = (atkPos.x >= 0.0f) ? true : false;
        }
        
        public Vector3 atkPos {
            get {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos {
            get {
                return rcvStatus.nowpos;
            }
        }
    }
}
