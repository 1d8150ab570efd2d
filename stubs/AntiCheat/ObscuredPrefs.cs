// Stand-in for CodeStage Anti-Cheat Toolkit: ObscuredPrefs, kept here as plain PlayerPrefs (neither
// encrypted nor locked to the device).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    using UnityEngine;

    public static class ObscuredPrefs
    {
        public enum DeviceLockLevel
        {
            None,
            Soft
        }

        public static DeviceLockLevel lockToDevice = DeviceLockLevel.None;

        /// <summary>
        /// The key is ignored here; in the toolkit it becomes the key that values saved afterwards
        /// are encrypted with.
        /// </summary>
        public static void SetNewCryptoKey(string newKey)
        {
        }

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
    }
}
