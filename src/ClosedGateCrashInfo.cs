/*
 * Gives the Closed Gate Crash attack its data. Initialize computes damage and places four spin
 * points in a square around the receiver's starting position. Path then gives the order in which
 * those corners are visited, chosen by which side the receiver is on. GetOffsetRotForMovement
 * gives the turn to add for each step between corners. CleanExecutionInfo destroys both effect
 * wrappers, so they must be assigned before it runs.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class ClosedGateCrashInfo : SpAttackVar1vs1 {
        /// <summary>
        /// Bit 0 (value 1) marks the right column and bit 1 (value 2) marks the lower row, so
        /// LowerRight (3) has both bits set. The masks below rely on these values.
        /// </summary>
        public enum SquarePoint {
            UpperLeft  = 0,
            UpperRight = 1,
            LowerLeft  = 2,
            LowerRight = 3
        }
        
        /// <summary>
        /// Holds seven easings, one fewer than the eight path points. Every entry is Linear except
        /// the last, which is CubicOut.
        /// </summary>
        private static readonly List<NikuEase.EASING> PathEaseList = new List<NikuEase.EASING> {
            NikuEase.EASING.Linear, NikuEase.EASING.Linear, NikuEase.EASING.Linear,
            NikuEase.EASING.Linear, NikuEase.EASING.Linear, NikuEase.EASING.Linear,
            NikuEase.EASING.CubicOut
        };
        
        /// <summary>
        /// Used when the receiver is to the attacker's right. It crosses the lower row back and
        /// forth twice, starting from the left, then does the same along the upper row.
        /// </summary>
        private static readonly List<SquarePoint> PathFromLeft = new List<SquarePoint> {
            SquarePoint.LowerLeft,
            SquarePoint.LowerRight,
            SquarePoint.LowerLeft,
            SquarePoint.LowerRight,
            SquarePoint.UpperLeft,
            SquarePoint.UpperRight,
            SquarePoint.UpperLeft,
            SquarePoint.UpperRight,
        };
        
        /// <summary>
        /// The mirror of PathFromLeft, starting from the right-hand corners, used when the receiver
        /// is not to the right.
        /// </summary>
        private static readonly List<SquarePoint> PathFromRight = new List<SquarePoint> {
            SquarePoint.LowerRight,
            SquarePoint.LowerLeft,
            SquarePoint.LowerRight,
            SquarePoint.LowerLeft,
            SquarePoint.UpperRight,
            SquarePoint.UpperLeft,
            SquarePoint.UpperRight,
            SquarePoint.UpperLeft,
        };        
        
        public SpSkillEffect<ClosedGateCrashEffect> skillEfc;
        public SpSkillEffect<ClosedGateCrashBodyEffect> stomach;
        
        /// <summary>
        /// Keys are filled with zero vectors and overwritten by SetupSpinPoint during Initialize.
        /// </summary>
        public Dictionary<SquarePoint, Vector3> spinPos = new Dictionary<SquarePoint, Vector3> {
            { SquarePoint.UpperRight, Vector3.zero },
            { SquarePoint.UpperLeft,  Vector3.zero },
            { SquarePoint.LowerRight, Vector3.zero },
            { SquarePoint.LowerLeft,  Vector3.zero }
        };
        
        public bool isHitWeak;
        public int oneHitDamage;
        
        public ClosedGateCrashInfo() {}
        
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
        
        /// <summary>
        /// Compares starting positions, not current ones. Equal x counts as not on the right.
        /// </summary>
        public bool IsEnemyOnRight {
            get { return rcvInitialPos.x > atkInitialPos.x; }
        }
        
        public Vector3 EnemyHeadPos {
            // A point one fifth of the receiver's height above its current position.
            get { return rcvStatus.nowpos + Vector3.up * rcvStatus.sizeH * 0.2f; }
        }
        
        public List<SquarePoint> Path {
            get { return IsEnemyOnRight ? PathFromLeft : PathFromRight; }
        }
        
        public List<NikuEase.EASING> PathEase {
            get { return PathEaseList; }
        }

        /// <summary>
        /// base.Initialize is called first, because the ids, statuses and starting positions read
        /// below are base-class data.
        /// </summary>
        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);
            
            isHitWeak    = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage  = rcvStatus.getSklDmage();
            
            // Runs last, since it reads the receiver's starting position and both heights.
            SetupSpinPoint();
        }

        private void SetupSpinPoint() {
            // ハメ技発動地点
            Vector3 spinPivot = rcvInitialPos + Vector3.down * (atkStatus.sizeH * 0.15f);
            
            // Distance to near point
            float horizontalDist = rcvStatus.sizeH + atkStatus.sizeH * 0.5f;
            // The corners sit horizontalDist to each side and half that distance up or down. For
            // example, with a receiver height of 100 and an attacker height of 80, the pivot is 12
            // below the receiver start, horizontalDist is 140 and UpperLeft is pivot + (-140, 70).
            float verticalDist   = horizontalDist * 0.5f;
            
            new List<SquarePoint> {
                SquarePoint.UpperLeft, SquarePoint.UpperRight,
                SquarePoint.LowerLeft, SquarePoint.LowerRight
            }.ForEach(_k => {                
                // The bit tests pick the direction for each axis: bit 0 sends the point right and
                // bit 1 sends it down.
                Vector3 offset = horizontalDist * ((_k & SquarePoint.UpperRight) == 0 ? Vector3.left : Vector3.right) + verticalDist * ((_k & SquarePoint.LowerLeft) == 0 ? Vector3.up : Vector3.down);
                spinPos[_k] = spinPivot + offset;
            });   
        }
        
        /// <summary>
        /// Same-column moves return 0. Moves straight across a row return 90 from the left or
        /// KMO_TURN_ROT from the right. Diagonal moves shift that base by 22.5 degrees. For
        /// example, UpperLeft to LowerRight gives 90 - 22.5 = 67.5, and LowerLeft to UpperRight
        /// gives 112.5.
        /// </summary>
        public float GetOffsetRotForMovement(SquarePoint _st, SquarePoint _ed) {
            var src_isNotRightSide = (_st & SquarePoint.UpperRight) == 0;
            var src_isNotLowerSide = (_st & SquarePoint.LowerLeft) == 0;
            var dst_isNotRightSide = (_ed & SquarePoint.UpperRight) == 0;
            var dst_isNotLowerSide = (_ed & SquarePoint.LowerLeft) == 0;
            
            if (src_isNotRightSide == dst_isNotRightSide)
                return 0.0f;
            
            if (src_isNotLowerSide == dst_isNotLowerSide)
                return src_isNotRightSide ? 90.0f : KMO_TURN_ROT;
            
            // src_isNotRightSide != dst_isNotRightSide
            // src_isNotLowerSide != dst_isNotLowerSide
            
            float rot   = src_isNotRightSide ? 90.0f : KMO_TURN_ROT;
            float delta = -22.5f;            
            return rot + (src_isNotRightSide ? (src_isNotLowerSide ? delta : -delta) : (src_isNotLowerSide ? -delta : delta));
        }

        public void CleanExecutionInfo() {
            skillEfc.Destroy();
            stomach.Destroy();
        }
    }
}
