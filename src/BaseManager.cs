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
    /// <summary>
    /// The menus' sounds.
    /// </summary>
    [System.Serializable]
    public class SFXUI
    {
    }

    /// <summary>
    /// The sounds of the game's moves.
    /// </summary>
    [System.Serializable]
    public class SFXIngameEffect
    {
        public AudioClip swap;
    }

    public SFXIngameEffect ingameEffect = new SFXIngameEffect();

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        Debug.Log("Boot: settings started, animals " + (WelrinorSetting.Instance.userSetting.animalOn ? "on" : "off"));
        Debug.Log("Boot: texts started in " + TextStrings.Instance.LanguageValue + ", " + Localization.Instance.Rows.Count + " rows");

        Debug.Log("Boot: backend user " + WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId);
        Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.Initialize();
        Debug.Log("Boot: tourney started, " + (Welrinor.Dalmelix.API.DalmelixTourneyManager.Instance.IsTourneyEnable ? "enabled" : "disabled"));
    }

    private void Start()
    {
        Debug.Log("Boot: loading the map");
        SceneManager.LoadScene(Constants.Levels.MAP);
    }
}
