/*
 * Lenient string-to-number conversions that return a fallback instead of throwing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class StringExtensions_Convert {
    public static int ToInt32(this string thisVal, int defalut = 0) {
        int result;
        // TryParse uses the current culture. Null or unparsable input yields the given default.
        if(!int.TryParse(thisVal, out result)){
            result = defalut;
        }
        return result;
    }

    public static float ToSingle(this string thisVal, float defalut = 0.0f) {
        float result;
        if(!float.TryParse(thisVal, out result)){
            result = defalut;
        }
        return result;
    }


    // 「,」とかのスプリッターから数値リストを返す
    public static List<int> ToIntList(this string thisVal, char splitter = ',') 
    {
		List<int> result = null;
		
		try {
			var tmpResult = new List<int>();
			
			// One bad element, such as the empty piece in "1,,2", discards the whole list. Null
			// input also ends in an empty list, since the exception is caught.
			thisVal.Split(splitter).ForEach(aIntStr => tmpResult.Add(Convert.ToInt32(aIntStr)));
	
			result = tmpResult;
		}
		catch {
		}
		
		return result ?? new List<int>();
	}
}
