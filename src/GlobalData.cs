using System.Collections.Generic;
using UnityEngine;
using WelrinorFire;

/// <summary>
/// The level being played, and each level's config read from Resources/MapData/GameLevelsConfig
/// (one row a level: id, the one, two and three star scores, its number of dragon bosses, and the
/// balls an average win takes).
/// </summary>
public static class GlobalData
{
    /// <summary>
    /// Bonus-mode (Neverland) levels are numbered from here on.
    /// </summary>
    public const int NEVERLAND_LEVEL_START = 1000001;

    private static int currentLevel = 1;
    private static Dictionary<int, LevelConfigData> levelConfigDataMap;

    public static Dictionary<int, LevelConfigData> LevelConfigDataMap
    {
        get
        {
            if (levelConfigDataMap == null)
            {
                levelConfigDataMap = new Dictionary<int, LevelConfigData>();
                TextAsset csv = Resources.Load<TextAsset>("MapData/GameLevelsConfig");
                string[] lines = csv.text.Split('\n');
                // Row 0 is the header.
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Trim().Split(',');
                    if (cells.Length < 6)
                    {
                        continue;
                    }
                    var data = new LevelConfigData
                    {
                        Level = int.Parse(cells[0]),
                        StarOneScore = int.Parse(cells[1]),
                        StarTwoScore = int.Parse(cells[2]),
                        StarThreeScore = int.Parse(cells[3]),
                        Dragons = int.Parse(cells[4]),
                        AvgWinBalls = int.Parse(cells[5])
                    };
                    levelConfigDataMap[data.Level] = data;
                }
            }
            return levelConfigDataMap;
        }
    }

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

    public static bool IsNeverlandLevel()
    {
        return IsNeverlandLevel(currentLevel);
    }

    public static bool IsNeverlandLevel(int level)
    {
        return level >= NEVERLAND_LEVEL_START;
    }

    /// <summary>
    /// A level with a dragon boss; 0 stands for the current level.
    /// </summary>
    public static bool IsDragonLevel(int level)
    {
        return Dragons(level) > 0;
    }

    public static bool IsDragonDoubleBossLevel(int level)
    {
        return Dragons(level) == 2;
    }

    private static int Dragons(int level)
    {
        LevelConfigData data;
        return LevelConfigDataMap.TryGetValue(level == 0 ? currentLevel : level, out data) ? data.Dragons : 0;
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
