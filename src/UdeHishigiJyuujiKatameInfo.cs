/*
 * Gives the Ude Hishigi Jyuuji Katame attack a four-corner route chosen by the receiver's starting
 * side, and the turn to apply when moving between two corners. Corners use bit 0 for the right
 * column and bit 1 for the lower row, as in the masks of GetOffsetRotForMovement.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {
    private partial class UdeHishigiJyuujiKatameInfo : SpAttackVar1vs1 {
        public enum SquarePoint {
            UpperLeft  = 0,
            UpperRight = 1,
            LowerLeft  = 2,
            LowerRight = 3
        }
        
        /// <summary>
        /// A new list is built on each call. A receiver right of zero starts at UpperRight, goes
        /// diagonally to LowerLeft, across to LowerRight, then diagonally to UpperLeft. Otherwise
        /// the route is the mirror image of that.
        /// </summary>
        public List<SquarePoint> GetLuchalibrePath() {
            Vector3 rcvInitialPos = this.rcvInitialPos;
            if (rcvInitialPos.x > 0.0f) {
                return new List<SquarePoint> {
                    SquarePoint.UpperRight,
                    SquarePoint.LowerLeft,
                    SquarePoint.LowerRight,
                    SquarePoint.UpperLeft
                };
            }
            else {
                return new List<SquarePoint> {
                    SquarePoint.UpperLeft,
                    SquarePoint.LowerRight,
                    SquarePoint.LowerLeft,
                    SquarePoint.UpperRight
                };
            }
        }

        /// <summary>
        /// Returns 0 for a move that stays in the same column. A straight move across a row returns
        /// 90 from the left or KMO_TURN_ROT from the right. Diagonal moves shift that base by 22.5
        /// degrees. For example, UpperLeft to LowerRight gives 67.5, and LowerLeft to UpperRight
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
            
            float rot = src_isNotRightSide ? 90.0f : KMO_TURN_ROT;
            float delta = -22.5f;            
            return rot + (src_isNotRightSide ? (src_isNotLowerSide ? delta : -delta) : (src_isNotLowerSide ? -delta : delta));
        }

        public void CleanExecutionInfo() {
        }
    }
}
