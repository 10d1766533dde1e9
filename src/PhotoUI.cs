using Welrinor;

/// <summary>
/// The player's photo panel.
/// </summary>
public class PhotoUI : WelrinorSingletonSafe<PhotoUI>
{
    public PlaneTweener myTweener;

    /// <summary>
    /// Opens the panel, tweened in or at once.
    /// </summary>
    public void Show(bool tween)
    {
        if (tween)
            myTweener.Show();
        else
            myTweener.gameObject.SetActive(true);
    }
}
