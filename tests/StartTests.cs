/*
 * Checks start-up and a few shared UI pieces. Boot loads the first registered scene and waits
 * until the map is active. The facts then inspect what boot left running: the managers and the
 * text table, the tourney with its remote switches, the loading overlay and the colour-blind
 * filter. Further facts check that pausing writes the prefs file, that a button takes one click at
 * a time, and that a popup can hide while staying active.
 */
using System.Linq;
using System.IO;
using Firebase.RemoteConfig;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class StartTests : EngineTest
{
    /// <summary>The host's first scene: its start waits for Firebase, then loads the map.</summary>
    static void Boot()
    {
        // Until blocks the test until the map scene is active, so the assertions after Boot see
        // the fully started map.
        Program.RegisterScenes();
        SceneManager.LoadScene(0);
        Until(() => SceneManager.GetActiveScene().name == "Map");
    }

    [Fact]
    public void BootStartsTheManagersThenTheTourneyWithTheRemoteValuesKeptFromTheLastStart()
    {
        // The console switches the tourney on; the first start fetches that after the tourney started.
        FirebaseRemoteConfig.ServerValues["enable_tourney_v2"] = true;
        FirebaseRemoteConfig.ServerValues["enable_tourney_ui"] = true;
        Boot();
        Assert.True(Constants.Levels.IsMap());
        Assert.True(BaseManager.HasInstance);
        Assert.True(TextStrings.HasInstance);
        Assert.Contains("Log: Boot: texts started in English, 506 rows", Engine.Log);
        Assert.Contains("Log: Boot: tourney started, disabled", Engine.Log);
        Until(() => Engine.Log.Any(l => l.Contains("Remote data loaded")));
        // The first run has no saved tourney yet, which the tourney manager logs.
        Assert.DoesNotContain(Errors(), e => !e.Contains("PreviousTourneyData"));

        // A second start within six hours makes no fetch and reads the values the device kept.
        Engine.Quit();
        Engine.Reset(dataPath);
        // The Firebase availability flags are cleared so the second boot goes through its start-up
        // again.
        WelrinorFire.WelrinorFire.IsAvailable = WelrinorFire.WelrinorFire.isInitialized = false;
        Boot();
        Assert.Contains("Log: Boot: tourney started, enabled", Engine.Log);
        Assert.DoesNotContain(Engine.Log, l => l.Contains("Fetching data"));
    }

    [Fact]
    public void BootHoldsTheLoadingOverlayThatABonusLevelShowsWhileTheGameLoads()
    {
        Boot();
        // Boot leaves the ticket count at 1.
        Assert.Equal(1, NItemManager.Ticket);
        // The overlay shows as soon as the bonus level starts, and hides once the game scene is
        // active.
        NeverlandManager.Instance.StartNeverland(false);
        Assert.True(WelrinorLoading.Instance.gameObject.activeSelf);
        Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(WelrinorLoading.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void BootHoldsTheColourBlindFilterWithALutForEachMode()
    {
        Boot();
        WelrinorSetting.Instance.userSetting.colorBlindMode = ColorBlindMode.Protanopia;
        // A change to the mode takes effect only when OnColorblindModeChange is called; Normal
        // turns the effect off.
        ColorBlindController.Instance.OnColorblindModeChange();
        var effect = Camera.main.GetComponent<AmplifyColorEffect>();
        Assert.True(effect.enabled);
        Assert.Equal("Protanopia LUT", effect.LutTexture.name);

        WelrinorSetting.Instance.userSetting.colorBlindMode = ColorBlindMode.Normal;
        ColorBlindController.Instance.OnColorblindModeChange();
        Assert.False(effect.enabled);
    }

    [Fact]
    public void ManagersSavePrefsWhenTheAppPausesOrQuits()
    {
        Assert.NotNull(WelrinorSetting.Instance);
        PlayerPrefs.SetInt("coins", 5);
        string file = Path.Combine(dataPath, "PlayerPrefs.json");
        // Nothing is on disk until a pause writes the prefs.
        Assert.False(File.Exists(file));
        Engine.Pause(true);
        Assert.Contains("coins", File.ReadAllText(file));
    }

    [Fact]
    public void ButtonTakesOneClickAtATimeAndRunsAddedActions()
    {
        var button = new GameObject("button").AddComponent<WelrinorButtonInteractable>();
        int clicks = 0;
        System.Action count = () => clicks++;
        button.AddOnClick(count);
        Button ui = button.GetComponent<Button>();
        // The second click, right after the first, is ignored; after 0.6 s FireClick is accepted
        // again.
        ui.onClick.Invoke();
        ui.onClick.Invoke();
        Assert.Equal(1, clicks);

        Run(0.6f);
        button.FireClick();
        Assert.Equal(2, clicks);

        // Setting IsInteractable to false also turns off the Unity Button's interactable flag.
        button.IsInteractable = false;
        Assert.False(ui.interactable);
        Run(0.6f);
        // Once the action is removed, a click no longer counts.
        button.RemoveOnClick(count);
        ui.onClick.Invoke();
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void EverActivePopupHidesWithoutDeactivating()
    {
        var popup = new GameObject("popup").AddComponent<EverActivePopup>();
        // Hide clears the canvas group's alpha and raycast blocking but leaves the GameObject
        // active; Show brings back full alpha and interaction.
        popup.Hide();
        var group = popup.GetComponent<CanvasGroup>();
        Assert.Equal(0f, group.alpha);
        Assert.False(group.blocksRaycasts);
        Assert.True(popup.gameObject.activeSelf);
        popup.Show();
        Assert.Equal(1f, group.alpha);
        Assert.True(group.interactable);
    }
}
