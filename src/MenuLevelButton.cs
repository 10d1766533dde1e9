using Welrinor;

/// <summary>
/// Button for level select, coin flip or custom levels for exit from the current level and go to level select scene.
/// </summary>
public class MenuLevelButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        // The base click handling runs before the menu scene starts loading.
        WelrinorSceneManager.LoadSceneAsync(Constants.Levels.MenuScene());
    }
}
