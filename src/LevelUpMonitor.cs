/*
 * Counts plays per level and uses the counts to decide on level-up popups and extra balls. The
 * counts are kept in a dictionary that is persisted as JSON under a single ObscuredPrefs key.
 * Initialize must run first: it seeds an empty map when the key is missing and then loads the map.
 * LevelStarted increments the count and saves on every call. GetExtraBalls adds three parts: an
 * award schedule chosen by experiment group, a churn award gated by remote config, and the skill
 * profiler's balls.
 */
using System;
using System.Text;
using Welrinor;
using WelrinorFire;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Random = System.Random;

public class LevelUpMonitor : WelrinorSingleton<LevelUpMonitor>
{
    private const string PP_KEY = "LevelMonitorKey";

    /// <summary>
    /// Maps a level number to the number of times it was started; levels never played are absent.
    /// </summary>
    private Dictionary<int, int> levelToPlayCountMap = new Dictionary<int, int>();

    public void Initialize()
    {
        if (!ObscuredPrefs.HasKey(PP_KEY))
        {
            levelToPlayCountMap = new Dictionary<int, int>();
            SaveMap();
        }

        ReadMap();
    }

    public void LevelStarted(int levelNum)
    {
        if (levelToPlayCountMap.ContainsKey(levelNum))
        {
            levelToPlayCountMap[levelNum]++;
        }
        else
        {
            levelToPlayCountMap.Add(levelNum, 1);
        }

        this.SaveMap();
    }

    public bool CheckLevelUpPopup(int levelNum)
    {
        bool showLevelUp = false;
        
        // Starts at 3, and each Math.Min can only lower it. The limit is 3 up to level 30, 2 for
        // levels 31 to 100 and 1 beyond. Lifetime purchases of 5 dollars or more drop it to 1.
        // Example: level 50 with 2 plays shows the popup.
        int minPlayCountForPopup = 3;
        
        if (levelNum <= 30) {
            minPlayCountForPopup = Math.Min(minPlayCountForPopup, 3);
        }
        else if (levelNum <= 100)
        {
            minPlayCountForPopup = Math.Min(minPlayCountForPopup, 2);
        }
        else
        {
            minPlayCountForPopup = Math.Min(minPlayCountForPopup, 1);
        }

        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 5)
        {
            minPlayCountForPopup = Math.Min(minPlayCountForPopup, 1);
        }

        int playedAttempts = GetPlayCount(levelNum);

        showLevelUp = playedAttempts >= minPlayCountForPopup;

        if (showLevelUp)
        {
            WelrinorLog.Info("Will show level up now as user have played : " + playedAttempts, null);
        }
        
        return showLevelUp;
    }

    public int GetPlayCount(int levelNum)
    {
        if (levelToPlayCountMap.ContainsKey(levelNum))
        {
            return levelToPlayCountMap[levelNum];
        }

        return 0;
    }

    public int GetExtraBalls(int level)
    {
        int play_count = GetPlayCount(level);
        int skillBalls = WelrinorSingleton<WelrinorSkillProfiler>.Instance.GetExtraSkillBalls(level);
        return GetBonusBallExperiment(play_count) + GetExtraChurnBalls(play_count) + skillBalls; 
    }

    private int GetBonusBallExperiment(int playCount)
    {
        // Remote-config group: 2 to 5 pick a schedule, and any other value uses the 5at4 schedule.
        long group = WelrinorFireConfig.LEVELUP_STRATEGY_ID;
        switch (group)
        {
            //Control
            case 2:
                return GetBonusAward4At2(playCount);
            //Variant 1
            case 3:
                return GetBonusAward5at4(playCount);
            //Variant 2
            case 4:
                return GetBonusAward4at3(playCount);
            //Variant 3
            case 5:
                return this.GetBonusPayRouter(playCount);
            default:
                return GetBonusAward5at4(playCount);
        }        
    }
    
    /// <summary>
    /// Routes by lifetime purchase value: 20 or more dollars uses 5at4, 1 or more uses 4at3, and
    /// anything else uses 4At2.
    /// </summary>
    private int GetBonusPayRouter(int playCount)
    {
        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 20)
        {
            return GetBonusAward5at4(playCount);
        }
        
        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 1)
        {
            return GetBonusAward4at3(playCount);
        }

        return GetBonusAward4At2(playCount);
    }
    
    private int GetBonusAward4at3(int playCount)
    {
        // The thresholds add up cumulatively. Example: 10 plays gives 4+4+4+8 = 20, and 20 plays
        // gives 52 + 4 = 56. After that, each further 5 plays adds 4, so 25 plays gives 60.
        int extra = 0, step = 4;
        if (playCount >= 3) extra += step;
        if (playCount >= 5) extra += step;
        if (playCount >= 7) extra += step;
        if (playCount >= 9) extra += step * 2;

        if (playCount >= 12) extra += step * 2;
        if (playCount >= 15) extra += step * 3;
        if (playCount >= 18) extra += step * 3;
        if (playCount >= 20) extra += (1 + (playCount - 20) / 5) * step;

        return extra;
    }

    private int GetBonusAward4At2(int playCount)
    {
        // Same schedule as 4at3 except that the first three awards arrive at 2, 4 and 6 plays.
        int extra = 0, step = 4;
        if (playCount >= 2) extra += step;
        if (playCount >= 4) extra += step;
        if (playCount >= 6) extra += step;
        if (playCount >= 9) extra += step * 2;

        if (playCount >= 12) extra += step * 2;
        if (playCount >= 15) extra += step * 3;
        if (playCount >= 18) extra += step * 3;
        if (playCount >= 20) extra += (1 + (playCount - 20) / 5) * step;

        return extra;

    }

    private int GetBonusAward5at4(int playCount)
    {
        // Example: 40 plays gives 5+5+5+10+10+10 = 45, plus 5 = 50. Each further 10 plays adds 5,
        // so 50 plays gives 55.
        int extra = 0, step = 5;
        if (playCount >= 4) extra += step;
        if (playCount >= 8) extra += step;
        if (playCount >= 13) extra += step;
        if (playCount >= 18) extra += step * 2;

        if (playCount >= 25) extra += step * 2;
        if (playCount >= 33) extra += step * 2;
        if (playCount >= 40) extra += (1 + (playCount - 40) / 10) * step;
        WelrinorLog.Info("LevelUpMonitor:Player stuck PlayCount = " + playCount + " Awarding: " + extra, null);
        return extra;
    }

    public int GetExtraChurnBalls(int playCount)
    {
        int extra = 0;

        // Awards balls only when churn is predicted and the AwardBalls bit is set in the strategy
        // flags. Example: 12 plays gives 2+2+2+4 = 10.
        if (WelrinorFireConfig.PREDICTED_CHURN &&
            (WelrinorFireConfig.WILL_CHURN_STRATEGY & WelrinorFireConfig.WillChurnStrategy.AwardBalls) ==
            WelrinorFireConfig.WillChurnStrategy.AwardBalls)
        {
            int step = 2;
            if (playCount >= 2) extra += step;
            if (playCount >= 4) extra += step;
            if (playCount >= 8) extra += step;
            if (playCount >= 12) extra += step * 2;
            if (playCount >= 15) extra += step * 2;
            if (playCount >= 20) extra += (1 + (playCount - 20) / 6) * step;
            WelrinorLog.Info("WelrinorChurnManager:Player stuck PlayCount = " + playCount + " Awarding: " + extra, null);
        }
        
        return extra;
    }

    private void ReadMap()
    {
        if (ObscuredPrefs.HasKey(PP_KEY))
        {
            // Replaces the whole in-memory map with the stored one. With no key, the current map
            // is kept.
            levelToPlayCountMap = WelrinorJsonConvert.Deserialize<Dictionary<int, int>>(ObscuredPrefs.GetString(PP_KEY),null);
        }
    }

    private void SaveMap()
    {
        ObscuredPrefs.SetString(PP_KEY, WelrinorJsonConvert.Serialize(this.levelToPlayCountMap,string.Empty));
    }
}
