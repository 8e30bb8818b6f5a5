/*
 * Debug panel printing three counters, shots, stops and failed stop avoidances, one per line; they
 * are public static fields, so every instance shows the same values.
 */
using System.Text;
using UnityEngine;

public class SoltemexDebugDataInspector : BattleDataInspector
{
    public override string title
    {
        get
        {
            return "ゼリーボディデバッグ";
        }
    }

    public static int shotCount = 0;
    public static int stopCount;
    public static int missAntiStopCount;

    public override string configText
    {
        get
        {
            var text = new StringBuilder();
            text.Append("ショット数 : " + shotCount + "\n");
            text.Append("停止回数 : " + stopCount + "\n");
            text.Append("停止回避失敗数 : " + missAntiStopCount + "\n");

            return text.ToString();
        }
    }
}
