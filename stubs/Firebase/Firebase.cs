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
        public string StringValue => string.Empty;
        public long LongValue => 0L;
        public bool BooleanValue => false;
    }

    public static class FirebaseRemoteConfig
    {
        public static ConfigValue GetValue(string key) => new ConfigValue();
    }
}
