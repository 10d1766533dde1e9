using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level being played, and each level's config read from Resources/MapData/GameLevelsConfig
/// (one row a level: id, the one, two and three star scores, and 1 for a double-boss level).
/// </summary>
public static class GlobalData
{
    /// <summary>
    /// Bonus-mode (Neverland) levels are numbered from here on.
    /// </summary>
    public const int NEVERLAND_LEVEL_START = 1000001;

    public class LevelConfigData
    {
        public int Level;
        public int StarOneScore;
        public int StarTwoScore;
        public int StarThreeScore;
        public bool DoubleBoss;
    }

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
                    if (cells.Length < 5)
                    {
                        continue;
                    }
                    var data = new LevelConfigData
                    {
                        Level = int.Parse(cells[0]),
                        StarOneScore = int.Parse(cells[1]),
                        StarTwoScore = int.Parse(cells[2]),
                        StarThreeScore = int.Parse(cells[3]),
                        DoubleBoss = cells[4] == "1"
                    };
                    levelConfigDataMap[data.Level] = data;
                }
            }
            return levelConfigDataMap;
        }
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

    public static bool IsDragonDoubleBossLevel(int level)
    {
        LevelConfigData data;
        return LevelConfigDataMap.TryGetValue(level, out data) && data.DoubleBoss;
    }
}
