using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's items, kept in the prefs.
/// </summary>
public class ItemManager
{
    private const string GEMS_KEY = "Gems";

    public static int Gems
    {
        get { return ObscuredPrefs.GetInt(GEMS_KEY, 0); }
        set { ObscuredPrefs.SetInt(GEMS_KEY, value); }
    }
}
