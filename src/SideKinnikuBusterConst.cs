/*
 * Holds the 1000-unit upward jump offset used by Side Kinniku Buster.
 */
using UnityEngine;

public partial class SeqBattle : UIBase {
    private class SideKinnikuBusterConst {
        public static readonly Vector2 JumpHeight = Vector2.up * 1000.0f;
    }
}
