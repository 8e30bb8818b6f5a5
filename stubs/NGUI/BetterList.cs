// Stand-in for NGUI's BetterList: a list whose buffer and size are open to the caller.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, Math.Max(32, size * 2));
		buffer[size++] = item;
	}

	public void Insert(int index, T item)
	{
		Add(item);
		Array.Copy(buffer, index, buffer, index + 1, size - 1 - index);
		buffer[index] = item;
	}

	public bool Contains(T item) { return IndexOf(item) >= 0; }
	public int IndexOf(T item) { return buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size); }

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	/// <summary>
	/// No bounds check: an index outside 0..size-1 throws here after size has already dropped,
	/// where NGUI's RemoveAt leaves the list as it is.
	/// </summary>
	public void RemoveAt(int index)
	{
		size--;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T Pop() { var item = buffer[size - 1]; RemoveAt(size - 1); return item; }
	public void Clear() { size = 0; }
	public void Release() { size = 0; buffer = null; }
	public T[] ToArray() { var a = new T[size]; if (size > 0) Array.Copy(buffer, a, size); return a; }
	public void Sort(Comparison<T> comparer) { if (size > 0) Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer)); }

	public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
