// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: the values are kept plain and handed
// on to PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
        public static long GetLong(string key, long defaultValue = 0) =>
            long.TryParse(PlayerPrefs.GetString(key, null), out long v) ? v : defaultValue;
        /// <summary>
        /// The toolkit stores values encrypted, whereas this stub writes the long to PlayerPrefs as
        /// plain decimal text, which GetLong parses back.
        /// </summary>
        public static void SetLong(string key, long value) => PlayerPrefs.SetString(key, value.ToString());
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
    }
}
