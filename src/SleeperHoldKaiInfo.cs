/*
 * Gives the Sleeper Hold Kai attack its data. Initialize computes damage, compares the two
 * starting positions for side and height, and captures the receiver's head-sprite color at that
 * moment. The hold scales depend on whether the receiver is a boss. CleanExecutionInfo destroys
 * both effect wrappers, which must have been assigned.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SleeperHoldKaiInfo : SpAttackVar1vs1 {
        public SpSkillEffect<SleeperHoldKaiEffect> skillEfc;
        public SpSkillEffect<GameObject> bodyChanger;
        
        public bool isHitWeak;
        public int oneHitDamage;
        
        public SleeperHoldKaiInfo() {}

        public Vector3 AtkPos {
            get { return atkStatus.nowpos; }
        }
        
        public Vector3 RcvPos {
            get { return rcvStatus.nowpos; }
        }

        public Vector2 AtkOffsetPos {
            get { return atkBall.GetOffsetPos(); }
        }

        public Vector2 RcvOffsetPos {
            get { return rcvBall.GetOffsetPos(); }
        }

        public bool IsEnemyOnRight { get; private set; }

        public bool IsEnemyBelow { get; private set; }

        public Color EnemyFaceColor { get; private set; }

        /// <summary>
        /// Ordinary receivers start at 1.2, bosses at 2.2 and bosses with isLBoss at 2.7. Each
        /// finish value is 0.2 lower.
        /// </summary>
        public float HoldStartScale {
            get {
                if (rcvStatus.isBoss)
                    return rcvStatus.isLBoss ? 2.7f : 2.2f;
                
                return 1.2f;
            }
        }
        
        public float HoldFinishScale {
            get { 
                if (rcvStatus.isBoss)
                    return rcvStatus.isLBoss ? 2.5f : 2.0f;
                
                return 1.0f;
            }
        }

        public override void Initialize(int atkId, int rcvId) {
            // Called first, since the ids, statuses, starting positions and rcvBall read below are
            // base-class data.
            base.Initialize(atkId, rcvId);
            
            isHitWeak    = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage  = rcvStatus.getSklDmage();
            
            IsEnemyOnRight = rcvInitialPos.x > atkInitialPos.x;
            // True when the attacker started higher than the receiver.
            IsEnemyBelow   = atkInitialPos.y > rcvInitialPos.y;
            EnemyFaceColor = rcvBall.headSprite.color;
        }

        public void CleanExecutionInfo() {
            skillEfc.Destroy();
            bodyChanger.Destroy();
        }
    }
}
