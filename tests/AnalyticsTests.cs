using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using Google2u;
using Notification.Ultils;
using SA.Analytics.Google;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Welrinor.LocalNotification;
using Welrinor.Notification;
using WelrinorFire;
using Xunit;
using Fire = WelrinorFire.WelrinorFire;

public class AnalyticsTests : EngineTest
{
    /// <summary>
    /// This PlayerPrefs key holds the next config fetch time as UTC ticks written as a string.
    /// AssertDueIn reads it, and setting it to one minute ago makes the next resume fetch.
    /// </summary>
    const string FETCH_KEY = "WelrinorEventManager.WelrinorFireConfigManager.EVENT_FETCH_CONFIG_KEY";

    /// <summary>Gives the worker threads time to answer, if anything was asked.</summary>
    static void Settle()
    {
        // This runs 30 frames of 0.02 s, about 0.6 s of game time, with at least 90 ms of real
        // sleep in all. It waits a fixed amount rather than for a condition, so the tests use it
        // where the check is that something did not change or where no log line marks the end.
        for (int i = 0; i < 30; i++) { Engine.Step(0.02f); Thread.Sleep(3); }
    }

    /// <summary>
    /// Counts every log line that prints the config, at any level. The tests take each such line as
    /// one handled fetch, so ConfigLogged(2) waits for the second fetch.
    /// </summary>
    static bool ConfigLogged(int times) => Engine.Log.Count(l => l.Contains("WelrinorFireConfig  =")) >= times;

    /// <summary>The host's first scene: BaseManager starts Firebase; waits until its first config fetch is handled.</summary>
    static void Boot()
    {
        Program.RegisterScenes();
        SceneManager.LoadScene(0);
        Until(() => ConfigLogged(1));
    }

    static void Resume()
    {
        // Going to the background and straight back counts as a resume for the game: the tests see
        // it send app_open, check the fetch time and check the store time.
        Engine.Pause(true);
        Engine.Pause(false);
    }

    static void AssertDueIn(string key, double hours) =>
        Assert.InRange((new DateTime(long.Parse(PlayerPrefs.GetString(key))) - DateTime.UtcNow).TotalHours, hours - 0.01, hours);

    /// <summary>
    /// GetField gives null for a name it cannot find, so a wrong name throws a
    /// NullReferenceException here rather than failing an assertion.
    /// </summary>
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    [Fact]
    public void BootStartsFirebaseWithConfigLinksAndPush()
    {
        Boot();
        Assert.True(Fire.IsEnabled());
        Assert.Equal(LastFetchStatus.Success, FirebaseRemoteConfig.Info.LastFetchStatus);
        // After just over a second of frames, the initializer singleton is expected to be gone.
        Run(1.1f);
        Assert.False(WelrinorFireInitializer.HasInstance);

        DynamicLinks.Open("https://links.example/gift?id=3");
        Assert.Contains("Log: Dynamic Link -->> https://links.example/gift?id=3", Engine.Log);

        // An opened push carrying AdminGift data must reach the click handler, which keeps this
        // very instance.
        var message = new FirebaseMessage { NotificationOpened = true };
        message.Data["AdminGift"] = "gems:5";
        FirebaseMessaging.Deliver(message);
        Assert.Same(message, Field(NotificationClickHandler.Instance, "message"));
        // Error lines that mention PreviousTourneyData are tolerated during boot; any other error
        // fails the test.
        Assert.DoesNotContain(Errors(), e => !e.Contains("PreviousTourneyData"));
    }

    [Fact]
    public void FailedDependencyCheckLeavesFirebaseOffAndTheLocalConfig()
    {
        // The status is set before boot so the dependency check fails. The scene still moves on to
        // Map, Firebase stays unavailable, no warning is logged, and the config keeps its local
        // defaults.
        FirebaseApp.DeviceStatus = DependencyStatus.UnavailableOther;
        Program.RegisterScenes();
        SceneManager.LoadScene(0);
        Settle();
        Assert.Equal("Map", SceneManager.GetActiveScene().name);

        Assert.False(Fire.IsAvailable);
        Assert.DoesNotContain("Warning: @@@@@ Firebase CheckDependenciesAsync", Engine.Log);
        Assert.True(WelrinorFireConfig.ENABLE_NEVERLAND);
        Assert.Equal(2, WelrinorFireConfig.LEVELUP_STRATEGY_ID);
        WelrinorFirebaseAnalytics.Log(FirebaseAnalytics.EventAppOpen);
        // While Firebase is off, logging an event sends nothing.
        Assert.Empty(FirebaseAnalytics.Sent);
    }

    [Fact]
    public void UserPropertiesAreSentOnceEachAndAppOpenOnResume()
    {
        Boot();
        // Seven seconds of frames let the delayed user properties go out. Each property is sent
        // once, in this order; for example, the aspect ratio 1920/1080 = 1.777… is sent as 1.78.
        Run(7f);
        string[] expected =
        {
            "user property device_id=stand-in-device", "user property dalmelix_id=" + WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId,
            "user property game_language=English",
            "user property app_version=1.0.0", "user property build_time=2019-03-22T12:27:51.9085034Z",
            "user property build_version=25", "user property screen_resolution=1080x1920", "user property aspect_ratio=1.78"
        };
        Assert.Equal(expected, FirebaseAnalytics.Sent);

        WelrinorFireAnalyticsManager.Instance.SetFirebaseUserProperties();
        TextStrings.Instance.SetLanguage("AR");
        // Calling SetFirebaseUserProperties again sends nothing new; the language change adds
        // exactly one entry, game_language.
        Assert.Equal(expected.Length + 1, FirebaseAnalytics.Sent.Count);
        Assert.Equal("user property game_language=" + TextStrings.Instance.LanguageValue, FirebaseAnalytics.Sent.Last());

        Resume();
        Assert.Equal("event app_open", FirebaseAnalytics.Sent.Last());
    }

    [Fact]
    public void ConfigFetchesEverySixHoursRetriesAfterOneAndActivates()
    {
        Boot();
        // Right after boot, the next fetch is stamped six hours ahead.
        AssertDueIn(FETCH_KEY, 6);

        // The server value changes, but the resume does not fetch because the stamp is still in
        // the future, so the old value of 2 stays.
        FirebaseRemoteConfig.ServerValues["levelup_strategy_id"] = 5L;
        Resume();
        Settle();
        Assert.Equal(2, WelrinorFireConfig.LEVELUP_STRATEGY_ID);

        // Once the stamp is in the past, the resume fetches and activates, giving 5, and stamps
        // the next fetch six hours ahead again.
        PlayerPrefs.SetString(FETCH_KEY, DateTime.UtcNow.AddMinutes(-1).Ticks.ToString());
        Resume();
        Until(() => ConfigLogged(2));
        Assert.Equal(5, WelrinorFireConfig.LEVELUP_STRATEGY_ID);
        AssertDueIn(FETCH_KEY, 6);

        PlayerPrefs.SetString(FETCH_KEY, DateTime.UtcNow.AddMinutes(-1).Ticks.ToString());
        // A failed fetch logs an error, moves the retry only one hour ahead and keeps the last
        // activated value of 5.
        FirebaseRemoteConfig.FetchFails = true;
        Resume();
        Until(() => ConfigLogged(3));
        Assert.Contains(Engine.Log, l => l.Contains("Firebase Fetch encountered an error"));
        AssertDueIn(FETCH_KEY, 1);
        Assert.Equal(5, WelrinorFireConfig.LEVELUP_STRATEGY_ID);
    }

    [Fact]
    public void RemoteValuesTurnOnRiggedLevelsWhosePhasesAndContinuesAreSent()
    {
        // Server values come in mixed types. In the checks below, "None" turns ENABLE_NEVERLAND
        // off, the empty skill_strategy gives SkillStrategy.None, the string "50" becomes 50, and
        // only level 22 is rigged, so level 99 is not.
        FirebaseRemoteConfig.ServerValues["enable_neverland"] = "None";
        FirebaseRemoteConfig.ServerValues["skill_strategy"] = "";
        FirebaseRemoteConfig.ServerValues["enable_rigging"] = "true";
        FirebaseRemoteConfig.ServerValues["enable_rigged_22"] = 1;
        FirebaseRemoteConfig.ServerValues["neverland_booster_price"] = "50";
        Boot();
        Assert.False(WelrinorFireConfig.ENABLE_NEVERLAND);
        Assert.Equal(WelrinorFireConfig.SkillStrategy.None, WelrinorFireConfig.SKILL_STRATEGY);
        Assert.Equal(50, WelrinorFireConfig.NEVERLAND_BOOSTER_PRICE);
        Assert.False(GlobalData.IsRiggedLevel(99));

        var monitor = LevelPlayMonitor.Instance;
        monitor.LevelStarted(22);
        monitor.BallShooted();
        monitor.PhaseFinished();
        monitor.ContinueShown(900);
        monitor.BoostUsed(BoostType.Bomb);
        monitor.LevelFinished(false, false, 0);
        // For the rigged level, the first six hits must be the screen, the Rig phase and continue
        // events in this order, with the booster tagged to phase 22.1, and then a second screen
        // hit.
        Assert.Equal(new[]
        {
            "screen Game-22", "event RigPhaseBalls/Level_22/Phase_0/1 on Game-22",
            "event RigContinuePhase/Level_22.1/Show/900 on Game-22", "event RigContinuePhase/Level_22.1/Booster_Bomb/1 on Game-22",
            "event RigPhaseBalls/Level_22/Phase_1/3 on Game-22", "screen Game-22"
        }, Client.Hits.Take(6));
    }

    [Fact]
    public void LevelPlayCountsShotsAndBoostsAndSendsStartAndResult()
    {
        Boot();
        // Star thresholds of 100, 200 and 300 make the score of 250 give stars=2. A reporting
        // level of 10 puts level 12 at or above the sampled level, so its result is sent. Sent is
        // cleared to drop the user properties from boot.
        GlobalData.LevelConfigDataMap[12] = new LevelConfigData { StarOneScore = 100, StarTwoScore = 200, StarThreeScore = 300 };
        ObscuredPrefs.SetInt("LevelPlayMonitor.PP_KEY_REPORTING_LEVEL", 10);
        FirebaseAnalytics.Sent.Clear();

        var monitor = LevelPlayMonitor.Instance;
        monitor.LevelStarted(12);
        monitor.BallShooted();
        monitor.BallShooted();
        monitor.BoostUsed(BoostType.Fireball);
        monitor.BoostUsed(BoostType.Magic);
        monitor.LevelFinished(true, false, 250);

        Assert.Equal(new[] { "event level_start level=12", "event level_end level=12 balls=9 score=250 result=Win stars=2" }, FirebaseAnalytics.Sent);
        // In the result hit, the level is padded to four digits (Level_0012) and carries the same
        // 9 as balls= in the Firebase event.
        Assert.Equal(new[] { "screen Game-12", "screen Game-12", "event LevelMonitor/Win/Level_0012/9 on Game-12" }, Client.Hits);
        Assert.Equal(1, PlayerPrefs.GetInt("LocalAnalytics.LevelPlays", 0));
    }

    [Fact]
    public void ResultsBelowTheSampledLevelAreNotSentButLevelUpAndBonusStartsAre()
    {
        // With the sampled level at 100, the lose at level 12 sends no hit, but a finish whose
        // second argument is true still sends LevelUp with -1 as its count.
        ObscuredPrefs.SetInt("LevelPlayMonitor.PP_KEY_REPORTING_LEVEL", 100);
        var monitor = LevelPlayMonitor.Instance;
        monitor.LevelStarted(12);
        monitor.LevelFinished(false, false, 10);
        Assert.DoesNotContain(Client.Hits, h => h.Contains("Lose"));
        monitor.LevelStarted(12);
        monitor.LevelFinished(true, true, 10);
        Assert.Equal("event LevelMonitor/LevelUp/Level_0012/-1 on Game-12", Client.Hits.Last());

        Client.Hits.Clear();
        // Level 1000001 sends a Neverland start hit with an empty level part.
        monitor.LevelStarted(1000001);
        monitor.LevelFinished(true, false, 10);
        Assert.Equal(new[] { "event Neverland/Started//-1 on Neverland" }, Client.Hits);
        // Three levels finished here, but the saved play counter reads 2.
        Assert.Equal(2, PlayerPrefs.GetInt("LocalAnalytics.LevelPlays", 0));
    }

    [Fact]
    public void LevelUpOfferAndBonusBallsFollowTheAttemptsAndLastARestart()
    {
        GlobalData.LevelConfigDataMap.Clear(); // no skill balls without the level's config
        var monitor = LevelUpMonitor.Instance;
        monitor.Initialize();
        // The array is indexed by play count; index 0 is unused. From the third start of level 20
        // the popup is offered, and the extra balls climb 4, 8, 12 and then 20 by the ninth start.
        int[] expectedBalls = { 0, 0, 4, 4, 8, 8, 12, 12, 12, 20 };
        for (int plays = 1; plays <= 9; plays++)
        {
            monitor.LevelStarted(20);
            Assert.Equal(plays >= 3, monitor.CheckLevelUpPopup(20));
            Assert.Equal(expectedBalls[plays], monitor.GetExtraBalls(20));
        }
        // Level 50 needs two starts before the popup, and level 150 needs only one, so the
        // threshold depends on the level.
        monitor.LevelStarted(50);
        Assert.False(monitor.CheckLevelUpPopup(50));
        monitor.LevelStarted(50);
        Assert.True(monitor.CheckLevelUpPopup(50));
        monitor.LevelStarted(150);
        Assert.True(monitor.CheckLevelUpPopup(150));
        // Starts 10 through 25 of level 20 raise its extra balls to 60.
        for (int plays = 10; plays <= 25; plays++) monitor.LevelStarted(20);
        Assert.Equal(60, monitor.GetExtraBalls(20));

        // Pausing and then resetting acts as a restart: the saved play count of 25 for level 20
        // survives.
        Engine.Pause(true);
        Engine.Reset(dataPath);
        monitor = LevelUpMonitor.Instance;
        monitor.Initialize();
        Assert.Equal(25, monitor.GetPlayCount(20));
        Assert.False(monitor.CheckLevelUpPopup(30));
        monitor.LevelStarted(30);
        // With 5 purchase dollars recorded, a single start of level 30 is enough for the popup,
        // which was not shown before the start.
        PlayerPrefs.SetInt("LocalAnalytics.DollarsInAppPurchase", 5);
        Assert.True(monitor.CheckLevelUpPopup(30));
    }

    [Fact]
    public void SkillHistoryGivesProfiledBallsInItsBand()
    {
        var profiling = WelrinorDifficultyProfiling.Instance;
        profiling.Initialize();
        // With no skill history, the profiled balls stay within 0 to 6, the Medium range checked
        // in DifficultyCategoryGivesItsStyleAndRange.
        for (int i = 0; i < 20; i++) Assert.InRange(profiling.GetProfilingBalls(100), 0, 6);

        profiling.AddCurrentLevelSkill(40, 36);
        // One skill entry of (40, 36) moves the profiled balls into -10 to -4, the VeryHard range.
        for (int i = 0; i < 20; i++) Assert.InRange(profiling.GetProfilingBalls(100), -10, -4);

        profiling.AddCurrentLevelSkill(40, 50);
        profiling.AddCurrentLevelSkill(40, 50);
        // The skill history is saved as a JSON array in ObscuredPrefs and reloads unchanged after
        // the restart below.
        Assert.Equal("[2,-2,-2]", ObscuredPrefs.GetString("WelrinorDifficultyProfiling.SkillPatternA"));
        for (int i = 0; i < 20; i++) Assert.InRange(WelrinorSkillProfiler.Instance.GetExtraSkillBalls(30), 6, 12);
        // Level 30 gets 6 to 12 extra skill balls, and level 41 gets none.
        Assert.Equal(0, WelrinorSkillProfiler.Instance.GetExtraSkillBalls(41));

        Engine.Pause(true);
        Engine.Reset(dataPath);
        WelrinorDifficultyProfiling.Instance.Initialize();
        Assert.Equal(new[] { 2, -2, -2 }, WelrinorDifficultyProfiling.Instance.SkillSet);
    }

    [Fact]
    public void DifficultyCategoryGivesItsStyleAndRange()
    {
        Interval medium = WelrinorLevelsDifficultyConfig.GetStyle(DifficultyCategory.Medium).GetRange(40);
        Assert.Equal((0, 6), (medium.min, medium.max));
        Interval veryHard = WelrinorLevelsDifficultyConfig.GetStyle(DifficultyCategory.VeryHard).GetRange(0);
        Assert.Equal((-10, -4), (veryHard.min, veryHard.max));
        // An undefined category gives a null style and logs an error with its number.
        Assert.Null(WelrinorLevelsDifficultyConfig.GetStyle((DifficultyCategory)9));
        Assert.Contains("Error: Cannot find category: [9]", Engine.Log);
    }

    [Fact]
    public void StoreCheckOffersTheUpdateToAnOlderBuildOnceADayOrNewSession()
    {
        string lookup = Path.Combine(dataPath, "lookup.json");
        Directory.CreateDirectory(dataPath);
        // The file imitates a one-result App Store lookup answer. LookupUrl points at it through a
        // file URI, so no network is used.
        void Publish(string version) => File.WriteAllText(lookup,
            "{\"resultCount\":1,\"results\":[{\"bundleId\":\"com.welrinor.game\",\"version\":\"" + version + "\",\"releaseNotes\":\"New birds\"}]}");
        UniRate.LookupUrl = new Uri(lookup).AbsoluteUri;
        Publish("1.2.0");
        // The iPhone platform makes the game run its iOS store check.
        Application.platform = RuntimePlatform.IPhonePlayer;

        Boot();
        // The published 1.2.0 is newer than the app's 1.0.0, so the build is OLD and the dialog
        // shows the update title and the release notes.
        Until(() => IOSDialog.Open != null);
        Assert.Equal(AppInfoReader.IosVersion.OLD, AppInfoReader.Instance.GetIosVersionType());
        Assert.Equal(TextStrings.Get(Localization.rowIds.ID_UPDATE_AVAILABLE_TITLE), IOSDialog.Open.Title);
        Assert.EndsWith(" New birds", IOSDialog.Open.Message);
        IOSDialog.Open.Answer(IOSDialogResult.FIRST_BUTTON);
        Assert.Contains("Log: OpenURL itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID?mt=8", Engine.Log);

        // Publishing 1.0.0 and initializing again leaves the result at OLD.
        Publish("1.0.0");
        AppInfoReader.Instance.Initialize();
        Settle();
        Assert.Equal(AppInfoReader.IosVersion.OLD, AppInfoReader.Instance.GetIosVersionType());

        // With the read stamp one minute in the past, a short resume still leaves OLD.
        PlayerPrefs.SetString("WelrinorEventManager.AppInfoReader.ReadInfo", DateTime.UtcNow.AddMinutes(-1).Ticks.ToString());
        Resume();
        Settle();
        Assert.Equal(AppInfoReader.IosVersion.OLD, AppInfoReader.Instance.GetIosVersionType());
        Engine.Pause(true);
        // Only after 301 seconds of frames while paused does the returning session read the lookup
        // again, giving LATEST, and no dialog opens.
        Engine.Run(301f, 1f);
        Engine.Pause(false);
        Until(() => AppInfoReader.Instance.GetIosVersionType() == AppInfoReader.IosVersion.LATEST);
        Assert.Null(IOSDialog.Open);
    }

    [Fact]
    public void WhatsNewPanelStepsThroughItsTextsThenCloses()
    {
        var text = Build<WelrinorText>();
        var animated = Build<AnimatedText>(("welrinorText", text));
        var next = Build<WelrinorButtonInteractable>();
        var exitLabel = new GameObject("label").AddComponent<G2UText>();
        exitLabel.transform.SetParent(next.transform);
        var bubble = new GameObject("bubble");
        // The bubble starts inactive so the test can see the panel turn it on.
        bubble.SetActive(false);
        var ui = Build<GameUpdateUI>(false, ("animCtrl", new GameObject("anim").AddComponent<Animator>()), ("nextButton", next),
            ("animatedText", animated), ("speechBubble", bubble));
        Set(ui, "tweenMe", ui.gameObject.AddComponent<PlaneTweener>());

        ui.Show();
        // The next button stays hidden at first and appears with the bubble after 2.5 s, showing
        // the first text.
        Assert.False(next.gameObject.activeSelf);
        Run(2.5f);
        Assert.True(next.gameObject.activeSelf && bubble.activeSelf);
        Assert.Equal(TextStrings.Get(Localization.rowIds.ID_TUTORIAL_REBOUND_DESCRIPTION), text.Get());

        next.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(TextStrings.Get(Localization.rowIds.ID_TUTORIAL_REBOUND_TITLE), text.Get());
        Run(0.6f);
        // The second click hides the bubble and turns the button label into Exit. After 0.4 s more
        // the panel is destroyed, so it compares equal to null.
        next.GetComponent<Button>().onClick.Invoke();
        Assert.False(bubble.activeSelf);
        Assert.Equal(TextStrings.Get(Localization.rowIds.ID_EXIT), exitLabel.Get());
        Run(0.4f);
        Assert.True(ui == null);
    }

    [Fact]
    public void NotificationCallsReachTheDeviceOnAndroidOnly()
    {
        var handler = new GameObject("Rewards").AddComponent<WelrinorText>();
        var builder = new WelrinorAndroidNotificationBuilder { Id = 7, TimeInSeconds = 3600, Title = "Lives", Message = "Full", SoundPlay = true };
        // The Java action gets the handler object's name, and the Android call gets the 3600 s
        // delay as 3600000 ms.
        Assert.Equal(7, WelrinorLocalNotification.ScheduleLocalNotification(builder, new NotificationAction("play", "Play", handler, "OnPlay")));
        const string plugin = "com.welrinor.unitynotification.UnityNotificationManager.";
        Assert.Contains("com.welrinor.unitynotification.NotificationAction.setGameObject(Rewards)", AndroidJavaObject.Calls);
        Assert.Contains("java.util.ArrayList.add(com.welrinor.unitynotification.NotificationAction)", AndroidJavaObject.Calls);
        Assert.StartsWith(plugin + "SetNotification(7, 3600000, Lives, Full, Full, 1, null, False, 0,", AndroidJavaObject.Calls.Last());
        Assert.EndsWith("com.welrinor.game, default, java.util.ArrayList)", AndroidJavaObject.Calls.Last());
        WelrinorLocalNotification.SendRepeatingNotification(8, TimeSpan.FromHours(1), TimeSpan.FromDays(30), "Gift", "Monthly", default, false, false, false, null, null, null, null, default, default);
        // A repeat interval of 30 days is sent as 2592000000 ms.
        Assert.StartsWith(plugin + "SetRepeatingNotification(8, 3600000, Gift, Monthly, Monthly, 2592000000, 0,", AndroidJavaObject.Calls.Last());
        // The overload without an id returns a generated id, which the test then looks for in the
        // recorded call.
        int monthly = WelrinorLocalNotification.SendRepeatingNotification(TimeSpan.FromDays(30), TimeSpan.FromDays(30), "Gift", "Monthly", default, false, false, false, null, null, null, null, default, default);
        Assert.StartsWith(plugin + "SetRepeatingNotification(" + monthly + ", 2592000000, Gift, Monthly, Monthly, 2592000000, 0,", AndroidJavaObject.Calls.Last());

        // Two Neverland tickets are scheduled before the log is cleared, so
        // CancelAllLocalNotifications can be seen cancelling each one by its id.
        int first = LocalNotifications.Instance.ScheduleNeverlandTicket(60), second = LocalNotifications.Instance.ScheduleNeverlandTicket(120);
        AndroidJavaObject.Calls.Clear();
        WelrinorLocalNotification.CreateChannel("default", "Game", "News", new Color32(255, 128, 0, 255));
        WelrinorNotificationController.Instance.CancelLocalNotification(7);
        WelrinorNotificationController.Instance.CancelAllLocalNotifications();
        WelrinorNotificationController.Instance.ShowNotificationPoup("News", "Hello");
        // The colour 255, 128, 0 is sent as 255·65536 + 128·256 + 0 = 16744448, without its alpha.
        // The popup becomes an Android Toast.
        Assert.Equal(new[]
        {
            plugin + "CreateChannel(default, Game, News, 3, null, 1, 16744448, 1, null, com.welrinor.game)",
            plugin + "CancelPendingNotification(7)", plugin + "ClearShowingNotifications()",
            plugin + "CancelPendingNotification(" + first + ")", plugin + "CancelPendingNotification(" + second + ")", plugin + "ClearShowingNotifications()",
            "android.widget.Toast.makeText(com.unity3d.player.UnityPlayer.currentActivity, Hello, 0)", "android.widget.Toast.makeText().show()"
        }, AndroidJavaObject.Calls);

        AndroidJavaObject.Calls.Clear();
        // On iPhone, cancelling only logs. On Linux, the cancel-all and clear calls neither reach
        // Java nor log.
        Application.platform = RuntimePlatform.IPhonePlayer;
        WelrinorNotificationController.Instance.CancelLocalNotification(7);
        Assert.Contains("Log: iOS notification cancelled: 7", Engine.Log);
        Application.platform = RuntimePlatform.LinuxPlayer;
        WelrinorNotificationController.Instance.CancelAllLocalNotifications();
        WelrinorLocalNotification.ClearNotifications();
        Assert.Empty(AndroidJavaObject.Calls);
        Assert.DoesNotContain("Log: iOS notifications cancelled", Engine.Log);
    }

    [Fact]
    public void NotificationTapActionIsKeptUntilCleared()
    {
        var handler = NotificationClickHandler.Instance;
        // The pending action and its reward text stay set until ResetPendingNotificationAction
        // returns the action to None.
        handler.SetPendingNotificationAction(NotificationClickHandler.Action.OpenShop, "coins:100");
        Assert.Equal((NotificationClickHandler.Action.OpenShop, "coins:100"), (handler.PendingNotificationAction, handler.Rewards));
        handler.ResetPendingNotificationAction();
        Assert.Equal(NotificationClickHandler.Action.None, handler.PendingNotificationAction);
    }
}
