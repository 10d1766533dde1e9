namespace Welrinor
{
    /// <summary>
    /// A map button (stars, themes, spin wheel).
    /// </summary>
    public class CancelAutoPlayButton : WelrinorButtonInteractable
    {
    }
}
