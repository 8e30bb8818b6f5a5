using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public static class IListExtensions {

	public static bool IsNullOrEmpty(this IList thisVal) {
		return thisVal == null || thisVal.Count == 0;
	}

	/// <summary>
	/// Returns false for a null or empty list and for any index outside 0..Count-1.
	/// </summary>
	public static bool IsValidIndex(this IList thisVal, int index) {
		return !IsNullOrEmpty(thisVal) && 0 <= index && index < thisVal.Count;
	}


	/// <summary>
	/// Shuffle the specified list.
	/// </summary>
	/// <param name="list">List.</param>
	/// <param name="forLogic">If set to <c>true</c> for logic.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static void Shuffle<T>(this IList<T> list
		, bool forLogic = false)
	{
		// Fisher–Yates from the end: each step swaps slot n with a randomly chosen slot. Both
		// generators are called every step, whichever one is used.
		int n = list.Count;
		while (n > 1) {
			n--;
			int kLogic = (int) NikuMath.GetRandLogic(n + 1, 0, true);
			int k = (int)NikuMath.GetRand(n + 1, 0, true);
			
			int useK = forLogic ? kLogic : k;
			T value = list[useK];
			list[useK] = list[n];
			list[n] = value;
		}
	}
}
