using Welrinor;

/// <summary>
/// The theme picker.
/// </summary>
public class ThemeUI : WelrinorSingletonSafe<ThemeUI>
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
