/*
 * List helpers for joining int or long lists with a delimiter, copying to a HashSet, and using
 * index 0 as the top of a stack via Pop and Push.
 */
using System.Collections.Generic;
using System.Text;

public static class ListExtensions {
	
	public static string ToCSV(this List<int> thisValue, char delimiter = ',') {
		StringBuilder builder = new StringBuilder();
		
		thisValue.ForEach(aValue => builder.Append(aValue.ToString() + delimiter));
		
		// Each value is appended with a trailing delimiter, and trailing delimiters are then
		// trimmed: [1,2] gives "1,2", and an empty list gives an empty string.
		string result = builder.ToString().TrimEnd(delimiter);
		
		return result;
	}
	
	public static string ToCSV(this List<long> thisValue, char delimiter = ',') {
		StringBuilder builder = new StringBuilder();
		
		thisValue.ForEach(aValue => builder.Append(aValue.ToString() + delimiter));
		
		string result = builder.ToString().TrimEnd(delimiter);
		
		return result;
	}

	public static HashSet<T> ToHashSet<T>(this List<T> thisValue) {
		return new HashSet<T>(thisValue);
	}

	public static T Pop<T>(this IList<T> self)
	{
		// Throws on an empty list. Both Pop and Push shift every other element.
		var result = self[0];
		self.RemoveAt(0);
		return result;
	}

	public static void Push<T>(this IList<T> self, T item)
	{
		self.Insert(0, item);
	}
}
