using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon.LoadBalancing;
using System;
using System.Reflection;

/// <summary>A collection of name/value maps to turn decimal codes into human readable
/// strings for Photon Operations, Events, Parameters, Error- and StatusCodes.</summary>
/// <remarks>This collection is dependent on PhotonEventCodes introspecting the inner
/// class members from the Photon Loadbalancing assembly.
/// Because of the introspection the inner classes of PhotonCodes are properly filled.
/// It is not the fastest way to identify one or more members, but it survives a
/// change of the codes themselves. They are readonly, so you should not be able to
/// write the class members.
/// 
/// There is no good reasons to use this in your game as the Operations, Events, Parameters, -codes
/// are only relevant for the Photon client API folks, never for your players.
/// </remarks>
public static class PhotonCodeDictionary
{
    static Dictionary<byte, string> DEventCode;     // int = the "value" of this EventCode
    static Dictionary<int, string> DErrorCode;      // int = the "value" of this ErrorCode
    static Dictionary<byte, string> DParameterCode;
    static Dictionary<byte, string> DOperationCode;

    /// <summary>
    /// IsLiteral keeps only const fields. Event names come first from Photon's EventCode, and then
    /// the three game enums overwrite any matching byte value, with the later enum winning.
    /// Unboxing with (byte) requires those enums to use byte as their underlying type. Otherwise
    /// the cast throws during type initialization.
    /// </summary>
    static PhotonCodeDictionary()
    {
        DEventCode = new Dictionary<byte, string>();
        foreach (FieldInfo info in typeof(ExitGames.Client.Photon.LoadBalancing.EventCode).GetFields())
        {
            if (info.IsLiteral)
            {
                DEventCode[(byte)info.GetValue(null)] = info.Name;
            }
        }

        foreach (var evt in System.Enum.GetValues(typeof(MultiplayerEvent)))
        {
            DEventCode[(byte)evt] = evt.ToString();
        }

        foreach (var evt in System.Enum.GetValues(typeof(CoopEvent)))
        {
            DEventCode[(byte)evt] = evt.ToString();
        }

        foreach (var evt in System.Enum.GetValues(typeof(PvpEvent)))
        {
            DEventCode[(byte)evt] = evt.ToString();
        }

        // Error codes must be int constants for the (int) unboxing to succeed. Error, parameter
        // and operation names carry a "[value]" prefix, while event names do not.
        DErrorCode = new Dictionary<int, string>();
        foreach (FieldInfo info in typeof(ExitGames.Client.Photon.LoadBalancing.ErrorCode).GetFields())
        {
            if (info.IsLiteral)
            {
                int val = (int)info.GetValue(null);
                DErrorCode[val] = string.Format("[{0}] {1}", val, info.Name);
            }
        }
        
        DParameterCode = new Dictionary<byte, string>();
        foreach (FieldInfo info in typeof(ParameterCode).GetFields())
        {
            if (info.IsLiteral)
            {
                byte val = (byte)info.GetValue(null);
                DParameterCode[val] = string.Format("[{0}] {1}", val, info.Name);
            }
        }
        
        DOperationCode = new Dictionary<byte, string>();
        foreach (FieldInfo info in typeof(OperationCode).GetFields())
        {
            if (info.IsLiteral)
            {
                byte val = (byte)info.GetValue(null);
                DOperationCode[val] = string.Format("[{0}] {1}", val, info.Name);
            }
        }
    }

    /// <summary>
    /// Each lookup returns "N/A" for an unknown code instead of throwing.
    /// </summary>
    internal static string GetNameForEventCode(byte eventCode)
    {
        string name;
        if (!DEventCode.TryGetValue(eventCode, out name))
            name = "N/A";
        return name;
    }
    internal static string GetNameForErrorCode(int errorCode)
    {
        string name;
        if (!DErrorCode.TryGetValue(errorCode, out name))
            name = "N/A";
        return name;
    }

	internal static string GetNameForParameterCode(byte parameterCode)
	{
        string name;
        if (!DParameterCode.TryGetValue(parameterCode, out name))
            name = "N/A";
		return name;
	}
		
    
    internal static string GetNameForOperationCode(byte operationCode)
    {
        string name;
        if (!DOperationCode.TryGetValue(operationCode, out name))
            name = "N/A";
        return name;
    }
    
}
