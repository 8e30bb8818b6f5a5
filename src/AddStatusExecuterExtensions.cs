/*
 * Adds extension methods on AddStatusType that look up the executor and run it at most once per
 * combination of type, receiver and attacker. The combination is held in one static set until
 * ClearAlreadyAddStatusSet empties it.
 */
using System.Collections.Generic;


public static class AddStatusExecuterExtensions
{
    private static readonly HashSet<string> AlreadyAddStatusSet = new HashSet<string>();

    public static void ClearAlreadyAddStatusSet()
    {
        AlreadyAddStatusSet.Clear();
    }

    private static string GetKey(AddStatusType type, int rcvId, int atkId)
    {
        return string.Format("{0}-{1}-{2}", type, rcvId, atkId);
    }

    public static AddStatusExecuter GetAddStatusExecuter
        (this AddStatusType thisVal)
    {
        return AddStatusExecuter.GetAddStatusExecuter(thisVal);
    }

    public static void AddStatusExecute
        (this AddStatusType thisVal, int rcvId, int atkId, int turn, int value, bool isCombo)
    {
        // turn, value and isCombo are not part of the key. For example, a Stun on slot 3 from slot
        // 1 gives the key "Stun-3-1", and a repeat call with other turns is skipped.
        var key = GetKey(thisVal, rcvId, atkId);
        if (AlreadyAddStatusSet.Contains(key))
        {
            return;
        }
        GetAddStatusExecuter(thisVal).Execute(rcvId, atkId, turn, value, isCombo);
        // The key is added only after Execute returns, so if Execute throws, the same combination
        // can run again.
        AlreadyAddStatusSet.Add(key);
    }
}
