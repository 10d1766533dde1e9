/// <summary>
/// The level being played.
/// </summary>
public static class GlobalData
{
    static int currentLevel = 1;

    public static int GetCurrentLevel()
    {
        return currentLevel;
    }

    public static void SetCurrentLevel(int level)
    {
        currentLevel = level;
    }

    /// <summary>
    /// The bonus mode plays the config levels set aside for it.
    /// </summary>
    public static bool IsNeverlandLevel()
    {
        return currentLevel >= AppConfig.NEVERLAND_CONFIG_DATA_FROM && currentLevel <= AppConfig.NEVERLAND_CONFIG_DATA_TO;
    }
}
