// Stand-in for the UniRate plug-in: the app's version and the store lookup of its record. The
// lookup goes to the address of the setting LookupUrl (this machine; a file works too), never to
// the store itself.
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class UniRate : SA.Common.Pattern.Singleton<UniRate>
{
    /// <summary>Stand-in only: where the store lookup is read, {0} being the bundle id.</summary>
    public static string LookupUrl = "http://localhost:8080/lookup?bundleId={0}";

    static UniRate() => Engine.resetHooks.Add(() => LookupUrl = "http://localhost:8080/lookup?bundleId={0}");

    public string applicationVersion => Application.version;

    public string GetItunesServiceUrl() => string.Format(LookupUrl, Application.identifier);
}

/// <summary>The store's record of the app, read from the lookup's JSON answer.</summary>
public class UniRateAppInfo
{
    public bool validAppInfo;
    public string version;
    public string releaseNotes;

    public UniRateAppInfo(string json)
    {
        try
        {
            JsonElement result = JsonDocument.Parse(json).RootElement.GetProperty("results").EnumerateArray()
                .FirstOrDefault(r => r.TryGetProperty("bundleId", out JsonElement id) && id.GetString() == Application.identifier);
            if (result.ValueKind != JsonValueKind.Object) return;
            version = result.GetProperty("version").GetString();
            releaseNotes = result.TryGetProperty("releaseNotes", out JsonElement notes) ? notes.GetString() : string.Empty;
            validAppInfo = !string.IsNullOrEmpty(version);
        }
        catch (System.Exception)
        {
            validAppInfo = false;
        }
    }
}
