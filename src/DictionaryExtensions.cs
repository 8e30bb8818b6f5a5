/*
 * Formats string-keyed dictionaries as one key=value line per entry, each ending in a newline, in
 * the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class DictionaryExtensions {

	public static string ToKeyValueString (this Dictionary<string, string> val) {
		StringBuilder result = new StringBuilder();

		val.ForEach(aPair => result.Append(aPair.Key + "=" + aPair.Value + "\n"));

		return result.ToString();
	}
	
	public static string ToKeyValueString (this Dictionary<string, object> val) {
		StringBuilder result = new StringBuilder();
		
		// Values go through string concatenation, so a null value leaves the right side of =
		// empty.
		val.ForEach(aPair => result.Append(aPair.Key + "=" + aPair.Value + "\n"));
		
		return result.ToString();
	}
}
