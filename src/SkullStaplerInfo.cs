/*
 * Gives the Skull Stapler attack fixed jump, timing, scale and ring-post values, plus a stun
 * status lasting 2. Initialize picks the ring corner on the opposite side from the receiver's
 * current x and raises its y by the receiver's height. It also stores the horizontal and vertical
 * direction signs that the read-only properties expose.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SkullStaplerInfo : SpAttackVar1vs1 {
        // ジャンプ
        public const float JUMP_PEAK_Y        = 380f;
        public const float JUMP_SHADOW_PEAK_Y = 120f;

        public const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE StatusEffect = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN;
        public const int StatusDuration = 2;

        // Hole in
        public const float RingPostULX = -323f;
        public const float RingPostBRX =  323f;
        public const float RingPostBRY = -285f;

        public const float MidX = 0.0f;
        public const float MidY = 90.0f;

        public const float stretchTime    = 0.2f;
        public const float jumpStretchTime = 0.1f;
        public const float pressTime      = 0.25f;

        public const float stretchScale     = 1.15f;
        public const float jumpStretchScale = 0.75f;
        public const float enPressScale     = 0.8f;

        public float dirThrow = 1.0f;
        
        public const float jumpDuration = 5f;

        // Hole in         
        private int   hSideModifier;
        private int   vSideModifier;
        private Vector2 _targetCornerPosition;
        
        public float tmpTargetX;
        public float hankeiR;
        public Vector3 enTargetOffset;
        
        public SkullStaplerInfo() {}

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
            
            // Hole in
            Vector2 enPosition = rcvStatus.nowpos2;
            // A receiver left of zero gets the right-hand corner x (323), otherwise the left one
            // (-323). For example, a receiver at x -50 with height 100 gives a target of (323,
            // -185).
            float cornerX = enPosition.x < 0.0f ? RingPostBRX : RingPostULX;
            float cornerY = RingPostBRY; 
            
            _targetCornerPosition = new Vector2(cornerX, cornerY + rcvStatus.sizeH);
            
            // +1 points toward the right-hand corner chosen above, and -1 toward the left one.
            hSideModifier = (enPosition.x < 0.0f) ? 1 : -1;
            // Fixed at -1 whatever the receiver's position.
            vSideModifier = -1;           
        }
        
        public int HorizontalSideModifier {
            get { return hSideModifier; }
        }
        
        public int VerticalSideModifier {
            get { return vSideModifier; }
        }
        
        public Vector2 TargetCornerPosition {
            get { return _targetCornerPosition; }
        }
    }
}
