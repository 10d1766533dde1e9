using Google2u;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
using Welrinor.Notification;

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

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        Debug.Log("Boot: settings started, animals " + (WelrinorSetting.Instance.userSetting.animalOn ? "on" : "off"));
        Debug.Log("Boot: texts started in " + TextStrings.Instance.LanguageValue + ", " + Localization.Instance.Rows.Count + " rows");
        ItemManager items = ItemManager.Instance;
        BillingManager store = WelrinorSingleton<BillingManager>.Instance;
        Debug.Log("Boot: economy started, " + ItemManager.Gems + " gems, " + ItemManager.Lives + " of " + ItemManager.CapOfLife
            + " lives, ads " + (WelrinorSingleton<AdvManager>.Instance.CanShowAds() ? "on" : "off"));
        LocalNotifications reminders = LocalNotifications.Instance;
        WelrinorNotificationController notifications = WelrinorNotificationController.Instance;
        NeverlandManager.Instance.Initialize();
        CrownRushManager.Instance.Initialize();
        Debug.Log("Boot: bonus mode started, " + NItemManager.Ticket + " ticket(s), next in " + NeverlandManager.Instance.GetRemainingTimeString()
            + "; crown rush " + (CrownRushManager.Instance.IsCrownRushLive() ? "live" : "not live"));
    }

    private void Start()
    {
        Debug.Log("Boot: loading the map");
        SceneManager.LoadScene(Constants.Levels.MAP);
    }
}
