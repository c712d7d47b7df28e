/*
 * Wraps Unity PlayerPrefs and saves after every write; integers are stored as strings under a
 * hash-prefixed key, in the form hash, '$', value.
 */
using UnityEngine;

public static class KTPlayerPrefs {

	public static void SetInt(string key, int val) { 
		PlayerPrefs.SetString(GetKey(key), GetValue(val)); 
		PlayerPrefs.Save();
	}

	public static int GetInt(string key) { 
		return GetActualValue(key);
	}

	public static void SetString(string key, string val) { 
		PlayerPrefs.SetString(key, val);
		PlayerPrefs.Save();
	}

	public static string GetString(string key) { 
		return PlayerPrefs.GetString(key);
	}

	public static void Reset() { 
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	private static int GetActualValue(string key){
		string storedValue = PlayerPrefs.GetString(GetKey(key));
		// A missing key reads back as an empty string, which splits into one part, so GetInt gives
		// 0. SetInt("x", 42) stores "42$42", and the part after '$' reads back as 42.
		if (storedValue != null) {
			string[] strings = storedValue.Split ('$');
			if (strings.Length > 1) {
				string actualValueStr = strings [1];
				int actualValue = 0;
				int.TryParse (actualValueStr, out actualValue);
				return actualValue;
			} else {
				return 0;
			}
		} else {
			return 0;
		}
	}

	private static string GetKey(string key){
		return key.GetHashCode() + key;
	}

	private static string GetValue(int val){
		return string.Empty + val.GetHashCode() + '$' + val;
	}
		
}
