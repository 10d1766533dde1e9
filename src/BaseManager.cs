using Google2u;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;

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
    }

    private void Start()
    {
        Debug.Log("Boot: loading the map");
        SceneManager.LoadScene(Constants.Levels.MAP);
    }
}
