/*
 * Reads the iOS version from SystemInfo.operatingSystem after stripping the "iPhone OS " prefix
 * and returns it as an int major version or as a float. Both methods return -1 on every other
 * platform and log the raw string and the result to DebugScreen.
 */
using UnityEngine;
using System;

public class IOSConfigHelper
{
    public static int GetIOSVersionInt()
    {
        int res = -1;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DebugScreen.Log("SystemInfo.operatingSystem=" + SystemInfo.operatingSystem);
            string tmp = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            // A leading "1" is read as a two-digit major version, so "10.3" yields 10 while "9.3"
            // yields 9.
            string version = tmp.Substring(0, 1);

            if (version == "1") { // バージョン10以上
                res = System.Convert.ToInt32(tmp.Substring(0, 2));
            } else {
                res = System.Convert.ToInt32(version);
            }
        }
        DebugScreen.Log("#GetIOSVersion result=" + res);
        return res;
    }

    public static float GetIOSVersionFloat() {
        float res = -1;
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            DebugScreen.Log("SystemInfo.operatingSystem=" + SystemInfo.operatingSystem);
            string tmp = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            // Parses the first three characters as a float, so "9.3.5" yields 9.3.
            res = System.Convert.ToSingle(tmp.Substring(0, 3));
        }
        DebugScreen.Log("#GetIOSVersion result=" + res);
        return res;
    }
}
