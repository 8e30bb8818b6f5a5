/*
 * Turns a dotted version string into an int with three decimal digits per part.
 */
using System;
using System.Collections.Generic;

public static class StringExtensions_VersionCode {

    public static int ToVersionCode(this string val) {
        int result = GetVersionCode(val);
        return result;
    }

    private static int GetVersionCode(string val) {
        var numArray = val.Split('.');

        // 計算用リスト
        var numList = new List<int>();

        numArray.ForEach(aNumber => numList.Add(Convert.ToInt32(aNumber)));

        // 3桁用に0埋め
        while (numList.Count < 3) {
            numList.Add(0);
        }

        // 逆順にして計算
        numList.Reverse();
        
        // 計算する基点数値
        const int NumCode = 1000;

        // 結果
        int result = 0;


        for (int i = 0; i < numList.Count; i++) {

            // After reversing, the last part has weight 1: "1.2.3" gives 3 + 2*1000 + 1*1000000 =
            // 1002003.
            result +=(int) (numList[i] * Math.Pow(NumCode, i));
        }

        return result;
    }
}
