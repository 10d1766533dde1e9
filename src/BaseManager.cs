using System.Collections;
using System.Threading.Tasks;
using Firebase;
using Google2u;
using UnityEngine;
using Welrinor;
using Welrinor.Notification;
using WelrinorFire;

/// <summary>
/// What the first scene holds: it stays for the whole run, starts the app-wide managers, then
/// loads the map.
/// </summary>
public class BaseManager : WelrinorSingletonSafe<BaseManager>
{
    /// <summary>The UI's sounds.</summary>
    [System.Serializable]
    public class SFXUI
    {
        public AudioClip continuePopUp;
    }

    public SFXUI sfxUI = new SFXUI();
    [System.Serializable]
    public class SFXRescueBirds
    {
        public AudioClip release, landed, attack, speech;
        public AudioClip[] flying = new AudioClip[0];
    }

    [System.Serializable]
    public class SFXEnemy
    {
        public AudioClip entry, die, hit, gContinue, win, happy;
    }

    [System.Serializable]
    public class SFXOther
    {
        public AudioClip paintSplash;
    }

    public SFXRescueBirds sfxRescueBirds = new SFXRescueBirds();
    public SFXEnemy sfxBoss = new SFXEnemy();
    public SFXEnemy sfxMiniBoss = new SFXEnemy();
    public SFXEnemy sfxMinions = new SFXEnemy();
    public SFXOther sfxOther = new SFXOther();
    /// <summary>
    /// The sounds of the game's moves.
    /// </summary>
    [System.Serializable]
    public class SFXIngameEffect
    {
        public AudioClip swap;
    }

    public SFXIngameEffect ingameEffect = new SFXIngameEffect();

    /// <summary>How long, in real time, the start waits for Firebase.</summary>
    const float FIREBASE_WAIT_SECONDS = 3f;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        Debug.Log("Boot: settings started, animals " + (WelrinorSetting.Instance.userSetting.animalOn ? "on" : "off"));
        Debug.Log("Boot: texts started in " + TextStrings.Instance.LanguageValue + ", " + Localization.Instance.Rows.Count + " rows");
        ItemManager items = ItemManager.Instance;
        Debug.Log("Boot: economy started, " + ItemManager.Gems + " gems, " + ItemManager.Lives + " of " + ItemManager.CapOfLife
            + " lives, ads " + (WelrinorSingleton<AdvManager>.Instance.CanShowAds() ? "on" : "off"));
        LocalNotifications reminders = LocalNotifications.Instance;
        WelrinorNotificationController notifications = WelrinorNotificationController.Instance;
        NeverlandManager.Instance.Initialize();
        CrownRushManager.Instance.Initialize();
        Debug.Log("Boot: bonus mode started, " + NItemManager.Ticket + " ticket(s), next in " + NeverlandManager.Instance.GetRemainingTimeString()
            + "; crown rush " + (CrownRushManager.Instance.IsCrownRushLive() ? "live" : "not live"));
        Debug.Log("Boot: unlocks started, level " + UnlockManager.Instance.MaxLevelUnlocked + ", dragon " + BubbleThemeManager.Instance.dragTheme);

        Debug.Log("Boot: local analytics started, " + LocalAnalytics.Instance.GetDollarsInAppPurchase() + " dollars spent");
        // Firebase answers on worker threads; the dispatcher, made here on the main thread, runs
        // what they hand back.
        Debug.Log("Boot: " + WelrinorMainThreadDispatcher.Instance.name + " started, Firebase starting");
        WelrinorFireInitializer.Instance.Initialize();
        LevelUpMonitor.Instance.Initialize();
        WelrinorDifficultyProfiling.Instance.Initialize();
        // The store check asks the App Store and answers with an iOS dialog.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            AppInfoReader.Instance.Initialize();
    }

    private IEnumerator Start()
    {
        // The tourney is switched on by remote config, so it starts once Firebase has started, or
        // could not: its dependency check failed, or it gave no answer in time.
        Task<DependencyStatus> check = FirebaseApp.CheckDependenciesAsync();
        float giveUpAt = Time.realtimeSinceStartup + FIREBASE_WAIT_SECONDS;
        yield return new WaitUntil(() => WelrinorFire.WelrinorFire.IsEnabled() || Time.realtimeSinceStartup > giveUpAt
            || check.IsCompleted && check.Result != DependencyStatus.Available);

        Debug.Log("Boot: backend user " + WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId);
        Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.Initialize();
        Debug.Log("Boot: tourney started, " + (Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.IsTourneyEnable ? "enabled" : "disabled"));
        Debug.Log("Boot: loading the map");
        WelrinorSceneManager.LoadSceneAsync(Constants.Levels.MAP);
    }
}
