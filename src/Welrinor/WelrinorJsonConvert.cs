using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;

namespace Welrinor
{
    public static class WelrinorJsonConvert
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// The fallback when the text is empty or not valid JSON of the type.
        /// </summary>
        public static T Deserialize<T>(string json, T fallback)
        {
            if (string.IsNullOrEmpty(json))
            {
                return fallback;
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return fallback;
            }
        }

        public static T DeserializeObject<T>(string json)
        {
            return Deserialize<T>(json);
        }

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// The object saved as JSON under the key, or the default when none is saved.
        /// </summary>
        public static T DeserializeObscuredPrefs<T>(string key)
        {
            return DeserializeObscuredPrefs(key, default(T));
        }

        public static string Serialize(object value, string fallback = null)
        {
            try
            {
                return JsonConvert.SerializeObject(value);
            }
            catch (JsonException)
            {
                return fallback;
            }
        }

        /// <summary>
        /// Reads the JSON stored under the key, or gives the default when there is none.
        /// </summary>
        public static T DeserializeObscuredPrefs<T>(string key, T defaultValue)
        {
            return ObscuredPrefs.HasKey(key) ? Deserialize(ObscuredPrefs.GetString(key), defaultValue) : defaultValue;
        }
    }
}
