using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;

/// <summary>
/// The player's items, kept in the prefs.
/// </summary>
public class ItemManager : WelrinorSingleton<ItemManager>
{
    public static int Gems
    {
        get { return ObscuredPrefs.GetInt("Gems", 0); }
    }
}
