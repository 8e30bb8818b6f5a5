/*
 * CompleteLog writes the tag, " : " and the message to BattleLogger, then hands the message to
 * BasicLog.
 */
using At.Pkgs.Logging;
using UnityEngine;

public class CustomLogger
{
    public static void CompleteLog(string log, string tag = "", string color = "")
    {
        BattleLogger.WriteLog(tag + " : " + log);
        BasicLog(log, tag, color);
    }

    public static void BasicLog(string log, string tag = "", string color = "")
    {
    }
}
