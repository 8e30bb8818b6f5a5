/*
 * Weighted random pick: Add merges weights for equal keys, and Draw sums the weights, takes a
 * random number, and walks the keys in sorted order until the running total exceeds it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightedLottery<T> {

	private SortedDictionary<object, int> data = new SortedDictionary<object, int>();

	public void Add(T aResult, int weight) {
		if (data.ContainsKey(aResult))
		{
			data[aResult] = data[aResult] + weight;
		}
		else
		{
			data[aResult] = weight;
		}
	}

	public void Clear() {
		data.Clear();
	}

	public T Draw()
	{
		int totalWeight = 0;
		data.ForEach( aKeyValue => {
			totalWeight += aKeyValue.Value;
		});

		// With A weight 1 and B weight 3, total 4: rnd 0 picks A, 1 to 3 pick B. With no entries,
		// result stays null.
		int rnd = (int)NikuMath.GetRandLogic(totalWeight);
		int aWeight = 0;
		object result = null;

		foreach(KeyValuePair<object, int> pair in data)
		{
			aWeight += pair.Value;
			if (rnd < aWeight)
			{
				result = pair.Key;
				break;
			}
		}

		return (T)result;
	}
}
