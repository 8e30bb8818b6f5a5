/*
 * Reads query parameters from a URL string without decoding them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public static class StringExtensions_Url {

	public static Dictionary<string, string> GetQueryParameters(this string thisValue) {
		Dictionary<string, string> result = new Dictionary<string, string>();
		
		try
		{
			// Only the text between the first and second '?' is used. With no '?', the index
			// throws and the empty dictionary is returned.
			var urlQuery = thisValue.Split('?')[1];
			var valueArray = urlQuery.Split('&');
			
			foreach(var value in valueArray)
			{
				var sArray = value.Split('=');
				
				// Pairs without exactly one '=' are skipped, and a repeated key keeps its last
				// value: "?a=1&a=2&b" gives only a=2.
				if(sArray.Length == 2)
				{
					result[sArray[0]] = sArray[1];
				}
			}
		}
		catch {
		}
		
		return result;
	}

	public static string GetQueryParameter(this string thisValue, string key) {
		string result = string.Empty;
		
		try {
			// A missing key throws KeyNotFoundException, which is caught so the empty string is
			// returned.
			string value = thisValue.GetQueryParameters()[key];
			result = !string.IsNullOrEmpty(value) ? value : result;
		}
		catch {
		}
		
		return result;
	}
}
