/*
 * Stores a list of longs in Unity PlayerPrefs under a key as one comma-joined string and reads it
 * back. A missing key gives an empty list, and a saved empty list is read back as empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StorePrefArrayLong
{
    public static List<long> Get(string key)
    {
        if (!PlayerPrefs.HasKey(key))
            return new List<long>();

        var res = PlayerPrefs.GetString(key, "0").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var list = new List<long>(res.Length);
        foreach (var re in res)
        {
            list.Add(long.Parse(re));
        }
        return list;
    }

    public static void Save(string key, List<long> value)
    {
        var list = new List<string>(value.Count);
        foreach (var v in value)
        {
            list.Add(v.ToString());
        }
        PlayerPrefs.SetString(key, string.Join(",", list.ToArray()));
    }
}
