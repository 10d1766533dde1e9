using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void BootStartsTheManagersThenLoadsTheMap()
    {
        Engine.RegisterScene("Boot", () => { new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }; new GameObject("BaseManager").AddComponent<BaseManager>(); });
        Engine.RegisterScene("Map", () => new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" });
        SceneManager.LoadScene(0);
        Run(0.1f);

        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.True(Constants.Levels.IsMap());
        Assert.True(BaseManager.HasInstance);
        Assert.True(TextStrings.HasInstance);
        Assert.Contains("Log: Boot: texts started in English, 506 rows", Engine.Log);
        Assert.Contains("Log: Boot: tourney started, disabled", Engine.Log);
        // The first run has no saved tourney yet, which the tourney manager logs.
        Assert.DoesNotContain(Errors(), e => !e.Contains("PreviousTourneyData"));
    }

    [Fact]
    public void ManagersSavePrefsWhenTheAppPausesOrQuits()
    {
        Assert.NotNull(WelrinorSetting.Instance);
        PlayerPrefs.SetInt("coins", 5);
        string file = Path.Combine(dataPath, "PlayerPrefs.json");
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
        ui.onClick.Invoke();
        ui.onClick.Invoke();
        Assert.Equal(1, clicks);

        Run(0.6f);
        button.FireClick();
        Assert.Equal(2, clicks);

        button.IsInteractable = false;
        Assert.False(ui.interactable);
        Run(0.6f);
        button.RemoveOnClick(count);
        ui.onClick.Invoke();
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void EverActivePopupHidesWithoutDeactivating()
    {
        var popup = new GameObject("popup").AddComponent<EverActivePopup>();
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
