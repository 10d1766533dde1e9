/*
 * Collects per-level play statistics and sends them to analytics. LevelStarted resets the ball and
 * phase counters, BallShooted and BoostUsed add to them, and PhaseFinished reports a phase on
 * rigged levels and then moves to the next phase. LevelFinished closes the last phase and sends
 * the outcome. Continue and booster events go through SendContinueEvent and are tagged with the
 * level and the current phase. Outcome events in the "LevelMonitor" category are sampled by a
 * reporting level that is drawn once and persisted. All counters are instance state, so every call
 * refers to the level given in the most recent LevelStarted.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using WelrinorFire;
using UnityEngine;

public class LevelPlayMonitor : WelrinorSingleton<LevelPlayMonitor>
{
    private const string CATEGORY = "LevelMonitor";
    /// <summary>
    /// Balls charged for a Bomb or Magic boost; Fireball and Snake cost one more (4).
    /// </summary>
    private const int BOOST_BALLS_ADDITION = 3;

    private const string PP_KEY_REPORTING_LEVEL = "LevelPlayMonitor.PP_KEY_REPORTING_LEVEL";
    private int myBallCount;
    private int myLevelNum;

    private int phaseBallCount;
    private int currentPhase = 0;

    /// <summary>
    /// Null until CanSend first runs, then cached; it is the lowest level whose outcomes are sent.
    /// </summary>
    private int? myReportingLevel;

    public void LevelStarted(int level, int phase = 0)
    {
        myBallCount = 0;
        myLevelNum = level;
        phaseBallCount = 0;
        currentPhase = phase;
        // Only levels 1 to 5000 get the local analytics, the Firebase start hit and the screen
        // name. Other levels send a "Neverland" start event, and only when they are Neverland
        // levels.
        if (level >= 1 && level <= 5000)
        {
            LocalAnalytics.Instance.ReportLevelPlay(this.myLevelNum);
            WelrinorFirebaseAnalytics.SendLevelStartHit(level);
            
            WelrinorGoogleAnalytics.Instance.SetScreen(this.GetScreenName(level));
        } else
        {
            if (GlobalData.IsNeverlandLevel(level))
            {
                WelrinorGoogleAnalytics.Client.SendEventHit("Neverland", "Started", string.Empty, -1,
                    hitCallback: null, parameters: null, screenName: this.GetScreenName(level));
            }
        }
    }

    /// <summary>
    /// On first use, reads the stored reporting level if one exists. Otherwise it runs weighted
    /// draws with weights 10, 25 and 50, picking 1, 10 or 50 at the first draw that succeeds and
    /// 100 if none does. The drawn level is saved, so later sessions keep the same sample.
    /// </summary>
    private bool CanSend()
    {
        if (myReportingLevel == null)
        {
            if (ObscuredPrefs.HasKey(PP_KEY_REPORTING_LEVEL))
            {
                myReportingLevel = ObscuredPrefs.GetInt(PP_KEY_REPORTING_LEVEL);
            } else if (WelrinorRandom.getRandomWeightageBool(10))
            {
                this.SetReportingLevel(1);
            }
            else
            {
                if (WelrinorRandom.getRandomWeightageBool(25))
                {
                    this.SetReportingLevel(10);
                }
                else
                {
                    if (WelrinorRandom.getRandomWeightageBool(50))
                    {
                        this.SetReportingLevel(50);
                    }
                    else
                    {
                        this.SetReportingLevel(100);
                    }
                }
            }
        }

        // Example: with a reporting level of 10, finishing level 7 returns false and finishing
        // level 12 returns true.
        return myLevelNum >= myReportingLevel.Value;
    }

    private void SetReportingLevel(int level)
    {
        this.myReportingLevel = level;
        ObscuredPrefs.SetInt(PP_KEY_REPORTING_LEVEL, this.myReportingLevel.Value);
    }

    private string GetScreenName(int level)
    {
        if (GlobalData.IsNeverlandLevel(level))
        {
            return "Neverland";
        }
        return "Game-" + level;
    }

    public void PhaseFinished()
    {
        // Only rigged levels report phase ball counts. The reset and the phase increment below
        // happen on every level, so phase numbers stay in step with PhaseFinished calls.
        if (GlobalData.IsRiggedLevel(myLevelNum))
        {
            Debug.Log("Phase [" + currentPhase + "] finished in [" + phaseBallCount + "] balls");
            WelrinorGoogleAnalytics.Client.SendEventHit("RigPhaseBalls", "Level_" + myLevelNum,
                "Phase_" + currentPhase, phaseBallCount, hitCallback: null, parameters: null,
                screenName: this.GetScreenName(myLevelNum));
        }

        phaseBallCount = 0;
        currentPhase++;
    }

    public void LevelUpUsed(int dollarPrice)
    {
        SendContinueEvent("LevelUp", dollarPrice);
    }

    public void ContinueShown(int coinPrice)
    {
        SendContinueEvent("Show", coinPrice);
    }

    public void ContinueDeclined(int coinPrice)
    {
        SendContinueEvent("Decline", coinPrice);
    }

    public void ContinuePurchased(int coinPrice)
    {
        SendContinueEvent("Purchased", coinPrice);
    }

    public void ContinuedByVideo(int balls)
    {
        SendContinueEvent("Video", balls);
    }

    /// <summary>
    /// The label joins the level and the phase; for example, level 40 in phase 2 gives
    /// "Level_40.2". Non-rigged levels send nothing.
    /// </summary>
    private void SendContinueEvent(string action, int value)
    {
        if (GlobalData.IsRiggedLevel(myLevelNum))
        {
            WelrinorGoogleAnalytics.Client.SendEventHit("RigContinuePhase",
                "Level_" + myLevelNum + "." + currentPhase,
                action, value, hitCallback: null, parameters: null, screenName: this.GetScreenName(myLevelNum));
        }
    }

    public void LevelFinished(bool won, bool usedLevelUp, int score)
    {
        if (GlobalData.IsNeverlandLevel(myLevelNum))
        {
            return;
        }
            
        // Closes the final phase first, so its ball count is reported before the outcome.
        this.PhaseFinished();
        string winStatus = "Lose";
        if (won)
        {
            winStatus = "Win";
            // LevelUp replaces Win only on a win; a loss stays "Lose" even when a level-up was
            // used.
            if (usedLevelUp) winStatus = "LevelUp";
        }
        
        // The Firebase monitor hit is sent for every non-Neverland finish, before the sampling
        // check below.
        WelrinorFirebaseAnalytics.SendLevelMonitorHit(this.myLevelNum, this.myBallCount, score, winStatus, LevelPlayerPrefs.GetStar(this.myLevelNum, score));
        
        
        string levelText = myLevelNum.ToLevelString();
        if (GlobalData.IsNeverlandLevel(myLevelNum))
        {
            levelText = "Neverland";
        }

        string screenString = GetScreenName(myLevelNum);
        WelrinorGoogleAnalytics.Instance.SetScreen(screenString);

        // Outcomes that used a level-up bypass sampling, so CanSend, and the reporting-level draw,
        // happen only for the other outcomes.
        if (!usedLevelUp && !CanSend())
        {
            return;
        }
        
        if (won && !usedLevelUp)
        {
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "Win",
                levelText, myBallCount,
                hitCallback: null, parameters: null, screenName: screenString);
        } else if (won && usedLevelUp)
        {
            // Sends -1 as the value instead of a ball count for level-up wins.
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "LevelUp",
                levelText, -1,
                hitCallback: null, parameters: null, screenName: screenString);
        } else
        {
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "Lose",
                levelText, myBallCount, hitCallback: null, parameters: null, screenName: screenString);
        }
    }

    public void BallShooted()
    {
        this.myBallCount++;
        this.phaseBallCount++;
    }

    public void BoostUsed(BoostType boost)
    {
        // Each booster use is reported with value 1, then charged as equivalent balls in both
        // counters.
        SendContinueEvent("Booster_" + boost, 1);

        int equivalentBalls = GetBoostEquivalentBalls(boost);
        this.myBallCount += equivalentBalls;
        this.phaseBallCount += equivalentBalls;
    }

    /// <summary>
    /// Example: Fireball returns 3 + 1 = 4 balls; boost types not listed add nothing.
    /// </summary>
    private int GetBoostEquivalentBalls(BoostType boost)
    {
        switch (boost)
        {
            case BoostType.Bomb:
            case BoostType.Magic:
                return LevelPlayMonitor.BOOST_BALLS_ADDITION;
            case BoostType.Fireball:
            case BoostType.Snake:
                return LevelPlayMonitor.BOOST_BALLS_ADDITION + 1;
            default:
                return 0;
        }
    }
}
