// Stand-in for the Firebase SDK, a service that can't be had here. Remote config answers the
// defaults it was given.
using System.Collections.Generic;

namespace Firebase
{
    public class FirebaseApp
    {
    }
}

namespace Firebase.RemoteConfig
{
    public class ConfigValue
    {
        readonly object value;
        internal ConfigValue(object value) { this.value = value; }
        public string StringValue => value == null ? string.Empty : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        public bool BooleanValue => value is bool b ? b : bool.TryParse(StringValue, out bool p) && p;
        public long LongValue => long.TryParse(StringValue, out long l) ? l : 0;
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (var pair in values) defaults[pair.Key] = pair.Value;
        }

        public static ConfigValue GetValue(string key) => new ConfigValue(defaults.TryGetValue(key, out object v) ? v : null);
    }
}
