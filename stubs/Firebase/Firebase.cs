// Stand-in for the Firebase SDK (Firebase, Firebase.RemoteConfig): a service that can't be had.
// Remote config has no values from a server: every key reads empty.

namespace Firebase
{
    public class FirebaseApp { }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        internal string value;
        public string StringValue => value ?? string.Empty;
        public long LongValue => long.TryParse(value, out long v) ? v : 0L;
        public bool BooleanValue => value == "true" || value == "1";
    }

    public static class FirebaseRemoteConfig
    {
        public static ConfigValue GetValue(string key) => new ConfigValue();
    }
}
