/*
 * Stores ints, strings and Vector3s in PlayerPrefs, each with a signature saved under its name
 * plus a suffix, and checks that signature again on every read to catch values changed outside
 * these methods. A read that fails the check still returns the stored value. The first failing
 * value for each name is also kept in a static dictionary, which callers query and clear through
 * the Had, Get and RemoveUnverified methods. Vector3 entries share the string dictionary, so a
 * string and a Vector3 under one name share one record. When GameDebug.UseNormalPlayerPrefs is
 * true, only the plain value is written and nothing is signed or checked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

[System.Serializable]
public class PlayerPrefsSecure : MonoBehaviour {
		/// <summary>
		/// Names whose int read failed the check, each with the value read at that time. The
		/// dictionary is static, so records last for the whole run until RemoveUnverifiedInt clears
		/// them.
		/// </summary>
		private static Dictionary<string, int>    unverifiedInts      = new Dictionary<string, int>();
		private static Dictionary<string, string> unverifiedStrings   = new Dictionary<string, string>();
        private static SHA1Managed sha1 = new SHA1Managed();
     
     /// <summary>
     /// generateSignature picks one entry from this list by the name's hash, so a given name always
     /// mixes in the same salt. Changing or reordering the entries makes every saved signature
     /// fail.
     /// </summary>
     private static string[] salts = new string[]
    {
        "SALT_PLACEHOLDER_01",
        "SALT_PLACEHOLDER_02",
        "SALT_PLACEHOLDER_03",
        "SALT_PLACEHOLDER_04",
        "SALT_PLACEHOLDER_05",
        "SALT_PLACEHOLDER_06",
        "SALT_PLACEHOLDER_07",
        "SALT_PLACEHOLDER_08",
        "SALT_PLACEHOLDER_09",
        "SALT_PLACEHOLDER_10",
        "SALT_PLACEHOLDER_11",
        "SALT_PLACEHOLDER_12",
        "SALT_PLACEHOLDER_13"
    };
    
    /// <summary>
    /// Suffix that forms the key a signature is kept under; for example, the name "coins" uses
    /// "coins_key".
    /// </summary>
    private static string keyExt = "_key";

		public static void SetInt(string name, int val) {
			
			PlayerPrefs.SetInt(name, val);
			
			// The value is written before this check, so it is saved in either mode.
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Set Signature
				if(val != 0) {
					PlayerPrefs.SetString(name+keyExt, generateSignature(name, val.ToString()));
				}else {//Or, remove it if it's zero
					PlayerPrefs.DeleteKey( name+keyExt );
				}
			}
			
		}

		public static int GetInt(string name) {
			
			int retVal = PlayerPrefs.GetInt(name);
			
			
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Verify, and store it if it's bad
				if( retVal != 0 ) {
					// Missing keys read as 0 and skip this step. A nonzero value with no stored
					// signature compares an empty string with the hash, so it is flagged.
					string key = PlayerPrefs.GetString(name+keyExt);
					
					if(key != generateSignature(name,retVal.ToString())) {
						// Only the first mismatch is recorded; later failing reads of the same
						// name leave the older value in place.
						if(!unverifiedInts.ContainsKey(name)) {
							unverifiedInts.Add(name, retVal);
						}
					}
					
				}
			}
			
			return retVal;
		}

		public static void SetString(string name, string val) {
			
			PlayerPrefs.SetString(name, val);
			
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Set Signature
				if(!object.Equals(val, 0)) {
					PlayerPrefs.SetString(name+keyExt, generateSignature(name, val));
				}else {
					PlayerPrefs.DeleteKey( name+keyExt );
				}
			}
			
		}

		public static string GetString(string name) {
			
			string retVal = PlayerPrefs.GetString(name);
			
			
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Verify, and store it if it's bad
				if( retVal != string.Empty ) {
					// An empty string is returned unchecked, the string counterpart of the zero
					// rule for ints.
					string key = PlayerPrefs.GetString(name+keyExt);
					
					if(key != generateSignature(name,retVal)) {
						if(!unverifiedStrings.ContainsKey(name)) {
							unverifiedStrings.Add(name, retVal);
						}
					}
					
				}
			}
			
			return retVal;
		}
		
		
		
		
		
		
		
		
		
		public static void SetVector3(string name, Vector3 val) {
			
			PlayerPrefsX.SetVector3(name, val);
			
			// The vector is stored through PlayerPrefsX as "x|y|z" text, and the signature covers
			// the same text built by GetVector3String.
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Set Signature
				if(val != Vector3.zero) {
					PlayerPrefs.SetString(name+keyExt, generateSignature(name, PlayerPrefsX.GetVector3String(val) ));
				}else {//Or, remove it if it's zero
					PlayerPrefs.DeleteKey( name+keyExt );
				}
			}
			
		}

		public static Vector3 GetVector3(string name) {
			
			Vector3 retVal = PlayerPrefsX.GetVector3(name);
			
			
			if(!GameDebug.UseNormalPlayerPrefs) {
				//Verify, and store it if it's bad
				if( retVal != Vector3.zero ) {
					string key = PlayerPrefs.GetString(name+keyExt);
					
					// The text is rebuilt from the parsed floats rather than read raw, so the
					// check passes only if the floats format back to exactly the text that was
					// signed.
					string str = PlayerPrefsX.GetVector3String(retVal);
					
					if(key != generateSignature(name, str)) {
						if(!unverifiedStrings.ContainsKey(name)) {
							// Vector3 failures go into the string dictionary as their text form;
							// read them with GetUnverifiedString.
							unverifiedStrings.Add(name, str);
						}
					}
					
				}
			}
			
			return retVal;
		}		
		
		
		
		
		
		

		public static bool HadUnverifiedInt(string name) {
			return unverifiedInts.ContainsKey(name);
		}
		
		public static bool HadUnverifiedString(string name) {
			return unverifiedStrings.ContainsKey(name);
		}
		/// <summary>
		/// Vector3 records live in the string dictionary, so this also reports a failed string read
		/// under the same name.
		/// </summary>
		public static bool HadUnverifiedVector3(string name) {
			return HadUnverifiedString(name);
		}

		/// <summary>
		/// Returns 0 when nothing is recorded. Zero reads are never checked, so a recorded value is
		/// never 0.
		/// </summary>
		public static int GetUnverifiedInt(string name) {
			return HadUnverifiedInt(name) ? unverifiedInts[name] : 0;
		}

		/// <summary>
		/// Returns an empty string when nothing is recorded.
		/// </summary>
		public static string GetUnverifiedString(string name) {
			return HadUnverifiedString(name) ? unverifiedStrings[name] : string.Empty;
		}
		
		public static void RemoveUnverifiedInt(string name) {
			if(HadUnverifiedInt(name)){
				unverifiedInts.Remove(name);
			}
		}
		
		public static void RemoveUnverifiedString(string name) {
			if(HadUnverifiedString(name)){
				unverifiedStrings.Remove(name);
			}
		}
		public static void RemoveUnverifiedVector3(string name) {
			RemoveUnverifiedString(name);
		}
		
		
		/// <summary>
		/// Writes 256 random keys to the real PlayerPrefs and runs SetInt and GetInt through
		/// several cases: unset reads, normal writes, rewrites, a raw value overwrite and a bad
		/// signature. It logs an error for each wrong result and then deletes every key it created.
		/// </summary>
		public static void RunTest() {
			
			int numTests = 256;
			
			string[] keys = new string[numTests];
			int[] values = new int[numTests];
			
			string[] chars = new string[]{"a", "B", "c","D", "1", "F", "G", "H", "I","j", "K", "L", "m", "N", "0", "p", "q", "R" };
			int numChars = chars.Length;
			
			//Create tests' data
			for(int i=0;i<numTests;i++){
				// Key length is 2 plus a truncated 0..16, so keys have 2 to 18 characters.
				int numTestChars = 2+(int)(UnityEngine.Random.value*16);
				string testKey = string.Empty;
				for(int j=0;j<numTestChars;j++) {
					// Scaling by 1024 before the modulo gives a character index from 0 to 17.
					testKey += chars[((int)(UnityEngine.Random.value*1024))%numChars];
				}
				// A key drawn twice would let the later value overwrite the earlier one: draw again.
				if(System.Array.IndexOf(keys, testKey, 0, i) >= 0) { i--; continue; }
				keys[i] = testKey;
				values[i] = (int)(UnityEngine.Random.value*1234567);
				
			}
			

			//Verify that all unset strings are intact
			for(int i=0;i<numTests;i++){
				int val = GetInt(keys[i]);
				if(val != 0){
					Debug.LogError("Non-zero value returned from "+keys[i]);
				}
				if(HadUnverifiedInt(keys[i])) { Debug.LogError("Had unverified int from "+keys[i] );  }
			}
			
			//Test normal use
			for(int i=0;i<numTests;i++){
				
				SetInt(keys[i], values[i]);
				
				int val2 = GetInt(keys[i]);
				
				if(val2 != values[i]){
					Debug.LogError("Bad value returned from "+keys[i]+", with value: "+values[i]);
				}
				if(HadUnverifiedInt(keys[i])) { Debug.LogError("Had unverified int from "+keys[i] +", with value: "+values[i] );  }
			}
			
			//Verify that set strings are intact
			for(int i=0;i<numTests;i++){
				int val = GetInt(keys[i]);
				
				if(val != values[i]){
					Debug.LogError("Bad value returned from "+keys[i]+", with value: "+values[i]);
				}
				if(HadUnverifiedInt(keys[i])) { Debug.LogError("Had unverified int from "+keys[i] +", with value: "+values[i] );  }
			}
			
			//Test incorrect data
			for(int i=0;i<numTests-1;i++){
				
				// SetInt signs the new value again, so no mismatch is expected here.
				SetInt(keys[i], values[i+1]);
				
				int val2 = GetInt(keys[i]);
				
				if(val2 != values[i+1]){
					Debug.LogError("Bad value returned from "+keys[i]+", with value: "+values[i+1]);
				}
				if(HadUnverifiedInt(keys[i])) { Debug.LogError("Had unverified int from "+keys[i] +", with value: "+values[i+1] );  }
			}				
			
			//Test incorrect write
			for(int i=0;i<numTests-1;i++){
				
				SetInt(keys[i], values[i]);
				// The raw write skips signing and leaves the old signature next to a new value.
				// GetInt must return the new value and record it as unverified.
				PlayerPrefs.SetInt(keys[i], values[i+1]);
				
				int val2 = GetInt(keys[i]);
				
				if(val2 != values[i+1]){
					Debug.LogError("Bad value returned from "+keys[i]+", with value: "+values[i+1]);
				}
				if(!HadUnverifiedInt(keys[i])) { Debug.LogError("No unverified int from "+keys[i] +", with value: "+values[i+1] ); }
				else if(GetUnverifiedInt(keys[i]) != values[i+1]) { 
					Debug.LogError("Unverified int from "+keys[i] +", with bad value: "+GetUnverifiedInt(keys[i]) );
				}else {
					RemoveUnverifiedInt(keys[i]);
					if(HadUnverifiedInt(keys[i])){ Debug.LogError("Error removing unverified int"); }
				}
			}				
			
			
			//Test corrupted signature written
			for(int i=0;i<numTests;i++){
				
				SetInt(keys[i], values[i]);
				// The tildes are not hex digits, so this can never equal a signature. The value
				// stays readable but must be flagged.
				PlayerPrefs.SetString(keys[i]+keyExt, "~~~~~~~~~~~~~~~~");
				
				int val2 = GetInt(keys[i]);
				
				if(val2 != values[i]){
					Debug.LogError("Bad value returned from "+keys[i]+", with value: "+values[i]);
				}
				if(!HadUnverifiedInt(keys[i])) { Debug.LogError("No unverified int from "+keys[i] +", with value: "+values[i] ); }
				
			}			
			
			
			//Clear created data
			for(int i=0;i<numTests;i++){
				
				// Removes both the value and its signature key. Unverified records from the last
				// test stay in memory.
				PlayerPrefs.DeleteKey(keys[i]);
				PlayerPrefs.DeleteKey(keys[i]+keyExt);
				
			}
				
			
			Debug.Log("Finished Testing PlayerPrefsSecure!");
			
		}
		

	/// <summary>
	/// The signature is the SHA-1 of the value text, the salt and
	/// SystemInfo.deviceUniqueIdentifier, written as 40 lowercase hex characters (20 bytes, two
	/// characters each). Because the device id is mixed in, a value saved on one device fails the
	/// check on another. For example, a name whose hash is 27 uses salts[27 % 13], which is
	/// salts[1].
	/// </summary>
	public static string generateSignature(string name, string str) {
        StringBuilder sb = new StringBuilder();
        
        string toHash = str + salts[ Math.Abs(name.GetHashCode()) % salts.Length] + SystemInfo.deviceUniqueIdentifier;

        byte[] hash = sha1.ComputeHash(strToBytes(toHash));

        foreach (byte b in hash)
            sb.Append(b.ToString("x2"));

        return sb.ToString();
    }
    
    /// <summary>
    /// Keeps one byte per character, the first of the bytes BitConverter returns for that char, so
    /// the array is as long as the string.
    /// </summary>
    public static byte[] strToBytes(string str) {
        byte[] ret = new byte[str.Length];
        for(int i=0;i<str.Length;i++){
            ret[i] = BitConverter.GetBytes(str[i])[0];
        }
        return ret;
    }
}
