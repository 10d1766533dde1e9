using Welrinor;

/// <summary>
/// The canvas that holds the game's popups.
/// </summary>
public class PopupCanvas : WelrinorSingletonSafe<PopupCanvas>
{
    public PlaneTweener settingUI;
}
