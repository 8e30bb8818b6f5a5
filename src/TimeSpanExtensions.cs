/*
 * Formats a TimeSpan as text, either as its single largest unit in Japanese or with a DateTime
 * format pattern.
 */
using System;
using UnityEngine;

public static class TimeSpanExtensions {
    public static string GetShortText(this TimeSpan thisVal) {
		string result = string.Empty;
		
		var totalDays = (int)thisVal.TotalDays;
		var totalHours = (int)thisVal.TotalHours;
		var totalMinutes = (int)thisVal.TotalMinutes;
		
		// Months count as 30 days and years as 365, so 400 days shows as 1年 and 45 days as 1ヶ月.
		// Spans under a minute, and negative spans, give an empty string.
		var totalMonths = totalDays / 30;
		var totalYears = totalDays / 365;
		
		if(totalYears > 0) {
			result = totalYears + "年";
		}
		else if(totalMonths > 0) {
			result = totalMonths + "ヶ月";
		}
		else if(totalDays > 0) {
			result = totalDays + "日";
		}
		else if(totalHours > 0) {
			result = totalHours + "時間";
		}
		else if(totalMinutes > 0) {
			result = totalMinutes + "分";
		}
		else {
			result = string.Empty;
		}
		
		return result;
	}
	
	public static string ToFormatString (this TimeSpan thisVal, string format = "HH:mm:ss") {
		// Adding the span to tick 0 formats it as a time of day, so whole days are dropped: 25
		// hours gives "01:00:00". A negative span throws.
		return new DateTime(0).Add(thisVal).ToString(format);
	}
}
