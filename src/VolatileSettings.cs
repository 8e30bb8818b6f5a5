/*
 * In-memory key-value store with a PlayerPrefs-like API, held in a static dictionary for the life
 * of the process and lost on restart. Typed getters return the default when the key is missing or
 * holds another type.
 */
using UnityEngine;
using System.Collections.Generic;

public class VolatileSettings {
	private static Dictionary<string, object> settingDict = new Dictionary<string, object>();
	
	public static bool HasKey(string key) {
		return settingDict.ContainsKey(key);
	}
	
	public static void DeleteKey(string key) {
		settingDict.Remove(key);
	}
	
	public static void DeleteAll() {
		settingDict.Clear();
	}
	
	public static int GetInt(string key, int defalutVal = 0) {
		var val = defalutVal;
		if (HasKey(key) && settingDict[key] is int) {
			val = (int)settingDict[key];
		}
		return val;
	}
	
	public static void SetInt(string key, int val) {
		settingDict[key] = val;
	}
	
	/// <summary>
	/// Requires an exact boxed type: after SetInt("k", 1), GetFloat("k") returns the default 0.
	/// </summary>
	public static float GetFloat(string key, float defalutVal = 0) {
		var val = defalutVal;
		if (HasKey(key) && settingDict[key] is float) {
			val = (float)settingDict[key];
		}
		return val;
	}
	
	public static void SetFloat(string key, float val) {
		settingDict[key] = val;
	}

	public static string GetString(string key, string defalutVal = "") {
		var val = defalutVal;
		if (HasKey(key) && settingDict[key] is string) {
			val = (string)settingDict[key];
		}
		return val;
	}
	
	public static void SetString(string key, string val) {
		settingDict[key] = val;
	}
}
