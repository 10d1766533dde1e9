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

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
