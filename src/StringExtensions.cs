/*
 * String null checks. IsNullOrWhiteSpace trims and compares with empty, so whitespace-only strings
 * count as blank.
 */
using System;
using UnityEngine;

public static class StringExtensions {

	public static bool IsNullOrEmpty(this string thisVal) {
		return string.IsNullOrEmpty(thisVal);
	}
	
	public static bool IsNullOrWhiteSpace(this string thisVal) {
		return thisVal == null || thisVal.Trim() == String.Empty;
	}
}
