using Newtonsoft.Json;

namespace Welrinor
{
    public static class WelrinorJsonConvert
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
