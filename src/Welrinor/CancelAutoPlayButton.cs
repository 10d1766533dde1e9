namespace Welrinor
{
    /// <summary>
    /// A map button: a tap-limited button whose subclasses open their screen in OnClick.
    /// </summary>
    public class CancelAutoPlayButton : WelrinorButtonInteractable
    {
    }
}
