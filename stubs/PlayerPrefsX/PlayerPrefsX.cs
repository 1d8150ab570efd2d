// Stand-in for PlayerPrefsX (the community script that stores arrays and vectors in PlayerPrefs): a
// Vector3 is kept as its three numbers, a BitArray as a string of '0' and '1'.
using System.Collections;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetVector3(string key, Vector3 vector)
    {
        PlayerPrefs.SetString(key, string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", vector.x, vector.y, vector.z));
    }

    public static Vector3 GetVector3(string key, Vector3 defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        string[] parts = PlayerPrefs.GetString(key).Split(' ');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture),
            float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    public static void SetBitArray(string key, BitArray bits)
    {
        char[] text = new char[bits.Length];
        for (int i = 0; i < bits.Length; i++)
        {
            text[i] = bits[i] ? '1' : '0';
        }
        PlayerPrefs.SetString(key, new string(text));
    }

    /// <summary>An empty array when nothing is stored under the key.</summary>
    public static BitArray GetBitArray(string key)
    {
        string text = PlayerPrefs.GetString(key);
        BitArray bits = new BitArray(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            bits[i] = text[i] == '1';
        }
        return bits;
    }
}
