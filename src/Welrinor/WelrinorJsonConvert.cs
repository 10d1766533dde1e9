using Newtonsoft.Json;

namespace Welrinor
{
    public static class WelrinorJsonConvert
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeserializeObject<T>(string json)
        {
            return Deserialize<T>(json);
        }

        /// <summary>
        /// Dates are written in the format given, or in ISO form when it is empty.
        /// </summary>
        public static string Serialize(object value, string dateFormat)
        {
            var settings = new JsonSerializerSettings();
            if (!string.IsNullOrEmpty(dateFormat))
            {
                settings.DateFormatString = dateFormat;
            }
            return JsonConvert.SerializeObject(value, settings);
        }

        /// <summary>
        /// The object saved as JSON under the key, or the default when none is saved.
        /// </summary>
        public static T DeserializeObscuredPrefs<T>(string key)
        {
            string json = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(key, null);
            return string.IsNullOrEmpty(json) ? default(T) : Deserialize<T>(json);
        }

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
