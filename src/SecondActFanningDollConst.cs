/*
 * Fixed values for Second Act Fanning Doll: the effect name, the doll's offset and scale, a
 * 1000-unit upward jump offset and a 45-degree attack angle.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SecondActFanningDollConst {
        public const string EffectName = "Doll";

		public static readonly Vector3 DollOffsetPos = new Vector3(-80f, 0f, 0f);
        public static readonly Vector3 DollScale     = new Vector3(1.5f, 1.5f, 1f);
		public static readonly Vector2 JumpOffsetPos = Vector2.up * 1000f;
        
        public const float AttackAngle = 45f;
    }
}
