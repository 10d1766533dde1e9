/*
 * Static storage for level progress in ObscuredPrefs: the best score per level, the highest
 * unlocked level, a welcome-pack flag and a cached total of stars. Stars come from comparing a
 * score with the per-level thresholds in GlobalData.LevelConfigDataMap. The total is recomputed
 * over levels 1 to 5000 only after a score write or delete has marked it pending.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LevelPlayerPrefs : MonoBehaviour
{
    private static string GetScoreKey(int level)
    {
        return "ScoreLevel-" + level;
    }

    /// <summary>
    /// Starts true, so the first GetTotalStars call in a session recomputes the total.
    /// </summary>
    private static bool totalStarsUpdatePending = true;

    public static int GetStar(int level)
    {
        return GetStar(level, GetScore(level));
    }

    /// <summary>
    /// Checks the thresholds from highest to lowest. Example: with thresholds 1000, 2000 and 3000,
    /// a score of 2500 gives 2 stars. A missing or null config, or a score below the one-star
    /// threshold, gives 0.
    /// </summary>
    public static int GetStar(int level, int score)
    {
        if (GlobalData.LevelConfigDataMap.ContainsKey(level)) {
            var levelConfigData = GlobalData.LevelConfigDataMap[level];
            if (levelConfigData != null) {
                if (score >= levelConfigData.StarThreeScore) {
                    return 3;
                } else if (score >= levelConfigData.StarTwoScore) {
                    return 2;
                } else if (score >= levelConfigData.StarOneScore) {
                    return 1;
                }
            }
        }

        return 0;
    }

    public static int GetScoreForStar(int level, int star)
    {
        if (GlobalData.LevelConfigDataMap.ContainsKey(level)) {
            var levelConfigData = GlobalData.LevelConfigDataMap[level];
            if (levelConfigData != null) {
                // Out-of-range requests are clamped: 0 returns the one-star score and 5 returns
                // the three-star score.
                star = Mathf.Clamp(star, 1, 3);
                
                if (star == 1) return levelConfigData.StarOneScore;
                if (star == 2) return levelConfigData.StarTwoScore;
                if (star == 3) return levelConfigData.StarThreeScore;
            }
        }

        return 0;
    }

    public static int GetScore(int level)
    {
        return ObscuredPrefs.GetInt(GetScoreKey(level), 0);
    }

    public static void SetScore(int level, int score)
    {
        // Keeps only the best score. An equal score still rewrites the value and marks the total
        // as stale.
        if (score >= GetScore(level))
        {
            ObscuredPrefs.SetInt(GetScoreKey(level), score);
            totalStarsUpdatePending = true;
        }
    }

    public static void DeleteScore(int level)
    {
        ObscuredPrefs.DeleteKey(GetScoreKey(level));
        totalStarsUpdatePending = true;
    }
    
    public static bool GetUnlock(int level)
    {
        return level <= LevelPlayerPrefs.GetMaxUnlockedLevel();
    }

    public static bool SetUnlock(int level)
    {
        if (level > LevelPlayerPrefs.GetMaxUnlockedLevel())
        {
            LevelPlayerPrefs.SetMaxUnlockedLevel(level);
            return true;
        }

        return false;
    }

    public static void DeleteUnlock(int level)
    {
        // Relocks downward by setting the maximum to level - 1. Example: with a maximum of 10,
        // DeleteUnlock(4) leaves 3. Level 1 is never relocked, and levels above the current
        // maximum are ignored.
        if (level <= LevelPlayerPrefs.GetMaxUnlockedLevel() && level >= 2)
        {
            LevelPlayerPrefs.SetMaxUnlockedLevel(level - 1);
        }
    }

    public static int GetMaxUnlockedLevel()
    {
        // Defaults to 1, so level 1 is always unlocked.
        return ObscuredPrefs.GetInt("MaxUnlockedLevel", 1);
    }

    public static void SetMaxUnlockedLevel(int level)
    {
        ObscuredPrefs.SetInt("MaxUnlockedLevel", level);
        PlayerPrefs.Save();
    }
    
    // indicate if the welcomepack is first occurance or not(true-first occurance)
    public static void WelcomePackFirstOccurance(bool Value)
    {
        ObscuredPrefs.SetBool("WelcomePackOccrance",Value);
    }
    
    // indicate if the welcomepack is first occurance or not(true-first occurance)
    public static bool IsWelComePackCame()
    {
        return ObscuredPrefs.GetBool("WelcomePackOccrance");
    }

    public static int GetTotalStars()
    {
        UpdateTotalStars();

        return ObscuredPrefs.GetInt("TotalStars", 0);
    }

    public static void SetTotalStars(int stars)
    {
        ObscuredPrefs.SetInt("TotalStars", stars);
    }

    private static void UpdateTotalStars()
    {
        // The full pass makes 5000 GetStar calls, each reading prefs, so it runs only when a score
        // has changed. The flag is cleared after the pass.
        if (totalStarsUpdatePending)
        {
            int totalStars = 0;
            for (int i = 1; i <= 5000; i++)
            {
                totalStars += GetStar(i);
            }

            SetTotalStars(totalStars);
        }

        totalStarsUpdatePending = false;
    }
}
