using System;
using System.Collections.Generic;

/// <summary>
/// IEnumerable拡張メソッド集
/// </summary>
public static class IEnumerableExtensions
{
	/// <summary>
	/// Runs the action on each element in order.
	/// </summary>
	public static void ForEach<T>(this IEnumerable<T> thisValue, Action<T> action)
	{
		foreach (T value in thisValue) {
			action(value);
		}
	}
}
