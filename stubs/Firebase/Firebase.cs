// Stand-in for the Firebase SDK (App, Analytics, the static Remote Config API, Dynamic Links,
// Messaging): a service that can't be had here. Its tasks end at the next frame, and what waits on
// them then runs on a worker thread, as with the SDK. The dependency check answers what the device
// has (Available); analytics calls are logged and kept; remote config answers the defaults it was
// given, and a fetch brings the server's values (none unless a test sets them), which the device keeps
// across starts once activated; a dynamic link or push message arrives only when one is opened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    /// <summary>The SDK's tasks: each ends at the next frame of the engine run that asked for it. One
    /// asked for by work left over from before an engine reset never ends.</summary>
    internal static class FirebaseTasks
    {
        static readonly List<Action> pending = new List<Action>();
        static readonly AsyncLocal<int> askedIn = new AsyncLocal<int>();
        static Thread mainThread;
        static int run;

        static FirebaseTasks()
        {
            Engine.resetHooks.Add(Started);
            Started();
        }

        static void Started()
        {
            lock (pending) { pending.Clear(); run++; }
            mainThread = Thread.CurrentThread;
            askedIn.Value = run;
            Engine.frameHooks.Add(EndPending);
        }

        static void EndPending()
        {
            Action[] ending;
            lock (pending) { ending = pending.ToArray(); pending.Clear(); }
            foreach (Action end in ending) end();
        }

        internal static Task<T> Next<T>(Func<T> work)
        {
            if (Thread.CurrentThread == mainThread) askedIn.Value = run;
            var task = new TaskCompletionSource<T>();
            lock (pending)
                if (askedIn.Value == run)
                    pending.Add(() =>
                    {
                        try { task.SetResult(work()); }
                        catch (Exception e) { task.SetException(e); }
                    });
            return task.Task;
        }
    }

    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        static FirebaseApp instance;

        /// <summary>Stand-in only: what the device's dependency check answers.</summary>
        public static DependencyStatus DeviceStatus = DependencyStatus.Available;

        static FirebaseApp() => Engine.resetHooks.Add(() => { instance = null; DeviceStatus = DependencyStatus.Available; });

        public string Name { get; private set; }

        public static FirebaseApp DefaultInstance => instance ?? (instance = new FirebaseApp { Name = "__FIRAPP_DEFAULT" });

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => FirebaseTasks.Next(() => DeviceStatus);

        public static Task<DependencyStatus> CheckDependenciesAsync() => FirebaseTasks.Next(() => DeviceStatus);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventLogin = "login";
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public const string ParameterLevel = "level";
        public const string ParameterScore = "score";

        /// <summary>Stand-in only: every event and user property sent, oldest first.</summary>
        public static readonly List<string> Sent = new List<string>();

        static FirebaseAnalytics() => Engine.resetHooks.Add(() => { lock (Sent) Sent.Clear(); });

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Keep("event " + name + string.Concat(parameters.Select(p => " " + p.Name + "=" + p.Value)));

        public static void SetUserProperty(string name, string property) => Keep("user property " + name + "=" + property);

        static void Keep(string line)
        {
            lock (Sent) Sent.Add(line);
            Debug.Log("Firebase Analytics: " + line);
        }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }

    public enum FetchFailureReason { Invalid, Throttled, Error }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public struct ConfigValue
    {
        readonly string text;
        internal ConfigValue(object value) => text = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        public string StringValue => text ?? string.Empty;

        public bool BooleanValue => new[] { "1", "true", "t", "yes", "y", "on" }.Contains(StringValue.ToLowerInvariant());

        public long LongValue => long.TryParse(StringValue, out long value) ? value : 0;
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        static Dictionary<string, object> active;
        static Dictionary<string, object> fetched;

        /// <summary>The device keeps the activated values between starts, under the app's data folder.</summary>
        static string ActiveFile => Path.Combine(Application.persistentDataPath, "FirebaseRemoteConfig.json");

        static Dictionary<string, object> Active => active ?? (active = File.Exists(ActiveFile)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ActiveFile)).ToDictionary(p => p.Key, p => (object)p.Value)
            : new Dictionary<string, object>());

        /// <summary>Stand-in only: the values the console holds, which a fetch brings.</summary>
        public static readonly Dictionary<string, object> ServerValues = new Dictionary<string, object>();

        /// <summary>Stand-in only: the network is down, so fetches fail.</summary>
        public static bool FetchFails;

        static FirebaseRemoteConfig() => Engine.resetHooks.Add(() =>
        {
            defaults.Clear(); active = null; fetched = null; ServerValues.Clear(); FetchFails = false; Info = new ConfigInfo();
        });

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults.Clear();
            foreach (var pair in values) defaults[pair.Key] = pair.Value;
        }

        public static Task FetchAsync(TimeSpan cacheExpiration) => FirebaseTasks.Next(() =>
        {
            if (FetchFails)
            {
                Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Failure, LastFetchFailureReason = FetchFailureReason.Error, FetchTime = Info.FetchTime };
                throw new InvalidOperationException("Remote Config fetch failed: no network");
            }
            lock (ServerValues) fetched = new Dictionary<string, object>(ServerValues);
            Info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Success, FetchTime = DateTime.UtcNow };
            return true;
        });

        public static bool ActivateFetched()
        {
            if (fetched == null) return false;
            active = fetched;
            fetched = null;
            Directory.CreateDirectory(Path.GetDirectoryName(ActiveFile));
            File.WriteAllText(ActiveFile, JsonSerializer.Serialize(active.ToDictionary(p => p.Key, p => new ConfigValue(p.Value).StringValue)));
            return true;
        }

        public static ConfigValue GetValue(string key) =>
            new ConfigValue(Active.TryGetValue(key, out object value) || defaults.TryGetValue(key, out value) ? value : null);
    }
}

namespace Firebase.DynamicLinks
{
    public class DynamicLink
    {
        public Uri Url { get; internal set; }
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public DynamicLink ReceivedDynamicLink { get; internal set; }
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        static DynamicLinks() => Engine.resetHooks.Add(() => DynamicLinkReceived = null);

        /// <summary>Stand-in only: the app is opened through a link.</summary>
        public static void Open(string url) =>
            DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new DynamicLink { Url = new Uri(url) } });
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public bool NotificationOpened { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; internal set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        static FirebaseMessaging() => Engine.resetHooks.Add(() => MessageReceived = null);

        /// <summary>Stand-in only: a push message reaches the device (opened: the player tapped it).</summary>
        public static void Deliver(FirebaseMessage message) =>
            MessageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = message });
    }
}
