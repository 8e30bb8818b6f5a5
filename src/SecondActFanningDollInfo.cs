/*
 * Data for Second Act Fanning Doll, which initializes the base with the attacker only and starts
 * with the hit list and both effects unset.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SecondActFanningDollInfo : SpAttackVar1vsNone {
        public List<SPHitInfo> hitInfoList;
        public SpSkillEffect<GameObject> windEffect;
        public SpSkillEffect<GameObject> dollEffect;

        public SecondActFanningDollInfo(int _atkId) {
            Initialize(_atkId);
            
            // All three stay null until a caller assigns them.
            hitInfoList = null;
            windEffect  = null;
            dollEffect  = null;
        }
    }
}
