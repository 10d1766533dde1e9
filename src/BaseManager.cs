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

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);

        Debug.Log("Boot: settings started, animals " + (WelrinorSetting.Instance.userSetting.animalOn ? "on" : "off"));
        Debug.Log("Boot: texts started in " + TextStrings.Instance.LanguageValue + ", " + Localization.Instance.Rows.Count + " rows");
        Debug.Log("Boot: unlocks started, level " + UnlockManager.Instance.MaxLevelUnlocked + ", dragon " + BubbleThemeManager.Instance.dragTheme);
        // Kept with this object, the colour-blind filter is applied again on each scene load.
        gameObject.AddComponent<ColorBlindController>();
    }

    private void Start()
    {
        Debug.Log("Boot: loading the map");
        SceneManager.LoadScene(Constants.Levels.MAP);
    }
}
