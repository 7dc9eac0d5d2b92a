// Replacement of PlayerPrefsX (the ArrayPrefs helper): bools and bool arrays kept on top of the engine
// stand-in's PlayerPrefs. A bool is an int 0/1; a bool array is a string of '0'/'1', one per element.
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name) == 1;
	}

	public static bool GetBool(string name, bool defaultValue)
	{
		if (PlayerPrefs.HasKey(name)) {
			return GetBool(name);
		}
		return defaultValue;
	}

	public static bool SetBoolArray(string key, bool[] boolArray)
	{
		StringBuilder sb = new StringBuilder(boolArray.Length);
		foreach (bool b in boolArray) {
			sb.Append(b ? '1' : '0');
		}
		PlayerPrefs.SetString(key, sb.ToString());
		return true;
	}

	static bool[] GetBoolArray(string key)
	{
		string stored = PlayerPrefs.GetString(key, "");
		bool[] result = new bool[stored.Length];
		for (int i = 0; i < stored.Length; i++) {
			result[i] = stored[i] == '1';
		}
		return result;
	}

	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key)) {
			return GetBoolArray(key);
		}
		bool[] result = new bool[defaultSize];
		for (int i = 0; i < defaultSize; i++) {
			result[i] = defaultValue;
		}
		return result;
	}
}
