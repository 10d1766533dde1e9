// Stand-in for the Firebase SDK, a service that can't be had here: the app object, and remote config
// answering the defaults it was given.
namespace Firebase
{
    public class FirebaseApp
    {
    }
}

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        internal object value;

        public string StringValue => value == null ? string.Empty : value.ToString();
        public bool BooleanValue => value is bool b ? b : StringValue == "true";
        public long LongValue => value == null ? 0 : System.Convert.ToInt64(value);
    }

    public static class FirebaseRemoteConfig
    {
        /// <summary>No defaults are given here, so every key answers an empty value.</summary>
        public static ConfigValue GetValue(string key) => new ConfigValue();
    }
}
