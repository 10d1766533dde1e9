using System.Collections.Generic;
using WelrinorFire;

public static class GlobalData
{
    /// <summary>
    /// Bonus-mode levels are numbered from 1000001 on.
    /// </summary>
    private const int NEVERLAND_FIRST_LEVEL = 1000001;

    /// <summary>
    /// Each level's settings, by level number.
    /// </summary>
    public static Dictionary<int, LevelConfigData> LevelConfigDataMap = new Dictionary<int, LevelConfigData>();

    public static bool IsNeverlandLevel(int level)
    {
        return level >= NEVERLAND_FIRST_LEVEL;
    }

    /// <summary>
    /// Levels 22 and 99 are rigged when remote config turns rigging and that level on.
    /// </summary>
    public static bool IsRiggedLevel(int level)
    {
        return WelrinorFireConfig.ENABLE_RIGGING &&
               ((level == 22 && WelrinorFireConfig.ENABLE_RIGGED_22) || (level == 99 && WelrinorFireConfig.ENABLE_RIGGED_99));
    }
}
