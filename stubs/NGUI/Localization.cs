// Stand-in for NGUI's Localization: keys looked up in the loaded dictionary of the current language. The
// build ships no localization file, so a key with no entry comes back as it is, as NGUI does.
using System.Collections.Generic;

public static class Localization
{
	public delegate void OnLocalizeNotification();

	public static OnLocalizeNotification onLocalize;
	public static Dictionary<string, string[]> dictionary = new Dictionary<string, string[]>();
	static string[] mLanguages = new string[0];
	static string mLanguage;

	public static string[] knownLanguages { get { return mLanguages; } }

	public static bool localizationHasBeenSet { get { return mLanguage != null; } }

	public static string language
	{
		get { return mLanguage ?? (mLanguages.Length > 0 ? mLanguages[0] : "English"); }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			if (onLocalize != null) onLocalize();
		}
	}

	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key)) return null;
		string[] vals;
		if (dictionary.TryGetValue(key, out vals))
		{
			int index = System.Array.IndexOf(mLanguages, language);
			if (index >= 0 && index < vals.Length && vals[index] != null) return vals[index];
		}
		return key;
	}
}
