/*
 * Stores ints, floats, strings, longs and bools under string keys through ObscuredPrefs, with an
 * in-memory cache in front. Reads check the cache first, and each write goes to the cache and,
 * unless dynamicMode is set, also to ObscuredPrefs. With dynamicMode on, values live only in
 * memory, and keys not in the cache return the default.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;

public class Keys : MonoBehaviour {
	private enum Filter{
		Starts,
		Contains,
		Ends
	}
	
	private enum Action{
		Set,
		Get,
        Delete,
        Event
    }

    /// <summary>
    /// The keys of the tavern's lists in the heroes-for-party reply: the friends' heroes and the top
    /// players' heroes.
    /// </summary>
    public const byte ParamPartyFriends = 142;
    public const byte ParamPartyTop = 141;

    /// <summary>
    /// While true, ObscuredPrefs is neither read nor written, including by DeleteKey and DeleteAll.
    /// </summary>
    public static bool dynamicMode = false;

    /// <summary>
    /// Holds boxed values by key. A key must be read with the type it was written with, because the
    /// getters unbox directly and a different type fails the cast.
    /// </summary>
    static Dictionary<string, object> cache = new Dictionary<string, object>();

    public static void SetInt(string key, int value)
    {
        Log("Set " + value);

        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetInt(key, value);
        }
    }

    public static int GetInt(string key, int def = 0)
    {
		object value;

        if (cache.TryGetValue(key, out value))
            return (int)value;

        if (!dynamicMode)
        {
            int val = ObscuredPrefs.GetInt(key, def);
            return val;
        }

        return def;
    }

    public static void SetFloat(string key, float value)
    {
	    Log("Set " + value);
        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetFloat(key, value);
        }
    }

    public static float GetFloat(string key, float def = 0)
    {
        object value;

        if (cache.TryGetValue(key, out value))
            return (float)value;

        if (!dynamicMode)
            return ObscuredPrefs.GetFloat(key, def);

        return def;
    }

    public static void SetString(string key, string value)
    {
	    Log("Set " + value);
        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetString(key, value);
        }
    }

    public static string GetString(string key, string def = null)
    {
        object value;

        if (cache.TryGetValue(key, out value))
            return (string) value;

        if (!dynamicMode && ObscuredPrefs.HasKey(key))
            return ObscuredPrefs.GetString(key);

        return def;
    }

    public static void SetLong(string key, long value)
    {
	    Log("Set " + value);
        cache[key] = value;
		
        if (!dynamicMode)
        {
            // Longs are stored in prefs as strings, and GetLong parses them back.
            ObscuredPrefs.SetString(key, value.ToString());
        }
    }

    public static long GetLong(string key, long def = 0)
    {
        object value;

        if (cache.TryGetValue(key, out value))
            return (long) value;

        if (!dynamicMode && ObscuredPrefs.HasKey(key))
        {
            long result;

            // A stored string that does not parse as a long falls back to def.
            if (long.TryParse(ObscuredPrefs.GetString(key), out result))
                return result;
        }

        return def;
    }

    public static void SetBool(string key, bool value)
    {
	    Log("Set " + value);
        cache[key] = value;

        if (!dynamicMode)
        {
            // Bools are stored as 1 or 0; GetBool treats only 1 as true.
            ObscuredPrefs.SetInt(key, value ? 1 : 0);
        }
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        object value;

        if (cache.TryGetValue(key, out value))
            return (bool) value;

        if (!dynamicMode)
        {
            if (ObscuredPrefs.HasKey(key))
                return ObscuredPrefs.GetInt(key) == 1;

            return defaultValue;
        }

        return defaultValue;
    }

    public static bool HasKey(string key)
    {
        bool result = cache.ContainsKey(key);

        // Prefs are checked only when the cache misses.
        if (!dynamicMode && !result)
        {
            result = ObscuredPrefs.HasKey(key);
        }

        return result;
    }
	
    public static void DeleteKey(string key)
    {
        cache.Remove(key);

        if (!dynamicMode)
        {
            ObscuredPrefs.DeleteKey(key);
        }
    }

    static void Log(string logString)
    {
    }

    public static void DeleteAll()
    {
        // Clears the cache and, unless dynamicMode is on, every ObscuredPrefs key.
        cache.Clear();

        if (!dynamicMode)
        {
            ObscuredPrefs.DeleteAll();
        }
    }
}
