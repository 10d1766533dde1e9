using UnityEngine;
using Welrinor;

/// <summary>
/// What the player did on this device, kept in the prefs.
/// </summary>
public class LocalAnalytics : WelrinorSingleton<LocalAnalytics>
{
    private const string DOLLARS_KEY = "DollarsInAppPurchase";

    /// <summary>
    /// Whole dollars spent in the app's store.
    /// </summary>
    public long GetDollarsInAppPurchase()
    {
        return PlayerPrefs.GetInt(DOLLARS_KEY, 0);
    }
}
