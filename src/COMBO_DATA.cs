/*
 * Shared combo constants: a SwingObjectType enum with explicit integer values, and two fixed
 * four-entry Vector2 tables, one for the post area corners and one for lariat pin spawn positions.
 */
using UnityEngine;

/// <summary>
/// コンボデータで使用する列挙型 Dataの繁体な数値を使用する箇所以外はこっちを利用してください
/// </summary>
public static class COMBO_DATA
{
    public enum SwingObjectType
    {
        NONE = 0,
        HEAD = 1,
        BODY = 2,
        WHOLE_BODY = 3
    }

    // 投稿エリア管理用
    public static readonly Vector2[] ComboPostArea = { 
        new Vector2(-320, 430),
        new Vector2(320, 430),
        new Vector2(320, -290),
        new Vector2(-320, -290)
    };

    // ラリットするコンボピンのスポーン位置
    public static readonly Vector2[] ComboLariatPos = { 
        new Vector2(0, 265),
        new Vector2(200, 65),
        new Vector2(0, -135),
        new Vector2(-200, 65)
    };
}
