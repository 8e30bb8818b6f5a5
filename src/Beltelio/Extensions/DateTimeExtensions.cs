/*
 * Extension methods that forward a DateTime to DateTimeUtil for epoch conversion and the null-date
 * check.
 */
using System;

using Beltelio.Util;

namespace Beltelio.Extensions
{
	/// <summary>
	/// DateTime extension.
	/// </summary>
	public static class DateTimeExtensions
	{
		public static long ToEpoch(this DateTime dt)
		{
			return DateTimeUtil.ToEpoch(dt);
		}

		public static bool IsNull(this DateTime dt)
		{
			return DateTimeUtil.IsNullDate(dt);
		}
	}
}
