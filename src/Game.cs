/*
 * Holds the player's saved data as three string-keyed dictionaries (int, bool, string), reached
 * through the lazily loaded static Get and written out by flush via PersistanceControl. Getters
 * return a default for a missing key and also store it, so a read can add entries. PushToCloud
 * mirrors single values to NativeCloudStorage as strings, and resetValues removes keys there and
 * clears the local dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class Game
{
	// Keys for Game ================
	public static string
	PROGRESS_OVERALL = "pro_ove",
	LAST_PLAYED_LEVEL = "las_pla_lev",
	STARS_FOR_LEVEL = "st_fo_le",
	LEVEL_FINISHED = "lvl_fin_", // add three characters
	SOUND = "set_sou",
	MUSIC = "set_mus",
	SHOW_RATE_SCENE = "sh_ra_sc",
	SECRET_SHARE_FOUND = "se_sh_fo",
	FINAL_SCENE_REACHED = "fi_sc_re",
	VOLUME_LEVEL = "vo_lv",
	ASK_FOR_RATE_FIRST = "as_fo_ra_fi",
	ASK_FOR_RATE_SECOND = "as_fo_ra_se",
	ASK_FOR_RATE_THIRD = "as_fo_ra_th";
		
	/// <summary>
	/// Loaded on the first Get; flush saves this shared instance, whichever instance flush is
	/// called on.
	/// </summary>
	private static Game current;

	private Dictionary<string, int> UserDataInt = new Dictionary<string, int>();
	private Dictionary<string, bool> UserDataBool = new Dictionary<string, bool>();
	private Dictionary<string, string> UserDataString = new Dictionary<string, string>();

	public float startPlaytimeCurrentLevel;

	// ========================================================================
	public void SetIntegerForKey(string key, int val)
	{
		UserDataInt[key] = val;
	}
	
	public int GetIntegerForKey(string key)
	{
		return GetIntegerForKey(key, 0);
	}

	/// <summary>
	/// A null dictionary is replaced by an empty one before lookup; a missing key is stored with
	/// defaultValue, e.g. reading an unset key with default 1 returns 1 and keeps it.
	/// </summary>
	public int GetIntegerForKey(string key, int defaultValue)
	{
		if(UserDataInt == null)
			UserDataInt = new Dictionary<string, int> ();

		if (UserDataInt.ContainsKey (key))
		{
			return UserDataInt[key];
		}
		else
		{
			SetIntegerForKey(key, defaultValue);
			return defaultValue;
		}
	}

	public void SetBoolForKey(string key, bool val)
	{
		UserDataBool[key] = val;
	}
	
	public bool GetBoolForKey(string key)
	{
		return GetBoolForKey(key, false);
	}

	public bool GetBoolForKey(string key, bool defaultValue)
	{
		if(UserDataBool == null)
			UserDataBool = new Dictionary<string, bool> ();

		if (UserDataBool.ContainsKey (key))
		{
			return UserDataBool[key];
		}
		else
		{
			SetBoolForKey(key, defaultValue);
			return defaultValue;
		}
	}

	public void SetStringForKey(string key, string val)
	{
		UserDataString[key] = val;
	}

	public string GetStringForKey(string key)
	{
		return GetStringForKey(key, string.Empty);
	}

	public string GetStringForKey(string key, string defaultValue)
	{
		if(UserDataString == null)
			UserDataString = new Dictionary<string, string> ();

		if (UserDataString.ContainsKey (key))
		{
			return UserDataString[key];
		}
		else
		{
			SetStringForKey(key, defaultValue);
			return defaultValue;
		}
	}


	public static Game Get()
	{
		if(current == null)
		{
			current = PersistanceControl.Load ();
		}
		return current;
	}

	public void resetValues()
	{
		// reset levels
		int levelCount = LevelConditionManager.Get ().GetLevelOverall ();
		for(int i = 1; i < levelCount + 1; i++)
		{
			// Level keys run from 1 to the overall level count: finished keys use three digits,
			// e.g. level 7 gives LEVEL_FINISHED + "007", while star keys use the bare number,
			// STARS_FOR_LEVEL + "7".
			string keyLevel = LEVEL_FINISHED + i.ToString("000");
			NativeCloudStorage.RemoveKeyFromStorage(keyLevel);
			
			string keyStar = STARS_FOR_LEVEL + string.Empty + i;
			NativeCloudStorage.RemoveKeyFromStorage(keyStar);
		}

		// Every key held locally is also removed from cloud storage before the dictionaries are
		// cleared below.
		foreach(string key in UserDataInt.Keys)
		{
			NativeCloudStorage.RemoveKeyFromStorage(key);
		}
		foreach(string key in UserDataBool.Keys)
		{
			NativeCloudStorage.RemoveKeyFromStorage(key);
		}
		foreach(string key in UserDataString.Keys)
		{
			NativeCloudStorage.RemoveKeyFromStorage(key);
		}

		NativeCloudStorage.RemoveKeyFromStorage(SHOW_RATE_SCENE);
		NativeCloudStorage.RemoveKeyFromStorage(SECRET_SHARE_FOUND);
		NativeCloudStorage.RemoveKeyFromStorage(FINAL_SCENE_REACHED);

		// Only the in-memory data is cleared here; nothing is saved until flush is called.
		UserDataInt.Clear ();
		UserDataBool.Clear ();
		UserDataString.Clear ();
	}

	public void resetHardcoreValues()
	{
	}

	public void flush()
	{
		PersistanceControl.Save(current);
	}


	// cloud
	public void PushToCloud(string key, bool val)
	{
		// bool.ToString gives "True" or "False" and ints give their decimal text; only the string
		// overload logs.
		NativeCloudStorage.SaveKeyValuePairToCloud (key, val.ToString());
	}

	public void PushToCloud(string key, int val)
	{
		NativeCloudStorage.SaveKeyValuePairToCloud (key, val.ToString());
	}

	public void PushToCloud(string key, string val)
	{
		Debug.Log("Pushing Key [" + key + "] to Cloud with: [" + val + "]");
		NativeCloudStorage.SaveKeyValuePairToCloud (key, val);
	}
}
