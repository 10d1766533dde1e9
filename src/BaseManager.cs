using Google2u;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
using WelrinorFire;

/// <summary>
/// What the first scene holds: it stays for the whole run, starts the app-wide managers, then
/// loads the map.
/// </summary>
public class BaseManager : WelrinorSingletonSafe<BaseManager>
{
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        Debug.Log("Boot: settings started, animals " + (WelrinorSetting.Instance.userSetting.animalOn ? "on" : "off"));
        Debug.Log("Boot: texts started in " + TextStrings.Instance.LanguageValue + ", " + Localization.Instance.Rows.Count + " rows");

        // Firebase answers on worker threads; the dispatcher, made here on the main thread, runs
        // what they hand back.
        Debug.Log("Boot: local analytics started, " + LocalAnalytics.Instance.GetDollarsInAppPurchase() + " dollars spent");
        Debug.Log("Boot: " + WelrinorMainThreadDispatcher.Instance.name + " started, Firebase starting");
        WelrinorFireInitializer.Instance.Initialize();
        LevelUpMonitor.Instance.Initialize();
        WelrinorDifficultyProfiling.Instance.Initialize();
        // The store check asks the App Store and answers with an iOS dialog.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            AppInfoReader.Instance.Initialize();
    }

    private void Start()
    {
        Debug.Log("Boot: loading the map");
        SceneManager.LoadScene(Constants.Levels.MAP);
    }
}
