using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;

/// <summary>
/// The game's own record of the player, kept on the device.
/// </summary>
public class LocalAnalytics : WelrinorSingleton<LocalAnalytics>
{
    /// <summary>
    /// The dollars the player has spent on in-app purchases.
    /// </summary>
    public long GetDollarsInAppPurchase()
    {
        return ObscuredPrefs.GetLong("DollarsInAppPurchase", 0);
    }
}
