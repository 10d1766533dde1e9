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
    /// Every tenth level is fought against a dragon; 0 stands for the current level.
    /// </summary>
    public static bool IsDragonLevel(int level)
    {
        return (level == 0 ? currentLevel : level) % 10 == 0;
    }

    /// <summary>
    /// Every fiftieth level brings a mini boss before the boss; 0 stands for the current level.
    /// </summary>
    public static bool IsDragonDoubleBossLevel(int level)
    {
        return (level == 0 ? currentLevel : level) % 50 == 0;
    }

    /// <summary>
    /// The bonus mode plays the config levels set aside for it.
    /// </summary>
    public static bool IsNeverlandLevel()
    {
        return currentLevel >= AppConfig.NEVERLAND_CONFIG_DATA_FROM && currentLevel <= AppConfig.NEVERLAND_CONFIG_DATA_TO;
    }
}
