using System.Collections.Generic;
using WelrinorFire;

/// <summary>
/// The level being played, and the levels' settings.
/// </summary>
public static class GlobalData
{
    /// <summary>Bonus-mode runs are numbered above the map's levels.</summary>
    private const int NEVERLAND_LEVEL_FROM = 1000001;

    private static int currentLevel = 1;

    public static Dictionary<int, LevelConfigData> LevelConfigDataMap = new Dictionary<int, LevelConfigData>();

    /// <summary>A bonus-mode run is being played.</summary>
    public static bool IsNeverlandActive
    {
        get { return IsNeverlandLevel(currentLevel); }
    }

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

    public static bool IsNeverlandLevel()
    {
        return IsNeverlandLevel(currentLevel);
    }

    public static bool IsNeverlandLevel(int level)
    {
        return level >= NEVERLAND_LEVEL_FROM;
    }

    public static bool IsRiggedLevel(int level)
    {
        return WelrinorFireConfig.ENABLE_RIGGING &&
               ((level == 22 && WelrinorFireConfig.ENABLE_RIGGED_22) || (level == 99 && WelrinorFireConfig.ENABLE_RIGGED_99));
    }
}
