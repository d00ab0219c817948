/*
 * Saves arrays and Vector3s in PlayerPrefs as single strings joined by a separator, and parses
 * them back. Numbers use "|", and floats are written and read in the invariant culture, so the
 * text does not depend on the device locale. String arrays default to a newline separator. A
 * Vector3 is stored as a three-float array, and GetVector3String builds the same text so
 * PlayerPrefsSecure can sign it. Setters return false if the PlayerPrefs write throws, and the
 * getters that take defaults fall back only when the key is absent.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Text;

[System.Serializable]
public class PlayerPrefsX : MonoBehaviour {

    public static bool SetVector3(string key, Vector3 vector) {
        
        float[] floatArray = { vector.x, vector.y, vector.z };
        return PlayerPrefsX.SetFloatArray(key, floatArray);
        
    }
    
    public static Vector3 GetVector3(string key) {
        
        float[] floatArray = PlayerPrefsX.GetFloatArray(key);
        // A missing key reads as an empty array, so the vector comes back as zero. Entries beyond
        // the third are ignored.
        if(floatArray.Length >= 3) {
            return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
        }else {
            return Vector3.zero;
        }
    }    
    
    /// <summary>
    /// Example: (1.5, -2, 0) gives "1.5|-2|0", the same text SetVector3 stores.
    /// </summary>
    public static string GetVector3String(Vector3 vector) {
        
        float[] floatArray = { vector.x, vector.y, vector.z };
        StringBuilder builder = new StringBuilder();
        int i;
        // The loop stops one short so the last value is appended without a trailing separator. A
        // Vector3 always has three values, so no empty check is needed.
        for (i = 0; i < floatArray.Length - 1; i++) {
            builder.Append(floatArray[i].ToString(CultureInfo.InvariantCulture)).Append("|");
        }
        builder.Append(floatArray[i].ToString(CultureInfo.InvariantCulture));
        return builder.ToString();

    }
    
	public static bool SetIntArray(string key, int[] intArray) {
		StringBuilder builder = new StringBuilder();
		int i;
		// After the loop, i is Length-1, the last index; for example, {3,4,5} becomes "3|4|5". An
		// empty array is stored as an empty string.
		for (i = 0; i < intArray.Length - 1; i++) {
			builder.Append(intArray[i]).Append("|");
		}
		if (intArray.Length > 0) builder.Append(intArray[i]);

		try {
			PlayerPrefs.SetString(key, builder.ToString());
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static int[] GetIntArray(string key) {
		// An empty array is stored as an empty string.
		string stored = PlayerPrefs.GetString(key);
		if (stored != string.Empty) {
			string[] tempArray = stored.Split(char.Parse("|"));
			int[] intArray = new int[tempArray.Length];
			for (int i = 0; i < tempArray.Length; i++) {
				// int.Parse throws on any entry that is not an integer, such as text saved by a
				// float or string setter.
				intArray[i] = int.Parse(tempArray[i]);
			}
			return intArray;
		}
		return new int[] {};
	}
	
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize) {
		int[] tempArray;
		// Defaults apply only when the key is absent. A key holding an empty string returns an
		// empty array, not defaultSize copies.
		if(PlayerPrefs.HasKey(key)) {
			tempArray = GetIntArray(key);
		}else {
			tempArray = new int[defaultSize];
			for(int i=0;i<defaultSize;i++){
				tempArray[i] = defaultValue;
			}
		}
		return tempArray;
	}

	public static bool SetFloatArray(string key, float[] floatArray) {
		StringBuilder builder = new StringBuilder();
		int i;
		for (i = 0; i < floatArray.Length - 1; i++) {
			builder.Append(floatArray[i].ToString(CultureInfo.InvariantCulture)).Append("|");
		}
		if (floatArray.Length > 0) builder.Append(floatArray[i].ToString(CultureInfo.InvariantCulture));
		
		try {
			PlayerPrefs.SetString(key, builder.ToString());
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static float[] GetFloatArray(string key) {
		string stored = PlayerPrefs.GetString(key);
		if (stored != string.Empty) {
			string[] tempArray = stored.Split(char.Parse("|"));
			float[] floatArray = new float[tempArray.Length];
			for (int i = 0; i < tempArray.Length; i++) {
				// Kept in the invariant culture, whatever the device's locale.
				floatArray[i] = float.Parse(tempArray[i], CultureInfo.InvariantCulture);
			}
			return floatArray;
		}
		return new float[] {};
	}		
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize) {
		float[] tempArray;
		// Same rule as the int version: a present but empty key gives an empty array.
		if(PlayerPrefs.HasKey(key)) {
			tempArray = GetFloatArray(key);
		}else {
			tempArray = new float[defaultSize];
			for(int i=0;i<defaultSize;i++){
				tempArray[i] = defaultValue;
			}
		}
		return tempArray;
	}

	public static bool SetStringArray(string key, string[] stringArray, char separator) {
		// Any element that contains the separator splits into extra elements when read back.
		string joined = string.Join(separator.ToString(), stringArray);
		try {
			PlayerPrefs.SetString(key, joined);
		} catch (Exception) {
			return false;
		}
		return true;
	}

	public static bool SetStringArray(string key, string[] stringArray) {
		return SetStringArray(key, stringArray, char.Parse("\n"));
	}

	public static string[] GetStringArray(string key, char separator) {
		if (PlayerPrefs.HasKey(key)) {
			// Splitting an empty stored string yields one empty element, so an empty array saved
			// here reads back with length 1.
			return PlayerPrefs.GetString(key).Split(separator);
		}
		return new string[] {};
	}

	public static string[] GetStringArray(string key) {
		if (PlayerPrefs.HasKey(key)) {
			return PlayerPrefs.GetString(key).Split(char.Parse("\n"));
		}
		return new string[] {};
	}
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize) {
		string[] tempArray;
		if(PlayerPrefs.HasKey(key)) {
			tempArray = PlayerPrefs.GetString(key).Split(separator);
		}else {
			tempArray = new string[defaultSize];
			for(int i=0;i<defaultSize;i++){
				tempArray[i] = defaultValue;
			}
		}
		return tempArray;
	}

	public static string[] GetStringArray(string key, string defaultValue, int defaultSize) {
		return GetStringArray(key, char.Parse("\n"), defaultValue, defaultSize);
	}
}
