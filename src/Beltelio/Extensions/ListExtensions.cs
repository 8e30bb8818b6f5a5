/*
 * Shuffles any IList in place with a Fisher–Yates pass from the end.
 */
using System;
using System.Collections.Generic;

namespace Beltelio.Extensions
{
	/// <summary>
	/// List extensions.
	/// </summary>
	public static class ListExtensions
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			var random = new System.Random();

			var count = list.Count;

			while (count > 1)
			{
				--count;

				// Next(count + 1) returns an index from 0 to count, so an element may stay where
				// it is.
				var rand = random.Next(count + 1);

				var tmp = list[rand];

				list[rand] = list[count];
				list[count] = tmp;
			}
		}
	}
}
