/*
 * Extends the tower bridge data with an aura object and script. It derives an attack rate from how
 * much of the attacker's HP is missing. Each HP value comes from the ring's player totals, the
 * ring's enemy totals in PvP, or otherwise the attacker's own status. SoulTowerBridgeClean
 * destroys the aura if it exists and clears both references.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SoulTowerBridgeInfo : TowerBridgeNakedInfo {
        public GameObject AuraObject;
        public SoulTowerBridgeEffect AuraScript;

        public SoulTowerBridgeInfo(int _sklUseId, int _sklHitId) {
            Initialize(_sklUseId, _sklHitId);

            AuraObject = null;
            AuraScript = null;
        }

        public float attackRate {
            get {
                // Grows linearly from 1.0 at full HP to 1.5 at zero HP. For example, 400 of 1000
                // left gives 1 + 0.5 × 0.6 = 1.3.
                float val = 1.0f + 0.5f * ((atkMaxHp - atkCurrentHp) / atkMaxHp);
                return val;
            }
        }

        public float atkMaxHp {
            get {
                float val = 0.0f;
                // The client's own fighter is checked first, so in PvP it still reads the player
                // totals. The ring's values are cast to int before being stored as float.
                if (ChkMyClientPlayer(atkId)) {
                    // 自分
                    val = (int)RingStatus.Instance.G_LifePCMAX;
                }
                else if (Instance.K_IsPvpMode) {
                    // PVPで相手
                    val = (int)RingStatus.Instance.G_LifeENMAX;
                }
                else {
                    // それ以外(敵)
                    val = atkStatus.getHitmax();
                }

                return val;
            }
        }

        public float atkCurrentHp {
            get {
                float val = 0.0f;
                if (ChkMyClientPlayer(atkId)) {
                    // 自分
                    val = (int)RingStatus.Instance.G_LifePCNOW;
                }
                else if (Instance.K_IsPvpMode) {
                    // PVPで相手
                    val = (int)RingStatus.Instance.G_LifeENNOW;
                }
                else {
                    // それ以外(敵)
                    val = atkStatus.getHitpoint();
                }

                return val;
            }
        }

        public void SoulTowerBridgeClean()
        {
            if (AuraObject) {
                Destroy(AuraObject);
                AuraObject = null;
            }
            
            AuraScript = null;
        }
    }
}
